/*
 * Builds and persists the main and overview maps for a map host from saved plugin properties.
 * OnImportsSatisfied resolves every collaborator from the service provider and subscribes two
 * handlers to the properties object, which is the state they share. When properties are loaded,
 * the update handler restores credentials and then builds the main map in one of two ways: it
 * loads a portal item, or it rebuilds the map from stored JSON and reapplies local layers. It then
 * sets the overview map and applies the default bookmark. Before a save, the prepare handler does
 * the reverse and writes the current map JSON, local layers and credentials back into the same
 * properties.
 */
using Esri.ArcGISRuntime.ArcGISServices;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.LayersManagerPlugin.LayerConfiguration;
using WELNEVEL.LayersManagerPlugin.LayerProperties;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;
using WELNEVEL.LayersManagerPlugin.Legend;
using WELNEVEL.LayersManagerPlugin.MapJson;
using WELNEVEL.LayersManagerPlugin.Portal;
using WELNEVEL.LayersManagerPlugin.SearchPortalMaps;
using WELNEVEL.LayersManagerPlugin.Security;

namespace WELNEVEL.LayersManagerPlugin
{
    /// <summary>
    /// Collaborator fields stay null until OnImportsSatisfied runs, so neither property handler may
    /// fire before then.
    /// </summary>
    public class LayersManagerPlugin : SinglePlugin
    {
        #region fields
        /// <summary>
        /// Used only in OnImportsSatisfied to resolve the collaborators; GetService returns null
        /// for anything not registered.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private LayersManagerPluginProperties _properties;
        private LayerConfigurationViewModel _layerConfigurationViewModel;
        public LayerConfigurationModel LayerConfigurationModel { get; set; }
        private LayerPropMapper _layerPropMapper;
        private SearchPortalMapsViewModel _searchPortalMapsViewModel;
        private LegendViewModel _legendViewModel;
        private IMapPlugin _mapPlugin;
        private PortalViewModel _portalViewModel;
        private MapJsonViewModel _mapJsonViewModel;
        private IOverviewMapPlugin _overviewMapPlugin;
        private readonly ILogger<LayersManagerPlugin> _logger;
        private INotificationManager _notificationManager;
        private CredentialManager _credentialHelper;
        private IMapBookmark _bookmark;
        #endregion

        #region PluginProperties
        public override string Title => "Layers manager";
        #endregion

        #region constructor
        /// <summary>
        /// Only stores the provider and logger; all other dependencies are resolved later in
        /// OnImportsSatisfied.
        /// </summary>
        public LayersManagerPlugin(IServiceProvider serviceProvider, ILogger<LayersManagerPlugin> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }
        #endregion

        #region methods

