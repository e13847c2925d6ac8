/*
 * Backs the catalog administration window. It keeps the persisted catalog lists in
 * AdminCatalogPluginProperties and mirrors them into the observable collections of
 * ConnectionAdministrationModel, which the window's tree shows. When the properties report an
 * update, every persisted list is turned into tree entries. After that, the add, edit, delete,
 * import and export paths change both sides together, so each tree entry keeps its persisted
 * partner. Adding a service runs in three steps: a Show method opens a dialog, AddNewServiceCmd
 * closes it, and the dialog's Closed handler reads the URL and credentials left in the shared
 * model and hands the work to AGServerLoader, WmsLoader, SqlLoader or a local add method. Catalogs
 * round-trip through .ctg JSON files, and an older file format is rewritten as text before it is
 * read.
 */
#nullable disable
// ReSharper disable NotAccessedField.Local

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.AdminCatalogPlugin.Windows;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.CatalogModel.Model.GeoRSS;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.LocalTileCacheLayerModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.CatalogModel.Model.XML;
using WELNEVEL.Commons.Extensions.StringExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.LayersManagerPlugin;
using Microsoft.Extensions.Logging.Abstractions;

namespace WELNEVEL.AdminCatalogPlugin
{
    /// <summary>
    /// Plugin object, and also the DataContext of every dialog it opens, so dialog bindings reach
    /// ConnectionAdministrationModel and the commands through this instance. Services are resolved
    /// in OnImportsSatisfied rather than in the constructor, and every method that changes the
    /// catalog assumes that has already run.
    /// </summary>
    public class AdminCatalogPlugin : SinglePlugin
    {
        /// <summary>
        /// Container that collaborators are pulled from in OnImportsSatisfied. GetService returns
        /// null for any type that is not registered, and only the properties object is null-checked
        /// afterwards.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<AdminCatalogPlugin> Logger;
        /// <summary>
        /// Logger typed for AGServerLoader, taken in the constructor. The loader instance used at
        /// run time comes from the container instead.
        /// </summary>
        private readonly ILogger<AGServerLoader> _agServerLoader;
        /// <summary>
        /// Loader for WMS and WMTS services. It adds new services and also rebuilds the sublayers
        /// of persisted ones when they are shown in the tree.
        /// </summary>
        private WmsLoader _wmsLoader;
        /// <summary>
        /// Added to _tokenExpirationTime whenever a token URL is built. With that field at its
        /// default of 0, the value passed to MakeTokenUrl is 0 + 10 = 10.
        /// </summary>
        private const int TokenExpirationLimit = 10;

        /// <summary>
        /// Persisted catalog. Its lists are what ExportCatalogImp writes and what the
        /// properties-updated handler turns back into tree entries.
        /// </summary>
        public AdminCatalogPluginProperties AdminCatalogProperties
        {
            get { return _adminCatalogProperties; }
        }

        /// <summary>
        /// Same instance as _catalogWindow. The JSON and XML dialogs use this property to find
        /// their owner window.
        /// </summary>
        public CatalogWindow ArcGisServerAdmincistationWindow
        {
            get { return _catalogWindow; }
        }

        public INotificationManager NotificationManager
        {
            get { return _notificationManager; }
        }

        /// <summary>
        /// Dialog currently used to add a service. Each Show...Imp method replaces it with a new
        /// instance, and AddNewServiceImp acts on whichever instance is stored here.
        /// </summary>
        public NewServiceWindow NewServiceWindow
        {
            get { return _newServiceWindow; }
            set { _newServiceWindow = value; }
        }

        /// <summary>
        /// Shared state between dialogs and handlers: inputs such as NewServiceURL, credentials and
        /// AddedService, plus the observable collections that feed the services tree.
        /// </summary>
        public ConnectionAdministrationModel ConnectionAdministrationModel { get; private set; }

        private AdminCatalogPluginProperties _adminCatalogProperties;
        private CatalogWindow _catalogWindow;
        private INotificationManager _notificationManager;
        /// <summary>
        /// Read only when token URLs are built; see TokenExpirationLimit for the value that
        /// results.
        /// </summary>
        private int _tokenExpirationTime;
        /// <summary>
        /// Dispatcher of the thread that constructed the plugin, captured once at construction.
        /// </summary>
        private readonly Dispatcher _currentDispatcher;

        /// <summary>
        /// ArcGIS server loader, resolved from the container. Besides loading content it also opens
        /// the new-server window, deletes servers and builds token URLs.
        /// </summary>
        public AGServerLoader AGServerLoader { get; private set; }
        /// <summary>
        /// Logger for WmsLoader, handed in through the constructor and exposed as a public field.
        /// </summary>
        public ILogger<WmsLoader> WMSLoaderLogger;

        /// <summary>
        /// Stores the injected dependencies and nothing else. Everything else is looked up later in
        /// OnImportsSatisfied, so members that use the loaders, the window or the model must not be
        /// called before that.
        /// </summary>
        public AdminCatalogPlugin(IServiceProvider serviceProvider, ILogger<AdminCatalogPlugin> logger, ILogger<AGServerLoader> agServerLoader, ILogger<WmsLoader> wmsLoaderLogger)
        {
            _serviceProvider = serviceProvider;
            Logger = logger;
            _agServerLoader = agServerLoader;
            WMSLoaderLogger = wmsLoaderLogger;
            // Dispatcher.CurrentDispatcher returns, or creates, the dispatcher of the calling
            // thread. The plugin must therefore be built on the UI thread for this to be the UI
            // dispatcher.
            _currentDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Resolves the properties, window, notification manager, loaders and model, and hooks the
        /// properties update event.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            _adminCatalogProperties = _serviceProvider.GetService<AdminCatalogPluginProperties>();
            _catalogWindow = _serviceProvider.GetService<CatalogWindow>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _wmsLoader = _serviceProvider.GetService<WmsLoader>();
            SqlLoader = _serviceProvider.GetService<SqlLoader>();
            AGServerLoader = _serviceProvider.GetService<AGServerLoader>();
            // The update handler is wired only when the properties object exists. Without it, no
            // persisted catalog is ever loaded into the tree.
            if (_adminCatalogProperties != null)
            {
                // The handler uses ConnectionAdministrationModel, which is assigned just below.
                // The event must therefore not be raised before this method has finished.
                _adminCatalogProperties.UserPropertiesUpdated +=
                    AdminCatalogPropertiesUserPropertiesUpdated;
            }
            ConnectionAdministrationModel = _serviceProvider.GetService<ConnectionAdministrationModel>();
        }

        public override void Initialized()
        {
        }

        public override void ContentRendered()
        {
        }

        /// <summary>
        /// Rebuilds tree entries from every persisted list. Null lists are replaced with empty ones
        /// first; other methods depend on this because they call Add, Remove, Any and Clear on
        /// these lists without null checks. Entries are appended to the live collections without
        /// clearing them first, so raising the event twice lists each entry twice.
        /// </summary>
        private void AdminCatalogPropertiesUserPropertiesUpdated()
        {
            _catalogWindow.ServicesTreeView.UpdateLayout();

            if (_adminCatalogProperties.ArcGisServers == null)
            {
                _adminCatalogProperties.ArcGisServers = new List<ArcGisServerSerializeObject>();
            }

            // Persisted servers are serialize objects. Each one is turned into a new ArcGISServer
            // with URL, token URL, credential and alias copied. From here on the tree object and
            // the persisted object are different instances, and later code matches them by URL.
            _adminCatalogProperties.ArcGisServers.ForEach(p =>
            {
                var serv =
                    new ArcGISServer
                    {
                        BaseURL = p.Url,
                        GetTokenUrl = p.GetTokenUrl,
                        NetworkCredential = p.NetworkCredential,
                        Alias = p.Alias
                    };
                ConnectionAdministrationModel.ArcGisServerCollection.Add(serv);
            });

            if (_adminCatalogProperties.LocalTileCacheList == null)
            {
                _adminCatalogProperties.LocalTileCacheList = new List<LocalTiledSerializeObject>();
            }

            // Local caches, raster tiled services and vector tiled services all go into the single
            // TileCacheLayersCollection. The runtime type of each entry is what the separate
            // delete commands tell apart.
            _adminCatalogProperties.LocalTileCacheList.ForEach(p =>
            {
                var serv = new LocalTileCacheLayer { Path = p.Path, Alias = p.Alias };
                ConnectionAdministrationModel.TileCacheLayersCollection.Add(serv);
            });

            if (_adminCatalogProperties.TiledMapServiceList == null)
            {
                _adminCatalogProperties.TiledMapServiceList = new List<TiledMapServiceSerializeObject>();
            }

            // Unlike local caches, tiled service entries also carry GetTokenUrl and
            // NetworkCredential over from the persisted object.
            _adminCatalogProperties.TiledMapServiceList.ForEach(p =>
            {
                var serv = new TiledServiceLayer { URL = p.Url, Alias = p.Alias, GetTokenUrl = p.GetTokenUrl, NetworkCredential = p.NetworkCredential };
                ConnectionAdministrationModel.TileCacheLayersCollection.Add(serv);
            });

            if (_adminCatalogProperties.VectorTiledMapServiceList == null)
            {
                _adminCatalogProperties.VectorTiledMapServiceList = new List<VectorTiledMapServiceSerializeObject>();
            }

            _adminCatalogProperties.VectorTiledMapServiceList.ForEach(p =>
            {
                // Vector tiled entries are shown as VectorTiledServiceLayer, the type the layer manager
                // builds a layer from and the delete command removes.
                var serv = new VectorTiledServiceLayer { URL = p.Url, Alias = p.Alias, GetTokenUrl = p.GetTokenUrl, NetworkCredential = p.NetworkCredential };
                ConnectionAdministrationModel.TileCacheLayersCollection.Add(serv);
            });

            // The WMS list is not replaced when null; the null-conditional operator simply skips
            // it. Each WMS object goes into the tree as the same instance stored in the persisted
            // list, and SetWMSRoot receives its sublayers together with the object itself.
            _adminCatalogProperties.WMSLayerList?.ForEach(p =>
            {
                ConnectionAdministrationModel.WmsLayersCollection.Add(p);
                _wmsLoader.SetWMSRoot(p.SubLayers, p);
            });

            if (_adminCatalogProperties.WMTSServicesList == null)
            {
                _adminCatalogProperties.WMTSServicesList = new List<WMTSService>();
            }

            // From here on, WMTS, geocode, SQL, JSON, XML, map server and GeoRSS entries are
            // shared instances: one object sits in both the persisted list and the tree
            // collection. That is why their delete commands can remove the object from both lists
            // by reference.
            _adminCatalogProperties.WMTSServicesList.ForEach(p =>
            {
                ConnectionAdministrationModel.WmtsLayerCollection.Add(p);
            });
            if (_adminCatalogProperties.GeocodeServerList == null)
            {
                _adminCatalogProperties.GeocodeServerList = new List<ArcGISServerGeocodeService>();
            }

            _adminCatalogProperties.GeocodeServerList.ForEach(p =>
            {
                ConnectionAdministrationModel.GeocodeServerCollection.Add(p);
            });

            if (AdminCatalogProperties.SQLLayers == null)
            {
                AdminCatalogProperties.SQLLayers = new List<SQLLayer>();
            }

            AdminCatalogProperties.SQLLayers.ForEach(p =>
            {
                ConnectionAdministrationModel.SqlLayerCollection.Add(p);
            });

            if (AdminCatalogProperties.JSONLayers == null)
            {
                AdminCatalogProperties.JSONLayers = new List<JSONLayer>();
            }

            AdminCatalogProperties.JSONLayers.ForEach(p =>
            {
                ConnectionAdministrationModel.JSONLayerCollection.Add(p);
            });

            if (AdminCatalogProperties.XMLLayers == null)
            {
                AdminCatalogProperties.XMLLayers = new List<XMLLayer>();
            }

            AdminCatalogProperties.XMLLayers.ForEach(p =>
            {
                ConnectionAdministrationModel.XMLLayerCollection.Add(p);
            });

            if (AdminCatalogProperties.MapServerList == null)
            {
                AdminCatalogProperties.MapServerList = new List<ArcGISServerService>();
            }

            AdminCatalogProperties.MapServerList.ForEach(p =>
            {
                ConnectionAdministrationModel.MapServerCollection.Add(p);
            });


            if (AdminCatalogProperties.GeoRSSList == null)
            {
                AdminCatalogProperties.GeoRSSList = new List<GeoRSSService>();
            }

            AdminCatalogProperties.GeoRSSList.ForEach(p =>
            {
                ConnectionAdministrationModel.GeoRSSCollection.Add(p);
            });

            // Second layout pass, run after every collection has been filled.
            _catalogWindow.ServicesTreeView.UpdateLayout();
        }

