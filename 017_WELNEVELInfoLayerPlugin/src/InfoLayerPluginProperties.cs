/*
 * Settings of the identify plugin, with defaults applied in the constructor through
 * SetDefaultValues and an editor control supplied by GetControl. Six of the settings raise
 * PropertyChanged through the Raise extension on every assignment, even when the value is
 * unchanged. The auto-properties raise nothing when set.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.InfoLayerPlugin.Models;
using WELNEVEL.InfoLayerPlugin.Models.SqlInfos;
using System.Windows.Controls;

namespace WELNEVEL.InfoLayerPlugin;

public class InfoLayerPluginProperties: CommonProperties, INotifyPropertyChanged
{
    public int QueryThrottleTime { get; set; }
    public int IdentifyTolerance { get; set; }

    private bool _isInfoEnabled;
    private bool _isAutoInfoEnabled;
    private int _autoInfoToleranceMeters;
    private bool _showAutoInfo;
    private bool _enableGoogleStreetView;
    private bool _enabledAutoNotice;
    private bool _showRelationName;
    private ObservableCollection<StaticInfoTemplate> _staticTemplates;
    
    /// <summary>
    /// A new editor control is created on each call.
    /// </summary>
    public override UserControl GetControl() => new InfoLayerPluginPropertiesControl();

    /// <summary>
    /// Lower bound for QueryThrottleTime, which SetDefaultValues sets to 500, twice this value.
    /// </summary>
    public const int MinQueryThrottleTime = 250;

    /// <summary>
    /// This is called from the constructor. It replaces all three collections with new empty
    /// instances, so calling it later drops any SQL infos, static templates or WMS infos already
    /// held.
    /// </summary>
    public override void SetDefaultValues()
    {
        QueryThrottleTime = 500;
        // IdentifyTolerance and AutoInfoToleranceMeters are separate settings, with defaults of 30
        // and 50.
        IdentifyTolerance = 30;
        IsInfoEnabled = true;
        IsAutoInfoEnabled = false;
        ShowAutoInfo = false;
        DefaultInfoLayerOption = InfoLayerOption.Visible;
        SqlInfos = new ObservableCollection<SqlInfo>();
        AutoInfoToleranceMeters = 50;
        IsInfoEnabledAfterStart = false;
        IsEnabledManualInAuto = false;
        ShowRelationName = true;
        StaticTemplates = new ObservableCollection<StaticInfoTemplate>();
        WmsInfos = new List<WmsInfo>();
    }

    public bool IsInfoEnabled
    {
        get { return _isInfoEnabled; }
        set
        {
            _isInfoEnabled = value;
            PropertyChanged?.Raise(() => IsInfoEnabled);
        }
    }
    
    public bool IsAutoInfoEnabled
    {
        get { return _isAutoInfoEnabled; }
        set
        {
            _isAutoInfoEnabled = value;
            PropertyChanged?.Raise(() => IsAutoInfoEnabled);
        }
    }
    
    public int AutoInfoToleranceMeters
    {
        get { return _autoInfoToleranceMeters; }
        set
        {
            _autoInfoToleranceMeters = value;
            PropertyChanged?.Raise(() => AutoInfoToleranceMeters);
        }
    }

    public bool ShowAutoInfo
    {
        get { return _showAutoInfo; }
        set
        {
            _showAutoInfo = value;
            PropertyChanged?.Raise(() => ShowAutoInfo);
        }
    }

    public InfoLayerOption DefaultInfoLayerOption { get; set; }
    public ObservableCollection<SqlInfo> SqlInfos { get; set; }
    public bool IsInfoEnabledAfterStart { get; set; }
    public bool IsEnabledManualInAuto { get; set; }
    public bool ShowRelationName
    {
        get { return _showRelationName; }
        set
        {
            _showRelationName = value;
            PropertyChanged?.Raise(() => ShowRelationName);
        }
    }
    
    /// <summary>
    /// The display name gives the property a readable caption.
    /// </summary>
    [DisplayName("Static templates")]
    public ObservableCollection<StaticInfoTemplate>? StaticTemplates
    {
        get
        {
            return _staticTemplates;
        }
        set
        {
            // Replacing the collection raises PropertyChanged, but items added to it are reported
            // only through the collection's own CollectionChanged.
            _staticTemplates = value;
            PropertyChanged?.Raise(() => StaticTemplates);
        }
    }

    public List<WmsInfo> WmsInfos { get; set; }

    public override IPluginInfo GetPluginInfo()
    {
        // Returns the InfoLayerPlugin registered in the base class's service provider, or null if
        // none is registered.
        return ServiceProvider.GetService<InfoLayerPlugin>();
    }

    public override event PropertyChangedEventHandler? PropertyChanged;
    
    public InfoLayerPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        // Defaults are applied after the base constructor has run, so every new instance starts
        // with them.
        SetDefaultValues();
    }
}