        /// <summary>
        /// Properti byly nactny z XML (exe adresare)
        /// </summary>
        private async void PropertiesCommonPropertiesUpdated()
        {
            // Because the handler is async void, no caller can observe its exceptions, so the
            // whole body is wrapped here and failures end up only in the log.
            try
            {
                _logger.LogInformation("PropertiesCommonPropertiesUpdated started. ConfigurationType={Type}", _properties?.ConfigurationType);

                // Saved credentials are restored first, before any portal or map request below.
                await _credentialHelper?.Load(_properties.Credentials);

                if (_properties.ConfigurationType == LayerProperties.Model.ConfigurationType.Portal)
                {
                    _logger.LogDebug("Applying Portal configuration. IWA={IWA}", _properties.IntegratedWindowsAuthentication);
                    
                    // Falls back to an empty map when any of URL, username or password is blank,
                    // unless integrated Windows authentication is on. For example, a URL with an
                    // empty password and IWA off gives the empty map, while IWA on proceeds even
                    // if all three are blank.
                    if ((string.IsNullOrWhiteSpace(_properties?.PortalUrl) ||
                        string.IsNullOrWhiteSpace(_properties.PortalUsername) ||
                        string.IsNullOrWhiteSpace(_properties.PortalPassword)) &&
                        !_properties.IntegratedWindowsAuthentication)
                    {
                        _logger.LogWarning("Portal configuration selected but credentials/IWA are missing. Loading empty map.");
                        // An empty map with spatial reference WKID 5514; the JSON and overview
                        // paths use the same fallback.
                        _mapPlugin.SetMap(new Esri.ArcGISRuntime.Mapping.Map(SpatialReference.Create(5514)));
                        await _layerConfigurationViewModel.UpdateConfiguration();
                    }
                    else
                    {
                        _logger.LogDebug("Attempting to authenticate and load portal item. Url={Url}, ItemId={ItemId}", _properties.PortalUrl, _properties.PortalItemId);
                        // The order matters: a token is obtained, then the item is loaded into the
                        // map, and only then is the layer configuration refreshed from that map.
                        await _portalViewModel.TryGetToken();
                        await _portalViewModel.LoadPortalItem();
                        await _layerConfigurationViewModel.UpdateConfiguration();
                        _logger.LogDebug("Portal item loaded and configuration updated");
                    }
                }

                // ConfigurationType holds a single value, so at most one of the Portal and Json
                // branches runs; any other value skips both.
                if (_properties.ConfigurationType == LayerProperties.Model.ConfigurationType.Json)
                {
                    _logger.LogDebug("Applying JSON configuration");
                    if (_properties.MapConfig == null)
                    {
                        _logger.LogDebug("MapConfig is null -> creating empty map");
                        _mapPlugin.SetMap(new Esri.ArcGISRuntime.Mapping.Map(SpatialReference.Create(5514)));
                        await _layerConfigurationViewModel.UpdateConfiguration();
                    }
                    else
                    {
                        _logger.LogDebug("Loading map from JSON config");
                        // MapConfig holds the untyped object tree that PropertiesPrepareForSave
                        // deserialized, so it is turned back into JSON text for Map.FromJson.
                        var configuration = JsonConvert.SerializeObject(_properties.MapConfig);
                        if (!string.IsNullOrWhiteSpace(configuration))
                        {
                            _mapPlugin.SetMap(Esri.ArcGISRuntime.Mapping.Map.FromJson(configuration));

                            // A load failure is reported to the user but not rethrown, so local
                            // layers and the configuration refresh still run on the unloaded map.
                            try
                            {
                                await _mapPlugin.MapView.Map.LoadAsync();
                                _logger.LogDebug("Map loaded from JSON successfully");
                            }
                            catch (Exception ex)
                            {
                                _logger.LogError(ex, "Chyba pri nacitani mapy z json");
                                _notificationManager.AddNotification("Chyba", "Chyba pri nacitani mapy z json", NotificationTypeEnum.Error);
                            }

                            // Local layers saved with the properties are layered onto the map from
                            // JSON only after it has been loaded.
                            var mapConfig = _properties.LocalMapConfig;
                            MapUtils.SetLocalLayers(_mapPlugin.MapView.Map,
                                mapConfig.LocalLayers,
                                _layerPropMapper);
                            _logger.LogDebug("Local layers applied to map: Count={Count}", mapConfig.LocalLayers?.Count());
                            
                            await _layerConfigurationViewModel.UpdateConfiguration();
                            _logger.LogDebug("Configuration updated after JSON map load");
                        }
                        else
                        {
                            _logger.LogWarning("Serialized MapConfig is empty. Skipping map load.");
                        }
                    }
                }

                // Requires JSON mode and Enabled being exactly true; a missing LocalMapConfig or
                // MobileMapPackage counts as disabled through the null-conditional chain.
                if (_properties.ConfigurationType == LayerProperties.Model.ConfigurationType.Json &&
                    _properties.LocalMapConfig?.MobileMapPackage?.Enabled == true)
                {
                    _logger.LogDebug("MobileMapPackage.Enabled == true -> injecting MMPK layers");
                    _searchPortalMapsViewModel.SetMobileMapImp(null);
                }

                // The overview map is set no matter which configuration type is active, with an
                // empty WKID 5514 map as the fallback.
                if (_properties.OverviewMapConfig != null)
                {
                    _logger.LogDebug("Applying overview map configuration");
                    var configuration = JsonConvert.SerializeObject(_properties.OverviewMapConfig);
                    if (!string.IsNullOrWhiteSpace(configuration))
                    {
                        _overviewMapPlugin.SetMap(Esri.ArcGISRuntime.Mapping.Map.FromJson(configuration));
                    }
                    else
                    {
                        _logger.LogWarning("OverviewMapConfig serialized empty, loading default overview map");
                        _overviewMapPlugin.SetMap(new Esri.ArcGISRuntime.Mapping.Map(SpatialReference.Create(5514)));
                    }
                }
                else
                {
                    _logger.LogDebug("No OverviewMapConfig -> loading default overview map");
                    _overviewMapPlugin.SetMap(new Esri.ArcGISRuntime.Mapping.Map(SpatialReference.Create(5514)));
                }

                // The default bookmark is applied last, after both the main and overview maps have
                // been replaced.
                await _bookmark.ApplyDefault();
                _logger.LogDebug("Default bookmarks applied");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unhandled error in PropertiesCommonPropertiesUpdated");
            }
            finally
            {
                _logger.LogInformation("PropertiesCommonPropertiesUpdated finished");
            }
        }

