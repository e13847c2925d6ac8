/*
 * Holds the settings of one SQL-backed info source: connection, table, columns, geometry or X/Y
 * columns, condition, search limits, sound, colour and display templates. Most setters raise
 * PropertyChanged through a Raise extension. The class also subscribes to its own event and to the
 * Templates collection. As a result, changing a listed query-defining property, or any change to
 * the templates, clears TestResult and TestText, which hold the outcome of the last test and are
 * left out of JSON.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Newtonsoft.Json;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.GisCore.InfoSqlUtils.Model;

namespace WELNEVEL.InfoLayerPlugin.Models.SqlInfos;

public class SqlInfo : INotifyPropertyChanged
{
    /// <summary>
    /// Starts transparent, so no background colour shows until one is assigned.
    /// </summary>
    private Color _backgroundColor = System.Windows.Media.Colors.Transparent;

    private string _condition;
    private string _connectionString;
    private string _displayName;
    private string _geometryColumn;

    private bool _isUseInAutoNotice;
    private string _labelColumn;
    /// <summary>
    /// MaxCount, MaxDistanceSearch and Tolerance start at 3, 10000 and 100. No setter checks the
    /// range, so zero or negative values are stored as given.
    /// </summary>
    private int _maxCount = 3;
    private int _maxDistanceSearch = 10000;
    private bool _onlyFire;
    private string _resultDisplayName;
    private string _soundPath;

    /// <summary>
    /// Null means not tested yet, and the reset handlers set it back to null.
    /// </summary>
    private bool? _testResult;
    private string _testText;
    private int _tolerance = 100;
    /// <summary>
    /// Starts enabled unless it is set or deserialized to false.
    /// </summary>
    private bool _useOracleHint = true;

    /// <summary>
    /// Creates Templates and attaches both reset handlers. Only the collection created here gets
    /// the CollectionChanged handler; one assigned later through the Templates setter does not.
    /// </summary>
    public SqlInfo()
    {
        Templates = new ObservableCollection<InfoTemplate>();
        PropertyChanged += OnPropertyChanged;
        Templates.CollectionChanged += TemplatesOnCollectionChanged;
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            _backgroundColor = value;
            PropertyChanged.Raise(() => BackgroundColor);
        }
    }

    /// <summary>
    /// The constructor does not create this collection, so it stays null until something assigns
    /// it.
    /// </summary>
    public ObservableCollection<SqlInfoColumn> Columns { get; set; }

    public string Condition
    {
        get => _condition;
        set
        {
            _condition = value;
            PropertyChanged.Raise(() => Condition);
        }
    }

    public string ConnectionString
    {
        get => _connectionString;
        set
        {
            _connectionString = value;
            PropertyChanged.Raise(() => ConnectionString);
        }
    }

    /// <summary>
    /// Defaults to Auto, because Auto is the enum's zero value.
    /// </summary>
    public EPSGCodes DbEpsgCode { get; set; }
    public SQLDBType DbType { get; set; }

    public string DisplayName
    {
        get => _displayName;
        set
        {
            _displayName = value;
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public string GeometryColumn
    {
        get => _geometryColumn;
        set
        {
            _geometryColumn = value;
            PropertyChanged.Raise(() => GeometryColumn);
        }
    }

    public string ID { get; set; }

    public bool IsUseInAutoNotice
    {
        get => _isUseInAutoNotice;
        set
        {
            _isUseInAutoNotice = value;
            PropertyChanged.Raise(() => IsUseInAutoNotice);
        }
    }

    public string LabelColumn
    {
        get => _labelColumn;
        set
        {
            _labelColumn = value;
            PropertyChanged.Raise(() => LabelColumn);
        }
    }

    public int MaxCount
    {
        get => _maxCount;
        set
        {
            _maxCount = value;
            PropertyChanged.Raise(() => MaxCount);
        }
    }

    public int MaxDistanceSearch
    {
        get => _maxDistanceSearch;
        set
        {
            _maxDistanceSearch = value;
            PropertyChanged.Raise(() => MaxDistanceSearch);
        }
    }

    /// <summary>
    /// Created up front, so a new instance never has a null NearestInfo.
    /// </summary>
    public NearestInfo NearestInfo { get; set; } = new();

    public bool OnlyFire
    {
        get => _onlyFire;
        set
        {
            _onlyFire = value;
            PropertyChanged.Raise(() => OnlyFire);
        }
    }

    public int OrderNumber { get; set; }

    public string ResultDisplayName
    {
        // Falls back to DisplayName while no result name is set. For example, DisplayName
        // "Hydrants" with no result name reads "Hydrants", and assigning null restores the
        // fallback.
        get => _resultDisplayName ?? DisplayName;
        set
        {
            _resultDisplayName = value;
            PropertyChanged.Raise(() => ResultDisplayName);
        }
    }

    public string SoundPath
    {
        get => _soundPath;
        set
        {
            _soundPath = value;
            PropertyChanged.Raise(() => SoundPath);
        }
    }

    public string TableName { get; set; }

    public ObservableCollection<InfoTemplate> Templates { get; set; }

    /// <summary>
    /// Left out of JSON so a saved configuration does not carry the test outcome.
    /// </summary>
    [JsonIgnore]
    public bool? TestResult
    {
        get => _testResult;
        set
        {
            _testResult = value;
            PropertyChanged.Raise(() => TestResult);
        }
    }

    [JsonIgnore]
    public string TestText
    {
        get => _testText;
        set
        {
            _testText = value;
            PropertyChanged.Raise(() => TestText);
        }
    }

    public int Tolerance
    {
        get => _tolerance;
        set
        {
            _tolerance = value;
            PropertyChanged.Raise(() => Tolerance);
        }
    }

    public bool UseOracleHint
    {
        get => _useOracleHint;
        set
        {
            _useOracleHint = value;
            PropertyChanged.Raise(() => UseOracleHint);
        }
    }

    public string XColumn { get; set; }

    public string YColumn { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Clears the test outcome when a property listed here is announced, so an old pass or fail
    /// does not stay shown for changed settings. TestResult and TestText are not listed, so
    /// clearing them raises events that this handler ignores, with no loop.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ConnectionString) ||
            e.PropertyName == nameof(GeometryColumn) ||
            e.PropertyName == nameof(LabelColumn) ||
            e.PropertyName == nameof(XColumn) ||
            e.PropertyName == nameof(YColumn) ||
            e.PropertyName == nameof(Condition) ||
            e.PropertyName == nameof(DbType) ||
            e.PropertyName == nameof(TableName))
        {
            TestResult = null;
            TestText = null;
        }
    }

    /// <summary>
    /// Any templates change clears the stored test outcome, whether items are added, removed,
    /// replaced or cleared.
    /// </summary>
    private void TemplatesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        TestResult = null;
        TestText = null;
    }
}
