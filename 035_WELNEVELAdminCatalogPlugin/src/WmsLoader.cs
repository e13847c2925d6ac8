/*
 * Adds WMS and WMTS services to the catalog and fills them from their GetCapabilities documents.
 * The show methods reset the model and open NewServiceWindow; the add methods build a service from
 * the model's URL and credentials, register it in the model collection and the plugin properties,
 * and load it at once. Loading fetches the capabilities over HTTP, asking for credentials through
 * AuthorizationWindow after a 401 response, then parses the XML into a sublayer tree and styles
 * for WMS or one entry per layer for WMTS. Failures are logged and end loading, not thrown;
 * OnImportsSatisfied must run before any other method.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Xml;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.CatalogModel.Common;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.GisCore.Extensions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.AdminCatalogPlugin.Windows;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;

namespace WELNEVEL.AdminCatalogPlugin
{
    public class WmsLoader : IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<WmsLoader> _logger;
        /// <summary>
        /// Resolved in OnImportsSatisfied and null until then; the other methods use them without
        /// checks.
        /// </summary>
        private AdminCatalogPlugin _adminCatalogPlugin;
        private ConnectionAdministrationModel _connectionAdministrationModel;
        private CatalogWindow _arcGisServerAdministrationWindow;
        private AdminCatalogPluginProperties _adminCatalogProperties;

        public WmsLoader(IServiceProvider serviceProvider, ILogger<WmsLoader> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        /// <summary>
        /// Resets the URL, records WMS as the service kind being added, and opens a new modal
        /// NewServiceWindow owned by the catalog's host window.
        /// </summary>
        internal void ShowNewWMSWIndowImp()
        {
            _connectionAdministrationModel.NewServiceURL = string.Empty;
            _connectionAdministrationModel.AddedService = ServiceEnum.Wms;
            // The window is stored on the plugin rather than in a local variable.
            _adminCatalogPlugin.NewServiceWindow =
                new NewServiceWindow("Přidání WMS služby", true, false)
                {
                    Owner = Window.GetWindow(_arcGisServerAdministrationWindow),
                    DataContext = _adminCatalogPlugin
                };
            // Each time the dialog opens, the authorization type starts at no authentication.
            _connectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.NullAuthentication;
            _adminCatalogPlugin.NewServiceWindow.ShowDialog();
        }

        /// <summary>
        /// Builds a WMS service from the dialog values, using the URL as the alias until renamed,
        /// and registers it before loading so it is listed even if loading fails.
        /// </summary>
        internal void AddWMSLayer()
        {
            WMSServiceLayer wmsServiceLayer = new WMSServiceLayer();
            wmsServiceLayer.URL = _connectionAdministrationModel.NewServerURL;
            wmsServiceLayer.Alias = _connectionAdministrationModel.NewServerURL;
            wmsServiceLayer.UserName = _connectionAdministrationModel.ArcgisServerUserName;
            wmsServiceLayer.UserPassword = _connectionAdministrationModel.ArcgisServerPassword;
            _connectionAdministrationModel.WmsLayersCollection.Add(wmsServiceLayer);
            _adminCatalogProperties.WMSLayerList.Add(wmsServiceLayer);
            // Expands the WMS folder so the new entry is visible.
            _connectionAdministrationModel.WMSFolder.IsExpanded = true;
            // Loading runs synchronously inside this call, including the network request and any
            // credential prompt.
            LoadWMSLayer(wmsServiceLayer);
        }

        /// <summary>
        /// Fills a WMS service from its capabilities. IsNotLoading is false while loading and set
        /// back to true both when no document comes back and after parsing, whether or not parsing
        /// failed.
        /// </summary>
        internal void LoadWMSLayer(WMSServiceLayer wmsServiceLayer)
        {
            _logger.LogDebug($"+ url={wmsServiceLayer.URL}");
            wmsServiceLayer.IsNotLoading = false;
            // Null or blank here means the request failed; GetWMSCapabilities has already logged
            // why.
            string xml = GetWMSCapabilities(wmsServiceLayer);
            if (string.IsNullOrWhiteSpace(xml))
            {
                _logger.LogWarning("xml is null");
                wmsServiceLayer.IsNotLoading = true;
                return;
            }
            try
            {
                // Cleared first so a reload replaces the sublayers instead of appending a second
                // copy.
                wmsServiceLayer.SubLayers.Clear();
                // DTDs are ignored and no resolver is set, so no external DTD or entity is fetched
                // while reading.
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    ValidationType = ValidationType.None,
                    XmlResolver = null
                };
                var stringReader = new System.IO.StringReader(xml);
                var doc = new XmlDocument();
                var reader = XmlReader.Create(stringReader, settings);
                doc.Load(reader);
                // Matches the qualified element name, so a document whose root has another name
                // leaves Version as it was.
                XmlNodeList capabilities = doc.GetElementsByTagName("WMS_Capabilities");
                if (capabilities.Count > 0)
                {
                    if (capabilities[0].Attributes != null)
                    {
                        if (capabilities[0].Attributes["version"] != null)
                        {
                            wmsServiceLayer.Version = capabilities[0].Attributes["version"].InnerText;
                        }
                    }

                }
                XmlNodeList getFeatureInfo = doc.GetElementsByTagName("GetFeatureInfo");
                // GetFeatureInfo is optional; without it FeatureInfoFormat is left unchanged.
                if (getFeatureInfo.Count > 0)
                    ParseFeatureInfoFormat(getFeatureInfo[0], wmsServiceLayer);
                // GetElementsByTagName lists elements in document order, so the first Layer is the
                // outermost one; its nested layers are reached through ParseSubLayer's recursion.
                // With no Layer at all, layer is null, ParseSubLayer throws, and the catch below
                // logs it.
                XmlNodeList layerList = doc.GetElementsByTagName("Layer");
                XmlNode layer = layerList[0];
                ParseSubLayer(layer, wmsServiceLayer.SubLayers, wmsServiceLayer);
                // Style elements from every layer in the document are collected into one
                // service-level list; if two layers each declare a style named default, Styles
                // receives default twice.
                XmlNodeList styleList = doc.GetElementsByTagName("Style");
                ParseStyles(styleList, wmsServiceLayer);
            }
            catch (Exception e)
            {
                // Sublayers parsed before the failure remain on the service.
                _logger.LogError(e, "Error while loading WMS layer");
            }
            // The tree is redrawn even after a parse failure.
            _arcGisServerAdministrationWindow.ServicesTreeView.Items.Refresh();
            wmsServiceLayer.IsNotLoading = true;


        }

        /// <summary>
        /// Adds the text of every Name child of every Style element; a style without a Name child
        /// adds nothing.
        /// </summary>
        private void ParseStyles(XmlNodeList styleNodeList, WMSServiceLayer wmsServiceLayer)
        {
            foreach (XmlNode style in styleNodeList)
            {
                foreach (XmlNode node in style.ChildNodes)
                {
                    if (node.Name.Equals("Name"))
                        wmsServiceLayer.Styles.Add(node.InnerText);
                }
            }
        }
        /// <summary>
        /// Collects the non-blank text of the GetFeatureInfo children and prefers text/html over
        /// text/xml, comparing exactly and case-sensitively. For children text/xml and text/html
        /// the result is text/html; if neither appears, FeatureInfoFormat keeps its value.
        /// </summary>
        private void ParseFeatureInfoFormat(XmlNode xmlNode, WMSServiceLayer wmsServiceLayer)
        {
            var list = xmlNode.ChildNodes
                .Cast<XmlNode>()
                .Where(childNode => !string.IsNullOrWhiteSpace(childNode.InnerText))
                .Select(childNode => childNode.InnerText)
                .ToList();
            if (list.FirstOrDefault((p => p.Equals("text/html"))) != null) 
            {
                wmsServiceLayer.FeatureInfoFormat = "text/html";
            }
            else if (list.FirstOrDefault(p => p.Equals("text/xml")) != null)
            {
                wmsServiceLayer.FeatureInfoFormat = "text/xml";
            }
        }
        /// <summary>
        /// Builds one WmsSubLayer from a Layer element, with Name giving Id and Title giving Name,
        /// and recurses into nested Layer elements. The sublayer is added to its parent list after
        /// its children, so a Layer titled A with two nested Layers yields one entry A holding two
        /// SubLayers.
        /// </summary>
        void ParseSubLayer(XmlNode layer,ObservableCollection<WmsSubLayer> layerList, WMSServiceLayer wmsServiceLayer)
        {
            WmsSubLayer wmsSubLayer = new WmsSubLayer();
            // Every sublayer at every depth points back to the service it belongs to.
            wmsSubLayer.WMSLayerRoot = wmsServiceLayer;
            foreach (XmlNode node in layer.ChildNodes)
            {
                if (node.Name.Equals("Name"))
                {
                    wmsSubLayer.Id = node.InnerText;
                }
                else if (node.Name.Equals("Title"))
                {
                    wmsSubLayer.Name = node.InnerText;
                }
                else if (node.Name.Equals("Style"))
                {
                    // The style's Name child; of several styles the first listed is kept.
                    wmsSubLayer.Style ??= node["Name"]?.InnerText;
                }
                else if (node.Name.Equals("Layer"))
                {
                    this.ParseSubLayer(node, wmsSubLayer.SubLayers,  wmsServiceLayer);
                }
            }
            layerList.Add(wmsSubLayer);
        }
        /// <summary>
        /// Same as the WMS dialog, but records WMTS as the service kind being added.
        /// </summary>
        internal void ShowNewWMTSWindowImp()
        {
            _connectionAdministrationModel.NewServiceURL = string.Empty;
            _connectionAdministrationModel.AddedService = ServiceEnum.Wmts;
            _adminCatalogPlugin.NewServiceWindow =
                new NewServiceWindow("Přidání WMTS služby", true, false)
                {
                    Owner = Window.GetWindow(_arcGisServerAdministrationWindow),
                    DataContext = _adminCatalogPlugin
                };
            _connectionAdministrationModel.AuthorizationType = ServiceAuthorizationType.NullAuthentication;
            _adminCatalogPlugin.NewServiceWindow.ShowDialog();
        }
        /// <summary>
        /// Builds a WMTS service from the dialog values, registers it in both lists, expands the
        /// WMTS folder and loads it synchronously.
        /// </summary>
        internal void AddWMTSLayer()
        {
            WMTSService wmtsServiceLayer = new WMTSService();
            wmtsServiceLayer.URL = _connectionAdministrationModel.NewServerURL;
            wmtsServiceLayer.Alias = _connectionAdministrationModel.NewServerURL;
            wmtsServiceLayer.UserName = _connectionAdministrationModel.ArcgisServerUserName;
            wmtsServiceLayer.UserPassword = _connectionAdministrationModel.ArcgisServerPassword;

            _connectionAdministrationModel.WmtsLayerCollection.Add(wmtsServiceLayer);
            _adminCatalogProperties.WMTSServicesList.Add(wmtsServiceLayer);
            _connectionAdministrationModel.WMTSFolder.IsExpanded = true;
            LoadWMTSLayer(wmtsServiceLayer);
        }
        /// <summary>
        /// Fills a WMTS service with one WMTSServiceLayer per Layer element. Layers are cleared
        /// before the request, so a failed fetch leaves the service empty.
        /// </summary>
        internal void LoadWMTSLayer(WMTSService wmtsService)
        {
            wmtsService.IsNotLoading = false;
            wmtsService.Layers.Clear();
            string xml = GetWMTSCapabilities(wmtsService);
            if (string.IsNullOrWhiteSpace(xml))
            {
                _logger.LogDebug("xml is null");
                wmtsService.IsNotLoading = true;
                return;
            }
            try
            {
                // Used when the Capabilities root has no version attribute.
                string wmtsVersion = "1.0.0";
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNodeList capabilities = doc.GetElementsByTagName("Capabilities");
                if (capabilities.Count > 0)
                {
                    if (capabilities[0].Attributes != null)
                    {
                        if (capabilities[0].Attributes["version"] != null)
                        {
                            wmtsVersion = capabilities[0].Attributes["version"].InnerText;
                        }
                    }

                }
                // Each Layer becomes an entry carrying copies of the service's URL, token URL,
                // credentials, alias and version; three Layer elements give three entries
                // differing only in identifier and tile matrix sets.
                XmlNodeList layerList = doc.GetElementsByTagName("Layer");
                foreach (XmlNode layer in layerList)
                {
                    WMTSServiceLayer wmtsServiceLayer = new WMTSServiceLayer
                    {
                        Version = wmtsVersion,
                        URL = wmtsService.URL,
                        GetTokenUrl = wmtsService.GetTokenUrl,
                        UserName = wmtsService.UserName,
                        UserPassword = wmtsService.UserPassword,
                        NetworkCredential = wmtsService.NetworkCredential,
                        Alias = wmtsService.Alias,
                        TileMatrixSets = new System.Collections.Generic.List<string>()
                    };
                    foreach (XmlNode node in layer.ChildNodes)
                    {
                        // Matched by qualified name, so the identifier is found only when the
                        // document uses the ows prefix.
                        if (node.Name.Equals("ows:Identifier"))
                        {
                            wmtsServiceLayer.Layer = node.InnerText;
                        }
                        else if (node.Name.Equals("TileMatrixSetLink"))
                        {
                            // The first child of TileMatrixSetLink supplies the set name; a link
                            // with no child throws, and the layers added before it remain.
                            wmtsServiceLayer.TileMatrixSets.Add(node.FirstChild.InnerText);
                        }
                    }
                    wmtsService.Layers.Add(wmtsServiceLayer);
                }

            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while loading WMTS layer");
            }

            wmtsService.IsNotLoading = true;
        }

        /// <summary>
        /// Requests GetCapabilities until a response arrives. After a 401 the user is prompted;
        /// entered credentials are stored on the service and the loop retries with them, while a
        /// cancelled prompt or any other error is logged and yields null.
        /// </summary>
        private string GetWMTSCapabilities(WMTSService wmts)
        {
            try
            {
                HttpWebResponse response = null;
                var url = wmts.URL;
                while (response == null)
                {
                    // AddParameter builds the query, so the URL may already contain parameters, as
                    // for WMS.
                    Uri getCapUri = new Uri(url).AddParameter("service", "WMTS").AddParameter("request", "GetCapabilities");
                    HttpWebRequest request = WebRequest.Create(getCapUri) as HttpWebRequest;
                    // Credentials are attached only when both name and password are non-blank.
                    if (!string.IsNullOrWhiteSpace(wmts.UserName) && !string.IsNullOrWhiteSpace(wmts.UserPassword))
                    {
                        request.Credentials = new NetworkCredential(wmts.UserName, wmts.UserPassword);
                    }

                    try
                    {
                        response = request.GetResponse() as HttpWebResponse;
                    }
                    catch (WebException e)
                    {
                        if (e.Response is HttpWebResponse httpWebResponse &&
                            httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            AuthorizationWindow authorizationWindow = new AuthorizationWindow()
                            {
                                Owner = Window.GetWindow(_arcGisServerAdministrationWindow),
                                WindowStartupLocation = WindowStartupLocation.CenterOwner
                            };
                            authorizationWindow.ShowDialog();
                            // Cancel empties both fields, so cancelling falls through to the
                            // rethrow and ends the loop.
                            if (!string.IsNullOrWhiteSpace(authorizationWindow.NameTextBox.Text) && 
                                !string.IsNullOrWhiteSpace(authorizationWindow.PasswordBox.Password))
                            {
                                wmts.UserName = authorizationWindow.NameTextBox.Text;
                                wmts.UserPassword = authorizationWindow.PasswordBox.Password;
                            }
                            else
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // Reads the whole response body as text.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }

            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while loading WMTS Capabilities");
                return null;
            }
        }
        /// <summary>
        /// Same request, prompt and retry loop as the WMTS version; credentials entered here are
        /// kept on the WMS service for later loads.
        /// </summary>
        private string GetWMSCapabilities(WMSServiceLayer wms)
        {
            try
            {
                Uri uri = new Uri(wms.URL);
                HttpWebResponse response = null;
                while (response == null)
                {
                    Uri uriResult = uri
                        .AddParameter("service", "WMS")
                        .AddParameter("request", "GetCapabilities");
                    HttpWebRequest request = WebRequest.Create(uriResult) as HttpWebRequest;
                    if (!string.IsNullOrWhiteSpace(wms.UserName) && !string.IsNullOrWhiteSpace(wms.UserPassword))
                    {
                        request.Credentials = new NetworkCredential(wms.UserName, wms.UserPassword);
                    }

                    try
                    {
                        response = GetResponse(request);
                    }
                    catch (WebException e)
                    {
                        if (e.Response is HttpWebResponse httpWebResponse &&
                            httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            AuthorizationWindow authorizationWindow = new AuthorizationWindow()
                            {
                                Owner = Window.GetWindow(_arcGisServerAdministrationWindow),
                                WindowStartupLocation = WindowStartupLocation.CenterOwner
                            };
                            authorizationWindow.ShowDialog();
                            if (!string.IsNullOrWhiteSpace(authorizationWindow.NameTextBox.Text) &&
                                !string.IsNullOrWhiteSpace(authorizationWindow.PasswordBox.Password))
                            {
                                wms.UserName = authorizationWindow.NameTextBox.Text;
                                wms.UserPassword = authorizationWindow.PasswordBox.Password;
                            }
                            else
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }

            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while loading WMS Capabilities");
                return null;
            }
        }

        /// <summary>
        /// An error status raises a WebException here, which the caller's catch inspects for 401.
        /// </summary>
        private HttpWebResponse GetResponse(HttpWebRequest request)
        {
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// Points WMSLayerRoot of every sublayer at every depth to the given service; a null list
        /// ends the recursion. One sublayer with two children gives three updated objects.
        /// </summary>
        internal void SetWMSRoot(ObservableCollection<WmsSubLayer> layerList, WMSServiceLayer wmsServiceLayer)
        {
            if (layerList == null)
            {
                return;
            }

            layerList.ForEach(p =>
            {
                p.WMSLayerRoot = wmsServiceLayer;
                SetWMSRoot(p.SubLayers, wmsServiceLayer);
            });
        }

        public void OnImportsSatisfied()
        {
            // GetService returns null for a type that is not registered.
            _adminCatalogPlugin = _serviceProvider.GetService<AdminCatalogPlugin>();
            _connectionAdministrationModel = _serviceProvider.GetService<ConnectionAdministrationModel>();
            _arcGisServerAdministrationWindow = _serviceProvider.GetService<CatalogWindow>();
            _adminCatalogProperties = _serviceProvider.GetService<AdminCatalogPluginProperties>();
        }
    }
}