        protected override void Dispose(bool disposing)
        {

        }

        /// <summary>
        /// Fixed display title of the plugin.
        /// </summary>
        public override string Title
        {
            get
            {
                return "Katalog";
            }
        }

        /// <summary>
        /// Executes AddNewServiceCmd from the new-service dialog. It validates the URL, copies the
        /// password out of the dialog and closes it. The actual loading happens in
        /// _newServiceWindow_Closed, which is subscribed just before Close so that it runs as part
        /// of closing.
        /// </summary>
        private void AddNewServiceImp()
        {
            try
            {
                if (_newServiceWindow == null) return;
                // Only ArcGIS server URLs are checked. A URL without the rest/services part
                // triggers a question, and a negative answer returns with the dialog still open so
                // the URL can be corrected.
                if (ConnectionAdministrationModel.AddedService == ServiceEnum.ArcGisServer &&
                    ConnectionAdministrationModel.NewServiceURL.Contains("rest/services") == false)
                {

                    if (RadWindowHelper.ShowQuestionMB(
                            "Adresa ArcGISServeru neobsahuje \u0159et\u011bzec \"rest/services\".\n" +
                            "Opravdu chcete pokra\u010dovat?", "ArcGISServer") == false) return;

                }

                _newServiceWindow.Closed += _newServiceWindow_Closed;
                // The password is read from the dialog's PasswordBox here, before Close, and
                // parked in the model, where the add methods pick it up.
                ConnectionAdministrationModel.ArcgisServerPassword = _newServiceWindow.PasswordBox.Password;
                _newServiceWindow.Close();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error adding new service.");
                // On failure the shared loading counter is decremented. The busy indicator is
                // turned off only when the counter reaches 0, so other loads still running keep it
                // on.
                ConnectionAdministrationModel.ArcgiServerLoadingSemaphor--;
                if (ConnectionAdministrationModel.ArcgiServerLoadingSemaphor == 0)
                {
                    ConnectionAdministrationModel.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Runs after the dialog closes and branches on AddedService, which the Show...Imp method
        /// set before opening the dialog. Every branch moves NewServiceURL into NewServerURL or
        /// NewLocalTileCachePath and then clears NewServiceURL. The add methods read the moved
        /// value, and the next dialog opens empty.
        /// </summary>
        void _newServiceWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            // Query strings are cut off here, so X/MapServer?f=json becomes X/MapServer. URLs for
            // WMSOld, WMTS and GeoRSS are kept whole.
            if (ConnectionAdministrationModel.NewServiceURL.Contains("?") &&
                ConnectionAdministrationModel.AddedService != ServiceEnum.WMSOld &&
                ConnectionAdministrationModel.AddedService != ServiceEnum.WMTS &&
                ConnectionAdministrationModel.AddedService != ServiceEnum.GeoRSS)
            {
                ConnectionAdministrationModel.NewServiceURL =
                    ConnectionAdministrationModel.NewServiceURL.Substring(0,
                        ConnectionAdministrationModel.NewServiceURL.IndexOf("?",
                            System.StringComparison.Ordinal));
            }

            switch (ConnectionAdministrationModel.AddedService)
            {
                // LoadArcGISServer takes no arguments, so it works from the shared model state set
                // just above, including any credentials left there by the dialog.
                case ServiceEnum.ArcGisServer:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    AGServerLoader.LoadArcGISServer();
                    break;

                // The tile service dialog reuses the LocalTileCache value. Its URL goes to
                // NewLocalTileCachePath, and IsVectorService picks the vector or the raster tiled
                // layer type.
                case ServiceEnum.LocalTileCache:
                    ConnectionAdministrationModel.NewLocalTileCachePath = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    if (ConnectionAdministrationModel.IsVectorService)
                    {
                        AddNewVectorTiledMapServiceLayer();
                    }
                    else
                    {
                        AddNewTiledMapServiceLayer();

                    }
                    break;
                case ServiceEnum.MapService:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    AddNewMapServer();
                    break;
                case ServiceEnum.WMSOld:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    _wmsLoader.AddWMSLayer();
                    break;
                case ServiceEnum.WMTS:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    _wmsLoader.AddWMTSLayer();
                    break;
                case ServiceEnum.GeocodeServer:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    AddGeocodeServerLayer();
                    break;
                case ServiceEnum.GeoRSS:
                    ConnectionAdministrationModel.NewServerURL = ConnectionAdministrationModel.NewServiceURL;
                    ConnectionAdministrationModel.NewServiceURL = string.Empty;
                    AddNewGeoRSS();
                    break;
            }
        }

        /// <summary>
        /// Resets the shared inputs before showing the modal dialog. AuthorizationType defaults to
        /// Token and the user name is cleared, so values from an earlier dialog are not reused.
        /// ShowDialog blocks until the dialog closes, by which time _newServiceWindow_Closed has
        /// already run.
        /// </summary>
        private void ShowNewMapServerWindowImp()
        {
            ConnectionAdministrationModel.NewServiceURL = string.Empty;
            ConnectionAdministrationModel.AddedService = ServiceEnum.MapService;
            ConnectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.Token;
            _newServiceWindow = new NewServiceWindow("MapServer", true, false) { Owner = Window.GetWindow(_catalogWindow), DataContext = this };
            ConnectionAdministrationModel.ArcgisServerUserName = string.Empty;
            _newServiceWindow.ShowDialog();
        }

        /// <summary>
        /// Builds a map server entry whose name and alias both start as its URL, attaches
        /// authentication and loads its contents, then adds it to the tree and the persisted list.
        /// The method is async void, so the Closed handler does not wait for it, and the entry
        /// appears only once the load has completed.
        /// </summary>
        private async void AddNewMapServer()
        {
            var mapServer = new ArcGISServerService()
            {
                Url = ConnectionAdministrationModel.NewServerURL,
                Type = ServiceTypeEnum.MapServer,
                Name = ConnectionAdministrationModel.NewServerURL,
                Alias = ConnectionAdministrationModel.NewServerURL
            };


            // Authentication is set up only when both user name and password are non-blank.
            // Otherwise the service is added without a token URL or a credential.
            if (!string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerUserName) &&
                !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerPassword))
            {
                switch (ConnectionAdministrationModel.AuthorizationType)
                {
                    // Token and Windows authentication both produce a token URL and differ only in
                    // the first argument. A URL without /rest gets neither a token URL nor a
                    // credential.
                    case ServiceAuthorizationType.Token:
                    case ServiceAuthorizationType.WindowsAuthentication:
                        if (mapServer.Url.Contains("/rest"))
                        {
                            mapServer.GetTokenUrl = AGServerLoader.MakeTokenUrl(ConnectionAdministrationModel.AuthorizationType == ServiceAuthorizationType.WindowsAuthentication, mapServer.Url, ConnectionAdministrationModel.ArcgisServerUserName, ConnectionAdministrationModel.ArcgisServerPassword, "www.welnevel.cz", _tokenExpirationTime + TokenExpirationLimit, ConnectionAdministrationModel.NewServiceURLToken);
                        }

                        break;

                    // Any other authorization type stores the user name and password on the entry
                    // as a NetworkCredential instead of building a token URL.
                    default:
                        mapServer.NetworkCredential = new NetworkCredential(
                            ConnectionAdministrationModel.ArcgisServerUserName,
                            ConnectionAdministrationModel.ArcgisServerPassword);
                        break;
                }

                // Credentials are wiped from the shared model right after use, inside the branch,
                // so they do not carry into the next dialog.
                ConnectionAdministrationModel.ArcgisServerPassword = string.Empty;
                ConnectionAdministrationModel.ArcgisServerUserName = string.Empty;
            }


            // The token is fetched first from the token URL, then passed together with the
            // credential in a temporary ArcGISServer. The last argument is a fresh empty
            // collection.
            await AGServerLoader.LoadArcGISServerService(mapServer, new ArcGISServer
            {
                GetTokenUrl = mapServer.GetTokenUrl,
                Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(mapServer.GetTokenUrl)
            , NetworkCredential = mapServer.NetworkCredential
            }, new ObservableCollection<ArcGISBaseObject>());
            // The tree collection and the persisted list both receive this same instance.
            ConnectionAdministrationModel.MapServerCollection.Add(mapServer);

            AdminCatalogProperties.MapServerList.Add(mapServer);
        }

        /// <summary>
        /// Rebuilds a token URL after a service URL changes. It keeps the part of the new URL
        /// before /rest and appends the old token URL from /tokens/? onward: token URL Y/tokens/?q
        /// with new URL X/rest/services/M gives X/tokens/?q. It returns null when the old token URL
        /// is blank or lacks /tokens/?, or when the new URL lacks /rest; the entry then loses its
        /// token URL.
        /// </summary>
        private string RefreshTokenUrl(string getTokenUrl, string url)
        {
            if (string.IsNullOrWhiteSpace(getTokenUrl) || !getTokenUrl.Contains("/tokens/?") || !url.Contains("/rest"))
            {
                return null;
            }

            return url.Substring(0, url.IndexOf("/rest", StringComparison.Ordinal)) + getTokenUrl.Substring(getTokenUrl.IndexOf("/tokens/?", StringComparison.Ordinal));
        }

        /// <summary>
        /// Removes the tree entry by reference, and removes the first persisted map server whose
        /// Url equals the entry's Url. If none matches, FirstOrDefault yields null and
        /// List.Remove(null) simply returns false.
        /// </summary>
        private void DeleteMapServerImp(ArcGISServerService arcGisServerService)
        {
            ConnectionAdministrationModel.MapServerCollection.Remove(arcGisServerService);
            AdminCatalogProperties.MapServerList.Remove(
                AdminCatalogProperties.MapServerList.FirstOrDefault(
                    p => p.Url.Equals(arcGisServerService.Url)));
        }

