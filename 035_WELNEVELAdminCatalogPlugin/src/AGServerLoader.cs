/*
 * Discovers the catalog of an ArcGIS server over its REST JSON endpoints and fills the admin
 * catalog's tree with it. LoadArcGISServer registers a new server from the connection model and
 * then calls LoadServicesToArcGISServer, which reads the root listing and hands each service or
 * folder to a type-specific loader. Those loaders request their own JSON through GetJsonAsync and
 * add typed nodes (layers, group layers, geocode, GP services and tasks, tiled layers). All
 * changes to bound collections go through the dispatcher captured at construction.
 * OnImportsSatisfied must run first, because it fills the model, properties, plugin, notification
 * and window fields that everything else reads.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.AdminCatalogPlugin;
using WELNEVEL.AdminCatalogPlugin.Windows;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Extensions.SystemExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.GPTasks;
using System.Threading.Tasks;
using System.Net.Http;

namespace WELNEVEL.AdminCatalogPlugin
{
    /// <summary>
    /// Loads ArcGIS servers and their services into the connection model, with every dependency
    /// resolved lazily from the service provider.
    /// </summary>
    public class AGServerLoader : IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Logger that receives every warning and error; a load that fails is logged and reported
        /// rather than thrown to callers.
        /// </summary>
        readonly ILogger<AGServerLoader> Logger;
        private ConnectionAdministrationModel _connectionAdministrationModel;
        private AdminCatalogPluginProperties _adminCatalogProperties;
        private AdminCatalogPlugin _adminCatalogPlugin;
        /// <summary>
        /// Base token lifetime. MakeTokenUrl is given this value plus TokenExpirationLimit. The
        /// constructor does not assign this field.
        /// </summary>
        private readonly int _tokenExpirationTime;
        /// <summary>
        /// Extra minutes added to the base token lifetime when a token URL is built.
        /// </summary>
        private const int TokenExpirationLimit = 10;
        private INotificationManager _notificationManager;
        private CatalogWindow _arcGisServerAdministrationWindow;

        /// <summary>
        /// Dispatcher of the thread that built this loader. Each change to a UI-bound collection is
        /// marshalled through it with Invoke.
        /// </summary>
        readonly Dispatcher _currentDispatcher;

        public AGServerLoader(IServiceProvider serviceProvider, ILogger<AGServerLoader> logger)
        {
            // Captured here, so the loader has to be created on the UI thread for later Invoke
            // calls to reach the UI dispatcher.
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            _serviceProvider = serviceProvider;
            Logger = logger;
        }

        /// <summary>
        /// Builds the URL that requests a token. Credentials, referer and expiration all go into
        /// the query string.
        /// </summary>
        public static string MakeTokenUrl( bool isPortal, string baseUrl, string user, string pswd, string referer, int expiration, string urlToken)
        {
            // When an explicit token URL is given, Portal requests use it directly. Non-Portal
            // requests still start from baseUrl.
            if (!string.IsNullOrWhiteSpace(urlToken))
            {
                if (!isPortal)
                    return $"{baseUrl}?username={user}&password={pswd}&request=getToken&expiration={expiration}";
                else
                    return $"{urlToken}?username={user}&password={pswd}&referer={referer}&f=json&expiration={expiration}&client=referer&ip=";
            }
            if (!isPortal)
                return baseUrl.Substring(0, baseUrl.IndexOf("/rest", StringComparison.Ordinal)) + $"/tokens/generateToken?username={user}&password={pswd}&request=getToken&expiration={expiration}";
            else
                return baseUrl.Substring(0, baseUrl.IndexOf("/rest", StringComparison.Ordinal)) + $"/sharing/rest/generateToken?username={user}&password={pswd}&referer={referer}&f=json&expiration={expiration}";
        }

        /// <summary>
        /// Turns the URL and credentials typed into the connection model into a registered server,
        /// then starts loading its contents with remove set, so that a failed load removes the
        /// server again.
        /// </summary>
        internal void LoadArcGISServer()
        {
            // The alias starts equal to the URL. RemoveLastServer and DeleteServerImp later match
            // serialized entries on both URL and alias.
            var server = new ArcGISServer
            {
                BaseURL = _connectionAdministrationModel.NewServerURL,
                Alias = _connectionAdministrationModel.NewServerURL,
                NetworkCredential = new NetworkCredential(_connectionAdministrationModel.ArcgisServerUserName, _connectionAdministrationModel.ArcgisServerPassword)
            };

            // A token URL is built only when both user name and password are present and the URL
            // has a "/rest" segment, which is the precondition of MakeTokenUrl.
            if (!string.IsNullOrWhiteSpace(_connectionAdministrationModel.ArcgisServerUserName) && 
                !string.IsNullOrWhiteSpace(_connectionAdministrationModel.ArcgisServerPassword) && server.BaseURL.Contains("/rest"))
            {
                // Portal-style token URLs are chosen from the model's authorization type. The
                // lifetime is the base expiration plus TokenExpirationLimit.
                server.GetTokenUrl= MakeTokenUrl(_connectionAdministrationModel.AuthorizationType == ServiceAuthorizationType.Portal, server.BaseURL, _connectionAdministrationModel.ArcgisServerUserName,
                                                                  _connectionAdministrationModel.ArcgisServerPassword, "www.referer.example", _tokenExpirationTime + TokenExpirationLimit, _connectionAdministrationModel.NewServiceURLToken);
                // The typed credentials are cleared from the model once they have been copied into
                // the server's NetworkCredential and token URL.
                _connectionAdministrationModel.ArcgisServerPassword = string.Empty;
                _connectionAdministrationModel.ArcgisServerUserName = string.Empty;
            }

            // The duplicate check and the adds run on the dispatcher, because both collections are
            // bound to the UI.
            _currentDispatcher.Invoke(() =>
            {
                if (_adminCatalogProperties.ArcGisServers.FirstOrDefault(p => p.Url?.TrimEnd('/') == server.BaseURL.TrimEnd('/')) == null)
                {
                    // A trailing slash is added only for newly registered servers. It makes
                    // relative URI resolution append service paths instead of replacing the last
                    // segment.
                    if (!server.BaseURL.Last().Equals('/'))
                    {
                        server.BaseURL += "/";
                    }

                    // The server is recorded both as a serializable entry in the plugin properties
                    // and as a live node in the model's collection.
                    _adminCatalogProperties.ArcGisServers.Add(new ArcGisServerSerializeObject(server));
                    _connectionAdministrationModel.ArcGisServerCollection.Add(server);
                }
            });

            // Called without await. The method is async void, so this returns once the token
            // request starts.
            LoadServicesToArcGISServer(server, true);
        }

        /// <summary>
        /// Undoes a failed registration by removing the last server in the model collection,
        /// together with the serialized entries that share its URL and alias.
        /// </summary>
        private void RemoveLastServer()
        {
            var server = _connectionAdministrationModel.ArcGisServerCollection.LastOrDefault() as ArcGISServer;
            if (server == null)
                return;
            _currentDispatcher.Invoke(() =>
            {
                _connectionAdministrationModel.ArcGisServerCollection.Remove(server);
                _adminCatalogProperties.ArcGisServers.RemoveAll(p => p.Url == server.BaseURL && p.Alias == server.Alias);
            });
        }

        /// <summary>
        /// Loads a server's root listing and dispatches each entry to a type-specific loader.
        /// ArcgiServerLoadingSemaphor counts loads in flight: it rises here and falls on every exit
        /// path. IsBusy is cleared only when the count returns to 0, so two concurrent loads keep
        /// the model busy until both finish.
        /// </summary>
        internal async void LoadServicesToArcGISServer(ArcGISServer server, bool remove)
        {
            _connectionAdministrationModel.IsBusy = true;
            _connectionAdministrationModel.ArcgiServerLoadingSemaphor++;
            server.IsNotLoading = false;
            // The token is fetched before any listing request, because every later GetJsonAsync
            // call passes server.Token.
            if (!string.IsNullOrWhiteSpace(server.GetTokenUrl))
                server.Token = await ArcGisServerTokenManager.GetArcgisServerTokenAsync(server.GetTokenUrl);
            // The rest runs on a thread pool task. Blocking on .Result there waits on a worker
            // rather than the UI thread.
            await Task.Factory.StartNew(() =>
            {
                var json = GetJsonAsync(server.BaseURL, server.Token, server.NetworkCredential).Result;
                // A null result means the request failed inside GetJsonAsync. This path and the
                // two below report, optionally remove the server, decrement the counter and set
                // IsNotLoading, so the tree node never stays in the loading state.
                if (json == null)
                {
                    Logger.LogWarning("json is null");
                    // With no notification manager registered, a modal error box is used instead
                    // of a popup notification.
                    if (_notificationManager == null)
                        RadWindowHelper.ShowErrorMB("Nepodařilo se připojit k ArcGIS serveru: " + server.BaseURL,
                            "Administrace ArcGIS serverů", null);
                    else
                        _notificationManager.AddNotification("Administrace ArcGIS serverů", "Nepodařilo se připojit k ArcGIS serveru: " + server.BaseURL, NotificationTypeEnum.Error, NotificationTargetEnum.ApplicationLog | NotificationTargetEnum.Popup);

                    if (remove)
                    {
                        RemoveLastServer();
                    }
                    _connectionAdministrationModel.ArcgiServerLoadingSemaphor--;
                    if (_connectionAdministrationModel.ArcgiServerLoadingSemaphor == 0)
                    {
                        _connectionAdministrationModel.IsBusy = false;
                    }
                    server.IsNotLoading = true;
                    return;
                }

                try
                {
                    // Deserialization errors are logged and skipped by HandleDeserializeError, so
                    // a partly malformed listing can still yield an object.
                    var serverObject = JsonConvert.DeserializeObject(json, typeof(ArcGISServerObject), new JsonSerializerSettings
                    { Error = HandleDeserializeError }) as ArcGISServerObject;
                    if (serverObject == null)
                    {
                        Logger.LogWarning("serverObject is null");
                        if (_notificationManager == null)
                            RadWindowHelper.ShowErrorMB($@"Nepodařilo se připojit k ArcGIS serveru: {server.BaseURL}",
                                "Administrace ArcGIS serverů", null);
                        else
                            _notificationManager.AddNotification("Administrace ArcGIS serverů", $@"Nepodařilo se připojit k ArcGIS serveru: {server.BaseURL}", NotificationTypeEnum.Error, NotificationTargetEnum.ApplicationLog | NotificationTargetEnum.Popup);
                        if (remove)
                        {
                            RemoveLastServer();
                        }

                        _connectionAdministrationModel.ArcgiServerLoadingSemaphor--;
                        if (_connectionAdministrationModel.ArcgiServerLoadingSemaphor == 0)
                        {
                            _connectionAdministrationModel.IsBusy = false;
                        }
                        server.IsNotLoading = true;
                        return;
                    }

                    var stringtrim = (server.BaseURL.IndexOf("/rest/services/", StringComparison.Ordinal) != -1) ? server.BaseURL.Substring(0, server.BaseURL.IndexOf("/rest/services/", StringComparison.Ordinal) + 15) : server.BaseURL;

                    var baseUri = new Uri(stringtrim);
                    // Each service inherits the server's token URL and credentials before it is
                    // shown, so the later per-service requests and the created nodes can
                    // authenticate.
                    serverObject.Services?.ForEach(p =>
                    {
                        var p1 = new Uri(baseUri, $"{p.Name}/{p.Type}");
                        p.Url = p1.AbsoluteUri;
                        p.Alias = p.Name;
                        p.Server = server;
                        p.GetTokenUrl = server.GetTokenUrl;
                        p.NetworkCredential = server.NetworkCredential;
                        _currentDispatcher.Invoke(() =>
                        {
                            server.Items.Add(p);
                        });

                        // None of these loaders is awaited, so they run concurrently and can
                        // finish after this method has already marked the server as loaded.
                        if (p.Type == ServiceTypeEnum.FeatureServer || p.Type == ServiceTypeEnum.MapServer)
                        {
                            LoadArcGISServerService(p, server, server.Items);
                        }
                        else if (p.Type == ServiceTypeEnum.GeocodeServer)
                        {
                            LoadGeocodeService(server.Items, p, server);
                        }
                        else if (p.Type == ServiceTypeEnum.GPServer)
                        {
                            LoadGPService(server.Items, p, server);
                        }
                        else if (p.Type == ServiceTypeEnum.VectorTileServer)
                        {
                            LoadVectorTileServer(p, server, server.Items);
                        }
                        else
                        {
                            // Types without a dedicated loader only get their description filled
                            // in.
                            LoadOtherTypeServiceAsync(p, server);
                        }
                    });
                    // Folder names are resolved against the same trimmed base. Each folder is then
                    // listed recursively.
                    serverObject.Folders?.ForEach(p =>
                    {
                        var p1 = new Uri(baseUri, p);
                        var serverFolder = new ArcGISServerFolder(p1.AbsoluteUri) { Name = p, Server = server };
                        _currentDispatcher.Invoke(() =>
                        {
                            server.Items.Add(serverFolder);
                        });
                        LoadArcGISServerFolder(server.BaseURL, serverFolder, server);
                    });

                    // The success path clears the URL field and updates the counter and node state
                    // on the dispatcher. It then refreshes the tree so the new items appear.
                    _currentDispatcher.Invoke(() =>
                    {

                        _connectionAdministrationModel.NewServerURL = string.Empty;
                        _connectionAdministrationModel.ArcgiServerLoadingSemaphor--;
                        if (_connectionAdministrationModel.ArcgiServerLoadingSemaphor == 0)
                        {
                            _connectionAdministrationModel.IsBusy = false;
                        }

                        server.IsExpanded = true;
                        server.IsNotLoading = true;
                        _arcGisServerAdministrationWindow.ServicesTreeView.Items.Refresh();
                    });
                }
                catch (Exception ex)
                {
                    // Any exception after the request, including from the URI handling, lands
                    // here. It gets the same report, removal and counter handling as the
                    // null-result paths.
                    Logger.LogError(ex, "Error");
                    if (_notificationManager == null)
                        RadWindowHelper.ShowErrorMB("Nepodařilo se připojit k ArcGIS serveru: " + server.BaseURL,
                            "Administrace ArcGIS serverů", null);
                    else
                        _notificationManager.AddNotification("Administrace ArcGIS serverů", "Nepodařilo se připojit k ArcGIS serveru: " + server.BaseURL, NotificationTypeEnum.Error, NotificationTargetEnum.ApplicationLog | NotificationTargetEnum.Popup);

                    if (remove)
                    {
                        RemoveLastServer();
                    }
                    _connectionAdministrationModel.ArcgiServerLoadingSemaphor--;
                    if (_connectionAdministrationModel.ArcgiServerLoadingSemaphor == 0)
                    {
                        _connectionAdministrationModel.IsBusy = false;
                    }
                    server.IsNotLoading = true;
                }
            });
        }


        /// <summary>
        /// Nacteni tiled vector services při kontrole připojení
        /// </summary>
        /// <param name="service"></param>
        /// <param name="server"></param>
        /// <param name="items"></param>
        private async void LoadVectorTileServer(ArcGISServerService service, ArcGISServer server, ObservableCollection<ArcGISBaseObject> items)
        {
            // Anonymous type used only as a deserialization template for the vector tile service
            // JSON. Of its fields, only Name and Type are read below.
            var definition = new { displayField = "", copyrightText = "", Type = "", Name = "", minScale = 0.0, extent = "", maxRecordCount=0, maxScale=0, capabilities = false, spatialReference = 0, tileMatrixSet = ""};

            var serviceurl = service.Url;
            var serviceObjectjson = await GetJsonAsync(serviceurl, server.Token, server.NetworkCredential);

            if (serviceObjectjson == null)
            {
                Logger.LogWarning("json is null");
                return;
            }
            try
            {
                // The new TiledServiceLayer goes into the parent collection beside the service
                // node. When deserialization yields null, the description is left unset.
                var serviceObject = JsonConvert.DeserializeAnonymousType(serviceObjectjson, definition);

                if (serviceObject != null)
                {
                    service.Description = "vektorová dlaždice";
                }

                items.Add(new TiledServiceLayer
                {
                    Name = serviceObject.Name,
                    Type = serviceObject.Type
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error");
            }
        }


        /// <summary>
        /// Load Nao ostatních servisu
        /// </summary>
        /// <param name="arcGisServerService"></param>
        /// <param name="server"></param>
        private async void LoadOtherTypeServiceAsync(ArcGISServerService arcGisServerService, ArcGISServer server)
        {
            // Template for the two description fields a generic service may report.
            var definition = new { Description = "", ServiceDescription="" };
            var serviceurl = arcGisServerService.Url;
            var json = await GetJsonAsync(serviceurl, server.Token, server.NetworkCredential);
            if (json == null)
            {
                Logger.LogWarning("json is null");
                return;
            }
            try
            {
                var serviceObject = JsonConvert.DeserializeAnonymousType(json, definition);
                if (serviceObject != null)
                {
                    // The Description field is preferred. ServiceDescription is used when
                    // Description is empty or whitespace.
                    arcGisServerService.Description = string.IsNullOrWhiteSpace(serviceObject.Description) ? serviceObject.ServiceDescription : serviceObject.Description;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error");
            }
        }

        /// <summary>
        /// Lists one folder and adds its services and subfolders beneath it, recursing into each
        /// subfolder. Service URLs are still resolved against the server base passed in as baseUrl,
        /// not against the folder URI.
        /// </summary>
        private async void LoadArcGISServerFolder(string baseUrl, ArcGISServerFolder serverFolder, ArcGISServer server)
        {
            var json = await GetJsonAsync(serverFolder.Uri.AbsoluteUri, server.Token, server.NetworkCredential);
            if (json == null)
            {
                Logger.LogWarning("json is null");
                return;
            }

            ArcGISServerObject serverObject = null;
            try
            {
                // Deserialization failures are logged and leave serverObject null, which the check
                // below then treats as an empty folder.
                serverObject = JsonConvert.DeserializeObject(json, typeof(ArcGISServerObject), new JsonSerializerSettings
                { Error = HandleDeserializeError }) as ArcGISServerObject;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error");
            }

            // The folder is abandoned unless both the services and folders arrays are present, so
            // a listing that lacks either adds nothing at all.
            if (serverObject == null || serverObject.Services == null || serverObject.Folders == null)
            {
                Logger.LogWarning("serverObject is null or empty ");
                return;
            }
            var baseUri = new Uri(baseUrl);
            serverObject.Services.ForEach(p =>
            {
                var p1 = new Uri(baseUri, $"{p.Name}/{p.Type}");
                p.Url = p1.AbsoluteUri;
                p.Alias = p.Name;
                p.Server = server;
                p.GetTokenUrl = server.GetTokenUrl;
                p.NetworkCredential = server.NetworkCredential;

                _currentDispatcher.Invoke(() =>
                {
                    serverFolder.Items.Add(p);
                });
                // Only FeatureServer, MapServer, GeocodeServer and GPServer are expanded inside
                // folders. Other types are added as plain service nodes.
                if (new[] { ServiceTypeEnum.FeatureServer, ServiceTypeEnum.MapServer }.Contains(p.Type))
                {
                    LoadArcGISServerService(p, server, serverFolder.Items);
                }
                else if (p.Type == ServiceTypeEnum.GeocodeServer)
                {
                    LoadGeocodeService(serverFolder.Items, p, server);
                }
                else if (p.Type == ServiceTypeEnum.GPServer)
                {
                    LoadGPService(serverFolder.Items, p, server);
                }
            });
            serverObject.Folders.ForEach(p =>
            {
                // Subfolders are built from the parent folder's URI plus the subfolder name, then
                // loaded with the same server base.
                var newServerFolder = new ArcGISServerFolder(serverFolder.Uri, p) { Name = p, Server = server };
                _currentDispatcher.Invoke(() =>
                {
                    serverFolder.Items.Add(newServerFolder);
                });
                LoadArcGISServerFolder(baseUrl, newServerFolder, server);
            });
            // A refresh runs after each folder level, so nested results appear as each level is
            // listed.
            _currentDispatcher.Invoke(() =>
            {

                _arcGisServerAdministrationWindow.ServicesTreeView.Items.Refresh();
            });
        }

        /// <summary>
        /// Replaces a plain service node with a geocode service node that lists its address,
        /// single-line and candidate field names. The node stays in place but is marked IsNotOk
        /// when the service has no address fields or cannot be read.
        /// </summary>
        internal async Task LoadGeocodeService(ObservableCollection<ArcGISBaseObject> services,
            ArcGISServerService arcGisServerService, ArcGISServer server)
        {
            var definition = new
            {
                ServiceDescription = "",
                AddressFields = new List<GeocodeField>(),
                SingleLineAddressField = new GeocodeField(),
                CandidateFields = new List<GeocodeField>()
            };
            var url = arcGisServerService.Url;
            // When present, the URL is cut just after this marker. Example:
            // ".../rest-services/GeocodeServer/x" becomes ".../rest-services/GeocodeServer".
            const string geoService = "rest-services/GeocodeServer";
            if (url.Contains(geoService))
            {
                url = arcGisServerService.Url.Substring(0, url.IndexOf(geoService) + geoService.Length);
            }

            // The server may be null here. The token and credentials are then passed as null and
            // the request goes out unauthenticated.
            var json = await GetJsonAsync(url, server?.Token, server?.NetworkCredential);

            if (json == null)
            {
                arcGisServerService.IsNotOk = true;
                Logger.LogWarning("json is null");
                return;
            }

            try
            {

                var serviceObject = JsonConvert.DeserializeAnonymousType(json, definition);
                // A geocoder that reports no address fields is marked not OK and left as a plain
                // node.
                if (serviceObject.IsNull(p => p.AddressFields) || !serviceObject.AddressFields.Any())
                {
                    arcGisServerService.IsNotOk = true;
                    return;
                }

                // Removing the old node and adding the new one happens in a single dispatcher
                // call, so the tree never shows both. The new node is appended at the end of the
                // collection, not at the old position.
                _currentDispatcher.Invoke(() =>
                {
                    services.Remove(arcGisServerService);
                    services.Add(new ArcGISServerGeocodeService
                    {
                        Url = arcGisServerService.Url,
                        Name = arcGisServerService.Name,
                        Alias = arcGisServerService.Name,
                        AddressFields = serviceObject.AddressFields != null
                            ? serviceObject.AddressFields.Select(p => p.Name).ToList()
                            : new List<string>(),
                        SingleLineAddressField = serviceObject.SingleLineAddressField != null
                            ? serviceObject.SingleLineAddressField.Name
                            : string.Empty,
                        CandidateFields = serviceObject.CandidateFields != null
                            ? serviceObject.CandidateFields.Select(p => p.Name).ToList()
                            : new List<string>(),
                        ServiceDescription = serviceObject.ServiceDescription,
                        GetTokenUrl = server?.GetTokenUrl,
                        NetworkCredential = server?.NetworkCredential
                    });
                });
            }
            catch (Exception e)
            {
                arcGisServerService.IsNotOk = true;
                Logger.LogError(e, "Error");
            }
        }

        /// <summary>
        /// Replaces a plain service node with a GP service node, then loads each listed task into
        /// it by name.
        /// </summary>
        private async void LoadGPService(ObservableCollection<ArcGISBaseObject> items, ArcGISServerService arcGisServerService, ArcGISServer server)
        {
            var definition = new
            {
                ServiceDescription = "",
                Tasks = new List<string>(),
                Description = "",
                ExecutionType = "",
                MaximumRecords = 0
            };

            var json = await GetJsonAsync(arcGisServerService.Url, server.Token, server.NetworkCredential);

            if (json == null)
            {
                arcGisServerService.IsNotOk = true;
                Logger.LogWarning("json is null");
                return;
            }
            try
            {
                var serviceObject = JsonConvert.DeserializeAnonymousType(json, definition);

                if (serviceObject != null)
                {
                    var gpServer = new ArcGISServerGPService
                    {
                        Name = arcGisServerService.Name,
                        Url = arcGisServerService.Url,
                        Description = serviceObject.ServiceDescription,
                        ExecutionType = serviceObject.ExecutionType,
                        MaximumRecords = serviceObject.MaximumRecords,
                        GetTokenUrl = server.GetTokenUrl,
                        NetworkCredential = server.NetworkCredential
                    };

                    // The swap runs on the dispatcher. The task loads that follow add to
                    // gpServer.Tasks, which is already in the tree.
                    _currentDispatcher.Invoke(() =>
                    {
                        items.Remove(arcGisServerService);
                        items.Add(gpServer);
                    });
                    // Each task loader is started without waiting. Tasks are added in whatever
                    // order their responses arrive.
                    serviceObject.Tasks.ForEach(t =>
                    {
                        LoadGPTask(t, gpServer, server);
                    });
                }
                else
                {
                    arcGisServerService.IsNotOk = true;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error");
            }
        }

        /// <summary>
        /// True only for the boxed built-in numeric types. Null, strings, enums and objects all
        /// give false.
        /// </summary>
        private static bool IsNumber(object value)
        {
            return value is sbyte
                   || value is byte
                   || value is short
                   || value is ushort
                   || value is int
                   || value is uint
                   || value is long
                   || value is ulong
                   || value is float
                   || value is double
                   || value is decimal;
        }

        /// <summary>
        /// Reads one GP task from "{service URL}/{task name}" and builds its input and output
        /// parameter lists.
        /// </summary>
        private async void LoadGPTask(string task, ArcGISServerGPService gpServer, ArcGISServer server)
        {
            var definition = new
            {
                ServiceDescription = "",
                DisplayName = "",
                Description = "",
                Category = "",
                HelpUrl = "",
                ExecutionType = "",
                Parameters = new List<ArcgisServerGPAtritbute>(),
            };

            var url = $"{gpServer.Url}/{task}";
            var json = await GetJsonAsync(url, server.Token, server.NetworkCredential);

            if (json == null)
            {
                Logger.LogWarning("json is null");
                return;
            }
            try
            {
                // This settings object marks every deserialization error as handled without
                // logging it, so bad parameter entries are skipped silently.
                var serviceObject = JsonConvert.DeserializeAnonymousType(json, definition, new JsonSerializerSettings
                { Error = (sender, args) => { args.ErrorContext.Handled = true; } });


                if (serviceObject != null)
                {
                    var gpTask = new ArcGISServerGPTask(url)
                    {
                        DisplayName = serviceObject.DisplayName,
                        Description = serviceObject.Description,
                        ExecutionType = serviceObject.ExecutionType,
                        GetTokenUrl = server.GetTokenUrl,
                        NetworkCredentials = server.NetworkCredential
                    };
                    // Attribute objects are filled before gpTask is added to the tree, so these
                    // adds need no dispatcher.
                    serviceObject.Parameters.ForEach(p =>
                    {
                        var first = new ArcgisServerGPAtritbute(p);
                        // A parameter with no description of its own inherits the GP service's
                        // description.
                        if (string.IsNullOrWhiteSpace(p.Description))
                            first.Description = gpServer.Description;
                        if (p.Direction == GPDirection.Input)
                        {
                            // Only string and numeric defaults become DefaultValueString. A null
                            // default fails both checks and is skipped, so ToString is never
                            // called on null.
                            if (p.DefaultValue is string || IsNumber(p.DefaultValue))

                            {
                                first.DefaultValueString = p.DefaultValue.ToString();
                            }
                            gpTask.InputAttributes.Add(first);
                        }
                        else
                        {
                            // Every non-input direction is treated as output.
                            gpTask.OutputAttributes.Add(first);
                        }
                    });
                    _currentDispatcher.Invoke(() =>
                    {
                        gpServer.Tasks.Add(gpTask);
                    });
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error");
            }
        }




        /// <summary>
        /// Reads a map or feature service and builds its layer tree: leaf layers with their
        /// attributes, group layers, and a tiled entry when the service has a single fused map
        /// cache. Errors are logged and swallowed, so callers get a completed task either way.
        /// </summary>
        internal async Task LoadArcGISServerService(ArcGISServerService service, ArcGISServer server,
            ObservableCollection<ArcGISBaseObject> ParentItems)
        {
            try
            {
                Logger.LogInformation("serviceUrl:" + service.Url);
                var json = await GetJsonAsync(service.Url, server.Token, server.NetworkCredential);

                // Only a null response marks the service not OK. An empty body is logged and still
                // passed on to deserialization.
                if (json == null)
                {
                    service.IsNotOk = true;
                    Logger.LogWarning("json is null");
                    return;
                }

                if (string.IsNullOrEmpty(json))
                {
                    Logger.LogWarning("service response null or empty !");
                }
                else { Logger.LogInformation("json(100):" + json.Substring(0, Math.Min(100, json.Length))); }

                var serviceObject = JsonConvert.DeserializeObject(json, typeof(ArcGISServiceObject)) as ArcGISServiceObject;
                // A service with no layers array is treated as unreadable.
                if (serviceObject == null || serviceObject.Layers == null)
                {
                    service.IsNotOk = true;
                    Logger.LogWarning("serviceObject is null or empty");
                    return;
                }

                service.MapName = serviceObject.MapName;
                service.Description = serviceObject.Description;
                service.CopyrightText = serviceObject.CopyrightText;
                service.SpatialReference = serviceObject.SpatialReference?.Wkid ?? 0;
                service.MinScale = serviceObject.MinScale;
                service.MaxScale = serviceObject.MaxScale;

                // A cached map service also gets a TiledServiceLayer in the parent collection,
                // next to the service node.
                if (serviceObject.SingleFusedMapCache)
                {
                    _currentDispatcher.Invoke(() =>
                    {
                        ParentItems.Add(new TiledServiceLayer
                        {
                            Name = service.Name,
                            URL = service.Url,
                            Alias = service.Name,
                            CloseButtonVisibility = Visibility.Collapsed,
                            MapName = serviceObject.MapName,
                            Type = "MapServer - Single Fused Map Cache",
                            Description = serviceObject.Description,
                            CopyrightText = serviceObject.CopyrightText,
                            SpatialReference = serviceObject.SpatialReference?.Wkid ?? 0,
                            ToolTipVisible = Visibility.Visible,
                            MinScale = serviceObject.MinScale,
                            MaxScale = serviceObject.MaxScale,
                            GetTokenUrl = server.GetTokenUrl
                        });
                    });
                }



                // Leaf layers are created one at a time, each awaited with its attribute request,
                // so service.Items fills in response order.
                foreach (var layer in serviceObject.Layers)
                {
                    // A layer with sublayer ids becomes a group node. Its children are attached in
                    // the pass below.
                    if (layer.SubLayerIds != null && layer.SubLayerIds.Count > 0)
                    {
                        var groupLayer = new ArcGISServerGroupLayer
                        {
                            Id = layer.Id,
                            Name = layer.Name,
                            Url = layer.Url,
                            Server = server,
                            Service = service,
                            SubLayerIds = layer.SubLayerIds,
                            GetTokenUrl = server.GetTokenUrl
                        };
                        _currentDispatcher.Invoke(() =>
                        {
                            service.Items.Add(groupLayer);
                        });
                    }
                    else
                    {
                        await CreateLayer(layer, service, server);
                    }
                }
                // ToList takes a snapshot because the loop removes items from service.Items.
                // Example: group 0 with SubLayerIds [1, 2] moves layers 1 and 2 from the service
                // level into group 0's Layers. Ids with no matching item are ignored.
                service.Items.Where(g => g is ArcGISServerGroupLayer).ToList().ForEach(g =>
                {
                    if (g is ArcGISServerGroupLayer layer)
                    {
                        layer.SubLayerIds.ForEach(id =>
                        {
                            var layer1 = service.Items.FirstOrDefault(p => p.Id == id);
                            if (layer1 != null)
                            {
                                _currentDispatcher.Invoke(() =>
                                {
                                    layer.Layers.Add(layer1);
                                    service.Items.Remove(layer1);
                                });
                            }
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error");
            }
            Logger.LogInformation("-");
        }

        /// <summary>
        /// Builds the layer node that matches the service type. For any other service type nothing
        /// is created.
        /// </summary>
        private async Task CreateLayer(ArcGISServerLayer arcGisServerLayer, ArcGISServerService service, ArcGISServer server)
        {
            ArcGISServerLayer layer = null;
            switch (service.Type)
            {
                case ServiceTypeEnum.FeatureServer:
                    layer = new ArcGISServerFeatureLayer();
                    break;
                case ServiceTypeEnum.MapServer:
                    layer = new ArcGISServerMapServerLayer();
                    break;
                case ServiceTypeEnum.VectorTileServer:
                    layer = new ArcGISServerVectorTileLayer();
                    break;
            }
            if (layer != null)
            {
                layer.Id = arcGisServerLayer.Id;
                layer.Name = arcGisServerLayer.Name;
                // The layer URL is the service URL plus the numeric id. Example:
                // ".../Parcels/MapServer" with id 3 gives ".../Parcels/MapServer/3".
                layer.Url = service.Url + @"/" + arcGisServerLayer.Id;
                layer.Server = server;
                layer.Service = service;
                layer.GetTokenUrl = server.GetTokenUrl;
                layer.NetworkCredentials = server.NetworkCredential;

                // The node is shown before its attributes are loaded and is filled in once the
                // request completes.
                _currentDispatcher.Invoke(() =>
                {
                    service.Items.Add(layer);
                });
                await LoadServiceAttributes(layer, server.Token, server.NetworkCredential);
            }
        }

        /// <summary>
        /// Copies the layer's own JSON description onto the node: id, display field, type, scales,
        /// relationships and spatial reference. For feature and map server layers it also builds
        /// the attribute list from the fields.
        /// </summary>
        internal async Task LoadServiceAttributes(ArcGISServerLayer layer, string token,
            NetworkCredential networkCredential)
        {
            var definition = new
            {
                id = "",
                DisplayField = "",
                Type = "",
                fields = new List<LayerAttributeField>(),
                Name = "",
                Description = "",
                CopyrightText = "",
                Extent = new { SpatialReference = new WkidObject() },
                MinScale = 0.0,
                MaxScale = 0.0,
                Relationships = new List<RelationShip>(),
                MaxRecordCount = default(int?),
                SupportsStatistics = default(bool?)
            };

            var json = await GetJsonAsync(layer.Url, token, networkCredential);
            if (json == null)
            {
                Logger.LogWarning("json is null");
                return;
            }

            try
            {
                var serviceObject = JsonConvert.DeserializeAnonymousType(json, definition);
                // The id from the response replaces the one copied from the service listing.
                layer.Id = serviceObject.id;
                layer.DisplayField = serviceObject.DisplayField;
                layer.Type = serviceObject.Type;
                layer.MapName = serviceObject.Name;
                layer.Description = serviceObject.Description;
                layer.CopyrightText = serviceObject.CopyrightText;
                // The spatial reference comes from the extent. 0 is used when the extent or its
                // spatial reference is absent.
                layer.SpatialReference = serviceObject.IsNull(p => p.Extent.SpatialReference) ? 0 : serviceObject.Extent.SpatialReference.Wkid;
                layer.MinScale = serviceObject.MinScale;
                layer.MaxScale = serviceObject.MaxScale;
                layer.Relationships = serviceObject.Relationships;
                layer.MaxRecordCount = serviceObject.MaxRecordCount;
                layer.SupportsStatistics = serviceObject.SupportsStatistics;

                if (serviceObject.fields != null)
                {
                    serviceObject.fields.ForEach(p =>
                    {

                        // Only feature and map server layers collect attributes. Other layer types
                        // ignore the fields.
                        if (layer is ArcGISServerFeatureLayer)
                        {
                            (layer as ArcGISServerFeatureLayer).Attributes.Add(new LayerAttribute
                            {
                                Alias = p.Alias,
                                Name = p.Name,
                            });
                        }
                        else if (layer is ArcGISServerMapServerLayer)
                        {
                            (layer as ArcGISServerMapServerLayer).Attributes.Add(new LayerAttribute
                            {
                                Alias = p.Alias,
                                Name = p.Name
                            });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error");
            }
        }

        /// <summary>
        /// Fetches the JSON of a REST resource on a thread pool task. It returns the body, or null
        /// when the request cannot be created or fails. Callers treat null as a failed load.
        /// </summary>
        internal async Task<string> GetJsonAsync(string url, string token, NetworkCredential networkCredential)
        {
            Logger.LogDebug("+ {0}", url);
            return await Task.Factory.StartNew(() =>
            {
                try
                {
                    url += "?f=json";
                    if (!string.IsNullOrWhiteSpace(token))
                    {
                        url += "&token=" + token;
                    }



                    // Only HTTP(S) URLs produce an HttpWebRequest. Any other scheme returns null.
                    if (!(WebRequest.Create(url) is HttpWebRequest request))
                    {
                        return null;
                    }
                    request.Credentials = networkCredential;

                    // GetResponse throws on HTTP error statuses. Such failures reach the catch
                    // below and end as null.
                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response != null)
                        {
                            using (var stream = new System.IO.StreamReader(response.GetResponseStream()))
                            {
                                return stream.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Error");
                }
                return null;
            });
        }
        /// <summary>
        /// Marks each Json.NET deserialization error as handled, so parsing continues past bad
        /// members. The error is still logged.
        /// </summary>
        private void HandleDeserializeError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
        {
            e.ErrorContext.Handled = true;
            Logger.LogError(e.ErrorContext.Error, "HandleDeserializeError");
        }

        /// <summary>
        /// Resets the connection model for adding an ArcGIS server with no authorization. It then
        /// opens the new-service dialog modally, owned by the administration window and bound to
        /// the plugin.
        /// </summary>
        internal void ShowNewServerWindowImp()
        {
            _connectionAdministrationModel.NewServiceURL = string.Empty;
            _connectionAdministrationModel.AddedService = ServiceEnum.ArcGisServer;
            _connectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.None;

            _adminCatalogPlugin.NewServiceWindow = new WELNEVEL.AdminCatalogPlugin.Windows.NewServiceWindow(
                                                  "Přidání ArcGIS serveru", true, false)
            {
                Owner = Window.GetWindow(_arcGisServerAdministrationWindow),
                DataContext = _adminCatalogPlugin
            };
            _adminCatalogPlugin.NewServiceWindow.ShowDialog();
        }

        /// <summary>
        /// Removes the server from the live collection and removes serialized entries matching both
        /// its URL and alias. The caller must be on the UI thread, because these calls are not
        /// dispatched.
        /// </summary>
        internal void DeleteServerImp(ArcGISServer server)
        {
            _connectionAdministrationModel.ArcGisServerCollection.Remove(server);
            _adminCatalogProperties.ArcGisServers.RemoveAll(p => p.Url == server.BaseURL && p.Alias == server.Alias);
        }

        /// <summary>
        /// Resolves the shared collaborators. Each may be null if it is not registered, and the
        /// loader methods need all of them except the notification manager.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _adminCatalogPlugin = _serviceProvider.GetService<AdminCatalogPlugin>();
            _connectionAdministrationModel = _serviceProvider.GetService<ConnectionAdministrationModel>();
            _adminCatalogProperties = _serviceProvider.GetService<AdminCatalogPluginProperties>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _arcGisServerAdministrationWindow = _serviceProvider.GetService<CatalogWindow>();
        }
    }
}
