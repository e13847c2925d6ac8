/*
 * Describes a database table set up as an information source: connection, table, geometry and
 * label columns, filter condition, search limits, sound, colour and display templates. Each
 * observable setter raises PropertyChanged. The constructor subscribes the class to its own event
 * and to the Templates collection, so changes to the query-related settings clear the stored test
 * result and test text. That test state is left out of JSON serialisation.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Windows.Media;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;

namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

/// <summary>
/// Represents a SQL-Type Datasource
/// </summary>
public class SqlInfo : INotifyPropertyChanged
{
    /// <summary>
    /// These field values are the defaults for a new source: a transparent background, MaxCount 3,
    /// MaxDistanceSearch 10000, Tolerance 100 and the Oracle hint turned on.
    /// </summary>
    private Color _backgroundColor = Colors.Transparent;
    private string _condition;
    private string _connectionString;
    private string _displayName;
    private string _geometryColumn;
    private bool _isUseInAutoNotice;
    private string _labelColumn;
    private int _maxCount = 3;
    private int _maxDistanceSearch = 10000;
    private bool _onlyFire;
    private string _resultDisplayName;
    private string _soundPath;
    private bool? _testResult;
    private string _testText;
    private int _tolerance = 100;
    private bool _useOracleHint = true;

    /// <summary>
    /// The CollectionChanged subscription applies only to the collection created here. If a new
    /// collection is assigned to Templates later, it is not subscribed, so its changes leave the
    /// test state alone.
    /// </summary>
    public SqlInfo()
    {
        Templates = new ObservableCollection<InfoTemplate>();

        PropertyChanged += OnPropertyChanged;
        Templates.CollectionChanged += TemplatesOnCollectionChanged;
    }

    public Color BackgroundColor
    {
        get { return _backgroundColor; }
        set
        {
            _backgroundColor = value;
            PropertyChanged.Raise(() => BackgroundColor);
        }
    }

    /// <summary>
    /// Columns is not initialised by the constructor and may be null. Replacing it raises no change
    /// event.
    /// </summary>
    public ObservableCollection<SqlInfoColumn> Columns { get; set; }

    public string Condition
    {
        get { return _condition; }
        set
        {
            _condition = value;
            PropertyChanged.Raise(() => Condition);
        }
    }

    public string ConnectionString
    {
        get { return _connectionString; }
        set
        {
            _connectionString = value;
            PropertyChanged.Raise(() => ConnectionString);
        }
    }

    /// <summary>
    /// DbEpsgCode, DbType, ID, OrderNumber, TableName, XColumn and YColumn are plain
    /// auto-properties. Setting them raises no PropertyChanged, so it never resets TestResult or
    /// TestText.
    /// </summary>
    public EPSGCodes DbEpsgCode { get; set; }
    public SQLDBType DbType { get; set; }

    public string DisplayName
    {
        get { return _displayName; }
        set
        {
            _displayName = value;
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public string GeometryColumn
    {
        get { return _geometryColumn; }
        set
        {
            _geometryColumn = value;
            PropertyChanged.Raise(() => GeometryColumn);
        }
    }

    public string ID { get; set; }

    public bool IsUseInAutoNotice
    {
        get { return _isUseInAutoNotice; }
        set
        {
            _isUseInAutoNotice = value;
            PropertyChanged.Raise(() => IsUseInAutoNotice);
        }
    }

    public string LabelColumn
    {
        get { return _labelColumn; }
        set
        {
            _labelColumn = value;
            PropertyChanged.Raise(() => LabelColumn);
        }
    }

    public int MaxCount
    {
        get { return _maxCount; }
        set
        {
            _maxCount = value;
            PropertyChanged.Raise(() => MaxCount);
        }
    }

    public int MaxDistanceSearch
    {
        get { return _maxDistanceSearch; }
        set
        {
            _maxDistanceSearch = value;
            PropertyChanged.Raise(() => MaxDistanceSearch);
        }
    }

    /// <summary>
    /// Each instance gets its own NearestInfo, so this property is not null unless a null is
    /// assigned.
    /// </summary>
    public NearestInfo NearestInfo { get; set; } = new NearestInfo();


    public bool OnlyFire
    {
        get { return _onlyFire; }
        set
        {
            _onlyFire = value;
            PropertyChanged.Raise(() => OnlyFire);
        }
    }

    public int OrderNumber { get; set; }

    public string ResultDisplayName
    {
        // Returns DisplayName while no separate result name is set. Setting it back to null brings
        // the fallback back.
        get { return _resultDisplayName ?? DisplayName; }
        set
        {
            _resultDisplayName = value;
            PropertyChanged.Raise(() => ResultDisplayName);
        }
    }

    public string SoundPath
    {
        get { return _soundPath; }
        set
        {
            _soundPath = value;
            PropertyChanged.Raise(() => SoundPath);
        }
    }

    public string TableName { get; set; }
    public ObservableCollection<InfoTemplate> Templates { get; set; }

    /// <summary>
    /// Null is the value set by the two reset handlers below.
    /// </summary>
    [JsonIgnore]
    public bool? TestResult
    {
        get { return _testResult; }
        set
        {
            _testResult = value;
            PropertyChanged.Raise(() => TestResult);
        }
    }

    [JsonIgnore]
    public string TestText
    {
        get { return _testText; }
        set
        {
            _testText = value;
            PropertyChanged.Raise(() => TestText);
        }
    }

    public int Tolerance
    {
        get { return _tolerance; }
        set
        {
            _tolerance = value;
            PropertyChanged.Raise(() => Tolerance);
        }
    }

    public bool UseOracleHint
    {
        get { return _useOracleHint; }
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
    /// Handles this instance's own PropertyChanged event. Clearing TestResult and TestText raises
    /// the event again, but with names that are not in the list, so the handler stops there and
    /// does not loop.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is "ConnectionString" or "GeometryColumn" or "LabelColumn" or "XColumn" or "YColumn"
            or "Condition" or "DbType" or "TableName")
        {
            TestResult = null;
            TestText = null;
        }
    }

    /// <summary>
    /// Any add, remove, replace, move or reset on the Templates collection clears the test state.
    /// Edits to an InfoTemplate's own Text or DisplayName raise nothing here.
    /// </summary>
    private void TemplatesOnCollectionChanged(object sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        TestResult = null;
        TestText = null;
    }
}