        /// <summary>
        /// Clears the path and opens the local cache dialog modally. AddNewLocalTileCacheCmd and
        /// OpenLocalFileCmd act while it is open.
        /// </summary>
        private void ShowNewLocalTileCacheWindowImp()
        {
            ConnectionAdministrationModel.NewLocalTileCachePath = string.Empty;
            _newLocalWindow = new NewLocalWindow { Owner = Window.GetWindow(_catalogWindow), DataContext = this };
            _newLocalWindow.ShowDialog();
        }

        /// <summary>
        /// Returns the folder name directly above a file ending in .json. The regex tries the
        /// earliest slash first. For a/b/c/d.json the attempt at /b fails because c is followed by
        /// another slash, and the match at /c/d.json returns c. When nothing matches, the result is
        /// an empty string.
        /// </summary>
        public static string ExtractItemId(string url)
        {
            // Definujeme regulární výraz pro extrakci itemId
            string pattern = @"\/([^\/]+)\/[^\/]+\.json";

            // Vytvoříme objekt regulárního výrazu
            Match match = Regex.Match(url, pattern);

            // Pokud nalezneme shodu, vrátíme itemId
            if (match.Success)
            {
                return match.Groups[1].Value;
            }

            // Pokud neexistuje shoda, vrátíme prázdný řetězec
            return string.Empty;
        }

        /// <summary>
        /// Adds a raster tiled service from NewLocalTileCachePath, using the same authentication
        /// rules as AddNewMapServer. The tree gets a TiledServiceLayer while the persisted list
        /// gets a separate TiledMapServiceSerializeObject copy, so later edits and deletes match
        /// the two by URL rather than by reference.
        /// </summary>
        private void AddNewTiledMapServiceLayer()
        {
            var tiledServiceRoot = new TiledServiceLayer()
            {
                URL = ConnectionAdministrationModel.NewLocalTileCachePath,
                Alias = ConnectionAdministrationModel.NewLocalTileCachePath
            };
            if (!string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerUserName) &&
                !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerPassword))
            {
                switch (ConnectionAdministrationModel.AuthorizationType)
                {
                    case ServiceAuthorizationType.Token:
                    case ServiceAuthorizationType.WindowsAuthentication:
                        if (tiledServiceRoot.URL.Contains("/rest"))
                        {
                            tiledServiceRoot.GetTokenUrl = AGServerLoader.MakeTokenUrl(ConnectionAdministrationModel.AuthorizationType == ServiceAuthorizationType.WindowsAuthentication, tiledServiceRoot.URL, ConnectionAdministrationModel.ArcgisServerUserName, ConnectionAdministrationModel.ArcgisServerPassword, "www.welnevel.cz", _tokenExpirationTime + TokenExpirationLimit, ConnectionAdministrationModel.NewServiceURLToken);
                        }

                        break;

                    default:
                        tiledServiceRoot.NetworkCredential = new NetworkCredential(
                            ConnectionAdministrationModel.ArcgisServerUserName,
                            ConnectionAdministrationModel.ArcgisServerPassword);

                        break;
                }
            }


            // Unlike in AddNewMapServer, credentials are cleared here whether or not they were
            // used.
            ConnectionAdministrationModel.ArcgisServerPassword = string.Empty;
            ConnectionAdministrationModel.ArcgisServerUserName = string.Empty;

