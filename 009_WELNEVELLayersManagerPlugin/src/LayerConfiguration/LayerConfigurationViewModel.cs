/*
 * Backs the layer configuration window, where the user arranges the layers of the main map and,
 * when those services are registered, the overview and secondary maps. Catalog items are dragged
 * onto the window's tree views. DragOver decides whether a drop is allowed, and Drop either moves
 * an existing layer or sends catalog items through MakeLayersAsync, which builds ArcGIS Runtime
 * layers with CreateLayer or CreateLayersAsync and places them with RegisterLayerToGroup. Commands
 * create group layers, remove layers and open layer properties, and UpdateConfiguration copies the
 * main map's layers into the shared model. OnImportsSatisfied resolves every collaborator and
 * wires the drag handlers, so it must run before any command or drag event is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Input;
using WELNEVEL.CatalogModel.Common;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.CatalogModel.Model.GeoRSS;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.LocalTileCacheLayerModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.CatalogModel.Model.XML;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.StringExtensions;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.LayersManagerPlugin.DBLayers;
using WELNEVEL.LayersManagerPlugin.LayerProperties;
using WELNEVEL.LayersManagerPlugin.Security;
using Esri.ArcGISRuntime.Http;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Ogc;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using AuthenticationType = Esri.ArcGISRuntime.Security.AuthenticationType;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using FeatureLayer = Esri.ArcGISRuntime.Mapping.FeatureLayer;
using GroupLayer = Esri.ArcGISRuntime.Mapping.GroupLayer;
using Layer = Esri.ArcGISRuntime.Mapping.Layer;

namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration
{
    public class LayerConfigurationViewModel : IPartImportsSatisfiedNotification
    {
        private readonly ILogger<LayerConfigurationViewModel> _logger;
        /// <summary>
        /// Null when no secondary map service is registered. Every use either null-checks it or is
        /// reached only from that map's tree views, which are wired only when it exists.
        /// </summary>
        private ISecondaryMap _secondaryMap;

        private readonly IServiceProvider _serviceProvider;


        private ICommand _createGroupLayerCmd;
        /// <summary>
        /// Resolved from the container in OnImportsSatisfied. Its named tree views are the drag and
        /// drop targets, and the main basemap tree is re-laid out after each change.
        /// </summary>
        private LayerConfigurationWindow _window;
        
        private IMapPlugin _mapPlugin;
        /// <summary>
        /// Shared model holding the lists of base and operational layers. UpdateConfiguration
        /// refills it from the main map; group creation and layer removal also update it, always
        /// with null-conditional calls.
        /// </summary>
        private LayerConfigurationModel _model;

        /// <summary>
        /// Optional. Wherever it is null, error messages fall back to modal message boxes.
        /// </summary>
        private INotificationManager _notificationManager;

        private ICommand _removeLayerCmd;
        private ICommand _settingLayerCmd;
        private LayerPropertiesViewModel _layerPropertiesViewModel;

        /// <summary>
        /// Each command is created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand CreateGroupLayerCmd =>
            _createGroupLayerCmd ??=
                new RelayCommand(CreateGroupLayerExecute, CanCreateGroupLayerExecute);

        public LayerConfigurationModel Model => _model;

        public ICommand RemoveLayerCmd => _removeLayerCmd ?? (_removeLayerCmd = new RelayCommand(RemoveLayer, CanRemoveLayer));

        public ICommand SettingLayerCmd => _settingLayerCmd ?? (_settingLayerCmd = new RelayCommand(SettingLayer, CanSettingLayer));

        /// <summary>
        /// Null when no overview map service is registered, with the same null handling as the
        /// secondary map.
        /// </summary>
        private IOverviewMapPlugin _overviewMap;
        /// <summary>
        /// Receives a ServiceCredential for a service URL before the layer for that URL is created.
        /// </summary>
        private CredentialManager _credentialHelper;
        
        /// <summary>
        /// Only stores the provider and the logger. Every other field stays null until
        /// OnImportsSatisfied runs.
        /// </summary>
        public LayerConfigurationViewModel(IServiceProvider serviceProvider, ILogger<LayerConfigurationViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        #region Implementation of IPartImportsSatisfiedNotification

        /// <summary>
        /// Resolves all optional collaborators, binds the window to this instance, and then
        /// registers a drag-over and a drop handler on each tree view. The window has to be
        /// resolved first, because the handlers attach to its controls. Each lambda fixes the
        /// collection type and the map type of its tree, so that a drop on the empty area of a tree
        /// resolves to that map's collection. The final true argument makes the handlers run even
        /// for events that an inner control has already marked handled.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _secondaryMap = _serviceProvider.GetService<ISecondaryMap>();
            _overviewMap = _serviceProvider.GetService<IOverviewMapPlugin>();
            _model = _serviceProvider.GetService<LayerConfigurationModel>();
            _layerPropertiesViewModel = _serviceProvider.GetService<LayerPropertiesViewModel>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _credentialHelper = _serviceProvider.GetService<CredentialManager>();
            _window = _serviceProvider.GetService<LayerConfigurationWindow>();
            // Bindings for the commands and the Model property resolve against this view model.
            _window.DataContext = this;
            
            
            DragDropManager.AddDragOverHandler(_window.MainBasemapTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Basemap, MapType.MainMap), true);
            DragDropManager.AddDropHandler(_window.MainBasemapTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Basemap, MapType.MainMap), true);
            DragDropManager.AddDragOverHandler(_window.MainOperationLayerTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Operational, MapType.MainMap), true);
            DragDropManager.AddDropHandler(_window.MainOperationLayerTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Operational, MapType.MainMap), true);
            DragDropManager.AddDragOverHandler(_window.MainBasemapReferenceTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Reference, MapType.MainMap), true);
            DragDropManager.AddDropHandler(_window.MainBasemapReferenceTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Reference, MapType.MainMap), true);
            // The overview trees receive handlers only when the overview service exists, because
            // GetLayersCollection dereferences that service when it is asked for
            // MapType.OverviewMap.
            if(_overviewMap != null)
            {
                DragDropManager.AddDragOverHandler(_window.OverviewBasemapTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Basemap, MapType.OverviewMap), true);
                DragDropManager.AddDropHandler(_window.OverviewBasemapTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Basemap, MapType.OverviewMap), true);
                DragDropManager.AddDragOverHandler(_window.OverviewOperationLayerTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Operational, MapType.OverviewMap), true);
                DragDropManager.AddDropHandler(_window.OverviewOperationLayerTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Operational, MapType.OverviewMap), true);
                DragDropManager.AddDragOverHandler(_window.OverviewBasemapReferenceTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Reference, MapType.OverviewMap), true);
                DragDropManager.AddDropHandler(_window.OverviewBasemapReferenceTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Reference, MapType.OverviewMap), true);
            }
            if(_secondaryMap != null)
            {
                DragDropManager.AddDragOverHandler(_window.SecondaryBasemapTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Basemap, MapType.SecondaryMap), true);
                DragDropManager.AddDropHandler(_window.SecondaryBasemapTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Basemap, MapType.SecondaryMap), true);
                DragDropManager.AddDragOverHandler(_window.SecondaryOperationLayerTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Operational, MapType.SecondaryMap), true);
                DragDropManager.AddDropHandler(_window.SecondaryOperationLayerTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Operational, MapType.SecondaryMap), true);
                DragDropManager.AddDragOverHandler(_window.SecondaryBasemapReferenceTreeView, (sender, e) => DragOver(sender, e, LayerCollectionType.Reference, MapType.SecondaryMap), true);
                DragDropManager.AddDropHandler(_window.SecondaryBasemapReferenceTreeView, (sender, e) => Drop(sender, e, LayerCollectionType.Reference, MapType.SecondaryMap), true);
            }

            // HttpRequestBegin is a static event, so from here on this handler sees every request
            // made through the ArcGIS Runtime HTTP handler in the process, not only those from
            // this window.
            ArcGISHttpClientHandler.HttpRequestBegin += OnHttpRequestBegin;
            
        }
        

        /// <summary>
        /// Rewrites outgoing requests before they are sent. Only GetMap requests to one specific
        /// WMS host and path are changed; every other request passes through untouched.
        /// </summary>
        private void OnHttpRequestBegin(object sender, HttpRequestMessage e)
        {
            // The host and path tests are case-sensitive, while the service and request parameters
            // are compared in lowercase, so "SERVICE=WMS" and "service=wms" both match.
            if (e.RequestUri.Host.Contains("wms.distributor.example") && e.RequestUri.AbsolutePath.Contains("gssogc/ogc") &&
                e.RequestUri.Query.ToLower().Contains("service=wms") && e.RequestUri.Query.ToLower().Contains("request=getmap")) 
            {
                // ParseQueryString reads keys case-insensitively, so the WIDTH, HEIGHT and BBOX
                // lookups below work whatever case the original request used.
                var queryParams = HttpUtility.ParseQueryString(e.RequestUri.Query);
                
                // Fixed request with its own version, CRS, layer list, styles, format and
                // transparency. Of the original request, only the image size and the bounding box
                // are carried over.
                string query = "https://wms.distributor.example/gssogc/ogc?SERVICE=WMS&REQUEST=GetMap&VERSION=1.3.0&CRS=EPSG:5514&LAYERS=NTL,STL,VTL,Rest%20Theme&STYLES=Default,Default,Default,Default&FORMAT=image/png&TRANSPARENT=TRUE";
                // A parameter that is missing from the original query is interpolated as an empty
                // value, for example "&BBOX=".
                query += $"&WIDTH={queryParams["WIDTH"]}&HEIGHT={queryParams["HEIGHT"]}&BBOX={queryParams["BBOX"]}";
                // Replacing the RequestUri on the message before it is sent makes the runtime
                // fetch the rewritten URL instead of the original one.
                e.RequestUri = new Uri(query);
                
            }
        }

        #endregion
        /// <summary>
        /// Group creation is always enabled. What actually happens depends on the command
        /// parameter, as described in CreateGroupLayerExecute.
        /// </summary>
        private bool CanCreateGroupLayerExecute(object o)
        {
            return true;
        }

        private bool CanRemoveLayer(object o)
        {
            return true;
        }

        /// <summary>
        /// The properties command is enabled only when the parameter is a Runtime Layer, which
        /// matches the cast in SettingLayer.
        /// </summary>
        private bool CanSettingLayer(object o)
        {
            return o is Layer;
        }
        /// <summary>
        /// Copies a DropInfo with a new target group and an Inside position, so the children go into
        /// that group. CollectionType is not copied and stays at its default.
        /// </summary>
        private DropInfo CreateCopyDropInfo(DropInfo dropInfo, GroupLayer groupLayer)
        {
            DropInfo dropI = new DropInfo
            {
                DraggedItem = dropInfo.DraggedItem,
                DropPosition = DropPosition.Inside,
                DropTargetItem = groupLayer,
                Index = dropInfo.Index
            };
            return dropI;
        }
        /// <summary>
        /// Prompts for a name and creates an empty group layer with a new GUID id. The parameter
        /// chooses where it goes: the string "Operational" adds it to the main map's operational
        /// layers and to the model, and an existing GroupLayer receives it as a child. Any other
        /// parameter creates the group without attaching it anywhere.
        /// </summary>
        private void CreateGroupLayerExecute(object o)
        {
            RadWindow.Prompt(new DialogParameters
            {
                Header = "Vytvoření group layer",
                Content = "Zadejte název pro group layer",
                Closed = (sender, args) =>
                {
                    // DialogResult is a nullable bool, so only an explicit OK passes. Cancel or
                    // closing the window yields false or null and creates nothing.
                    if (args.DialogResult == true)
                    {
                        string title = args.PromptResult;
                        // An empty name aborts. A name made only of spaces is still accepted.
                        if (string.IsNullOrEmpty(title))
                            return;

                        // The layer collection is set explicitly so that the new group can receive
                        // children immediately.
                        GroupLayer newGroupLayer = new GroupLayer
                        {
                            Id = GetUuid(),
                            Name = title,
                            Layers = new LayerCollection()
                        };

                        if (o is string p)
                        {
                            if (p == "Operational")
                            {
                                _mapPlugin.MapView.Map.OperationalLayers.Add(newGroupLayer);
                                // The model mirrors the main map's operational layers, so it gets
                                // the same instance.
                                _model?.OperationalLayers.Add(newGroupLayer);
                            }
                        }

                        // A child added to a parent group is not added to the model, which lists
                        // only top-level layers.
                        if (o is GroupLayer parentGroup)
                        {
                            parentGroup.Layers.Add(newGroupLayer);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Converts one catalog item into a Runtime layer by testing its type in turn. The tests
        /// are independent ifs, not else-ifs, and the method returns null when no test matches.
        /// Token-secured ArcGIS services register their credential with the credential manager
        /// before the layer is constructed. Every generated layer receives a fresh GUID id, which
        /// FindParent and FindAndGetParent later use to locate it.
        /// </summary>
        private async Task<Layer> CreateLayer(object layerObject)
        {
            Layer layer = null;
            // Feature service layer: the Runtime FeatureLayer is created straight from the service
            // URL and keeps the catalog name.
            if (layerObject is ArcGISServerFeatureLayer arcGisServerLayer)
            {
                // The credential is registered even when NetworkCredentials is null. In that case
                // it carries a null username and a null password.
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = arcGisServerLayer.NetworkCredentials?.UserName,
                    Password = arcGisServerLayer.NetworkCredentials?.Password,
                    Url = arcGisServerLayer.Url
                });

                layer = new FeatureLayer(new Uri(arcGisServerLayer.Url))
                {
                    Name = arcGisServerLayer.Name, 
                    Id = GetUuid()
                };
                LogLayer(arcGisServerLayer.Url, layer.Id, layer.GetType().Name);
            }

            // Local tile package. A path containing ".vtpk" gives a vector tiled layer, and any
            // other path gives a raster tiled layer. The source comes from RealPath after
            // environment variables are expanded, while the ".vtpk" test is made on Path.
            if (layerObject is LocalTileCacheLayer localTileCacheLayer)
            {
                if (localTileCacheLayer.Path.Contains(".vtpk"))
                {
                    layer = new ArcGISVectorTiledLayer()
                    {
                        Id = GetUuid(), Name = "Local Vector Tile Cache", Source = new Uri(localTileCacheLayer.RealPath.EvaluateEnvironmentVariables())
                    };
                    LogLayer(localTileCacheLayer.RealPath, layer.Id, layer.GetType().Name);
                }
                else
                {
                    layer = new ArcGISTiledLayer
                    {
                        Id = GetUuid(), Name = "Local Tile Cache", Source = new Uri(localTileCacheLayer.RealPath.EvaluateEnvironmentVariables())
                    };
                    LogLayer(localTileCacheLayer.RealPath, layer.Id, layer.GetType().Name);
                }
            }

            // Tiled map service. A missing display name becomes "Tile Service", and a missing min
            // or max scale becomes 0, which the Runtime treats as no scale limit at that end.
            if (layerObject is TiledServiceLayer tiledServiceLayer)
            {
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = tiledServiceLayer.NetworkCredential?.UserName,
                    Password = tiledServiceLayer.NetworkCredential?.Password,
                    Url = tiledServiceLayer.URL
                });

                layer = new ArcGISTiledLayer(new Uri(tiledServiceLayer.URL))
                {
                    Name = string.IsNullOrEmpty(tiledServiceLayer.DisplayName) ? string.Format("Tile Service") : tiledServiceLayer.DisplayName, Id = GetUuid(), MaxScale = tiledServiceLayer.MaxScale ?? 0, MinScale = tiledServiceLayer.MinScale ?? 0
                };
                // The layer is not loaded at this point, so its SpatialReference is normally still
                // null here.
                LogLayer(tiledServiceLayer.URL, layer.Id, layer.GetType().Name, layer.SpatialReference?.Wkid);
            }

            // Vector tile service from a URL. Only the id is set, so the layer keeps whatever name
            // the Runtime gives it.
            if (layerObject is VectorTiledServiceLayer vectorTileLayer)
            {
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = vectorTileLayer.NetworkCredential?.UserName,
                    Password = vectorTileLayer.NetworkCredential?.Password,
                    Url = vectorTileLayer.URL
                });

                layer = new ArcGISVectorTiledLayer(new Uri(vectorTileLayer.URL))
                {
                    Id = GetUuid()
                };
                LogLayer(vectorTileLayer.URL, layer.Id, layer.GetType().Name);
            }

            if (layerObject is ArcGISServerVectorTileLayer arcGisServerVectorTileLayer)
            {
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = arcGisServerVectorTileLayer.NetworkCredentials?.UserName,
                    Password = arcGisServerVectorTileLayer.NetworkCredentials?.Password, 
                    Url = arcGisServerVectorTileLayer.Url
                });

                layer = new ArcGISVectorTiledLayer(new Uri(arcGisServerVectorTileLayer.Url))
                {
                    Id = GetUuid()
                };
                LogLayer(arcGisServerVectorTileLayer.Url, layer.Id, layer.GetType().Name);
            }

            // WMS service. The credential is registered only when a username is set, using network
            // credentials rather than a token.
            if (layerObject is WMSServiceLayer wmsServiceLayer)
            {
                if (!string.IsNullOrWhiteSpace(wmsServiceLayer.UserName))
                {
                    ServiceCredential serviceCredential = new ServiceCredential
                    {
                        Type = AuthenticationType.NetworkCredential,
                        Url = wmsServiceLayer.URL,
                        Username = wmsServiceLayer.UserName,
                        Password = wmsServiceLayer.UserPassword
                    };
                    await _credentialHelper?.Add(serviceCredential);
                }

                // The service is loaded first so that all of its layer names can be collected. The
                // WmsLayer built from those names then shows every layer of the service at once.
                var wmsService = new WmsService(new Uri(wmsServiceLayer.URL));
                await wmsService.LoadAsync();
                var allLayerNames = LayerUtils.GetAllLayerNames(wmsService.ServiceInfo.LayerInfos);
                
                layer = new WmsLayer(new Uri(wmsServiceLayer.URL), allLayerNames)
                {
                    Id = Guid.NewGuid().ToString(),
                    Name = "WMS Layer"
                };
                // The layer is loaded here, so a load failure propagates out of CreateLayer,
                // through MakeLayersAsync, into Drop.
                await layer.LoadAsync();
                LogLayer(wmsServiceLayer.URL, layer.Id, layer.GetType().Name);
            }

            // WMS sub-layer. A layer is created only when the root is a WMSServiceLayer, and it
            // requests all of the root's sub-layers while carrying the sub-layer's name.
            if (layerObject is WmsSubLayer wmsSubLayer)
            {
                if (wmsSubLayer.WMSLayerRoot is WMSServiceLayer rootServiceLayer)
                {
                    layer = new WmsLayer(new Uri(rootServiceLayer.URL), rootServiceLayer.SubLayers.Select(x => x.Name))
                    {
                        Id = GetUuid(),
                        Name = wmsSubLayer.Name
                    };
                    LogLayer(rootServiceLayer.URL, layer.Id, layer.GetType().Name);
                }
            }

            // WMTS service. The credential rules are the same as for WMS, and the catalog's Layer
            // value chooses the tile layer within the service.
            if (layerObject is WMTSServiceLayer wmtsServiceLayer)
            {
                if (!string.IsNullOrWhiteSpace(wmtsServiceLayer.UserName))
                {
                    ServiceCredential serviceCredential = new ServiceCredential
                    {
                        Type = AuthenticationType.NetworkCredential,
                        Url = wmtsServiceLayer.URL,
                        Username = wmtsServiceLayer.UserName,
                        Password = wmtsServiceLayer.UserPassword
                    };
                    await _credentialHelper?.Add(serviceCredential);
                }


                layer = new WmtsLayer(new Uri(wmtsServiceLayer.URL), wmtsServiceLayer.Layer)
                {
                    Id = GetUuid(), 
                    Name = string.Format("Wmts layer")
                };
                LogLayer(wmtsServiceLayer.URL, layer.Id, layer.GetType().Name);
            }
            
            // One layer of an ArcGIS map service. Its Type string selects the kind of layer to
            // build. Any type other than the two handled here leaves the result null, and DragOver
            // already refuses the "Group Layer" type.
            if (layerObject is ArcGISServerMapServerLayer arcGisServerMapServerLayer)
            {
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = arcGisServerMapServerLayer.NetworkCredentials?.UserName,
                    Password = arcGisServerMapServerLayer.NetworkCredentials?.Password, 
                    Url = arcGisServerMapServerLayer.Url
                });
                if (arcGisServerMapServerLayer.Type == "Feature Layer")
                {
                    // A token is fetched from the layer's token URL before the feature layer is
                    // created.
                    await ArcGisServerTokenManager.GetArcgisServerTokenAsync(arcGisServerMapServerLayer.GetTokenUrl);
                    layer = new FeatureLayer(new Uri(arcGisServerMapServerLayer.Url))
                    {
                        Name = arcGisServerMapServerLayer.Name, 
                        Id = GetUuid(),
                        MaxScale = arcGisServerMapServerLayer.MaxScale ?? 0,
                        MinScale = arcGisServerMapServerLayer.MinScale ?? 0 
                    };
                    LogLayer(arcGisServerMapServerLayer.Url, layer.Id, layer.GetType().Name);
                }
                else if (arcGisServerMapServerLayer.Type == "Raster Layer")
                {
                    // Raster layers are drawn as a map image layer of the whole parent service,
                    // Service.Url, not of the single layer URL that is logged below.
                    layer = new ArcGISMapImageLayer
                    {
                        Name = arcGisServerMapServerLayer.Name, 
                        Id = GetUuid(),
                        Source = new Uri(arcGisServerMapServerLayer.Service.Url), 
                        MaxScale = arcGisServerMapServerLayer.MaxScale ?? 0,
                        MinScale = arcGisServerMapServerLayer.MinScale ?? 0
                    };
                    LogLayer(arcGisServerMapServerLayer.Url, layer.Id, layer.GetType().Name);
                }
            }

            if (layerObject is ArcGISServerVectorTileLayer arcGisServerVectorLayer)
            {
                await _credentialHelper.Add(new ServiceCredential
                {
                    Type = AuthenticationType.Token,
                    Username = arcGisServerVectorLayer.NetworkCredentials?.UserName,
                    Password = arcGisServerVectorLayer.NetworkCredentials?.Password, 
                    Url = arcGisServerVectorLayer.Url
                });
                layer = new ArcGISVectorTiledLayer(new Uri(arcGisServerVectorLayer.Url))
                {
                    Name = arcGisServerVectorLayer.Name, Id = GetUuid(), MaxScale = arcGisServerVectorLayer.MaxScale ?? 0, MinScale = arcGisServerVectorLayer.MinScale ?? 0
                };
                LogLayer(arcGisServerVectorLayer.Url, layer.Id, layer.GetType().Name);
            }

            // Point sources: their points are read into a layer that reloads them as the map moves.
            if (layerObject is SQLLayer sqlLayer)
            {
                layer = await DbPointLayer.CreateAsync(sqlLayer, _mapPlugin);
            }

            if (layerObject is JSONLayer jsonLayer)
            {
                layer = await DbPointLayer.CreateAsync(jsonLayer, _mapPlugin);
            }

            if (layerObject is XMLLayer xmlLayer)
            {
                layer = await DbPointLayer.CreateAsync(xmlLayer, _mapPlugin);
            }

            if (layerObject is GeoRSSService geoRssService)
            {
                layer = await DbPointLayer.CreateAsync(geoRssService, _mapPlugin);
            }

            return layer;
        }

        /// <summary>
        /// Builds an empty group layer for a catalog container, such as a tree folder, a server
        /// folder, a server group layer or a server. Its name comes from the container, except that
        /// a server is named by its base URL and any other type gets an empty name. The parent
        /// argument is not read.
        /// </summary>
        private GroupLayer CreateLayerGroup(object baseLayerObject, object parent)
        {
            GroupLayer layer = new GroupLayer
            {
                Layers = new LayerCollection(), 
                Id = GetUuid()
            };
            if (baseLayerObject is TreeFolderObject)
            {
                layer.Name = (baseLayerObject as TreeFolderObject).Name;
            }
            else if (baseLayerObject is ArcGISServerFolder)
            {
                layer.Name = (baseLayerObject as ArcGISServerFolder).Name;
            }
            else if (baseLayerObject is ArcGISServerGroupLayer)
            {
                layer.Name = (baseLayerObject as ArcGISServerGroupLayer).Name;
            }
            else if (baseLayerObject is ArcGISServer)
            {
                layer.Name = (baseLayerObject as ArcGISServer).BaseURL;
            }
            else
            {
                layer.Name = "";
            }

            LogLayer(null, layer.Id, layer.GetType().Name);
            return layer;
        }

        /// <summary>
        /// Turns one ArcGIS Server service into a list of Runtime layers according to its service
        /// type. The token credential for the service URL is registered first. An unsupported type
        /// produces an error notification and an empty list, so the caller then registers nothing.
        /// </summary>
        private async Task<List<Layer>> CreateLayersAsync(ArcGISServerService arcGisServerService)
        {
            await _credentialHelper.Add(new ServiceCredential
            {
                Type = AuthenticationType.Token,
                Username = arcGisServerService.NetworkCredential?.UserName,
                Password = arcGisServerService.NetworkCredential?.Password,
                Url = arcGisServerService.Url
            });

            List<Layer> layers = new List<Layer>();
            switch (arcGisServerService.Type)
            {
                // Server: each item goes through CreateLayer. An item that matches no type in
                // CreateLayer adds null to the list.
                case ServiceTypeEnum.Server:

                    // Each item's layer is added to the list when its CreateLayer call finishes; the
                    // list is returned only after the last one.
                    foreach (var layer in arcGisServerService.Items)
                    {
                        Layer l = await CreateLayer(layer);
                        layers.Add(l);
                    }
                    break;
                // Map service: a single map image layer covers the whole service. Null scales
                // become 0.
                case ServiceTypeEnum.MapServer:
                    
                    var mapImageLayer = new ArcGISMapImageLayer()
                    {
                        Name = arcGisServerService.Name,
                        Id = GetUuid(),
                        Source = new Uri(arcGisServerService.Url),
                        MaxScale = arcGisServerService.MaxScale ?? 0,
                        MinScale = arcGisServerService.MinScale ?? 0
                    };
                    layers.Add(mapImageLayer);
                    LogLayer(mapImageLayer.Source.ToString(), mapImageLayer.Id, mapImageLayer.GetType().Name);
                    break;
                // Image service: a token is fetched first, and the service is then shown through a
                // map image layer built from the service URL, in the same way as a map service.
                case ServiceTypeEnum.ImageServer:

                    await ArcGisServerTokenManager.GetArcgisServerTokenAsync(arcGisServerService.GetTokenUrl);
                    var imageLayer = new ArcGISMapImageLayer()
                    {
                        Name = arcGisServerService.Name,
                        Id = GetUuid(),
                        Source = new Uri(arcGisServerService.Url),
                        MinScale = arcGisServerService.MinScale ?? 0,
                        MaxScale = arcGisServerService.MaxScale ?? 0
                    };
                    layers.Add(imageLayer);
                    LogLayer(imageLayer.Source.ToString(), imageLayer.Id, imageLayer.GetType().Name);
                    break;
                // Vector tile service: no id or name is set, so it keeps the Runtime defaults.
                case ServiceTypeEnum.VectorTileServer:
                    
                    var vectorTileLayer = new ArcGISVectorTiledLayer(new Uri(arcGisServerService.Url));
                    layers.Add(vectorTileLayer);
                    LogLayer(vectorTileLayer.Source.ToString(), vectorTileLayer.Id, vectorTileLayer.GetType().Name);
                    break;
                default:
                    // Geocode, network and geodata services never reach this branch from a drag,
                    // because DragOver refuses them.
                    if (_notificationManager == null)
                    {
                        TelerikUtils.PredefinedDialogs.RadWindowHelper.ShowErrorMB("Administrace mapových vrstev", string.Format("Vrstva typu {0} nelze přidat do mapy", arcGisServerService.Type));
                    }
                    else
                    {
                        _notificationManager.AddNotification("Administrace mapových vrstev", string.Format("Vrstva typu {0} nelze přidat do mapy", arcGisServerService.Type), NotificationTypeEnum.Error);
                    }
                    break;
            }
            return layers;
        }

        /// <summary>
        /// Depth-first search for the group that directly contains the id. It returns the innermost
        /// direct parent, or null when the layer sits at the top level or is absent.
        /// </summary>
        // The layers of every map that the window edits, so a group is found on any of them.
        private IReadOnlyList<Layer> AllMapsLayers => new[] { _mapPlugin.MapView, _overviewMap?.MapView, _secondaryMap?.MapView }
            .Where(mapView => mapView?.Map != null).SelectMany(mapView => mapView.Map.AllLayers).ToList();

        /// <summary>
        /// Example: for A containing group B, which contains C, FindParent("C") first checks A's
        /// direct children, finds no C, and then recurses into B, where C is a direct child, so it
        /// returns B rather than A. Layer ids are compared by string equality.
        /// </summary>
        private GroupLayer FindParent(string id, IReadOnlyList<Layer> layers)
        {
            foreach (var layer in layers)
            {
                if (layer is GroupLayer groupLayer)
                {
                    if (groupLayer.Layers.FirstOrDefault(x => x.Id == id) != null)
                    {
                        return groupLayer;
                    }

                    var result = FindParent(id, groupLayer.Layers);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Groups are searched on every map. Top-level collections are then checked in the
        /// order main, overview, secondary, and base before reference before operational within
        /// each map. The first match wins.
        /// </summary>
        private (MapType? mapType, LayerCollectionType? collectionType, GroupLayer parent) FindAndGetParent(object layerObject)
        {
            // Anything that is not a Runtime Layer yields all nulls.
            if (layerObject is Layer layer)
            {
                var parent = FindParent(layer.Id, AllMapsLayers);
                if (parent != null)
                {
                    // A nested layer is reported only by its parent group. The map and collection
                    // types are left null, so callers must look at parent first.
                    return (null, null, parent);
                }

                var maps = new List<(MapView mapView, MapType mapType)>
                {
                    (_mapPlugin.MapView, MapType.MainMap),
                    (_overviewMap?.MapView, MapType.OverviewMap),
                    (_secondaryMap?.MapView, MapType.SecondaryMap)
                };
                foreach (var (mapView, mapType) in maps)
                {
                    if (mapView == null)
                    {
                        continue;
                    }

                    // Only top-level entries are compared here. A layer found here is reported
                    // with a null parent, because the search above returned null.
                    if (mapView.Map.Basemap.BaseLayers.FirstOrDefault(x => x.Id == layer.Id) != null)
                    {
                        return (mapType, LayerCollectionType.Basemap, parent);
                    }

                    if (mapView.Map.Basemap.ReferenceLayers.FirstOrDefault(x => x.Id == layer.Id) != null)
                    {
                        return (mapType, LayerCollectionType.Reference, parent);
                    }

                    if (mapView.Map.OperationalLayers.FirstOrDefault(x => x.Id == layer.Id) != null)
                    {
                        return (mapType, LayerCollectionType.Operational, parent);
                    }
                }
            }

            // All nulls also means the layer is on no map. If that result is passed to
            // RemoveFromMap, GetLayersCollection throws ArgumentOutOfRangeException.
            return (null, null, null);
        }

        /// <summary>
        /// Finds the group that a drop target belongs to. With isGroupParent false, used for Inside
        /// drops, a target group is itself the parent. Otherwise, and for any plain layer, the
        /// target's enclosing group is returned, or null when the target sits at the top level.
        /// </summary>
        private GroupLayer GetParent(object layerObject, bool isGroupParent)
        {
            if (layerObject is GroupLayer groupLayer)
            {
                if (isGroupParent)
                {
                    return FindParent(groupLayer.Id, AllMapsLayers);
                }

                return layerObject as GroupLayer;
            }

            if (layerObject is Layer layer)
            {
                return FindParent(layer.Id, AllMapsLayers);
            }

            return null;
        }

        private string GetUuid()
        {
            return Guid.NewGuid().ToString();
        }

        private void LogLayer(string url, string id, string type, int? spatialReference = default)
        {
            
        }

        /// <summary>
        /// Recursively turns a dropped catalog item into layers. Containers, meaning tree folders,
        /// servers, server group layers and server folders, first become a group layer placed at
        /// the drop position, and their children are then built inside that group. Services and
        /// single layers are created and placed directly. Each call ends with a layout refresh and
        /// a config-changed event, so a folder holding two plain layers fires the event three times
        /// here, and Drop fires it once more.
        /// </summary>
        private async Task MakeLayersAsync(DropInfo dropInfo, object data)
        {
            if (data is TreeFolderObject)
            {
                var groupLayer = data as TreeFolderObject;

                var layer = CreateLayerGroup(groupLayer, dropInfo.DropTargetItem);
                // The group has to be registered before the children are processed, because their
                // DropInfo targets it and FindParent must be able to find it on a map.
                RegisterLayerToGroup(layer, dropInfo);
                // The copy keeps the index but targets the new group with an Inside position, so
                // the children land in it.
                var dropI = CreateCopyDropInfo(dropInfo, layer);

                // Each child is awaited in turn, so the children keep the catalog's order and exist
                // before the layout refresh and config-changed call below.
                foreach (var o in groupLayer.ObjectsList) await MakeLayersAsync(dropI, o);
            }
            else if (data is ArcGISServer)
            {
                var arcGisServer = data as ArcGISServer;
                var groupLayer = CreateLayerGroup(arcGisServer, dropInfo.DropTargetItem);
                RegisterLayerToGroup(groupLayer, dropInfo);
                var dropI = CreateCopyDropInfo(dropInfo, groupLayer);
                
                foreach (var arcGisBaseObject in arcGisServer.Items) await MakeLayersAsync(dropI, arcGisBaseObject);
            }
            else if (data is ArcGISServerGroupLayer)
            {
                var groupLayerData = data as ArcGISServerGroupLayer;
                var groupLayer = CreateLayerGroup(groupLayerData, dropInfo.DropTargetItem);
                RegisterLayerToGroup(groupLayer, dropInfo);
                var dropI = CreateCopyDropInfo(dropInfo, groupLayer);
                
                foreach (var layer in groupLayerData.Layers) await MakeLayersAsync(dropI, layer);
            }
            else if (data is ArcGISServerFolder)
            {
                var arcGisServerFolder = data as ArcGISServerFolder;
                var groupLayer = CreateLayerGroup(arcGisServerFolder, dropInfo.DropTargetItem);
                RegisterLayerToGroup(groupLayer, dropInfo);
                var dropI = CreateCopyDropInfo(dropInfo, groupLayer);
                foreach (var arcGisBaseObject in arcGisServerFolder.Items) await MakeLayersAsync(dropI, arcGisBaseObject);
            }
            else if (data is ArcGISServerService)
            {
                // Every layer of the service is registered with the same DropInfo. For a drop
                // After a target inside a group at index 1, RegisterLayerToGroup raises Index to 2
                // for the first layer and 3 for the second, so the layers keep the order of the
                // list.
                var arcGisServerService = data as ArcGISServerService;
                var layers = await CreateLayersAsync(arcGisServerService);
                layers.ForEach(layer => RegisterLayerToGroup(layer, dropInfo));
            }
            else if (data is ArcGISServerFeatureLayer || 
                data is LocalTileCacheLayer || 
                data is TiledServiceLayer || 
                data is VectorTiledServiceLayer || 
                data is WMSServiceLayer || 
                data is WMTSServiceLayer || 
                data is ArcGISServerMapServerLayer || 
                data is SQLLayer || 
                data is JSONLayer || 
                data is XMLLayer || 
                data is GeoRSSService)
            {
                // A null result, meaning an unsupported item or an unhandled server layer type, is
                // skipped without any message.
                var layer = await CreateLayer(data);
                if (layer != null)
                {
                    RegisterLayerToGroup(layer, dropInfo);
                }
            }

            _window.MainBasemapTreeView.UpdateLayout();
            _mapPlugin.InvokeMapConfigChanged();
        }

        /// <summary>
        /// Places a new layer relative to the drop target described by dropInfo and may change
        /// dropInfo.Index, which later calls with the same DropInfo rely on. A layer target places
        /// the layer in that target's group or, when the target is top level, in the target's map
        /// collection. A LayerCollection target with an Inside position appends the layer. With no
        /// target at all, the layer goes to the main map collection named by CollectionType.
        /// </summary>
        private void RegisterLayerToGroup(Layer layer, DropInfo dropInfo)
        {
            var dropLayer = dropInfo.DropTargetItem as Layer;
            if (dropLayer != null)
            {
                // Index is the target's position, so a drop After it moves one slot further on.
                // The change persists in the shared dropInfo.
                if (dropInfo.DropPosition == DropPosition.After)
                {
                    dropInfo.Index++;
                }

                // For Inside drops a target group is itself the parent. For Before and After drops
                // the parent is the group that contains the target.
                var parent = GetParent(dropInfo.DropTargetItem, dropInfo.DropPosition != DropPosition.Inside);
                if (parent != null)
                {
                    SetParent(layer, parent);
                    // A failed add is logged and reported, and processing continues. The reorder
                    // step below still runs for Before and After drops.
                    try
                    {
                        parent.Layers.Add(layer);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error while adding layer to parent");
                        if (_notificationManager == null)
                        {
                            MessageBoxHelper.ShowWarningMB("Mapové vrstvy", $"Nebyla inicializována {layer.Id}.");
                        }
                        else
                        {
                            _notificationManager.AddNotification("Mapové vrstvy", $"Nebyla inicializována {layer?.Id ?? "null"}.", NotificationTypeEnum.Error);
                        }
                    }

                    if (dropInfo.DropPosition != DropPosition.Inside)
                    {
                        // The new layer was appended last and is moved to the requested slot.
                        // Example: with a parent of 4 layers and Index 2, Move(3, 2). If Index is
                        // 5, which is count or more, it becomes Move(3, 4)… more precisely Move(3,
                        // count - 1 = 4 - 1), so with count 5 after the add and Index 5, Move(4,
                        // 4) leaves the layer at the end.
                        var count = parent.Layers.Count;
                        var index = dropInfo.Index;
                        parent.Layers.Move(count - 1, index >= count ? index - 1 : index);
                    }
                }
                else
                {
                    // Top-level targets resolve against the collection of the map that holds the
                    // target, as found below; the main map's collections are the fallback.
                    LayerCollection layerCollection = null;
                    // Starting choice based on the tree's collection type, always on the main map.
                    // FindAndGetParent below replaces it when the target is found on a map.
                    if (dropInfo.CollectionType == LayerCollectionType.Basemap)
                    {
                        layerCollection = _mapPlugin.MapView.Map.Basemap.BaseLayers;
                    }

                    if (dropInfo.CollectionType == LayerCollectionType.Operational)
                    {
                        layerCollection = _mapPlugin.MapView.Map.OperationalLayers;
                    }

                    if (dropInfo.CollectionType == LayerCollectionType.Reference)
                    {
                        layerCollection = _mapPlugin.MapView.Map.Basemap.ReferenceLayers;
                    }

                    var target = FindAndGetParent(dropLayer);
                    if (target.mapType != null) layerCollection = GetLayersCollection(target.mapType, target.collectionType);

                    // Before a target at index 2, the layer is inserted at 2. When the target is
                    // not in the collection, IndexOf returns -1 and a Before or Inside drop
                    // appends the layer instead.
                    var ind = layerCollection.IndexOf(dropLayer);
                    if (dropInfo.DropPosition == DropPosition.After)
                    {
                        layerCollection.Insert(ind + 1, layer);
                    }
                    else
                    {
                        if (ind >= 0 && ind < layerCollection.Count)
                        {
                            layerCollection.Insert(ind, layer);
                        }
                        else
                        {
                            layerCollection.Add(layer);
                        }
                    }
                }
            }
            else
            {
                // A LayerCollection target arises from a drop on the empty area of a tree. Only
                // Inside drops are handled here, and Index is increased so that successive layers
                // keep counting.
                if (dropInfo.DropTargetItem is LayerCollection layerCollection)
                {
                    if (dropInfo.DropPosition == DropPosition.Inside)
                    {
                        layerCollection.Add(layer);
                        dropInfo.Index++;
                        return;
                    }
                }
                else
                {
                    // With no target at all, the layer goes to the main map collection named by
                    // CollectionType. The copied DropInfo from CreateCopyDropInfo leaves
                    // CollectionType at its default value.
                    if (dropInfo.CollectionType == LayerCollectionType.Basemap)
                    {
                        _mapPlugin.MapView.Map.Basemap.BaseLayers.Add(layer);
                        return;
                    }

                    if (dropInfo.CollectionType == LayerCollectionType.Operational)
                    {
                        _mapPlugin.MapView.Map.OperationalLayers.Add(layer);
                        return;
                    }

                    if (dropInfo.CollectionType == LayerCollectionType.Reference)
                    {
                        _mapPlugin.MapView.Map.Basemap.ReferenceLayers.Add(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes a layer from the first place it is found. The order
        /// is main, then secondary, then overview map, and within each map base, then reference,
        /// then operational layers. A layer found in none of these is searched for inside the
        /// groups of each map's operational layers. Reference layers are removed from the model's
        /// base list. The config-changed event fires even after a cancel or a non-layer parameter.
        /// </summary>
        private void RemoveLayer(object o)
        {
            if (o is Layer layer)
            {
                if (TelerikUtils.PredefinedDialogs.RadWindowHelper.ShowQuestionMB("Opravdu chcete smazat tuto vrstvu?", "Potvrzení"))
                {
                    if (_mapPlugin?.MapView.Map.Basemap.BaseLayers.Contains(layer) == true)
                    {
                        _mapPlugin?.MapView.Map.Basemap.BaseLayers.Remove(layer);
                        _model?.BaseLayers.Remove(layer);
                    }
                    else
                    {
                        if (_mapPlugin?.MapView.Map.Basemap.ReferenceLayers.Contains(layer) == true)
                        {
                            _mapPlugin?.MapView.Map.Basemap.ReferenceLayers.Remove(layer);
                            _model?.BaseLayers.Remove(layer);
                        }
                        else
                        {
                            if (_mapPlugin?.MapView.Map.OperationalLayers.Contains(layer) == true)
                            {
                                _mapPlugin?.MapView.Map.OperationalLayers.Remove(layer);
                                _model?.OperationalLayers.Remove(layer);
                            }else if (_secondaryMap?.MapView.Map.Basemap.BaseLayers.Contains(layer) == true)
                            {
                                _secondaryMap?.MapView.Map.Basemap.BaseLayers.Remove(layer);
                                _model?.BaseLayers.Remove(layer);
                            }
                            else if (_secondaryMap?.MapView.Map.Basemap.ReferenceLayers.Contains(layer) == true)
                            {
                                _secondaryMap?.MapView.Map.Basemap.ReferenceLayers.Remove(layer);
                                _model?.BaseLayers.Remove(layer);
                            }
                            else if (_secondaryMap?.MapView.Map.OperationalLayers.Contains(layer) == true)
                            {
                                _secondaryMap?.MapView.Map.OperationalLayers.Remove(layer);
                                _model?.OperationalLayers.Remove(layer);
                            }
                            else if (_overviewMap?.MapView.Map.Basemap.BaseLayers.Contains(layer) == true)
                            {
                                _overviewMap?.MapView.Map.Basemap.BaseLayers.Remove(layer);
                                _model?.BaseLayers.Remove(layer);
                            }
                            else if (_overviewMap?.MapView.Map.Basemap.ReferenceLayers.Contains(layer) == true)
                            {
                                _overviewMap?.MapView.Map.Basemap.ReferenceLayers.Remove(layer);
                                _model?.BaseLayers.Remove(layer);
                            }
                            else if (_overviewMap?.MapView.Map.OperationalLayers.Contains(layer) == true)
                            {
                                _overviewMap?.MapView.Map.OperationalLayers.Remove(layer);
                                _model?.OperationalLayers.Remove(layer);
                            }
                            else
                            {
                                // Nested layers are searched only under operational layers, where
                                // group layers can be created or dropped.
                                RemoveLayerFromGroup(layer, _mapPlugin.MapView.Map.OperationalLayers);
                                if (_overviewMap != null)
                                {
                                    RemoveLayerFromGroup(layer, _overviewMap.MapView.Map.OperationalLayers);
                                }

                                if (_secondaryMap != null)
                                {
                                    RemoveLayerFromGroup(layer, _secondaryMap.MapView.Map.OperationalLayers);
                                }
                            }
                        }
                    }
                }
            }

            _mapPlugin.InvokeMapConfigChanged();
        }

        /// <summary>
        /// Depth-first removal of one instance. Returning right after Remove stops the enumeration
        /// of the collection that was just changed. Nested collections are searched in order until
        /// the layer is found.
        /// </summary>
        private void RemoveLayerFromGroup(Layer layer, LayerCollection layerCollection)
        {
            foreach (var l in layerCollection)
            {
                if (l == layer)
                {
                    layerCollection.Remove(layer);
                    return;
                }

                if (l is GroupLayer groupLayer)
                {
                    RemoveLayerFromGroup(layer, groupLayer.Layers);
                }
            }
        }

        private void SetParent(Layer layer, GroupLayer parent)
        {
        }

        /// <summary>
        /// A non-layer parameter is passed on as null, although the command's CanExecute already
        /// restricts the parameter to layers.
        /// </summary>
        private void SettingLayer(object o)
        {
            _layerPropertiesViewModel.OpenWindow(o as Layer);
        }

        /// <summary>
        /// Decides during a drag whether the item under the cursor may receive the dragged item,
        /// and sets the cursor effect and the tree view's drag visual to match. The refusal checks
        /// run in order and each ends the method with a refused state. Reaching the end with a
        /// layer, group or collection target sets DropAction.Copy, which Drop requires before it
        /// does anything.
        /// </summary>
        public void DragOver(object sender, DragEventArgs e, LayerCollectionType layerCollectionType, MapType mapType)
        {
            var dragDropOptions = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;


            // Without a tree-view drag visual there is nothing to update, so the effect is left
            // unchanged.
            if (!(dragDropOptions?.DragVisual is TreeViewDragVisual dragVisual))
            {
                return;
            }
            

            
            // Only the first dragged item is considered, here and in Drop.
            var dragged = dragDropOptions.DraggedItems.FirstOrDefault();
            if(dragged == null)
            {
                dragVisual.IsDropPossible = false;
                e.Effects = DragDropEffects.None;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;

            }
            object target = null;

            // Over the empty area of a tree, the target becomes the tree's map collection. Passing
            // target, which is null, as the fallback leaves the target null only when the
            // collection type is not recognised.
            if (dragDropOptions.DropTargetItem == null)
            {
                target = GetLayersCollection(mapType, layerCollectionType, target);
            }
            else
            {
                target = dragDropOptions.DropTargetItem.Item;
            }

            DropInfo dropInfo = new DropInfo
            {
                DraggedItem = dragged,
                DropTargetItem = target,
                Index = dragDropOptions.DropTargetItem?.Index ?? 0,
                CollectionType = layerCollectionType
            };


            // The effect starts as None, so any path that does not reach a Copy assignment below
            // refuses the drop.
            e.Effects = DragDropEffects.None;
            if (dropInfo.DropTargetItem == null || dropInfo.DraggedItem == null)
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }

            // Groups with the id "_internal", and layers flagged as internal below, can be neither
            // dragged nor used as a drop target.
            if (dropInfo.DraggedItem is GroupLayer { Id: "_internal" })
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }

            if (dropInfo.DropTargetItem is GroupLayer { Id: "_internal" })
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }
            
            if (dropInfo.DraggedItem is Layer draggedLayer && InternalLayerExtensions.GetIsInternal(draggedLayer))
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }

            if (dropInfo.DropTargetItem is Layer targetLayer && InternalLayerExtensions.GetIsInternal(targetLayer))
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }
            
            // Catalog items that cannot become a map layer are refused here: WMS sub-layers,
            // server layers of type "Group Layer", geocode services, the geocode, network and
            // geodata service types, and servers that have no items.
            if (dropInfo.DraggedItem is WmsSubLayer)
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }

            if (dropInfo.DraggedItem is ArcGISServerMapServerLayer arcGisServerMapServerLayer)
            {
                if (arcGisServerMapServerLayer.Type == "Group Layer")
                {
                    e.Effects = DragDropEffects.None;
                    dragVisual.IsDropPossible = false;
                    dragVisual.DropActionText = "Zde nelze přesunout";
                    dragVisual.DropTargetTemplate = new DataTemplate();
                    return;
                }
            }

            if (dropInfo.DraggedItem is ArcGISServerGeocodeService)
            {
                e.Effects = DragDropEffects.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropActionText = "Zde nelze přesunout";
                dragVisual.DropTargetTemplate = new DataTemplate();
                return;
            }

            if (dropInfo.DraggedItem is ArcGISServerService arcGisServerService)
            {
                if (arcGisServerService.Type == ServiceTypeEnum.GeocodeServer || 
                    arcGisServerService.Type == ServiceTypeEnum.NetworkServer ||
                    arcGisServerService.Type == ServiceTypeEnum.GeoDataServer)
                {
                    e.Effects = DragDropEffects.None;
                    dragVisual.IsDropPossible = false;
                    dragVisual.DropActionText = "Zde nelze přesunout";
                    dragVisual.DropTargetTemplate = new DataTemplate();
                    return;
                }
            }

            if (dropInfo.DraggedItem is ArcGISServer arcGisServer)
            {
                if (!arcGisServer.Items.Any())
                {
                    e.Effects = DragDropEffects.None;
                    dragVisual.IsDropPossible = false;
                    dragVisual.DropActionText = "Zde nelze přesunout";
                    dragVisual.DropTargetTemplate = new DataTemplate();
                    return;
                }
            }

            if (dropInfo.DraggedItem is GroupLayer)
            {
                // A group dropped onto itself or onto a layer inside it is refused to avoid making it
                // its own child.
                if (dropInfo.DraggedItem == dropInfo.DropTargetItem || (dropInfo.DropTargetItem is Layer innerLayer
                    && FindParent(innerLayer.Id, new Layer[] { (GroupLayer)dropInfo.DraggedItem }) != null))
                {
                    e.Effects = DragDropEffects.None;
                    dragVisual.IsDropPossible = false;
                    dragVisual.DropActionText = "Zde nelze přesunout";
                    dragVisual.DropTargetTemplate = new DataTemplate();
                    return;
                }
            }

            // A group or a layer as target allows a copy in every position. Drop then sorts out
            // whether the item is moved or created.
            if (dropInfo.DropTargetItem is GroupLayer)
            {
                e.Effects = DragDropEffects.Copy;
                dragDropOptions.DropAction = DropAction.Copy;
                dragVisual.DropTargetTemplate = new DataTemplate();
            }
            
            if (dropInfo.DropTargetItem is Layer)
            {
                e.Effects = DragDropEffects.Copy;
                dragDropOptions.DropAction = DropAction.Copy;
                dragVisual.DropTargetTemplate = new DataTemplate();
            }

            // Empty areas of the basemap and reference trees refuse group layers. Operational
            // trees accept them.
            if (dropInfo.DropTargetItem is LayerCollection)
            {
                if (dropInfo.DraggedItem is GroupLayer)
                {
                    if (dropInfo.CollectionType == LayerCollectionType.Basemap || dropInfo.CollectionType == LayerCollectionType.Reference)
                    {
                        e.Effects = DragDropEffects.None;
                        dragVisual.IsDropPossible = false;
                        dragVisual.DropActionText = "Zde nelze přesunout";
                        dragVisual.DropTargetTemplate = new DataTemplate();
                        return;
                    }
                }
                e.Effects = DragDropEffects.Copy;
                dragDropOptions.DropAction = DropAction.Copy;
                dragVisual.DropTargetTemplate = new DataTemplate();
            }
        }

        /// <summary>
        /// Executes a drop that DragOver has accepted. Only DropAction.Copy is handled. An existing
        /// Runtime layer is taken out of its current place, either its group or its map collection,
        /// and put next to or into the target. Any other item is a catalog entry and is built by
        /// MakeLayersAsync. The method is async void because it is an event handler, so the refresh
        /// and the config-changed event run after the layers exist.
        /// </summary>
        public async void Drop(object sender, DragEventArgs e, LayerCollectionType layerCollectionType, MapType mapType)
        {
            var dragDropOptions = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
            if (dragDropOptions == null)
            {
                return;
            }

            // None means DragOver refused the target, so nothing is changed.
            if(dragDropOptions.DropAction == DropAction.None)
            {
                return;
            }
            
            var dragged = dragDropOptions.DraggedItems.FirstOrDefault();
            if (dragged == null)
            {
                return;
            }
            object target = null;

            if (dragDropOptions.DropTargetItem == null)
            {
                target = GetLayersCollection(mapType, layerCollectionType, target);
            }
            else
            {
                target = dragDropOptions.DropTargetItem.Item;
            }

            if (dragDropOptions.DropAction == DropAction.Copy)
            {
                DropInfo dropInfo = new DropInfo
                {
                    DraggedItem = dragged,
                    DropTargetItem = target,
                    Index = dragDropOptions.DropTargetItem?.Index ?? 0,
                    DropPosition = dragDropOptions.DropPosition,
                    CollectionType = layerCollectionType
                };

                // A Runtime layer is an existing layer being rearranged. Every other dragged
                // object is a catalog entry that still has to be built.
                if (dragged is Layer)
                {
                    if (dropInfo.DropTargetItem is LayerCollection layerCollection)
                    {
                        // The layer is removed from its old place before it is inserted, so the
                        // same instance never sits in two collections.
                        var parent = FindAndGetParent(dropInfo.DraggedItem);
                        if (parent.parent != null)
                        {
                            parent.parent.Layers.Remove(dropInfo.DraggedItem as Layer);
                        }
                        else
                        {
                            RemoveFromMap(parent.mapType, parent.collectionType, dropInfo.DraggedItem as Layer);
                        }

                        // Over an empty tree area DragOver never sets a position. Drop uses the
                        // position reported by the tree, and Inside appends to the end of the
                        // collection.
                        if (dropInfo.DropPosition == DropPosition.Inside)
                        {
                            layerCollection.Add(dropInfo.DraggedItem as Layer);
                        }

                        if (dropInfo.DropPosition == DropPosition.Before)
                        {
                            var ind = layerCollection.IndexOf(dropInfo.DropTargetItem as Layer);
                            layerCollection.Insert(ind, dropInfo.DraggedItem as Layer);
                        }else if (dropInfo.DropPosition == DropPosition.After)
                        {
                            var ind = layerCollection.IndexOf(dropInfo.DropTargetItem as Layer);
                            layerCollection.Insert(ind+1, dropInfo.DraggedItem as Layer);
                        }
                    }
                    else
                    {
                        // Layer target: the dragged layer is detached first. A target position
                        // computed afterwards accounts for the shift that the removal caused.
                        var targetLayer = dropInfo.DropTargetItem as Layer;
                        if (targetLayer != null)
                        {
                            var parent = FindAndGetParent(dropInfo.DraggedItem);
                            if (parent.parent != null)
                            {
                                parent.parent.Layers.Remove(dropInfo.DraggedItem as Layer);
                            }
                            else
                            {
                                RemoveFromMap(parent.mapType, parent.collectionType, dropInfo.DraggedItem as Layer);
                            }
                            // Inside a group target, the group itself becomes the new parent. For
                            // any other target the parent is the target's own group, or its map
                            // collection when FindAndGetParent reports no parent.
                            var newParent = (targetLayer as GroupLayer) is not null && dropInfo.DropPosition == DropPosition.Inside 
                                ? (mapType, (LayerCollectionType?) null, (GroupLayer) targetLayer) 
                                : FindAndGetParent(targetLayer);
                            if (newParent.parent != null)
                            {
                                if (dropInfo.DropPosition == DropPosition.Inside)
                                {
                                    newParent.parent.Layers.Add(dropInfo.DraggedItem as Layer);
                                }

                                if (dropInfo.DropPosition == DropPosition.After)
                                {
                                    // Example: with the target at index 1 of the new parent, After
                                    // inserts at 2 and Before inserts at 1, pushing the target to
                                    // 2.
                                    var ind = newParent.parent.Layers.IndexOf(targetLayer);
                                    newParent.parent.Layers.Insert(ind+1, dropInfo.DraggedItem as Layer);
                                }

                                if (dropInfo.DropPosition == DropPosition.Before)
                                {
                                    var ind = newParent.parent.Layers.IndexOf(targetLayer);
                                    newParent.parent.Layers.Insert(ind, dropInfo.DraggedItem as Layer);
                                }
                            }
                            else
                            {
                                // The target has no parent, so the layer goes into the map
                                // collection that holds the target and is then moved before or
                                // after the target, as it stands after the removal above.
                                var index = GetLayersCollection(newParent.mapType, newParent.collectionType)?.IndexOf(targetLayer)
                                    + (dropInfo.DropPosition == DropPosition.After ? 1 : 0);
                                // A null index, which occurs when no collection was found, makes
                                // AddToMap do nothing.
                                AddToMap(newParent.mapType, newParent.collectionType, dropInfo.DraggedItem as Layer, index);

                            }
                        }
                    }
                }
                else
                {
                    await MakeLayersAsync(dropInfo, dropInfo.DraggedItem);
                }
            }

            // Runs for every drop that passed the early checks, including moves, so listeners
            // learn about the new arrangement.
            _window.MainBasemapTreeView.UpdateLayout();
            _mapPlugin.InvokeMapConfigChanged();
        }

        /// <summary>
        /// Returns the map collection, or the given fallback when the collection type is not
        /// recognised.
        /// </summary>
        private object GetLayersCollection(MapType? mapType, LayerCollectionType? layerCollectionType, object dropTargetItem)
        {
            var collection = GetLayersCollection(mapType, layerCollectionType);

            var result = collection ?? dropTargetItem;
            return result;
        }

        /// <summary>
        /// Resolves a map collection. A null or unknown map type throws
        /// ArgumentOutOfRangeException, while a null or unknown collection type returns null.
        /// </summary>
        private LayerCollection GetLayersCollection(MapType? mapType, LayerCollectionType? layerCollectionType)
        {
            MapView mapView = mapType switch
            {
                MapType.MainMap => _mapPlugin.MapView,
                MapType.OverviewMap => _overviewMap.MapView,
                MapType.SecondaryMap => _secondaryMap.MapView,
                _ => throw new ArgumentOutOfRangeException(nameof(mapType), mapType, null)
            };

            LayerCollection collection = layerCollectionType switch
            {
                LayerCollectionType.Basemap => mapView.Map.Basemap.BaseLayers,
                LayerCollectionType.Operational => mapView.Map.OperationalLayers,
                LayerCollectionType.Reference => mapView.Map.Basemap.ReferenceLayers,
                _ => null
            };

            return collection;
        }

        /// <summary>
        /// Appends the layer and then moves it from the last slot to the index. Example: for [A, B,
        /// C] with index 2, adding D gives [A, B, C, D], and Move(3, 2) gives [A, B, D, C]. Without
        /// an index the layer stays last.
        /// </summary>
        private void AddToMap(MapType? mapType, LayerCollectionType? layerCollectionType, Layer layer, int? index)
        {
            var collection = GetLayersCollection(mapType, layerCollectionType);
            collection?.Add(layer);
            if (index.HasValue && collection != null)
            {
                var count = collection.Count;
                collection.Move(count - 1, index.Value);
            }
        }

        /// <summary>
        /// The collection is not null-checked, so an unknown collection type throws here. A layer
        /// missing from the collection is ignored by Remove.
        /// </summary>
        private void RemoveFromMap(MapType? mapType, LayerCollectionType? layerCollectionType, Layer layer)
        {
            var collection = GetLayersCollection(mapType, layerCollectionType);
            collection.Remove(layer);
        }

        /// <summary>
        /// Refills the model from the main map only. The model lists are cleared first, then the
        /// method polls IsReady every 100 ms with no upper limit before copying the base and
        /// operational layers, and it finally raises the config-changed event. Reference layers and
        /// the other maps are not copied, and the model stays empty while the map is not ready.
        /// </summary>
        public async Task UpdateConfiguration()
        {
            Model.BaseLayers.Clear();
            Model.OperationalLayers.Clear();
            
            while (!_mapPlugin.IsReady)
            {
                await Task.Delay(100);
            }
            
            foreach (var baseLayer in _mapPlugin.MapView.Map.Basemap.BaseLayers)
            {
                Model.BaseLayers.Add(baseLayer);
            }

            foreach (var opLayer in _mapPlugin.MapView.Map.OperationalLayers)
            {
                Model.OperationalLayers.Add(opLayer);
            }
            _mapPlugin.InvokeMapConfigChanged();
        }

        
    }
}