        /// <summary>
        /// Pred zacatkem ulozeni properties
        /// </summary>
        private void PropertiesPrepareForSave(object sender, EventArgs e)
        {
            // Runs before properties are saved and mirrors the load path: it captures the local
            // layers from the live map so that the update handler can reapply them.
            MapUtils.LocalLayer[] localLayers = MapUtils.GetLocalLayers(_mapPlugin.MapView.Map, _layerPropMapper);            
            _properties.LocalMapConfig.LocalLayers = localLayers;

            // In Portal mode the map comes from the portal item on load, so no map JSON is kept;
            // other modes store the current map.
            if (_properties.ConfigurationType != LayerProperties.Model.ConfigurationType.Portal)
            {
                var mapConfig = _mapPlugin?.GetMapJson();
                // DeserializeObject without a target type yields a JSON object tree, which the
                // load path serializes back to text.
                _properties.MapConfig = JsonConvert.DeserializeObject(mapConfig);
            }
            else
            {
                _properties.MapConfig = null;
            }

            var overviewMapConfig = _overviewMapPlugin?.GetMapJson();
            // If the overview plugin returns no JSON, the previously stored overview configuration
            // is kept unchanged.
            if (overviewMapConfig != null)
            {
                _properties.OverviewMapConfig = JsonConvert.DeserializeObject(overviewMapConfig);
            }

            // The credential manager turns credentials into the string that Load receives on the
            // next properties update.
            _properties.Credentials = _credentialHelper?.PrepareForSave();
        }

        /// <summary>
        /// Beh plugin po nacteni XAML UI
        /// </summary>
        public override void ContentRendered()
        {
        }

        /// <summary>
        /// Beh plugin po inicialize pluginu
        /// </summary>
        public override void Initialized()
        {
            // Legend controls are set up only once initialization is done, after
            // OnImportsSatisfied has resolved the legend view model.
            _legendViewModel.InitializeControls();
        }

        /// <summary>
        /// Beh plugin po namapovani importu
        /// </summary>
        public override void OnImportsSatisfied()
        {
            // The properties are resolved first so the handlers can be attached. Those handlers
            // use fields assigned further down, so the events must not fire until this method
            // returns.
            _properties = _serviceProvider.GetService<LayersManagerPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _portalViewModel = _serviceProvider.GetService<PortalViewModel>();

            _properties.CommonPropertiesUpdated += PropertiesCommonPropertiesUpdated;
            _properties.PrepareForSave += PropertiesPrepareForSave;

            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _layerConfigurationViewModel = _serviceProvider.GetService<LayerConfigurationViewModel>();
            LayerConfigurationModel = _serviceProvider.GetService<LayerConfigurationModel>();
            _layerPropMapper = _serviceProvider.GetService<LayerPropMapper>();
            _searchPortalMapsViewModel =_serviceProvider.GetService<SearchPortalMapsViewModel>();
            _legendViewModel = _serviceProvider.GetService<LegendViewModel>();
            _mapJsonViewModel = _serviceProvider.GetService<MapJsonViewModel>();
            _overviewMapPlugin = _serviceProvider.GetService<IOverviewMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _credentialHelper = _serviceProvider.GetService<CredentialManager>(); 
            _bookmark = _serviceProvider.GetService<IMapBookmark>();
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
    #endregion
}