            ConnectionAdministrationModel.TileCacheLayersCollection.Add(tiledServiceRoot);
            AdminCatalogProperties.TiledMapServiceList.Add(new TiledMapServiceSerializeObject() { Url = tiledServiceRoot.URL, GetTokenUrl = tiledServiceRoot.GetTokenUrl, NetworkCredential = tiledServiceRoot.NetworkCredential, Alias = tiledServiceRoot.Alias });
            // The folder holding tile entries is expanded and the tree items refreshed so the new
            // entry is visible at once.
            ConnectionAdministrationModel.LocalTiledCacheFolder.IsExpanded = true;
            (_catalogWindow.ServicesTreeView.Items).Refresh();
        }

        /// <summary>
        /// Same steps as AddNewTiledMapServiceLayer. It produces a VectorTiledServiceLayer in the
        /// tree and a VectorTiledMapServiceSerializeObject in its own persisted list.
        /// </summary>
        private void AddNewVectorTiledMapServiceLayer()
        {
            var tiledServiceRoot = new VectorTiledServiceLayer()
            {
                URL = ConnectionAdministrationModel.NewLocalTileCachePath,
                Alias = ConnectionAdministrationModel.NewLocalTileCachePath
            };
            if (!string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerUserName) &&
                !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.ArcgisServerPassword))
            {
                switch (ConnectionAdministrationModel.AuthorizationType)
                {
                    case ServiceAuthorizationType.Token:
                    case ServiceAuthorizationType.WindowsAuthentication:
                        if (tiledServiceRoot.URL.Contains("/rest"))
                        {
                            tiledServiceRoot.GetTokenUrl = AGServerLoader.MakeTokenUrl(ConnectionAdministrationModel.AuthorizationType == ServiceAuthorizationType.WindowsAuthentication, tiledServiceRoot.URL, ConnectionAdministrationModel.ArcgisServerUserName, ConnectionAdministrationModel.ArcgisServerPassword, "www.welnevel.cz", _tokenExpirationTime + TokenExpirationLimit, ConnectionAdministrationModel.NewServiceURLToken);
                        }

                        break;

                    default:
                        tiledServiceRoot.NetworkCredential = new NetworkCredential(
                            ConnectionAdministrationModel.ArcgisServerUserName,
                            ConnectionAdministrationModel.ArcgisServerPassword);

                        break;
                }
            }


            ConnectionAdministrationModel.ArcgisServerPassword = string.Empty;
            ConnectionAdministrationModel.ArcgisServerUserName = string.Empty;

            ConnectionAdministrationModel.TileCacheLayersCollection.Add(tiledServiceRoot);
            AdminCatalogProperties.VectorTiledMapServiceList.Add(new VectorTiledMapServiceSerializeObject() { Url = tiledServiceRoot.URL, GetTokenUrl = tiledServiceRoot.GetTokenUrl, NetworkCredential = tiledServiceRoot.NetworkCredential, Alias = tiledServiceRoot.Alias });
            ConnectionAdministrationModel.LocalTiledCacheFolder.IsExpanded = true;
            (_catalogWindow.ServicesTreeView.Items).Refresh();
        }

        /// <summary>
        /// Runs from the local cache dialog. It subscribes the Closed handler and closes the
        /// dialog, so the actual add happens in _newLocalWindow_Closed. It returns quietly if no
        /// dialog has been opened.
        /// </summary>
        private void AddNewLocalTileCacheImp()
        {
            if (_newLocalWindow == null) return;
            _newLocalWindow.Closed += _newLocalWindow_Closed;
            _newLocalWindow.Close();
        }

        /// <summary>
        /// Validates and adds the chosen local cache. Existence is checked on the path after
        /// EvaluateEnvironmentVariables, but the path as typed is what gets stored in both the tree
        /// and the persisted list.
        /// </summary>
        void _newLocalWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            if (!File.Exists(ConnectionAdministrationModel.NewLocalTileCachePath.EvaluateEnvironmentVariables()))
            {
                // Errors go to the notification manager when one was resolved, otherwise to a
                // modal message box. In both cases nothing is added.
                if (_notificationManager == null)
                {
                    RadWindowHelper.ShowErrorMB("P\u0159id\u00e1n\u00ed lok\u00e1ln\u00ed tile cache", "Nelze p\u0159idat neexistuj\u00edc\u00ed soubor");
                }
                else
                {
                    _notificationManager.AddNotification("P\u0159id\u00e1n\u00ed lok\u00e1ln\u00ed tile cache",
                        "Nelze p\u0159idat neexistuj\u00edc\u00ed soubor",
                        NotificationTypeEnum.Error);
                }

                return;
            }


            // The tree entry and the persisted entry are separate objects, each with path and
            // alias set to the path. DeleteLocalImp matches them by Path.
            ConnectionAdministrationModel.TileCacheLayersCollection.Add(new LocalTileCacheLayer()
            {
                Path = ConnectionAdministrationModel.NewLocalTileCachePath,
                Alias = ConnectionAdministrationModel.NewLocalTileCachePath,
            });
            AdminCatalogProperties.LocalTileCacheList.Add(new LocalTiledSerializeObject()
            {
                Path = ConnectionAdministrationModel.NewLocalTileCachePath,
                Alias = ConnectionAdministrationModel.NewLocalTileCachePath
            });

            ConnectionAdministrationModel.LocalTiledCacheFolder.IsExpanded = true;
            (_catalogWindow.ServicesTreeView.Items).Refresh();
        }

        /// <summary>
        /// Fills NewLocalTileCachePath only when the user confirms; cancelling keeps the previous
        /// value. The filter lists .tpk, .cdi and .vtpk files in a single entry.
        /// </summary>
        private void OpenLocalFileImp()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "*.tpk,*.cdi,*.vtpk| *.tpk; *.cdi; *.vtpk";

            if (openFileDialog.ShowDialog() == true)
            {
                ConnectionAdministrationModel.NewLocalTileCachePath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Removes the tree entry by reference and every persisted entry with the same Path, so
        /// duplicates with that path are removed too.
        /// </summary>
        private void DeleteLocalImp(LocalTileCacheLayer tileCacheLayer)
        {
            ConnectionAdministrationModel.TileCacheLayersCollection.Remove(tileCacheLayer);
            AdminCatalogProperties.LocalTileCacheList.RemoveAll(p => p.Path == tileCacheLayer.Path);
        }

        /// <summary>
        /// Same as DeleteLocalImp, but matched on URL in the raster tiled list.
        /// </summary>
        private void DeleteTiledServiceImp(TiledServiceLayer tiledServiceLayer)
        {
            ConnectionAdministrationModel.TileCacheLayersCollection.Remove(tiledServiceLayer);
            AdminCatalogProperties.TiledMapServiceList.RemoveAll(p => p.Url == tiledServiceLayer.URL);
        }

        /// <summary>
        /// Same as DeleteLocalImp, but matched on URL in the vector tiled list.
        /// </summary>
        private void DeleteVectorTiledServiceImp(VectorTiledServiceLayer tiledServiceLayer)
        {
            ConnectionAdministrationModel.TileCacheLayersCollection.Remove(tiledServiceLayer);
            AdminCatalogProperties.VectorTiledMapServiceList.RemoveAll(p => p.Url == tiledServiceLayer.URL);
        }

        /// <summary>
        /// Opens the dialog used for tile services. AddedService is set to LocalTileCache, which
        /// the Closed handler sends to the raster or vector tiled add rather than to the local file
        /// path.
        /// </summary>
        private void ShowNewServiceTileCacheWindowImp()
        {
            ConnectionAdministrationModel.NewServiceURL = string.Empty;
            ConnectionAdministrationModel.AddedService = ServiceEnum.LocalTileCache;
            ConnectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.Token;
            _newServiceWindow = new NewServiceWindow("P\u0159id\u00e1n\u00ed slu\u017eby s mapov\u00fdmi dla\u017eicemi", true, true)
            {
                Owner = Window.GetWindow(_catalogWindow),
                DataContext = this
            };
            _newServiceWindow.ShowDialog();
        }

        /// <summary>
        /// The GeoRSS dialog defaults to HTTP basic credentials, but AddNewGeoRSS stores only the
        /// URL.
        /// </summary>
        private void ShowNewGeoRSSWindowImp()
        {
            ConnectionAdministrationModel.NewServiceURL = string.Empty;
            ConnectionAdministrationModel.AddedService = ServiceEnum.GeoRSS;
            ConnectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.HTTPBasicCredential;
            _newServiceWindow = new NewServiceWindow("GeoRSS", false, false)
            {
                Owner = Window.GetWindow(_catalogWindow),
                DataContext = this
            };

            ConnectionAdministrationModel.ArcgisServerUserName = string.Empty;

            _newServiceWindow.ShowDialog();
        }

        /// <summary>
        /// Only Url is set, and the same instance goes into the tree and the persisted list.
        /// </summary>
        private void AddNewGeoRSS()
        {
            var geoRSS = new GeoRSSService
            {
                Url = ConnectionAdministrationModel.NewServerURL,
            };


            ConnectionAdministrationModel.GeoRSSCollection.Add(geoRSS);

            AdminCatalogProperties.GeoRSSList.Add(geoRSS);
        }

        /// <summary>
        /// Clears every JSON input and JSONEditedLayer before opening the dialog, so
        /// AddNewJSONLayerCmd creates a new layer instead of editing the last one.
        /// JSONConnectionState is reset to null as well.
        /// </summary>
        private void ShowNewJsonLayerWindow()
        {
            ConnectionAdministrationModel.JSONName = string.Empty;
            ConnectionAdministrationModel.JSONUrl = string.Empty;
            ConnectionAdministrationModel.JSONItemPath = string.Empty;
            ConnectionAdministrationModel.JSONXCoordinate = string.Empty;
            ConnectionAdministrationModel.JSONYCoordinate = string.Empty;
            ConnectionAdministrationModel.JSONPosition = string.Empty;
            ConnectionAdministrationModel.JSONConnectionState = null;

            var newLayerWindow = new NewJSONLayerWindow
            {
                Owner = Window.GetWindow(ArcGisServerAdmincistationWindow),
                DataContext = this
            };

            newLayerWindow.ShowDialog();
        }

        /// <summary>
        /// Handles both edit and add. When JSONEditedLayer is set, that layer is changed in place;
        /// it is the same object that sits in the persisted JSONLayers list, so nothing needs
        /// re-adding, and the tree is refreshed to show the new values. JSONEditedLayer is then
        /// cleared so the next call adds a new layer.
        /// </summary>
        private void AddNewJsonLayerImp()
        {
            if (ConnectionAdministrationModel.JSONEditedLayer != null)
            {
                ConnectionAdministrationModel.JSONEditedLayer.Name = ConnectionAdministrationModel.JSONName;
                ConnectionAdministrationModel.JSONEditedLayer.URL = ConnectionAdministrationModel.JSONUrl;
                ConnectionAdministrationModel.JSONEditedLayer.ItemsAttribute = ConnectionAdministrationModel.JSONItemPath;
                ConnectionAdministrationModel.JSONEditedLayer.XAttribute = ConnectionAdministrationModel.JSONXCoordinate;
                ConnectionAdministrationModel.JSONEditedLayer.YAttribute = ConnectionAdministrationModel.JSONYCoordinate;
                ConnectionAdministrationModel.JSONEditedLayer.PositionAttribute = ConnectionAdministrationModel.JSONPosition;
                ArcGisServerAdmincistationWindow.ServicesTreeView.Items.Refresh();
                ConnectionAdministrationModel.JSONEditedLayer = null;
                return;
            }

            // The new layer is one instance shared by the tree and the persisted list, which
            // DeleteJSONLayerCmd relies on.
            var newJSONLayer = new JSONLayer
            {
                Name = ConnectionAdministrationModel.JSONName,
                URL = ConnectionAdministrationModel.JSONUrl,
                XAttribute = ConnectionAdministrationModel.JSONXCoordinate,
                YAttribute = ConnectionAdministrationModel.JSONYCoordinate,
                PositionAttribute = ConnectionAdministrationModel.JSONPosition,
                ItemsAttribute = ConnectionAdministrationModel.JSONItemPath,
            };

            ConnectionAdministrationModel.JSONLayerCollection.Add(newJSONLayer);

            AdminCatalogProperties.JSONLayers.Add(newJSONLayer);
        }
        /// <summary>
        /// Prefills the dialog with a layer's settings but leaves the name empty and
        /// JSONEditedLayer null. Saving therefore creates a new layer, and AddNewJSONLayerCmd stays
        /// disabled until a name is entered.
        /// </summary>
        private void CopyJsonLayerImp(JSONLayer jsonLayer)
        {
            ConnectionAdministrationModel.JSONEditedLayer = null;
            ConnectionAdministrationModel.JSONName = string.Empty;
            ConnectionAdministrationModel.JSONUrl = jsonLayer.URL;
            ConnectionAdministrationModel.JSONItemPath = jsonLayer.ItemsAttribute;
            ConnectionAdministrationModel.JSONXCoordinate = jsonLayer.XAttribute;
            ConnectionAdministrationModel.JSONYCoordinate = jsonLayer.YAttribute;
            ConnectionAdministrationModel.JSONPosition = jsonLayer.PositionAttribute;

            var newLayerWindow = new NewJSONLayerWindow
            {
                Owner = Window.GetWindow(ArcGisServerAdmincistationWindow),
                DataContext = this
            };

            // ArrayButton is checked when the copied layer has a position attribute. This matches
            // the CanExecute rule, which accepts either a position or both coordinates.
            newLayerWindow.ArrayButton.IsChecked = !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONPosition);
            newLayerWindow.ShowDialog();
        }

        /// <summary>
        /// Loads the layer into the shared inputs and keeps it in JSONEditedLayer, so
        /// AddNewJsonLayerImp updates this layer instead of adding a copy.
        /// </summary>
        private void EditJSONLayerImp(JSONLayer jsonLayer)
        {
            ConnectionAdministrationModel.JSONEditedLayer = jsonLayer;
            ConnectionAdministrationModel.JSONName = jsonLayer.Name;
            ConnectionAdministrationModel.JSONUrl = jsonLayer.URL;
            ConnectionAdministrationModel.JSONItemPath = jsonLayer.ItemsAttribute;
            ConnectionAdministrationModel.JSONXCoordinate = jsonLayer.XAttribute;
            ConnectionAdministrationModel.JSONYCoordinate = jsonLayer.YAttribute;
            ConnectionAdministrationModel.JSONPosition = jsonLayer.PositionAttribute;

            var newLayerWindow = new NewJSONLayerWindow
            {
                Owner = Window.GetWindow(ArcGisServerAdmincistationWindow),
                DataContext = this
            };

            newLayerWindow.ArrayButton.IsChecked = !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONPosition);
            newLayerWindow.ShowDialog();
        }

        /// <summary>
        /// XML counterpart of ShowNewJsonLayerWindow. It resets the inputs and the edited layer so
        /// the next save adds a new layer.
        /// </summary>
        private void ShowNewXmlLayerWindow()
        {
            ConnectionAdministrationModel.XMLName = string.Empty;
            ConnectionAdministrationModel.XMLUrl = string.Empty;
            ConnectionAdministrationModel.XMLItemPath = string.Empty;
            ConnectionAdministrationModel.XMLXCoordinate = string.Empty;
            ConnectionAdministrationModel.XMLYCoordinate = string.Empty;
            ConnectionAdministrationModel.XMLEditedLayer = null;

            new NewXMLLayerWindow { Owner = Window.GetWindow(ArcGisServerAdmincistationWindow), DataContext = this }.ShowDialog();
        }

        /// <summary>
        /// Same edit-or-add logic as AddNewJsonLayerImp, keyed on XMLEditedLayer. An edited layer
        /// is changed in place and the tree refreshed; otherwise one new instance is added to both
        /// sides.
        /// </summary>
        private void AddNewXmlLayerImp()
        {
            if (ConnectionAdministrationModel.XMLEditedLayer != null)
            {
                ConnectionAdministrationModel.XMLEditedLayer.Name = ConnectionAdministrationModel.XMLName;
                ConnectionAdministrationModel.XMLEditedLayer.URL = ConnectionAdministrationModel.XMLUrl;
                ConnectionAdministrationModel.XMLEditedLayer.ItemsAttribute = ConnectionAdministrationModel.XMLItemPath;
                ConnectionAdministrationModel.XMLEditedLayer.XAttribute = ConnectionAdministrationModel.XMLXCoordinate;
                ConnectionAdministrationModel.XMLEditedLayer.YAttribute = ConnectionAdministrationModel.XMLYCoordinate;
                ArcGisServerAdmincistationWindow.ServicesTreeView.Items.Refresh();
                ConnectionAdministrationModel.XMLEditedLayer = null;
                return;
            }
            var newXMLLayer = new XMLLayer
            {
                Name = ConnectionAdministrationModel.XMLName,
                URL = ConnectionAdministrationModel.XMLUrl,
                XAttribute = ConnectionAdministrationModel.XMLXCoordinate,
                YAttribute = ConnectionAdministrationModel.XMLYCoordinate,
                ItemsAttribute = ConnectionAdministrationModel.XMLItemPath
            };
            ConnectionAdministrationModel.XMLLayerCollection.Add(newXMLLayer);
            AdminCatalogProperties.XMLLayers.Add(newXMLLayer);
        }

        /// <summary>
        /// Opens the new-service dialog for a geocode server. The Closed handler sends the result
        /// to AddGeocodeServerLayer.
        /// </summary>
        private void ShowNewGCImp()
        {
            ConnectionAdministrationModel.NewServiceURL = string.Empty;
            ConnectionAdministrationModel.AddedService = ServiceEnum.GeocodeServer;
            ConnectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.Token;
            _newServiceWindow = new NewServiceWindow("P\u0159id\u00e1n\u00ed GeocodeServer slu\u017eby", false, false)
            {
                Owner = Window.GetWindow(_catalogWindow),
                DataContext = this
            };
            _newServiceWindow.ShowDialog();
        }

        /// <summary>
        /// Loads a geocode service from NewServerURL. The entry is placed in a one-element list.
        /// After LoadGeocodeService, index 0 is read back, and the method goes on only if that
        /// element is now an ArcGISServerGeocodeService.
        /// </summary>
        private async void AddGeocodeServerLayer()
        {
            var arcgisServerService = new ArcGISServerService()
            {
                Name = ConnectionAdministrationModel.NewServerURL,
                Url = ConnectionAdministrationModel.NewServerURL,
                Alias = ConnectionAdministrationModel.NewServerURL,
            };

            var list = new ObservableCollection<ArcGISBaseObject> { arcgisServerService };
            await AGServerLoader.LoadGeocodeService(list, arcgisServerService, null);

            // If index 0 is anything else, the failure is logged, a warning naming the URL is
            // posted to the main thread, and nothing is added.
            if (list[0] is not ArcGISServerGeocodeService geocodeServer)
            {
                Logger.LogError("geocodeServer is null");
                _notificationManager.AddNotification("Administrace slu\u017eeb",
                    string.Format("Nepoda\u0159ilo se p\u0159ipojit k slu\u017e\u011b: {0}", arcgisServerService.Url),
                    NotificationTypeEnum.Warning, NotificationTargetEnum.MainThread
                );
                return;
            }

            // The close button is made visible before the entry is added, as one instance, to both
            // the tree and the persisted list.
            geocodeServer.CloseButtonVisibility = Visibility.Visible;

            ConnectionAdministrationModel.GeocodeServerCollection.Add(geocodeServer);

            AdminCatalogProperties.GeocodeServerList.Add(geocodeServer);
            ConnectionAdministrationModel.GeocodeServerFolder.IsExpanded = true;
        }

        /// <summary>
        /// Reads a .ctg file. Old-format files go to LoadOldCatalog; any other file is deserialized
        /// as a CatalogSerializeObject and merged. ClearCatalog may first empty the catalog after
        /// asking, and per-type checks keep duplicates out of what remains. Any exception is logged
        /// and stops the import at that point, so lists already merged stay merged.
        /// </summary>
        private void ImportCatalogImp()
        {
            try
            {
                var dlg = new OpenFileDialog { Filter = "(*.ctg)|*.ctg" };
                if (dlg.ShowDialog(Window.GetWindow(_catalogWindow)) == false) return;
                CatalogSerializeObject catalogObject = null;

                using (var sr = new StreamReader(dlg.FileName))
                {
                    var streamText = sr.ReadToEnd();
                    // Old files are recognised by the full old type name appearing anywhere in the
                    // text.
                    if (streamText.Contains(_oldCatalogSerializeName))
                    {
                        LoadOldCatalog(streamText);
                        return;
                    }

                    catalogObject = JsonConvert.DeserializeObject<CatalogSerializeObject>(streamText);
                }



                // Deserializing an empty file yields null, which ends the import before anything
                // is cleared.
                if (catalogObject == null) return;


                ClearCatalog();

                // The first four lists are deduplicated with Contains, so an entry is skipped only
                // when the serialize object's equality says it is already there. Kept entries are
                // added to the persisted list as they are and converted into new tree objects.
                catalogObject.ArcGisServerColletion.ForEach(p =>
                {
                    if (_adminCatalogProperties.ArcGisServers.Contains(p))
                    {
                        return;
                    }

                    _adminCatalogProperties.ArcGisServers.Add(p);

                    var serv =
                        new ArcGISServer
                        {
                            BaseURL = p.Url,
                            GetTokenUrl = p.GetTokenUrl,
                            NetworkCredential = p.NetworkCredential,
                            Alias = p.Alias
                        };
                    ConnectionAdministrationModel.ArcGisServerCollection.Add(serv);
                });

                catalogObject.LocalTileCacheCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.LocalTileCacheList.Contains(p))
                    {
                        return;
                    }

                    _adminCatalogProperties.LocalTileCacheList.Add(p);

                    var serv = new LocalTileCacheLayer { Path = p.Path, Alias = p.Alias };
                    ConnectionAdministrationModel.TileCacheLayersCollection.Add(serv);
                });

                catalogObject.TiledMapServiceCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.TiledMapServiceList.Contains(p))
                    {
                        return;
                    }

                    _adminCatalogProperties.TiledMapServiceList.Add(p);

                    var serv = new TiledServiceLayer { URL = p.Url, Alias = p.Url, GetTokenUrl = p.GetTokenUrl, NetworkCredential = p.NetworkCredential };
                    ConnectionAdministrationModel.TileCacheLayersCollection.Add(serv);
                });
                catalogObject.VectorTiledMapServiceCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.VectorTiledMapServiceList.Contains(p))
                    {
                        return;
                    }

                    _adminCatalogProperties.VectorTiledMapServiceList.Add(p);

                    var vtpk = new VectorTiledServiceLayer { URL = p.Url, Alias = p.Url, GetTokenUrl = p.GetTokenUrl, NetworkCredential = p.NetworkCredential };
                    ConnectionAdministrationModel.TileCacheLayersCollection.Add(vtpk);
                });

                // Duplicate checks vary by type: WMS and WMTS match on URL; geocode, map server
                // and GeoRSS on Url; SQL on connection string plus table name; JSON and XML on URL
                // plus name.
                catalogObject.WMSLayerCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.WMSLayerList.Any(t => t.URL.Equals(p.URL)))
                    {
                        return;
                    }

                    _adminCatalogProperties.WMSLayerList.Add(p);
                    ConnectionAdministrationModel.WmsLayersCollection.Add(p);

                    _wmsLoader.SetWMSRoot(p.SubLayers, p);
                });

                catalogObject.WMTSLayerCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.WMTSServicesList.Any(t => t.URL.Equals(p.URL)))
                    {
                        return;
                    }

                    _adminCatalogProperties.WMTSServicesList.Add(p);
                    ConnectionAdministrationModel.WmtsLayerCollection.Add(p);
                });

                catalogObject.GeocodeServerCollection.ForEach(p =>
                {
                    if (_adminCatalogProperties.GeocodeServerList.Any(t => t.Url.Equals(p.Url)))
                    {
                        return;
                    }

                    _adminCatalogProperties.GeocodeServerList.Add(p);
                    ConnectionAdministrationModel.GeocodeServerCollection.Add(p);
                });

                // These collections use ?. so that a file without them is accepted. The
                // collections above are dereferenced directly.
                catalogObject.SQLLayersCollection?.ForEach(p =>
                {
                    if (_adminCatalogProperties.SQLLayers.Any(t =>
                            t.ConnectionString.Equals(p.ConnectionString) && t.TableName.Equals(p.TableName)))
                    {
                        return;
                    }

                    AdminCatalogProperties.SQLLayers.Add(p);
                    ConnectionAdministrationModel.SqlLayerCollection.Add(p);
                });
                catalogObject.JSONLayersCollection?.ForEach(p =>
                {
                    if (_adminCatalogProperties.JSONLayers.Any(t =>
                            t.URL.Equals(p.URL) && t.Name.Equals(p.Name)))
                    {
                        return;
                    }

                    AdminCatalogProperties.JSONLayers.Add(p);
                    ConnectionAdministrationModel.JSONLayerCollection.Add(p);
                });

                catalogObject.XMLLayersCollection?.ForEach(p =>
                {
                    if (_adminCatalogProperties.XMLLayers.Any(t =>
                            t.URL.Equals(p.URL) && t.Name.Equals(p.Name)))
                    {
                        return;
                    }

                    AdminCatalogProperties.XMLLayers.Add(p);
                    ConnectionAdministrationModel.XMLLayerCollection.Add(p);
                });

                // The lambda is async, so List.ForEach starts each map server load and moves on
                // without waiting. The loads finish after ImportCatalogImp has returned.
                catalogObject.MapServerCollection.ForEach(async p =>
                {
                    if (_adminCatalogProperties.MapServerList.Any(t => t.Url.Equals(p.Url)))
                    {
                        return;
                    }
                    _adminCatalogProperties.MapServerList.Add(p);

                    ConnectionAdministrationModel.MapServerCollection.Add(p);
                    // Children that were deserialized from the file are dropped, so the load below
                    // rebuilds them from the service.
                    p.Items.Clear();
                    await AGServerLoader.LoadArcGISServerService(p, new ArcGISServer
                    {
                        GetTokenUrl = p.GetTokenUrl,
                        Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(p.GetTokenUrl)
                    , NetworkCredential = p.NetworkCredential
                    }, new ObservableCollection<ArcGISBaseObject>());
                });

                catalogObject.GeoRSSCollection?.ForEach(p =>
                {
                    if (_adminCatalogProperties.GeoRSSList.Any(t => t.Url.Equals(p.Url)))
                    {
                        return;
                    }

                    AdminCatalogProperties.GeoRSSList.Add(p);
                    ConnectionAdministrationModel.GeoRSSCollection.Add(p);
                });

                _catalogWindow.ServicesTreeView.UpdateLayout();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Import katalogu");
            }
        }

        /// <summary>
        /// Empties every persisted list and every tree collection, but only after the user agrees
        /// in a question dialog. Without force, the question is asked only if some list has
        /// entries; with force, it is always asked. A no answer leaves everything in place. Every
        /// persisted list must be non-null here.
        /// </summary>
        private void ClearCatalog(bool force = false)
        {
            if ((force ||
                 _adminCatalogProperties.ArcGisServers.Any()
                 || _adminCatalogProperties.LocalTileCacheList.Any()
                 || _adminCatalogProperties.TiledMapServiceList.Any()
                 || _adminCatalogProperties.VectorTiledMapServiceList.Any()
                 || _adminCatalogProperties.GeocodeServerList.Any()
                 || _adminCatalogProperties.WMSLayerList.Any()
                 || _adminCatalogProperties.MapServerList.Any()
                 || _adminCatalogProperties.WMTSServicesList.Any()
                 || _adminCatalogProperties.SQLLayers.Any()
                 || _adminCatalogProperties.JSONLayers.Any()
                 || _adminCatalogProperties.XMLLayers.Any()
                 || _adminCatalogProperties.GeoRSSList.Any()
                ) &&
                RadWindowHelper.ShowQuestionMB(
                    "Chcete nejprve smazat st\u00e1vaj\u00edc\u00ed katalog?", "Import katalogu"))
            {
                _adminCatalogProperties.ArcGisServers.Clear();
                _adminCatalogProperties.LocalTileCacheList.Clear();
                _adminCatalogProperties.TiledMapServiceList.Clear();
                _adminCatalogProperties.VectorTiledMapServiceList.Clear();
                _adminCatalogProperties.GeocodeServerList.Clear();
                _adminCatalogProperties.MapServerList.Clear();
                _adminCatalogProperties.WMSLayerList.Clear();
                _adminCatalogProperties.WMTSServicesList.Clear();
                _adminCatalogProperties.SQLLayers.Clear();
                _adminCatalogProperties.JSONLayers.Clear();
                _adminCatalogProperties.XMLLayers.Clear();
                _adminCatalogProperties.GeoRSSList.Clear();
                ConnectionAdministrationModel.ArcGisServerCollection.Clear();
                ConnectionAdministrationModel.TileCacheLayersCollection.Clear();
                ConnectionAdministrationModel.GeocodeServerCollection.Clear();
                ConnectionAdministrationModel.MapServerCollection.Clear();
                ConnectionAdministrationModel.WmsLayersCollection.Clear();
                ConnectionAdministrationModel.WmtsLayerCollection.Clear();
                ConnectionAdministrationModel.SqlLayerCollection.Clear();
                ConnectionAdministrationModel.JSONLayerCollection.Clear();
                ConnectionAdministrationModel.XMLLayerCollection.Clear();
                ConnectionAdministrationModel.GeoRSSCollection.Clear();
            }
        }

        /// <summary>
        /// Converts an old-format catalog. Type and namespace names in the raw text are rewritten
        /// to current ones, the text is read as OldCatalogSerializeObject, and a full clear is
        /// always offered before loading. The old servers and tile sources are plain strings, which
        /// are expanded into current objects whose alias equals the URL or path.
        /// </summary>
        private void LoadOldCatalog(string streamText)
        {
            var newSerializeName =
                "WELNEVEL.AdminCatalogPlugin.Model.CatalogSerializeObjects.OldCatalogSerializeObject, WELNEVEL.AdminCatalogPlugin";
            var oldCatalogName = "WELNEVEL.AdminLayersManagerPlugin.ConectionsAdministrations";
            var oldLMPluginName = "WELNEVEL.AdminLayersManagerPlugin";
            var newPluginName = "WELNEVEL.AdminCatalogPlugin";
            // The full old type name is replaced first. The two shorter names below are parts of
            // it, and replacing them first would change it so that it no longer matched.
            streamText = streamText.Replace(_oldCatalogSerializeName, newSerializeName);
            streamText = streamText.Replace(oldCatalogName, newPluginName);
            streamText = streamText.Replace(oldLMPluginName, newPluginName);
            try
            {
                var oldObject = JsonConvert.DeserializeObject<OldCatalogSerializeObject>(streamText);

                if (oldObject == null) return;

                ClearCatalog(true);

                oldObject.ArcGisServerColletion.ForEach(p =>
                {
                    var url = new ArcGISServer { BaseURL = p, Alias = p };
                    // An old server string may carry a token URL after a #TOKEN# marker: X#TOKEN#Y
                    // gives BaseURL and alias X and GetTokenUrl Y. Without the marker, the whole
                    // string is the URL.
                    if (p.Contains("#TOKEN#"))
                    {
                        url.BaseURL = p.Split(new string[] { "#TOKEN#" }, StringSplitOptions.None)[0];
                        url.Alias = url.BaseURL;
                        url.GetTokenUrl = p.Split(new string[] { "#TOKEN#" }, StringSplitOptions.None)[1];
                    }

                    _adminCatalogProperties.ArcGisServers.Add(new ArcGisServerSerializeObject(url));

                    ConnectionAdministrationModel.ArcGisServerCollection.Add(url);
                });

                oldObject.LocalTileCacheCollection.ForEach(p =>
                {
                    ConnectionAdministrationModel.TileCacheLayersCollection.Add(new LocalTileCacheLayer { Path = p, Alias = p });
                    _adminCatalogProperties.LocalTileCacheList.Add(new LocalTiledSerializeObject { Path = p, Alias = p });
                });

                oldObject.TiledMapServiceCollection.ForEach(p =>
                {
                    ConnectionAdministrationModel.TileCacheLayersCollection.Add(new TiledServiceLayer { URL = p, Alias = p });
                    _adminCatalogProperties.TiledMapServiceList.Add(new TiledMapServiceSerializeObject { Url = p, Alias = p });
                    _adminCatalogProperties.VectorTiledMapServiceList.Add(new VectorTiledMapServiceSerializeObject { Url = p, Alias = p });
                });

                // Objects that are already typed in the old file get their alias set to their URL
                // and are added as one instance to both sides.
                oldObject.WMSLayerCollection.ForEach(p =>
                {
                    p.Alias = p.URL;
                    ConnectionAdministrationModel.WmsLayersCollection.Add(p);
                    _adminCatalogProperties.WMSLayerList.Add(p);
                });

                oldObject.WMTSLayerCollection.ForEach(p =>
                {
                    p.Alias = p.URL;
                    ConnectionAdministrationModel.WmtsLayerCollection.Add(p);
                    _adminCatalogProperties.WMTSServicesList.Add(p);
                });

                oldObject.GeocodeServerCollection.ForEach(p =>
                {
                    p.Alias = p.Url;
                    ConnectionAdministrationModel.GeocodeServerCollection.Add(p);
                    _adminCatalogProperties.GeocodeServerList.Add(p);
                });

                oldObject.MapServerCollection.ForEach(p =>
                {
                    p.Alias = p.Url;
                    ConnectionAdministrationModel.MapServerCollection.Add(p);
                    _adminCatalogProperties.MapServerList.Add(p);
                });
                oldObject.SQLLayersCollection.ForEach(p =>
                {
                    ConnectionAdministrationModel.SqlLayerCollection.Add(p);
                    _adminCatalogProperties.SQLLayers.Add(p);
                });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "¨Nacteni katalogu");
            }
        }

        /// <summary>
        /// Writes the persisted lists as indented JSON with TypeNameHandling.All, so type names are
        /// embedded in the file. Map servers are written as fresh copies holding only Url, Alias,
        /// Name, Type, GetTokenUrl and NetworkCredential, so children loaded into the tree are not
        /// written. Errors are logged and the file may then be missing or partly written.
        /// </summary>
        private void ExportCatalogImp()
        {
            try
            {
                var dlg = new SaveFileDialog { Filter = "(*.ctg)|*.ctg" };
                if (dlg.ShowDialog(Window.GetWindow(_catalogWindow)) == false) return;

                var result = JsonConvert.SerializeObject(new CatalogSerializeObject()
                {
                    ArcGisServerColletion = _adminCatalogProperties.ArcGisServers,
                    LocalTileCacheCollection = _adminCatalogProperties.LocalTileCacheList,
                    TiledMapServiceCollection = _adminCatalogProperties.TiledMapServiceList,
                    VectorTiledMapServiceCollection = _adminCatalogProperties.VectorTiledMapServiceList,
                    GeocodeServerCollection = _adminCatalogProperties.GeocodeServerList,
                    WMSLayerCollection = _adminCatalogProperties.WMSLayerList,
                    WMTSLayerCollection = _adminCatalogProperties.WMTSServicesList,
                    SQLLayersCollection = _adminCatalogProperties.SQLLayers,
                    JSONLayersCollection = _adminCatalogProperties.JSONLayers,
                    XMLLayersCollection = _adminCatalogProperties.XMLLayers,
                    GeoRSSCollection = _adminCatalogProperties.GeoRSSList,
                    MapServerCollection = AdminCatalogProperties.MapServerList.Select(layer => new
                    {
                        layer,
                        newMapServer = new ArcGISServerService
                        {
                            Url = layer.Url,
                            Alias = layer.Alias,
                            Name = layer.Name,
                            Type = layer.Type,
                            GetTokenUrl = layer.GetTokenUrl,
                            NetworkCredential = layer.NetworkCredential
                        }
                    }).Select(e => e.newMapServer).ToList(),
                }, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });

                // StreamWriter created from a path replaces any existing file, and the using block
                // flushes and closes it.
                using (var sw = new StreamWriter(dlg.FileName))
                {
                    sw.Write(result);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Export katalogu");
            }
        }

        /// <summary>
        /// Lets the user retype the address of any tree entry. The current value is found by
        /// reflection, trying BaseURL, Url, URL and Path in that order and taking the first
        /// property that exists; an ArcGISServer, for example, supplies BaseURL. An entry with none
        /// of these returns without a prompt. The prompt's callback updates the tree object,
        /// recomputes its token URL where it has one, reloads its children where the type has a
        /// loader, and updates the persisted counterpart.
        /// </summary>
        public void EditUrl(BaseCatalogObect catalogObject)
        {
            if (catalogObject == null) return;
            // Pokud se URL nachází v instanci, kterou chcete upravit
            var urlProperty = catalogObject.GetType().GetProperty("BaseURL");
            var urlProperty2 = catalogObject.GetType().GetProperty("Url");
            var urlProperty3 = catalogObject.GetType().GetProperty("URL");
            var urlProperty4 = catalogObject.GetType().GetProperty("Path");


            var urlValue = urlProperty?.GetValue(catalogObject, null).ToString() ??
                           urlProperty2?.GetValue(catalogObject, null).ToString() ??
                           urlProperty3?.GetValue(catalogObject, null).ToString() ??
                           urlProperty4?.GetValue(catalogObject, null).ToString();

            if (urlValue == null) return;


            RadWindow.Prompt("Upravit url",
                async (o, args) =>
                {
                    // Cancelling the prompt leaves everything unchanged.
                    if (args.DialogResult != true) return;
                    // Each type check is a separate if rather than else-if, so an object that
                    // matches more than one of these types is handled by every matching block.
                    if (catalogObject is ArcGISServer)
                    {
                        var server = catalogObject as ArcGISServer;
                        // The old URL is kept because the persisted list is searched by it after
                        // the tree object already holds the new URL.
                        var oldUrl = server.BaseURL;
                        server.Items.Clear();
                        server.BaseURL = args.PromptResult;
                        server.GetTokenUrl = RefreshTokenUrl(server.GetTokenUrl, server.BaseURL);
                        AGServerLoader.LoadServicesToArcGISServer(server, false);
                        var arcgisServer =
                            AdminCatalogProperties.ArcGisServers.FirstOrDefault(p => p.Url == oldUrl);
                        if (arcgisServer != null)
                        {
                            // The alias follows the URL only while it was still equal to it: Url A
                            // with Alias A both become B, while an alias the user set stays as it
                            // is.
                            if (arcgisServer.Url == arcgisServer.Alias)
                            {
                                arcgisServer.Alias = args.PromptResult;
                            }

                            arcgisServer.Url = args.PromptResult;
                        }
                    }

                    // Local caches have no token URL and nothing to reload. Only the path changes,
                    // plus the alias when it still matched the old path.
                    if (catalogObject is LocalTileCacheLayer)
                    {
                        var localTileCacheLayer = catalogObject as LocalTileCacheLayer;
                        var oldPath = localTileCacheLayer.Path;
                        localTileCacheLayer.Path = args.PromptResult;
                        var tiledMapService = _adminCatalogProperties.LocalTileCacheList.FirstOrDefault(p => p.Path == oldPath);
                        if (tiledMapService != null)
                        {
                            if (tiledMapService.Path == tiledMapService.Alias)
                            {
                                tiledMapService.Alias = args.PromptResult;
                            }

                            tiledMapService.Path = args.PromptResult;
                        }
                    }
                    if (catalogObject is TiledServiceLayer)
                    {
                        var tileServiceLayer = catalogObject as TiledServiceLayer;
                        var oldUrl = tileServiceLayer.URL;
                        tileServiceLayer.URL = args.PromptResult;
                        tileServiceLayer.GetTokenUrl = RefreshTokenUrl(tileServiceLayer.GetTokenUrl, tileServiceLayer.URL);
                        var tiledMapService = _adminCatalogProperties.TiledMapServiceList.FirstOrDefault(p => p.Url == oldUrl);
                        if (tiledMapService != null)
                        {
                            if (tiledMapService.Url == tiledMapService.Alias)
                            {
                                tiledMapService.Alias = args.PromptResult;
                            }

                            tiledMapService.Url = args.PromptResult;
                        }
                    }
                    if (catalogObject is VectorTiledServiceLayer)
                    {
                        var tileServiceLayer = catalogObject as VectorTiledServiceLayer;
                        var oldUrl = tileServiceLayer.URL;
                        tileServiceLayer.URL = args.PromptResult;
                        tileServiceLayer.GetTokenUrl = RefreshTokenUrl(tileServiceLayer.GetTokenUrl, tileServiceLayer.URL);
                        var tiledMapService = _adminCatalogProperties.VectorTiledMapServiceList.FirstOrDefault(p => p.Url == oldUrl);
                        if (tiledMapService != null)
                        {
                            if (tiledMapService.Url == tiledMapService.Alias)
                            {
                                tiledMapService.Alias = args.PromptResult;
                            }

                            tiledMapService.Url = args.PromptResult;
                        }
                    }

                    // The map server is reloaded with a fresh token. Because of the await, the
                    // persisted list is updated only after that load finishes.
                    if (catalogObject is ArcGISServerService)
                    {
                        var mapServerLayer = catalogObject as ArcGISServerService;
                        mapServerLayer.Url = args.PromptResult;
                        mapServerLayer.GetTokenUrl = RefreshTokenUrl(mapServerLayer.GetTokenUrl, mapServerLayer.Url);
                        mapServerLayer.Items.Clear();
                        await AGServerLoader.LoadArcGISServerService(mapServerLayer, new ArcGISServer
                        {
                            GetTokenUrl = mapServerLayer.GetTokenUrl,
                            Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(mapServerLayer.GetTokenUrl)
                        , NetworkCredential = mapServerLayer.NetworkCredential
                        }, new ObservableCollection<ArcGISBaseObject>());
                        var mapServer = AdminCatalogProperties.MapServerList.FirstOrDefault(p => p.Url == mapServerLayer.Url);

                        if (mapServer != null)
                        {
                            if (mapServer.Url == mapServer.Alias)
                            {
                                mapServer.Alias = args.PromptResult;
                            }

                            mapServer.Url = args.PromptResult;
                        }

                    }

                    // Geocode entries are not reloaded. Only their URL and token URL change, then
                    // the persisted list is updated.
                    if (catalogObject is ArcGISServerGeocodeService)
                    {
                        var geocodeService = catalogObject as ArcGISServerGeocodeService;
                        geocodeService.Url = args.PromptResult;
                        geocodeService.GetTokenUrl = RefreshTokenUrl(geocodeService.GetTokenUrl, geocodeService.Url);
                        var geocodeServer = AdminCatalogProperties.GeocodeServerList.FirstOrDefault(p => p.Url == geocodeService.Url);

                        if (geocodeServer != null)
                        {
                            if (geocodeServer.Url == geocodeServer.Alias)
                            {
                                geocodeServer.Alias = args.PromptResult;
                            }

                            geocodeServer.Url = args.PromptResult;
                        }

                    }

                    // WMS and WMTS entries drop their loaded sublayers or layers and are reloaded
                    // through WmsLoader before the persisted list is searched.
                    if (catalogObject is WMSServiceLayer)
                    {
                        var wmsService = catalogObject as WMSServiceLayer;
                        wmsService.URL = args.PromptResult;
                        wmsService.SubLayers.Clear();
                        _wmsLoader.LoadWMSLayer(wmsService);

                        var wms = _adminCatalogProperties.WMSLayerList.FirstOrDefault(p => p.URL == wmsService.URL);

                        if (wms != null)
                        {
                            if (wms.URL == wms.Alias)
                            {
                                wms.Alias = args.PromptResult;
                            }

                            wms.URL = args.PromptResult;
                        }
                    }

                    if (catalogObject is WMTSService)
                    {
                        var wmtsService = catalogObject as WMTSService;
                        wmtsService.URL = args.PromptResult;
                        wmtsService.Layers.Clear();
                        _wmsLoader.LoadWMTSLayer(wmtsService);

                        var wmts = _adminCatalogProperties.WMTSServicesList.FirstOrDefault(p => p.URL == wmtsService.URL);
                        if (wmts != null)
                        {
                            if (wmts.URL == wmts.Alias)
                            {
                                wmts.Alias = args.PromptResult;
                            }

                            wmts.URL = args.PromptResult;
                        }
                    }

                    // The layout update and item refresh run after every branch, so changed URLs
                    // and aliases show in the tree.
                    _catalogWindow.ServicesTreeView.UpdateLayout();
                    _catalogWindow.ServicesTreeView.Items.Refresh();
                }, urlValue);
        }

        /// <summary>
        /// Lets other code in the assembly redraw the tree after it has changed entries.
        /// </summary>
        internal void RefreshTree()
        {
            _catalogWindow.ServicesTreeView.UpdateLayout();
            _catalogWindow.ServicesTreeView.Items.Refresh();
        }

        /// <summary>
        /// Loads an ArcGIS server's services into its tree entry, then updates the tree layout.
        /// </summary>
        public void LoadServer(ArcGISServer server)
        {
            AGServerLoader.LoadServicesToArcGISServer(server, false);
            _catalogWindow.ServicesTreeView.UpdateLayout();
        }


        /// <summary>
        /// Looks up the display field of a related table. Everything up to and including the last
        /// slash of url is kept and the table id appended, so X/MapServer/3 with id 5 becomes
        /// X/MapServer/5. The JSON fetched from there is read into an anonymous type with a single
        /// DisplayField property. Any failure is logged and null is returned.
        /// </summary>
        private async Task<string> GetDisplayField(string url, long relatedTableId, string token, NetworkCredential networkCredential)
        {
            try
            {
                var relatedTableUrl = url.Substring(0, url.LastIndexOf('/') + 1) + relatedTableId.ToString();
                var json = await AGServerLoader.GetJsonAsync(relatedTableUrl, token, networkCredential);
                var def = new { DisplayField = "" };
                var result = JsonConvert.DeserializeAnonymousType(json, def);

                return result.DisplayField;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "GetDisplayField");
                return null;
            }
        }

        /// <summary>
        /// Full type name used by the old catalog format. Its presence in a file's text selects
        /// LoadOldCatalog, and it is the first string LoadOldCatalog rewrites.
        /// </summary>
        private readonly string _oldCatalogSerializeName =
            "WELNEVEL.AdminLayersManagerPlugin.ConectionsAdministrations.Model.CatalogSerializeObject, WELNEVEL.AdminLayersManagerPlugin";

        #region Commands

        /// <summary>
        /// Every command in this region is created on first access and cached in its field, so
        /// bindings get the same instance each time.
        /// </summary>
        private ICommand _addNewServiceCmd;
        public ICommand ShowNewServerWindowCmd
        {
            get
            {
                // Opening the ArcGIS server dialog is left to AGServerLoader.
                return _showNewServerWindowCmd ??
                       (_showNewServerWindowCmd =
                           new RelayCommand(p => AGServerLoader.ShowNewServerWindowImp(), null));
            }
        }

        public ICommand AddNewServiceCmd
        {
            get
            {
                // Enabled only while NewServiceURL holds non-blank text.
                return _addNewServiceCmd ??
                       (_addNewServiceCmd =
                           new RelayCommand(p => AddNewServiceImp(),
                               p => !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.NewServiceURL)));
            }
        }

        private ICommand _showNewServerWindowCmd;

        private ICommand _deleteServerCmd;

        public ICommand DeleteServerCmd
        {
            get
            {
                // Deleting an ArcGIS server is left to AGServerLoader; the command is enabled only
                // for ArcGISServer parameters.
                return _deleteServerCmd ??
                       (_deleteServerCmd =
                           new RelayCommand(p => AGServerLoader.DeleteServerImp(p as ArcGISServer), p => p is ArcGISServer));
            }
        }

        private ICommand _refreshServerCmd;

        public ICommand RefreshServerCmd
        {
            get
            {
                // Clears the server's children before reloading, so its services are not listed
                // twice.
                return _refreshServerCmd ??
                       (_refreshServerCmd =
                           new RelayCommand(p =>
                           {
                               (p as ArcGISServer).Items.Clear();
                               AGServerLoader.LoadServicesToArcGISServer(p as ArcGISServer, false);
                           }, p => p is ArcGISServer));
            }
        }

        private ICommand _showNewLocalTileCacheWindowCmd;

        public ICommand ShowNewLocalTileCacheWindowCmd
        {
            get
            {
                return _showNewLocalTileCacheWindowCmd ??
                       (_showNewLocalTileCacheWindowCmd =
                           new RelayCommand(p => ShowNewLocalTileCacheWindowImp(), null));
            }
        }

        private ICommand _addNewLocalTileCacheCmd;

        public ICommand AddNewLocalTileCacheCmd
        {
            get
            {
                // Disabled for a blank path and for a path already in the persisted local list.
                // Paths are compared as exact strings, so the same file typed with different case,
                // or with environment variables, counts as new.
                return _addNewLocalTileCacheCmd ??
                       (_addNewLocalTileCacheCmd =
                           new RelayCommand(p => AddNewLocalTileCacheImp(),
                               p => !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.NewLocalTileCachePath) && AdminCatalogProperties.LocalTileCacheList.FirstOrDefault(
                                   s => s.Path == ConnectionAdministrationModel.NewLocalTileCachePath) == null));
            }
        }

        private ICommand _openLocalFileCmd;

        public ICommand OpenLocalFileCmd
        {
            get
            {
                return _openLocalFileCmd ??
                       (_openLocalFileCmd =
                           new RelayCommand(p => OpenLocalFileImp(),
                               null));
            }
        }

        private ICommand _deleteLocalCmd;

        public ICommand DeleteLocalCmd
        {
            get
            {
                return _deleteLocalCmd ??
                       (_deleteLocalCmd = new RelayCommand(p => DeleteLocalImp(p as LocalTileCacheLayer),
                           p => p is LocalTileCacheLayer));
            }
        }

        private ICommand _showNewMapServerWindowCmd;

        public ICommand ShowNewMapServerWindowCmd
        {
            get
            {
                return _showNewMapServerWindowCmd ??
                       (_showNewMapServerWindowCmd =
                           new RelayCommand(p => ShowNewMapServerWindowImp(), null));
            }
        }

        private ICommand _deleteMapServerCmd;

        public ICommand DeleteMapServerCmd
        {
            get
            {
                // Enabled only for ArcGISServerService parameters; DeleteMapServerImp removes the
                // entry from both sides.
                return _deleteMapServerCmd ??
                       (_deleteMapServerCmd = new RelayCommand(p => DeleteMapServerImp(p as ArcGISServerService),
                           p => p is ArcGISServerService));
            }
        }


        private ICommand _showNewServiceTileCacheWindowCmd;

        public ICommand ShowNewServiceTileCacheWindowCmd
        {
            get
            {
                return _showNewServiceTileCacheWindowCmd ??
                       (_showNewServiceTileCacheWindowCmd =
                           new RelayCommand(p => ShowNewServiceTileCacheWindowImp(), null));
            }
        }

        private ICommand _deleteTiledServiceCmd;

        public ICommand DeleteTiledServiceCmd
        {
            get
            {
                return _deleteTiledServiceCmd ??
                       (_deleteTiledServiceCmd =
                           new RelayCommand(p => DeleteTiledServiceImp(p as TiledServiceLayer),
                               p => p is TiledServiceLayer));
            }
        }

        private ICommand _deleteVectorTiledServiceCmd;

        public ICommand DeleteVectorTiledServiceCmd
        {
            get
            {
                return _deleteVectorTiledServiceCmd ??
                       (_deleteVectorTiledServiceCmd =
                           new RelayCommand(p => DeleteVectorTiledServiceImp(p as VectorTiledServiceLayer),
                               p => p is VectorTiledServiceLayer));
            }
        }

        private ICommand _showNewWMSWindowCmd;

        public ICommand ShowNewWMSWindowCmd
        {
            get
            {
                // WmsLoader opens the WMS dialog; the Closed handler's WMSOld branch then adds the
                // service.
                return _showNewWMSWindowCmd ??
                       (_showNewWMSWindowCmd = new RelayCommand(p => _wmsLoader.ShowNewWMSWIndowImp(), null));
            }
        }

        private ICommand _deleteWMSServiceCmd;

        public ICommand DeleteWMSServiceCmd
        {
            get
            {
                return _deleteWMSServiceCmd ??
                       (_deleteWMSServiceCmd = new RelayCommand(
                           p =>
                           {
                               // WMS entries are one instance on both sides, so Remove by
                               // reference clears both.
                               ConnectionAdministrationModel.WmsLayersCollection.Remove(p as WMSServiceLayer);
                               AdminCatalogProperties.WMSLayerList.Remove(p as WMSServiceLayer);
                           }, p => p is WMSServiceLayer));
            }
        }

        private ICommand _refreshWMSCmd;

        public ICommand RefreshWMSCmd
        {
            get
            {
                return _refreshWMSCmd ??
                       (_refreshWMSCmd =
                           new RelayCommand(p => _wmsLoader.LoadWMSLayer(p as WMSServiceLayer),
                               p => p is WMSServiceLayer));
            }
        }

        private ICommand _showNewWMTSWindowCmd;

        public ICommand ShowNewWMTSWindowCmd
        {
            get
            {
                return _showNewWMTSWindowCmd ??
                       (_showNewWMTSWindowCmd = new RelayCommand(p => _wmsLoader.ShowNewWMTSWindowImp(), null));
            }
        }

        private ICommand _deleteWMTSServiceCmd;

        public ICommand DeleteWMTSServiceCmd
        {
            get
            {
                return _deleteWMTSServiceCmd ??
                       (_deleteWMTSServiceCmd = new RelayCommand(
                           p =>
                           {
                               ConnectionAdministrationModel.WmtsLayerCollection.Remove(p as WMTSService);
                               AdminCatalogProperties.WMTSServicesList.Remove(p as WMTSService);
                           }, p => p is WMTSService));
            }
        }

        private ICommand _refreshWMTSCmd;

        public ICommand RefreshWMTSCmd
        {
            get
            {
                return _refreshWMTSCmd ??
                       (_refreshWMTSCmd =
                           new RelayCommand(p => _wmsLoader.LoadWMTSLayer(p as WMTSService),
                               p => p is WMTSService));
            }
        }

        private ICommand _showNewGCCmd;

        public ICommand ShowNewGCCmd
        {
            get { return _showNewGCCmd ?? (_showNewGCCmd = new RelayCommand(p => ShowNewGCImp(), null)); }
        }

        private ICommand _deleteGeocodeServerCmd;

        public ICommand DeleteGeocodeServerCmd
        {
            get
            {
                return _deleteGeocodeServerCmd ??
                       (_deleteGeocodeServerCmd =
                           new RelayCommand(
                               p =>
                               {
                                   // Geocode entries added here or loaded from properties are one
                                   // instance on both sides, so removal by reference clears both.
                                   ConnectionAdministrationModel.GeocodeServerCollection.Remove(p as ArcGISServerGeocodeService);
                                   AdminCatalogProperties.GeocodeServerList.Remove(p as ArcGISServerGeocodeService);
                               },
                               p => p is ArcGISServerGeocodeService));
            }
        }

        private ICommand _showNewSQLLayerWindow;

        public ICommand ShowNewSQLLayerWindow
        {
            get
            {
                // SQL dialogs and their add, edit, copy and test actions are handled by SqlLoader,
                // which works on the same shared model.
                return _showNewSQLLayerWindow ?? (_showNewSQLLayerWindow = new RelayCommand(p => SqlLoader.ShowNewSqlLayerWindowImp(), null));
            }
        }

        private ICommand _addNewSQLLayerCmd;

        public ICommand AddNewSQLLayerCmd
        {
            get
            {
                // All five SQL inputs must be non-blank: layer name, connection string, table name
                // and the X and Y coordinate inputs.
                return _addNewSQLLayerCmd ??
                       (_addNewSQLLayerCmd =
                           new RelayCommand(p => SqlLoader.AddNewSQLLayerImp(), p =>
                               !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLLayerName) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLConnectionString) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLTableName)
                               && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLXCoordinate) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLYCoordinate)));
            }
        }

        /// <summary>
        /// Resolved in OnImportsSatisfied and null until then; every SQL command goes through it.
        /// </summary>
        public SqlLoader SqlLoader { get; set; }

        private ICommand _deleteSQLLayerCmd;

        public ICommand DeleteSQLLayerCmd
        {
            get
            {
                return _deleteSQLLayerCmd ?? (_deleteSQLLayerCmd = new RelayCommand(
                    p =>
                    {
                        ConnectionAdministrationModel.SqlLayerCollection.Remove(p as SQLLayer);
                        AdminCatalogProperties.SQLLayers.Remove(p as SQLLayer);
                    }, p => p is SQLLayer));
            }
        }

        private ICommand _testSQLLayerCmd;

        public ICommand TestSQLLayerCmd
        {
            get
            {
                // Testing needs the same inputs as adding, except for the layer name.
                return _testSQLLayerCmd ?? (_testSQLLayerCmd = new RelayCommand(p => SqlLoader.TestSQLImp(), p =>
                    !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLConnectionString) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLTableName)
                               && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLXCoordinate) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.SQLYCoordinate)));
            }
        }

        private ICommand _editSQLLayerCmd;

        public ICommand EditSQLLayerCmd
        {
            get
            {
                return _editSQLLayerCmd ?? (_editSQLLayerCmd = new RelayCommand(p => SqlLoader.EditSQLLayerImp(p as SQLLayer), p => p is SQLLayer));
            }
        }

        private ICommand _copySQLLayerCmd;

        public ICommand CopySQLLayerCmd
        {
            get
            {
                return _copySQLLayerCmd ?? (_copySQLLayerCmd = new RelayCommand(p => SqlLoader.CopySqlLayerImp(p as SQLLayer), p => p is SQLLayer));
            }
        }

        private ICommand _showNewJsonLayerWindowCmd;

        public ICommand ShowNewJsonLayerWindowCmd
        {
            get
            {
                return _showNewJsonLayerWindowCmd ?? (_showNewJsonLayerWindowCmd = new RelayCommand(p => ShowNewJsonLayerWindow(), null));
            }
        }

        private ICommand _testJSONLayerCmd;

        private ICommand _addNewJSONLayerCmd;

        public ICommand AddNewJSONLayerCmd
        {
            get
            {
                // Requires name, URL and item path, plus either a position attribute or both X and
                // Y. A position alone is enough; X without Y is not.
                return _addNewJSONLayerCmd ??
                       (_addNewJSONLayerCmd =
                           new RelayCommand(p => AddNewJsonLayerImp(), p =>
                               !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONName) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONUrl) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONItemPath)
                               && (!string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONPosition) || (!string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONXCoordinate) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.JSONYCoordinate)))));
            }
        }

        private ICommand _editJSONLayerCmd;

        public ICommand EditJSONLayerCmd
        {
            get
            {
                return _editJSONLayerCmd ?? (_editJSONLayerCmd = new RelayCommand(p => EditJSONLayerImp(p as JSONLayer), p => p is JSONLayer));
            }
        }

        private ICommand _copyJSONLayerCmd;

        public ICommand CopyJSONLayerCmd
        {
            get
            {
                return _copyJSONLayerCmd ?? (_copyJSONLayerCmd = new RelayCommand(p => CopyJsonLayerImp(p as JSONLayer), p => p is JSONLayer));
            }
        }

        private ICommand _deleteJSONLayerCmd;

        public ICommand DeleteJSONLayerCmd
        {
            get
            {
                return _deleteJSONLayerCmd ?? (_deleteJSONLayerCmd = new RelayCommand(
                    p =>
                    {
                        // JSON layers share one instance between both sides, so removal by
                        // reference clears both.
                        ConnectionAdministrationModel.JSONLayerCollection.Remove(p as JSONLayer);
                        AdminCatalogProperties.JSONLayers.Remove(p as JSONLayer);
                    }, p => p is JSONLayer));
            }
        }

        private ICommand _showNewXmlLayerWindowCmd;

        public ICommand ShowNewXmlLayerWindowCmd
        {
            get
            {
                return _showNewXmlLayerWindowCmd ?? (_showNewXmlLayerWindowCmd = new RelayCommand(p => ShowNewXmlLayerWindow(), null));
            }
        }

        private ICommand _addNewXMLLayerCmd;

        public ICommand AddNewXMLLayerCmd
        {
            get
            {
                // XML has no position alternative, so all five inputs are required.
                return _addNewXMLLayerCmd ??
                       (_addNewXMLLayerCmd =
                           new RelayCommand(p => AddNewXmlLayerImp(), p =>
                               !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.XMLName) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.XMLUrl) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.XMLItemPath)
                               && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.XMLXCoordinate) && !string.IsNullOrWhiteSpace(ConnectionAdministrationModel.XMLYCoordinate)));
            }
        }

        private ICommand _copyXMLLayerCmd;

        private ICommand _editXMLLayerCmd;

        private ICommand _testXMLLayerCmd;

        private ICommand _deleteXMLLayerCmd;

        public ICommand DeleteXMLLayerCmd
        {
            get
            {
                return _deleteXMLLayerCmd ?? (_deleteXMLLayerCmd = new RelayCommand(
                    p =>
                    {
                        // XML layers share one instance between both sides, so removal by
                        // reference clears both.
                        ConnectionAdministrationModel.XMLLayerCollection.Remove(p as XMLLayer);
                        AdminCatalogProperties.XMLLayers.Remove(p as XMLLayer);
                    }, p => p is XMLLayer));
            }
        }

        private ICommand _showNewGeoRSSLayerWindowCmd;

        private ICommand _deleteGeoRSSLayercCmd;

        private ICommand _importCatalogCmd;

        public ICommand ImportCatalogCmd
        {
            get
            {
                return _importCatalogCmd ?? (_importCatalogCmd = new RelayCommand(
                    p => ImportCatalogImp(),
                    null));
            }
        }

        private ICommand _exportCatalogCmd;

        public ICommand ExportCatalogCmd
        {
            get
            {
                return _exportCatalogCmd ?? (_exportCatalogCmd = new RelayCommand(
                    p => ExportCatalogImp(),
                    null));
            }
        }

        private ICommand _addCatalogCmd;

        private ICommand _refreshTreeCmd;

        private ICommand _editUrlCmd;

        public ICommand EditUrlCmd
        {
            get
            {
                // EditUrl receives the parameter cast with as. Anything that is not a
                // BaseCatalogObect arrives as null, and EditUrl returns at once.
                return _editUrlCmd ?? (_editUrlCmd = new RelayCommand(
                    p => EditUrl(p as BaseCatalogObect),
                    null));
            }
        }

        /// <summary>
        /// Replaced on each Show call and read by the Add...Imp methods; the field stays set after
        /// the dialog closes.
        /// </summary>
        private NewServiceWindow _newServiceWindow;

        private NewLocalWindow _newLocalWindow;

        public ICommand ShowNewGeoRSSLayerWindowCmd
        {
            get
            {
                return _showNewGeoRSSLayerWindowCmd ?? (_showNewGeoRSSLayerWindowCmd = new RelayCommand(
                    p => ShowNewGeoRSSWindowImp(),
                    null));
            }
        }

        public ICommand DeleteGeoRSSLayerCmd
        {
            get
            {
                // GeoRSS entries are one instance on both sides, so removal by reference clears
                // both.
                return _deleteGeoRSSLayercCmd ?? (_deleteGeoRSSLayercCmd = new RelayCommand(
                    p =>
                    {
                        ConnectionAdministrationModel.GeoRSSCollection.Remove(p as GeoRSSService);
                        AdminCatalogProperties.GeoRSSList.Remove(p as GeoRSSService);
                    },
                    p => p is GeoRSSService));
            }
        }

        #endregion
    }
}
