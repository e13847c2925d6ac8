/*
 * Code-behind for the service catalog admin control: a Telerik tree of catalog entries (ArcGIS
 * servers, tiled, WMS and WMTS services, JSON, XML, GeoRSS and SQL layers), with context-menu
 * handlers that pass each clicked item's CommandParameter to a matching command on the view model.
 * The constructor wires drag handlers that refuse every drop onto the tree. The view model and the
 * persisted properties come from the service provider only in OnImportsSatisfied, so that call
 * must happen before any menu or double-click handler runs. Rename writes a new alias both into
 * the matching persisted entry in the properties lists and into the live catalog object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Animation;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.CatalogModel.Model.LocalTileCacheLayerModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel;
using WELNEVEL.CatalogModel.Model.WMSModel;
using WELNEVEL.CatalogModel.Model.WMTSModel;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.AdminCatalogPlugin.Windows {
    public partial class CatalogWindow : UserControl, IPluginWindow, IWindowInfo, IWindow, IPartImportsSatisfiedNotification {

        /// <summary>
        /// Kept so OnImportsSatisfied can resolve the view model and properties later, not in the
        /// constructor.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public CatalogWindow(IServiceProvider serviceProvider) {
            _serviceProvider = serviceProvider;
            InitializeComponent();

            // The control's Name becomes its runtime type name, here "CatalogWindow".
            Name = GetType().Name;

            AnimationManager.SetIsAnimationEnabled(ServicesTreeView, false);
            // handledEventsToo: true makes BaseDragDropHandler run even when the tree's own
            // drag-drop logic has already marked the event handled. The same handler serves drag
            // over, leave and enter.
            DragDropManager.AddDragOverHandler(ServicesTreeView, this.BaseDragDropHandler, handledEventsToo: true);
            DragDropManager.AddDragLeaveHandler(ServicesTreeView, this.BaseDragDropHandler, handledEventsToo: true);
            DragDropManager.AddDragEnterHandler(ServicesTreeView, this.BaseDragDropHandler, handledEventsToo: true);
        }

        /// <summary>
        /// Blocks drops onto ServicesTreeView. Effects is set to None before any check, so a drag
        /// that returns early still shows no allowed effect.
        /// </summary>
        private void BaseDragDropHandler(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;

            // Drags that carry no tree drag options, such as ones started outside a RadTreeView,
            // stop here with only Effects cleared.
            var dragOptions = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
            if (dragOptions == null)
            {
                return;
            }

            // With Telerik's tree drag visual, the user sees the refusal: drop marked impossible,
            // a fixed message, and an empty target template. The event is not marked handled on
            // this path.
            var treeViewDragVisual = dragOptions.DragVisual as TreeViewDragVisual;
            if (treeViewDragVisual != null)
            {
                treeViewDragVisual.IsDropPossible = false;
                treeViewDragVisual.DropActionText = "Zde nelze přesunout";
                treeViewDragVisual.DropTargetTemplate = new DataTemplate();
            }
            else
            {
                // Without that visual, the drop is cancelled through the options: no action,
                // position Inside.
                dragOptions.DropAction = DropAction.None;
                dragOptions.DropPosition = DropPosition.Inside;
                e.Effects = DragDropEffects.None;

                var treeView = sender as RadTreeView;
                if (treeView == null)
                {
                    return;
                }

                // This turns drops off for the whole tree, and nothing in this class sets
                // AllowDrop back to true.
                treeView.AllowDrop = false;

                // DropAction was set to None just above, so once sender is a RadTreeView this
                // branch always runs and the event is marked handled.
                if (dragOptions.DropAction == DropAction.None)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Null until OnImportsSatisfied runs. Every handler below dereferences it without a check.
        /// </summary>
        private AdminCatalogPlugin _connectionsAdministrationViewModel;

        /// <summary>
        /// Holds the serialized lists (servers, tile caches, WMS, WMTS and others) that Rename
        /// searches to save a new alias.
        /// </summary>
        private AdminCatalogPluginProperties _properties;

        /// <summary>
        /// Called through the imports-satisfied notification. GetService returns null for a type
        /// that isn't registered, and that null would also become the DataContext.
        /// </summary>
        public void OnImportsSatisfied()
        {
            this._connectionsAdministrationViewModel = _serviceProvider.GetService<AdminCatalogPlugin>();
            _properties = _serviceProvider.GetService<AdminCatalogPluginProperties>();
            // Setting the DataContext lets the XAML bindings and the menu CommandParameters
            // resolve against the view model.
            this.DataContext = _connectionsAdministrationViewModel;
        }


        public bool IsMap => false;

        public string Title => "Katalog služeb";

        public string Description => string.Empty;

        /// <summary>
        /// Each read builds a new ResourceDictionary from the relative pack URI and looks up the
        /// key. The "as" cast yields null if the entry is absent or is not a DataTemplate.
        /// </summary>
        public DataTemplate HeaderDataTemplate => new ResourceDictionary() { Source = new Uri("WELNEVEL.AdminCatalogPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) }["CatalogHeaderDataTemplate"] as DataTemplate;
        
        /// <summary>
        /// Loads an ArcGIS server's contents on double-click. ClickCount must be exactly 2, so
        /// single and triple clicks are ignored.
        /// </summary>
        private void ArcGisServerStackPanel_OnMouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ClickCount != 2) {
                return;
            }

            var stackPanel = sender as StackPanel;
            if (stackPanel == null) {
                return;
            }

            if (!(stackPanel.DataContext is ArcGISServer arcGisServer)) {
                return;
            }

            // A server loads only when it has no items yet and is not already loading, so repeated
            // double-clicks neither reload a filled server nor start a second concurrent load.
            if (arcGisServer.Items.Count == 0 && arcGisServer.IsNotLoading) {
                _connectionsAdministrationViewModel.LoadServer(arcGisServer);
            }
        }

        /// <summary>
        /// The menu handlers below share one pattern: take the menu item's CommandParameter (null
        /// if sender isn't a RadMenuItem) and run the command only if CanExecute accepts that
        /// parameter.
        /// </summary>
        private void RefreshServer_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.RefreshServerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.RefreshServerCmd.Execute(o);
            }
        }
        /// <summary>
        /// Deletes an ArcGIS server entry through DeleteServerCmd.
        /// </summary>
        private void DeleteServer_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteServerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteServerCmd.Execute(o);
            }
        }

        /// <summary>
        /// Deletes a geocode server entry through DeleteGeocodeServerCmd.
        /// </summary>
        private void DeleteGeocodeServer_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteGeocodeServerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteGeocodeServerCmd.Execute(o);
            }
        }

        /// <summary>
        /// Deletes a local tile cache entry through DeleteLocalCmd.
        /// </summary>
        private void DeleteLocal_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteLocalCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteLocalCmd.Execute(o);
            }
        }

        private void DeleteVectorTiledService_OnClick(object sender, RadRoutedEventArgs e) {
            // Same flow as the other handlers, written with an inline null-conditional cast.
            var o = (sender as RadMenuItem)?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteVectorTiledServiceCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteVectorTiledServiceCmd.Execute(o);
            }
        }

        private void DeleteTiledService_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteTiledServiceCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteTiledServiceCmd.Execute(o);
            }
        }

        /// <summary>
        /// Re-reads a WMS service through RefreshWMSCmd, the WMS counterpart of
        /// RefreshServer_OnClick.
        /// </summary>
        private void RefreshWMS_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;

            if (_connectionsAdministrationViewModel.RefreshWMSCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.RefreshWMSCmd.Execute(o);
            }
        }

        private void DeleteWMSService_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;

            if (_connectionsAdministrationViewModel.DeleteWMSServiceCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteWMSServiceCmd.Execute(o);
            }
        }

        /// <summary>
        /// Re-reads a WMTS service through RefreshWMTSCmd.
        /// </summary>
        private void RefreshWMTS_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;

            if (_connectionsAdministrationViewModel.RefreshWMTSCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.RefreshWMTSCmd.Execute(o);
            }
        }

        private void DeleteWMTSService_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;

            if (_connectionsAdministrationViewModel.DeleteWMTSServiceCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteWMTSServiceCmd.Execute(o);
            }
        }
        /// <summary>
        /// The JSON layer handlers (delete, edit, copy) each use their own command on the same
        /// parameter.
        /// </summary>
        private void DeleteJSON_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteJSONLayerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteJSONLayerCmd.Execute(o);
            }
        }

        private void EditJSONLayer_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.EditJSONLayerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.EditJSONLayerCmd.Execute(o);
            }
        }


        private void CopyJSON_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.CopyJSONLayerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.CopyJSONLayerCmd.Execute(o);
            }
        }

        /// <summary>
        /// XML and GeoRSS layers offer delete only from this code.
        /// </summary>
        private void DeleteXML_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteXMLLayerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteXMLLayerCmd.Execute(o);
            }
        }

        private void DeleteGeoRSS_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteGeoRSSLayerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteGeoRSSLayerCmd.Execute(o);
            }
        }
        /// <summary>
        /// Despite the generic name, this handler runs DeleteMapServerCmd.
        /// </summary>
        private void RadMenuItem_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteMapServerCmd.CanExecute(o)) {
                _connectionsAdministrationViewModel.DeleteMapServerCmd.Execute(o);
            }
        }

        /// <summary>
        /// Only BaseCatalogObect parameters reach Rename. Any other parameter, or none, is ignored.
        /// </summary>
        private void RenameMenuItem_OnClick(object sender, RadRoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;
            if (o is BaseCatalogObect) {
                Rename(o as BaseCatalogObect);
            }
        }

        /// <summary>
        /// Unlike the other handlers, there is no CanExecute gate: EditUrl is always called, with
        /// null when the parameter isn't a BaseCatalogObect.
        /// </summary>
        private void EditMenuItem_OnClick(object sender, RoutedEventArgs e) {
            var item = sender as RadMenuItem;
            var o = item?.CommandParameter;

            this._connectionsAdministrationViewModel.EditUrl(o as BaseCatalogObect);
        }

        /// <summary>
        /// Opens a prompt pre-filled with the current alias. On confirmation it looks up the
        /// persisted entry for the object's type and key, sets that entry's Alias, then sets the
        /// object's own Alias and refreshes the tree.
        /// </summary>
        private void Rename(BaseCatalogObect catalogObject) {
            if (catalogObject == null) {
                return;
            }

            // The prompt is asynchronous, so the callback runs after the user closes it, and by
            // then catalogObject is the captured reference.
            RadWindow.Prompt("Upravit název", (o, args) => {
                // DialogResult is a nullable bool. Cancel or closing the prompt (false or null)
                // leaves both the properties and the object unchanged.
                if (args.DialogResult != true) return;

                // The type checks are separate ifs rather than else-if, so an object matching
                // several listed types updates an entry in each matching list.
                if (catalogObject is ArcGISServer) {
                    var arcGisServer = catalogObject as ArcGISServer;
                    // Servers match on BaseURL against the saved Url. FirstOrDefault updates only
                    // the first entry with that URL; if none matches, only the in-memory alias
                    // below changes.
                    var arcGisServerSerializeObject = _properties.ArcGisServers.FirstOrDefault(p => p.Url == arcGisServer.BaseURL);
                    if (arcGisServerSerializeObject != null)
                        arcGisServerSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is LocalTileCacheLayer) {
                    var localTileCacheLayer = catalogObject as LocalTileCacheLayer;
                    // Local tile caches match by file path, not by URL.
                    var localTiledSerializeObject = _properties.LocalTileCacheList.FirstOrDefault(p => p.Path == localTileCacheLayer.Path);
                    if (localTiledSerializeObject != null)
                        localTiledSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is TiledServiceLayer) {
                    var tileServiceLayer = catalogObject as TiledServiceLayer;
                    var tiledMapServiceSerializeObject = _properties.TiledMapServiceList.FirstOrDefault(p => p.Url == tileServiceLayer.URL);
                    if (tiledMapServiceSerializeObject != null)
                        tiledMapServiceSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is VectorTiledServiceLayer) {
                    var tileServiceLayer = catalogObject as VectorTiledServiceLayer;
                    var tiledMapServiceSerializeObject = _properties.VectorTiledMapServiceList.FirstOrDefault(p => p.Url == tileServiceLayer.URL);
                    if (tiledMapServiceSerializeObject != null)
                        tiledMapServiceSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is ArcGISServerService) {
                    var mapServerLayer = catalogObject as ArcGISServerService;
                    // Map server services match on Url. The geocode case below does the same
                    // against its own list.
                    var arcGisServerLayerSerializeObject = _properties.MapServerList.FirstOrDefault(p => p.Url == mapServerLayer.Url);
                    if (arcGisServerLayerSerializeObject != null)
                        arcGisServerLayerSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is ArcGISServerGeocodeService) {
                    var geocodeService = catalogObject as ArcGISServerGeocodeService;
                    var arcGisServerGeocodeServiceSerializeObject = _properties.GeocodeServerList.FirstOrDefault(p => p.Url == geocodeService.Url);
                    if (arcGisServerGeocodeServiceSerializeObject != null)
                        arcGisServerGeocodeServiceSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is WMSServiceLayer) {
                    var wmsService = catalogObject as WMSServiceLayer;
                    // WMS and WMTS entries compare a URL property with its own casing on both
                    // sides.
                    var wmsServiceSerializeObject = _properties.WMSLayerList.FirstOrDefault(p => p.URL == wmsService.URL);
                    if (wmsServiceSerializeObject != null)
                        wmsServiceSerializeObject.Alias = args.PromptResult;
                }

                if (catalogObject is WMTSServiceLayer) {
                    var wmtsService = catalogObject as WMTSServiceLayer;
                    var wmsServiceSerializeObject = _properties.WMTSServicesList.FirstOrDefault(p => p.URL == wmtsService.URL);
                    if (wmsServiceSerializeObject != null)
                        wmsServiceSerializeObject.Alias = args.PromptResult;
                }

                // Set on every confirmed rename, even when no persisted entry was found above.
                catalogObject.Alias = args.PromptResult;

                this.ServicesTreeView.UpdateLayout();
                // Items.Refresh rebuilds the tree's item view, so headers are redrawn from the
                // current Alias values.
                this.ServicesTreeView.Items.Refresh();
            }, catalogObject.Alias);
        }

        /// <summary>
        /// Rebuilds the tree through the view model, with no guard or parameter.
        /// </summary>
        private void RefreshTreeMenuItem_OnClick(object sender, RoutedEventArgs e) =>
            _connectionsAdministrationViewModel.RefreshTree();

        /// <summary>
        /// Opens the SQL layer editor through EditSQLLayerCmd when it accepts the clicked item.
        /// </summary>
        private void EditSQLLayer_OnClick(object sender, RadRoutedEventArgs e)
        {

            RadMenuItem button = sender as RadMenuItem;
            object value = button?.CommandParameter;

            if (_connectionsAdministrationViewModel.EditSQLLayerCmd.CanExecute(value)) {

                _connectionsAdministrationViewModel.EditSQLLayerCmd.Execute(value);
            }

        }

        /// <summary>
        /// Duplicates a SQL layer through CopySQLLayerCmd, gated by CanExecute like the others.
        /// </summary>
        private void CopySQLLayer_OnClick(object sender, RadRoutedEventArgs e)
        {

            RadMenuItem button = sender as RadMenuItem;
            object value = button?.CommandParameter;
            if (_connectionsAdministrationViewModel.CopySQLLayerCmd.CanExecute(value)) {
                _connectionsAdministrationViewModel.CopySQLLayerCmd.Execute(value);
            }
        }
        /// <summary>
        /// Removes a SQL layer through DeleteSQLLayerCmd.
        /// </summary>
        private void DeleteSQLLayer_OnClick(object sender, RadRoutedEventArgs e)
        {

            RadMenuItem button = sender as RadMenuItem;
            object value = button?.CommandParameter;
            if (_connectionsAdministrationViewModel.DeleteSQLLayerCmd.CanExecute(value)) {
                _connectionsAdministrationViewModel.DeleteSQLLayerCmd.Execute(value);
            }
        }
    }
}
