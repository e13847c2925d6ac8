/*
 * Keeps the map's JSON configuration and the local-layer configuration as text, shows them in
 * MapConfigJsonWindow and applies edited text back to the map. LoadMapFromJson rebuilds both texts
 * from the current map when the map config changes, when the common properties are updated, or
 * when LoadJsonCmd runs. SaveMap reads both editors and replaces the map with one built from the
 * JSON. It then reapplies the local layers and the mobile map package, updates the layer
 * configuration and prepares the properties for saving. Assigning either text property revalidates
 * it through the class's own PropertyChanged handler, and the two validity flags decide whether
 * SaveJsonCmd can run.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.LayersManagerPlugin.LayerConfiguration;
using WELNEVEL.LayersManagerPlugin.LayerProperties;
using WELNEVEL.LayersManagerPlugin.MapLayers;
using WELNEVEL.LayersManagerPlugin.SearchPortalMaps;

namespace WELNEVEL.LayersManagerPlugin.MapJson;

[ScrutorRegisterAsSingleton<MapJsonViewModel>]
public class MapJsonViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private IMapPlugin _mapPlugin;
    private readonly IServiceProvider _serviceProvider;
    private string _jsonConfig;
    private MapConfigJsonWindow _jsonWindow;
    private ICommand _loadJsonCmd;
    private LayersManagerPluginProperties _properties;
    private LayerConfigurationViewModel _layerConfigurationViewModel;
    private ICommand _saveJsonCmd;
    private MapLayersControlViewModel _mapLayersControlViewModel;
    private LayerPropMapper _layerPropMapper;

    public string JsonConfig
    {
        get => _jsonConfig;
        set
        {
            _jsonConfig = value;
            PropertyChanged.Raise(() => JsonConfig);
        }
    }

    public string LocalJsonConfig
    {
        get => _localJsonConfig;
        set
        {
            _localJsonConfig = value;
            PropertyChanged.Raise(() => LocalJsonConfig);
        }
    }

    public ICommand LoadJsonCmd => _loadJsonCmd ??= new RelayCommand(o =>
    {
        LoadMapFromJson();
    });

    /// <summary>
    /// Saving is possible only while both editor texts parse as JSON; the async lambda returns to
    /// the command without being awaited, so any exception escaping SaveMap would go
    /// unobserved.
    /// </summary>
    public ICommand SaveJsonCmd => _saveJsonCmd ??= new RelayCommand(async o =>
    {
        await SaveMap();
    }, o => IsValidJsonConfig && IsValidLocalJsonConfig);

    /// <summary>
    /// The map plugin is resolved here, before OnImportsSatisfied, which subscribes to its
    /// MapConfigChanged event.
    /// </summary>
    public MapJsonViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _mapLayersControlViewModel = _serviceProvider.GetService<MapLayersControlViewModel>();
        // Because the class subscribes to its own event, every assignment to JsonConfig or
        // LocalJsonConfig recomputes the matching validity flag.
        PropertyChanged += MapJsonViewModel_PropertyChanged;
    }

    private void MapJsonViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(JsonConfig))
        {
            IsValidJsonConfig = ValidateJson(JsonConfig);
        }
        if (e.PropertyName == nameof(LocalJsonConfig))
        {
            IsValidLocalJsonConfig = ValidateJson(LocalJsonConfig);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<LayersManagerPluginProperties>();
        _layerConfigurationViewModel = _serviceProvider.GetService<LayerConfigurationViewModel>();
        _searchPortalMapsViewModel = _serviceProvider.GetService<SearchPortalMapsViewModel>();
        _layerPropMapper = _serviceProvider.GetService<LayerPropMapper>();
        _jsonWindow =_serviceProvider.GetService<MapConfigJsonWindow>();
        // The window binds to this view model, and the view model in turn writes texts into the
        // window through SetJson.
        _jsonWindow.DataContext = this;
        _properties.CommonPropertiesUpdated += CommonPropertiesUpdated;
        _mapPlugin.MapConfigChanged += MapConfigChanged;
    }

    private void MapConfigChanged(object sender, EventArgs e)
    {
        LoadMapFromJson();
    }

    private void CommonPropertiesUpdated()
    {
        LoadMapFromJson();
    }

    private void LoadMapFromJson()
    {
        // Only a Loaded or FailedToLoad map produces text; while the map is in any other status,
        // the editors keep their previous content.
        if (_mapPlugin.MapView.Map.LoadStatus == LoadStatus.Loaded)
        {
            try
            {
                // Parsing to an untyped object and serializing it again with indentation reformats
                // the plugin's JSON for display; for example, one-line JSON becomes one key per
                // line.
                var result = JsonConvert.DeserializeObject(_mapPlugin.GetMapJson());
                JsonConfig = JsonConvert.SerializeObject(result, Formatting.Indented);
                PrepareLocalMapConfig();
                string stateText = $"Stav mapy: {LoadStatus.Loaded}";
                _jsonWindow.SetJson(JsonConfig, LocalJsonConfig, stateText);
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB("Nepodařilo se získat JSON mapy", "Chyba");
            }
        }

        if (_mapPlugin.MapView.Map.LoadStatus == LoadStatus.FailedToLoad)
        {
            // On failure the state text carries the load error's message and stack trace, and the
            // JSON text is serialized from the stored MapConfig instead of being read from the
            // map.
            string stateText = $"Stav mapy: {LoadStatus.FailedToLoad}\n\n{_mapPlugin.MapView.Map.LoadError.Message}\n{_mapPlugin.MapView.Map.LoadError.StackTrace}";
            PrepareLocalMapConfig();
            JsonConfig = JsonConvert.SerializeObject(_properties.MapConfig, Formatting.Indented);
            _jsonWindow.SetJson(JsonConfig, LocalJsonConfig, stateText);
        }
    }

    private void PrepareLocalMapConfig()
    {
        // The local layers come from the live map, while the mobile map package comes from the
        // stored local configuration.
        var localLayers = MapUtils.GetLocalLayers(_mapPlugin.MapView.Map, _layerPropMapper);
        MapUtils.LocalMapConfig localMapConfig = new MapUtils.LocalMapConfig
        {
            LocalLayers = localLayers, 
            MobileMapPackage = _properties.LocalMapConfig.MobileMapPackage
        };
        LocalJsonConfig = JsonConvert.SerializeObject(localMapConfig, Formatting.Indented);
    }

    private async Task SaveMap()
    {
        try
        {
            // The editor text is read directly, not through a binding, so JsonConfig is brought up
            // to date first.
            JsonConfig = _jsonWindow.MapConfigEditor.Document.CurrentSnapshot.GetText();
            // The text is parsed before Map.FromJson, so a syntax error is reported as invalid
            // JSON; failures from Map.FromJson go to whichever catch matches their type.
            var o = JsonConvert.DeserializeObject(JsonConfig);
            var map = Map.FromJson(JsonConfig);
            // The stored MapConfig and the map are replaced before the local text is read, so if
            // the local part fails, the new map stays applied while the local layers and the
            // mobile package are unchanged.
            _properties.MapConfig = o;
            _mapPlugin.SetMap(map);
            
            LocalJsonConfig = _jsonWindow.LocalMapConfigEditor.Document.CurrentSnapshot.GetText();
            // A local text that parses as JSON but has a different shape can leave localConfig
            // null; the general catch below reports it before anything is saved.
            var localConfig = JsonConvert.DeserializeObject<MapUtils.LocalMapConfig>(LocalJsonConfig);
            // The local layers are applied to whatever map the map view holds at this point.
            MapUtils.SetLocalLayers(_mapPlugin.MapView.Map, localConfig.LocalLayers, _layerPropMapper);
            _searchPortalMapsViewModel.SetMobileMapConfig(localConfig.MobileMapPackage);

            // CallPrepareForSave runs only after the awaited configuration update finishes, and
            // only if no step before it threw.
            await _layerConfigurationViewModel.UpdateConfiguration();
            _properties.CallPrepareForSave();
        }
        catch (JsonException jsonException)
        {
            RadWindowHelper.ShowErrorMB("Neplatný JSON", "Chyba");
        }
        catch (Exception)
        {
            RadWindowHelper.ShowErrorMB("Neplatná konfigurace mapy", "Chyba");
        }
    }

    /// <summary>
    /// Returns true for any text that Json.NET can parse as a value, such as "[1]" or "42". Only
    /// JsonException counts as invalid, so any other exception type reaches the caller.
    /// </summary>
    public bool ValidateJson(string json)
    {
        try
        {
            JsonConvert.DeserializeObject(json);
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private bool _isValidJsonConfig;
    private string _localJsonConfig;
    private bool _isValidLocalJsonConfig;
    private SearchPortalMapsViewModel _searchPortalMapsViewModel;

    /// <summary>
    /// SaveJsonCmd's can-execute check reads this flag. It is set both by this class's own handler
    /// and by the window's editor-change handler.
    /// </summary>
    public bool IsValidJsonConfig
    {
        get => _isValidJsonConfig;
        set
        {
            _isValidJsonConfig = value;
            PropertyChanged.Raise(() => IsValidJsonConfig);
        }
    }

    public bool IsValidLocalJsonConfig
    {
        get => _isValidLocalJsonConfig;
        set
        {
            _isValidLocalJsonConfig = value;
            PropertyChanged.Raise(() => IsValidLocalJsonConfig);
        }
    }
}
