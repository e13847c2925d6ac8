/*
 * Provides a map editing panel for features of editable feature layers: selecting a feature by
 * clicking, editing its attributes and geometry, adding and deleting features, and managing
 * attachments. OnImportsSatisfied resolves services, subscribes to map and property events and
 * creates the geometry editor helper, which Initialized then wires up together with the ribbon
 * group and expander bindings, so it must run first. The EditAction mode decides what a map click
 * or a finished geometry edit does. Assigning SelectedFeature reloads the attribute and attachment
 * lists through the class's own PropertyChanged handler. Each edit to a service-backed table is
 * followed by LoadAsync and ApplyEditsAsync to send it to the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.AgrEditPlugin.Buttons;
using WELNEVEL.AgrEditPlugin.GeomEditor;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AgrEditPlugin
{
    /// <summary>
    /// Serves as the DataContext of the editing control, exposing commands, the selected layer and
    /// feature, and observable collections for binding.
    /// </summary>
    public class AgrEditPlugin : SinglePlugin, ISingletonService, INotifyPropertyChanged
    {
        private readonly AgrEditControl _agrEditControl;
        private readonly IServiceProvider _serviceProvider;
        private ICommand _addAttachmentCmd;
        private ICommand _addNewFeatureCmd;
        private Controls _controls;
        private ICommand _deleteAttachmentCmd;
        private ICommand _deleteFeatureCmd;
        private ICommand _downloadAttachmentCmd;
        /// <summary>
        /// Names of attributes that may be written back, rebuilt by LoadAttributes on every feature
        /// change and consulted when building AttributeCollection.
        /// </summary>
        private HashSet<string> _editableFields;
        private ICommand _editGeometryFeatureCmd;
        /// <summary>
        /// Current editing mode; Nothing, Adding, Editing and Deleting steer the map click and
        /// geometry-completion handlers.
        /// </summary>
        private EditAction _editAction;
        private IExpanderManager _expanderManager;
        private bool _isShow;
        private IMapPlugin _mapPlugin;
        private AgrEditPluginProperties _properties;
        private ICommand _saveCmd;
        private ArcGISFeature _selectedFeature;
        private FeatureLayer _selectedFeatureLayer;
        private GeometryEditorUtils _geometryEditorUtils;
        private IControlManager _controlManager;

        /// <summary>
        /// Each command is created on first access and cached; its CanExecute predicate requires a
        /// selected layer and, for feature-level actions, a selected feature.
        /// </summary>
        public ICommand AddAttachmentCmd => _addAttachmentCmd ?? (_addAttachmentCmd = new RelayCommand(AddAttachmentImp, o => SelectedFeatureLayer != null && SelectedFeature != null));

        /// <summary>
        /// Needs only a layer, because the new feature's geometry is drawn afterwards in the
        /// geometry editor.
        /// </summary>
        public ICommand AddNewFeatureCmd => _addNewFeatureCmd ??
                                            (_addNewFeatureCmd =
                                                new RelayCommand(AddNewFeatureImp, o => SelectedFeatureLayer != null));

        public ICommand DeleteAttachmentCmd => _deleteAttachmentCmd ?? (_deleteAttachmentCmd = new RelayCommand(DeleteAttachmentImp, o => SelectedFeatureLayer != null && SelectedFeature != null));

        /// <summary>
        /// Enabled with just a layer: without a selected feature, DeleteFeatureImp only enters
        /// Deleting mode and the next map click picks the feature to delete.
        /// </summary>
        public ICommand DeleteFeatureCmd => _deleteFeatureCmd ??
                                            (_deleteFeatureCmd =
                                                new RelayCommand(async o => await DeleteFeatureImp(o),
                                                    o => SelectedFeatureLayer != null));

        public ICommand DownloadAttachmentCmd => _downloadAttachmentCmd ?? (_downloadAttachmentCmd = new RelayCommand(DownloadAttachmentImp, o => SelectedFeatureLayer != null && SelectedFeature != null));

        public ICommand EditGeometryFeatureCmd => _editGeometryFeatureCmd ??
                                                  (_editGeometryFeatureCmd =
                                                      new RelayCommand(EditGeometryFeatureImp,
                                                          o => SelectedFeatureLayer != null && SelectedFeature != null));

        /// <summary>
        /// Raises PropertyChanged on every assignment, with no equality check.
        /// </summary>
        public EditAction EditAction
        {
            get => _editAction;
            set
            {
                _editAction = value;
                PropertyChanged.Raise(() => EditAction);
            }
        }

        public bool IsShow
        {
            get => _isShow;
            set
            {
                _isShow = value;
                PropertyChanged.Raise(() => IsShow);
            }
        }

        /// <summary>
        /// Uložit atributy
        /// </summary>
        public ICommand SaveCmd => _saveCmd ?? (_saveCmd = new RelayCommand(SaveImp,
            o => SelectedFeatureLayer != null && SelectedFeature != null));

        /// <summary>
        /// Every assignment, even of the same value or null, raises PropertyChanged, which makes
        /// AgrEditPlugin_PropertyChanged reload attributes and attachments.
        /// </summary>
        public ArcGISFeature SelectedFeature
        {
            get => _selectedFeature;
            set
            {
                _selectedFeature = value;
                PropertyChanged.Raise(() => SelectedFeature);
            }
        }

        public FeatureLayer SelectedFeatureLayer
        {
            get => _selectedFeatureLayer;
            set
            {
                _selectedFeatureLayer = value;
                PropertyChanged.Raise(() => SelectedFeatureLayer);
            }
        }

        public override string Title => "Editace";

        public ObservableCollection<Attachment> AttachmentCollection { get; set; } = new();

        public ObservableCollection<FeatureAttribute> AttributeCollection { get; set; } = new();

        public ObservableCollection<FeatureLayer> EditableFeatureLayers { get; set; } = new();

        public AgrEditPlugin(IServiceProvider serviceProvider)
        {
            // Publishes this instance through the static EditProxy.AgrEditPlugin member before any
            // other setup.
            EditProxy.AgrEditPlugin = this;
            _serviceProvider = serviceProvider;
            _agrEditControl = new AgrEditControl();

            // The control binds directly to this plugin's commands and collections.
            _agrEditControl.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets the user pick a file, attaches its bytes to the selected feature, sends the edit to
        /// the service and refreshes the attachment list; any failure is reported in an error
        /// dialog.
        /// </summary>
        private async void AddAttachmentImp(object o)
        {
            if (SelectedFeature == null)
            {
                return;
            }

            try
            {
                var dlg = new OpenFileDialog
                {
                    Filter = "Podporované soubory|*.jpg;*.jpeg;*.png;*.gif;*.pdf;*.txt|Všechny soubory|*.*"
                };
                if (dlg.ShowDialog() != true)
                {
                    return;
                }

                var fileName = Path.GetFileName(dlg.FileName);
                // The MIME type is chosen from the extension only, e.g. "scan.PDF" gives
                // application/pdf.
                var mimeType = GetMimeType(dlg.FileName);

                var fileStream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read);
                var reader = new BinaryReader(fileStream);
                // The whole file is read into memory, with its size taken from FileInfo.
                var bytes = reader.ReadBytes((int)new FileInfo(dlg.FileName).Length);
                fileStream.Close();

                await SelectedFeature.AddAttachmentAsync(fileName, mimeType, bytes);

                // The cast expects a service table; any other table type throws here and is
                // reported by the catch below.
                var serviceTable = (ServiceFeatureTable)SelectedFeature.FeatureTable;
                await serviceTable.LoadAsync();
                await serviceTable.ApplyEditsAsync();
                // Refresh reloads the local feature after the server has applied the edit, before
                // the attachment list is rebuilt.
                SelectedFeature.Refresh();

                await LoadAttachments();
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB(e.ToString(), "Chyba při přidávání přílohy");
            }
        }

        /// <summary>
        /// Called when Editing mode completes: replaces the selected feature's geometry, updates it
        /// in the table and pushes the change for service tables. SelectedFeature is not
        /// null-checked; Editing mode is entered only through a command that requires a feature.
        /// </summary>
        private async Task AddEditGeometryFeature(Geometry geometry)
        {
            if (SelectedFeatureLayer == null)
            {
                RadWindowHelper.ShowErrorMB("Není vybrána vrstva.", "Chyba");
                return;
            }

            SelectedFeature.Geometry = geometry;
            try
            {
                await SelectedFeatureLayer.FeatureTable.UpdateFeatureAsync(SelectedFeature);

                if (SelectedFeatureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
                {
                    await serviceFeatureTable.LoadAsync();
                    await serviceFeatureTable.ApplyEditsAsync();
                }
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB("Chyba při editaci geometrie feature: " + ex.Message, "Chyba");
            }
            finally
            {
                // The mode returns to Nothing whether the update succeeded or failed.
                EditAction = EditAction.Nothing;
            }
        }

        /// <summary>
        /// Called when Adding mode completes: creates a feature from the selected layer's table,
        /// gives it the drawn geometry and adds it; attributes keep whatever CreateFeature
        /// assigned.
        /// </summary>
        private async Task AddFeature(Geometry geometry)
        {
            if (SelectedFeatureLayer == null)
            {
                RadWindowHelper.ShowErrorMB("Není vybrána vrstva.", "Chyba");
                return;
            }

            var newFeature = (ArcGISFeature)SelectedFeatureLayer.FeatureTable.CreateFeature();
            newFeature.Geometry = geometry;

            try
            {
                await SelectedFeatureLayer.FeatureTable.AddFeatureAsync(newFeature);

                if (SelectedFeatureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
                {
                    await serviceFeatureTable.LoadAsync();
                    await serviceFeatureTable.ApplyEditsAsync();
                }
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB("Chyba při přidávání feature: " + ex.Message, "Chyba");
            }
            finally
            {
                EditAction = EditAction.Nothing;
            }
        }

        /// <summary>
        /// Switches to Adding and starts the geometry editor for the layer's geometry type; the
        /// result arrives later through GeometryEditingCompleted.
        /// </summary>
        private async void AddNewFeatureImp(object o)
        {
            EditAction = EditAction.Adding;
            _geometryEditorUtils.Start(SelectedFeatureLayer.FeatureTable.GeometryType);
        }


        /// <summary>
        /// Handles the class's own PropertyChanged; attributes are loaded before attachments, and
        /// each loader clears its list first, so a null feature empties both.
        /// </summary>
        private async void AgrEditPlugin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFeature")
            {
                await LoadAttributes();
                await LoadAttachments();
            }
        }

        /// <summary>
        /// Removes only the layer's selection highlight; SelectedFeature is left unchanged.
        /// </summary>
        private void ClearSelection()
        {
            SelectedFeatureLayer.ClearSelection();
        }

        /// <summary>
        /// The command parameter is the Attachment to remove; the user confirms first, then the
        /// deletion is applied on the server and the list reloaded.
        /// </summary>
        private async void DeleteAttachmentImp(object o)
        {
            if (!RadWindowHelper.ShowQuestionMB("Opravdu chcete smazat tuto přílohu?",
                    "Smazat přílohu"))
                return;

            try
            {
                var attachment = (Attachment)o;
                await SelectedFeature.DeleteAttachmentAsync(attachment);

                var serviceTable = (ServiceFeatureTable)SelectedFeature.FeatureTable;
                await serviceTable.LoadAsync();
                await serviceTable.ApplyEditsAsync();
                SelectedFeature.Refresh();

                await LoadAttachments();
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB(ex.ToString(), "Chyba při mazání přílohy");
            }
        }

        /// <summary>
        /// Deletes the selected feature after confirmation. Without a feature or layer it shows an
        /// error and resets the mode; if the user declines, EditAction stays as it was, so in
        /// Deleting mode the next map click selects and asks again.
        /// </summary>
        private async Task DeleteFeature()
        {
            if (SelectedFeature == null || SelectedFeatureLayer == null)
            {
                RadWindowHelper.ShowErrorMB("Žádná vybraná feature k odstranění.", "Chyba");
                EditAction = EditAction.Nothing;
                return;
            }

            if (!RadWindowHelper.ShowQuestionMB("Opravdu chcete smazat tuto feature?", "Smazat feature"))
            {
                return;
            }

            try
            {
                await SelectedFeatureLayer.FeatureTable.DeleteFeatureAsync(SelectedFeature);

                if (SelectedFeatureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
                {
                    await serviceFeatureTable.LoadAsync();
                    await serviceFeatureTable.ApplyEditsAsync();
                }

                // Clears the highlight of the removed feature on the layer.
                ClearSelection();
            }
            catch (Exception)
            {
                RadWindowHelper.ShowErrorMB("Odstranění feature se nezdařilo.", "Chyba");
            }
            finally
            {
                // Resetting SelectedFeature to null here empties the attribute and attachment
                // lists, even after a failed delete.
                EditAction = EditAction.Nothing;
                SelectedFeature = null;
            }
        }

        /// <summary>
        /// With a feature already selected the deletion runs at once; otherwise the plugin waits in
        /// Deleting mode for a map click.
        /// </summary>
        private async Task DeleteFeatureImp(object o)
        {
            EditAction = EditAction.Deleting;
            if (SelectedFeature != null)
                await DeleteFeature();
        }

        /// <summary>
        /// The command parameter is the Attachment; its data are written to the path chosen in a
        /// save dialog prefilled with the attachment name, creating or overwriting that file.
        /// </summary>
        private async void DownloadAttachmentImp(object o)
        {
            try
            {
                var attachment = (Attachment)o;

                var dlg = new SaveFileDialog
                {
                    FileName = attachment.Name
                };
                if (dlg.ShowDialog() != true)
                    return;

                await using var attachmentDataStream = await attachment.GetDataAsync();
                // The buffer is sized from the stream's Length and filled with a single Read call.
                var attachmentData = new byte[attachmentDataStream.Length];
                attachmentDataStream.Read(attachmentData, 0, attachmentData.Length);

                await using Stream output = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write);
                output.Write(attachmentData, 0, attachmentData.Length);
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB(ex.ToString(), "Chyba při čtení přílohy");
            }
        }

        /// <summary>
        /// Switches to Editing and starts the geometry editor with a copy of the selected feature's
        /// current geometry as the starting shape.
        /// </summary>
        private void EditGeometryFeatureImp(object o)
        {
            EditAction = EditAction.Editing;
            _geometryEditorUtils.Start(SelectedFeature.Geometry);
        }

        /// <summary>
        /// Downloads the service definition JSON and collects names of fields whose "editable" flag
        /// is true; e.g. fields A (editable true) and B (editable false) yield the set {A}.
        /// </summary>
        private async Task<HashSet<string>> GetEditableFieldsAsync(string url)
        {
            using var client = new HttpClient();
            var response = await client.GetStringAsync(url);

            var json = JObject.Parse(response);
            var fields = json["fields"];

            var editableFields = new HashSet<string>();
            foreach (var field in fields)
            {
                if (field["editable"].Value<bool>())
                {
                    editableFields.Add(field["name"].Value<string>());
                }
            }

            return editableFields;
        }

        /// <summary>
        /// Gives the service URI for a service-backed layer and an empty string for any other table
        /// type.
        /// </summary>
        private string GetFeatureLayerUrl(FeatureLayer featureLayer)
        {
            if (featureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
            {
                return serviceFeatureTable.Source.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Case-insensitive mapping of the extensions allowed by the open-file filter; any other
        /// extension gets application/octet-stream.
        /// </summary>
        private string GetMimeType(string fileName)
        {
            var ext = Path.GetExtension(fileName).ToLowerInvariant();
            switch (ext)
            {
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".gif":
                    return "image/gif";
                case ".pdf":
                    return "application/pdf";
                case ".txt":
                    return "text/plain";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Clears the list before the null check so a deselected feature leaves it empty; errors
        /// are shown rather than thrown.
        /// </summary>
        private async Task LoadAttachments()
        {
            try
            {
                AttachmentCollection.Clear();

                if (SelectedFeature == null)
                    return;

                var attachments = await SelectedFeature.GetAttachmentsAsync();
                foreach (var attachment in attachments)
                    AttachmentCollection.Add(attachment);
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB("Chyba při načítání příloh: " + e.Message, "Chyba");
            }
        }

        /// <summary>
        /// Zpracování vrstev po přenačtení
        /// </summary>
        private void MapPluginMapConfigChanged(object sender, EventArgs e)
        {
            // The editable layer list is rebuilt from scratch each time the map configuration
            // changes.
            EditableFeatureLayers.Clear();
            foreach (Layer layer in _mapPlugin.MapView.Map.OperationalLayers)
            {
                ProcessLayer(layer);
            }
        }

        /// <summary>
        /// Zpracování vrstev a doplnění do seznamu editovatelných vrstev
        /// </summary>
        /// <param name="layer">Aktuálně uvažovaná vrstva</param>
        private void ProcessLayer(Layer layer)
        {
            // Editable feature layers are added and not descended into; group layers are walked
            // recursively, so nested layers appear depth-first in map order; everything else is
            // skipped.
            if (layer is FeatureLayer featureLayer && featureLayer.FeatureTable.IsEditable)
            {
                EditableFeatureLayers.Add(featureLayer);
                return;
            }

            if (layer is GroupLayer groupLayer)
            {
                foreach (Layer innerLayer in groupLayer.Layers)
                {
                    ProcessLayer(innerLayer);
                }
            }
        }

        /// <summary>
        /// Map clicks are ignored while the plugin is disabled or no layer is chosen. In Nothing
        /// mode a click selects a feature; in Deleting mode it selects then deletes, and a click
        /// that hits nothing makes DeleteFeature report an error and reset the mode. Adding and
        /// Editing clicks are left to the geometry editor.
        /// </summary>
        private async void MapView_MouseLeftButtonDown(MapPoint mapPoint, Point position, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (!_properties.Enabled) return;

            if (SelectedFeatureLayer == null)
                return;

            if (EditAction == EditAction.Nothing)
            {
                await TrySelectFeature(position);
            }

            if (EditAction == EditAction.Deleting)
            {
                await TrySelectFeature(position);
                await DeleteFeature();
            }
        }

        private void Properties_CommonPropertiesUpdated()
        {
            var isEnabled = _properties.Enabled;
            // Shows or hides the ribbon group according to the Enabled property whenever common
            // properties are updated.
            _controls.AgrEditGroup.Control.Visibility = isEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Copies only attributes marked editable back to the feature, then updates it in the table
        /// and pushes the edit for service tables.
        /// </summary>
        private async void SaveImp(object o)
        {
            try
            {
                foreach (var featureAttribute in AttributeCollection.Where(x => x.IsEditable))
                {
                    SelectedFeature.Attributes[featureAttribute.Key] = featureAttribute.Value;
                }

                await SelectedFeatureLayer.FeatureTable.UpdateFeatureAsync(SelectedFeature);

                if (SelectedFeatureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
                {
                    await serviceFeatureTable.LoadAsync();
                    await serviceFeatureTable.ApplyEditsAsync();
                }
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB("Chyba při ukládání prvku: " + ex.Message, "Chyba");
            }
        }

        /// <summary>
        /// Clears the previous selection and sets SelectedFeature to null before identifying, so
        /// the lists empty even when the click hits nothing.
        /// </summary>
        private async Task TrySelectFeature(Point point)
        {
            if (_mapPlugin?.MapView == null || SelectedFeatureLayer == null)
            {
                RadWindowHelper.ShowErrorMB("Není vybrana vrstva.", "Chyba");
                return;
            }

            SelectedFeatureLayer.ClearSelection();
            SelectedFeature = null;

            try
            {
                // Identifies features of the selected layer only, with a tolerance of 10 around
                // the clicked screen point and full GeoElements rather than popups only.
                var result = await _mapPlugin.MapView.IdentifyLayerAsync(SelectedFeatureLayer, point, 10, false);
                if (result.GeoElements.Count > 0)
                {
                    // Only the first identified element is taken when several overlap.
                    SelectedFeature = result.GeoElements.FirstOrDefault() as ArcGISFeature;
                    SelectedFeatureLayer.SelectFeature(SelectedFeature);
                }
            }
            catch (Exception ex)
            {
                RadWindowHelper.ShowErrorMB("Chyba při výběru prvku: " + ex.Message, "Chyba");
            }
        }

        public override void ContentRendered()
        {
        }

        /// <summary>
        /// Binds the ribbon group's visibility two-way to the Enabled property, registers the
        /// editing expander and hooks the geometry editor; _geometryEditorUtils must already exist
        /// from OnImportsSatisfied.
        /// </summary>
        public override void Initialized()
        {
            (_controlManager.GetMenuControl(typeof(AgrEditGroup)).Control as Telerik.Windows.Controls.RadRibbonGroup).SetBinding(UIElement.VisibilityProperty, new Binding("Enabled")
            {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
            });


            var expanderData = _expanderManager.RegisterExpander(_agrEditControl, "Editace",
                "/WELNEVEL.AgrEditPlugin;component/Images/edit32.png", "HomeRibbonTab/AgrEditGroup/", 0, 250, 200);
            // The expander's toggle state follows IsShow two-way, so opening and closing the panel
            // updates the plugin and back.
            expanderData.ToggleButton.SetBinding(
                System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding
                {
                    Source = this,
                    Path = new PropertyPath(nameof(IsShow)),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // The toggle's command does nothing; the panel state is carried by the IsShow binding
            // above.
            expanderData.ToggleButton.Command = new RelayCommand(o => { });

            _geometryEditorUtils.Initialize(_mapPlugin, _controlManager);
            // From here on, finished geometry edits are routed to
            // GeometryEditorUtilsOnGeometryEditingCompleted.
            _geometryEditorUtils.GeometryEditingCompleted += GeometryEditorUtilsOnGeometryEditingCompleted;
        }

        /// <summary>
        /// Údálost po zakončení editace geometrie. Zpracování geometrie pro přidání nového nebo editace
        /// objektu.
        /// </summary>
        /// <param name="geometry">Nová získaná geometrie</param>
        private async void GeometryEditorUtilsOnGeometryEditingCompleted(Geometry geometry)
        {
            // A null geometry performs no edit; whatever the mode, it ends at Nothing.
            if (EditAction == EditAction.Adding && geometry != null)
            {
                await AddFeature(geometry);
            }

            if (EditAction == EditAction.Editing && geometry != null)
            {
                await AddEditGeometryFeature(geometry);
            }

            EditAction = EditAction.Nothing;
        }

        /// <summary>
        /// Fills AttributeCollection from the selected feature, marking each attribute editable by
        /// checking it against the layer's editable field names.
        /// </summary>
        public async Task LoadAttributes()
        {
            try
            {
                AttributeCollection.Clear();

                if (SelectedFeature == null)
                    return;

                if (SelectedFeatureLayer.FeatureTable is ServiceFeatureTable serviceFeatureTable)
                {
                    // For a service table the editable flags come from the service definition,
                    // requested by appending "?f=pjson" to the table's source URI.
                    var url = serviceFeatureTable.Source?.ToString() + "?f=pjson";

                    // Load editable fields from service definition
                    _editableFields = await GetEditableFieldsAsync(url);
                }
                else
                {
                    // Other tables fall back to the IsEditable flag of the local field schema.
                    _editableFields = new HashSet<string>(SelectedFeatureLayer.FeatureTable.Fields
                        .Where(f => f.IsEditable)
                        .Select(f => f.Name));
                }

                // An attribute is marked editable only when its name is in the layer's editable
                // list. SaveImp writes back only those, so fields the service marks read-only are
                // never assigned.
                SelectedFeature.Attributes
                    .Select(attr => new FeatureAttribute
                    {
                        Key = attr.Key,
                        Value = attr.Value,
                        IsEditable = _editableFields.Contains(attr.Key)
                    })
                    .ToList()
                    .ForEach(AttributeCollection.Add);
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB("Chyba při načítání atributů: " + e.Message, "Chyba");
            }
        }

        /// <summary>
        /// Resolves the services the plugin depends on and subscribes to property, map
        /// configuration and map click events; it also creates the geometry editor helper that
        /// Initialized later initializes.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            _controls = _serviceProvider.GetService<Controls>();
            _properties = _serviceProvider.GetService<AgrEditPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _expanderManager = _serviceProvider.GetService<IExpanderManager>();
            _controlManager = _serviceProvider.GetService<IControlManager>();

            _properties.CommonPropertiesUpdated += Properties_CommonPropertiesUpdated;

            _mapPlugin.MapConfigChanged += MapPluginMapConfigChanged;
            // The plugin listens to its own change notifications so that selecting a feature
            // triggers the reloads.
            PropertyChanged += AgrEditPlugin_PropertyChanged;

            _mapPlugin.MapMouseLeftButtonDown += MapView_MouseLeftButtonDown;
            _geometryEditorUtils = new GeometryEditorUtils();
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
