/*
 * Backs the configuration window for the info layer plugin. It lets the user edit the ArcGIS popup
 * definition of a feature layer or map image sublayer, the WMS info entries and the static info
 * templates. Map layers are collected into two bindable lists whenever the map plugin reports a
 * config change. Choosing a layer raises SelectedLayer, and the class's own PropertyChanged
 * handler loads that layer's popup definition into the editable PopupTemplate. Save turns
 * PopupTemplate back into a PopupDefinition, assigns it to the layer and notifies the map plugin.
 * Services are resolved in OnImportsSatisfied, which must run before the commands that use
 * _properties or _mapPlugin.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Popups;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelerikUtils.PredefinedDialogs;
using Telerik.Windows.Data;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.InfoLayerPlugin.Models;
using WELNEVEL.InfoLayerPlugin.Windows;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;

namespace WELNEVEL.InfoLayerPlugin;

/// <summary>
/// Editor state lives in PopupTemplate and WmsInfo; the map layers are changed only by Save and
/// Remove, and the stored WMS list only by SaveWms and RemoveWms.
/// </summary>
public class ConfigurationViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    #region Public Properties

    /// <summary>
    /// Builds the enum member list from FieldTooltips on every read, for binding the per-field
    /// tooltip choice.
    /// </summary>
    public IEnumerable<EnumMemberViewModel> FieldTooltipValues => EnumDataSource.FromType<FieldTooltips>();

    public ICommand AddElementCommand { get; }

    public ICommand AddFieldCommand { get; }

    public ICommand AddTextContentCommand { get; }

    public InfoLayerModel InfoLayerModel { get; set; }

    /// <summary>
    /// Filled by GetLayersForPopupTemplate with FeatureLayer and ArcGISMapImageLayer instances,
    /// including those nested in group layers at any depth.
    /// </summary>
    public ObservableCollection<Layer> LayersForPopupTemplate { get; }

    /// <summary>
    /// Every WmsLayer found among the operational layers, including those inside group layers.
    /// </summary>
    public ObservableCollection<WmsLayer> LayersForWmsInfo { get; }

    /// <summary>
    /// Setting this raises PropertyChanged, and the class's own handler then loads or creates the
    /// matching WmsInfo.
    /// </summary>
    public WmsLayer SelectedWmsLayer
    {
        get
        {
            return _selectedWmsLayer;
        }
        set
        {
            _selectedWmsLayer = value;
            PropertyChanged.Raise(() => SelectedWmsLayer);
        }
    }

    public PopupTemplate PopupTemplate { get; set; }
    public WmsInfo WmsInfo { get; set; }

    public ICommand RemoveElementCommand { get; }

    public ICommand OpenHtmlEditorCommand { get; }

    public ICommand RemoveFieldCommand { get; }

    public ICommand SaveCommand { get; }

    public ICommand RemoveCommand { get; }

    public ICommand SaveWmsCommand { get; }

    public ICommand RemoveWmsCommand { get; }

    public ICommand AddStaticTemplateCommand { get; }

    public ICommand RemoveStaticTemplateCommand { get; }

    public InfoLayerPluginProperties Properties => _properties;

    /// <summary>
    /// Empty when the static templates view model could not be resolved.
    /// </summary>
    public IEnumerable<string> DefaultStaticTemplates => _staticTemplatesViewModel?.DefaultTemplates ?? [];

    /// <summary>
    /// Used by AddStaticTemplate when the command gives no text, and reset to null after each add.
    /// </summary>
    public string SelectedDefaultStaticTemplate { get; set; }

    /// <summary>
    /// The setter also raises IsSelectedLayer, and raising SelectedLayer makes
    /// InfoViewModelPropertyChanged reload PopupTemplate from the chosen layer.
    /// </summary>
    public object SelectedLayer
    {
        get
        {
            return _selectedLayer;
        }
        set
        {
            _selectedLayer = value;
            PropertyChanged.Raise(() => SelectedLayer);
            PropertyChanged.Raise(() => IsSelectedLayer);
        }
    }

    /// <summary>
    /// True only for a FeatureLayer or an ArcGISMapImageSublayer. An ArcGISMapImageLayer from
    /// LayersForPopupTemplate gives false, and selecting it clears the template.
    /// </summary>
    public bool IsSelectedLayer => CanSetPopupTemplate(SelectedLayer);

    #endregion

    #region Private Fields

    private readonly IServiceProvider _serviceProvider;
    private MapPoint _lastMousePosition;
    private IMapPlugin _mapPlugin;
    private InfoLayersMapVisualizer _mapVisualizer;
    private PopupTemplateConfigWindow _popupTemplateConfigWindow;
    private InfoLayerPluginProperties _properties;
    private WebViewHtmlTextEditorViewModel _webViewHtmlTextEditorViewModel;
    private object _selectedLayer;
    private string _jsonConfig;
    private readonly ILogger<ConfigurationViewModel> _logger;
    private StaticTemplatesViewModel _staticTemplatesViewModel;
    private WmsLayer _selectedWmsLayer;
    private InfoLayerViewModel _infoLayerViewModel;

    #endregion

    #region Public methods

    /// <summary>
    /// Creates the commands and an empty template. Collaborators other than the logger and service
    /// provider stay null until OnImportsSatisfied runs.
    /// </summary>
    public ConfigurationViewModel(IServiceProvider serviceProvider, ILogger<ConfigurationViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        PopupTemplate = new PopupTemplate();
        LayersForPopupTemplate = [];
        LayersForWmsInfo = [];

        AddTextContentCommand = new RelayCommand(o => AddTextContent());
        // Save is enabled only while the template has a non-blank title.
        SaveCommand = new RelayCommand(o => Save(), o => !string.IsNullOrWhiteSpace(PopupTemplate?.Title));
        // Remove is enabled while any candidate layer exists, whether or not one is selected.
        RemoveCommand = new RelayCommand(o => Remove(), o => LayersForPopupTemplate.Any());
        AddElementCommand = new RelayCommand(o => AddElement());
        // The command parameter is the element to edit; nothing happens if the HTML editor view
        // model was not resolved.
        OpenHtmlEditorCommand = new RelayCommand(o => _webViewHtmlTextEditorViewModel?.OpenEditor(o as Element));
        RemoveElementCommand = new RelayCommand(o => RemoveElement(o as Element));
        SaveWmsCommand = new RelayCommand(o => SaveWms(), o => !string.IsNullOrWhiteSpace(WmsInfo?.DisplayName));
        RemoveWmsCommand = new RelayCommand(o => RemoveWms());
        AddStaticTemplateCommand = new RelayCommand(o => AddStaticTemplate(o as string));
        RemoveStaticTemplateCommand = new RelayCommand(o => RemoveStaticTemplate(o as StaticInfoTemplate));

        // Subscribes to its own event so that property setters drive the async loading of layer
        // and WMS data.
        PropertyChanged += InfoViewModelPropertyChanged;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Resolves every collaborator, binds the popup window to this instance and subscribes to map
    /// config changes. Commands that reach _properties or _mapPlugin without null checks depend on
    /// this having run.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _properties = _serviceProvider.GetService<InfoLayerPluginProperties>();
        _mapVisualizer = _serviceProvider.GetService<InfoLayersMapVisualizer>();
        InfoLayerModel = _serviceProvider.GetService<InfoLayerModel>();
        _webViewHtmlTextEditorViewModel = _serviceProvider.GetService<WebViewHtmlTextEditorViewModel>();
        _popupTemplateConfigWindow = _serviceProvider.GetService<PopupTemplateConfigWindow>();
        _staticTemplatesViewModel = _serviceProvider.GetService<StaticTemplatesViewModel>();
        _infoLayerViewModel = _serviceProvider.GetService<InfoLayerViewModel>();

        _popupTemplateConfigWindow.DataContext = this;

        _mapPlugin.MapConfigChanged += MapPluginMapConfigChanged;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Adds a new static template with an empty display name. The text comes from the command
    /// parameter, otherwise from SelectedDefaultStaticTemplate, otherwise an empty string. For
    /// example, a null parameter with a selected default "X" adds a template with text "X" and then
    /// clears the selection.
    /// </summary>
    private void AddStaticTemplate(string templateText = null)
    {
        if (_properties?.StaticTemplates == null)
        {
            return;
        }

        string text = templateText ?? SelectedDefaultStaticTemplate;
        _properties.StaticTemplates.Add(
            new StaticInfoTemplate { DisplayName = string.Empty, Text = text ?? string.Empty }
        );

        // Clearing and raising the selection resets the default template picker after each use.
        if (!string.IsNullOrEmpty(SelectedDefaultStaticTemplate))
        {
            SelectedDefaultStaticTemplate = null;
            PropertyChanged.Raise(() => SelectedDefaultStaticTemplate);
        }
    }

    /// <summary>
    /// Ignores a null template and a missing template collection.
    /// </summary>
    private void RemoveStaticTemplate(StaticInfoTemplate template)
    {
        if (template == null)
        {
            return;
        }

        if (_properties?.StaticTemplates == null)
        {
            return;
        }

        if (_properties.StaticTemplates.Contains(template))
        {
            _properties.StaticTemplates.Remove(template);
        }
    }

    /// <summary>
    /// Appends a blank text element. It carries the selected layer's fields as SelectableField
    /// items; this list is null for other layers or when the sublayer has no table or fields.
    /// </summary>
    private void AddElement()
    {
        List<SelectableField> selectableFields = null;

        if (SelectedLayer is FeatureLayer featureLayer)
        {
            selectableFields = featureLayer.FeatureTable.Fields.Select(x => new SelectableField(x.Name, x.Alias)).ToList();
        }

        if (SelectedLayer is ArcGISMapImageSublayer sublayer)
        {
            selectableFields = sublayer.Table?.Fields?.Select(x => new SelectableField(x.Name, x.Alias)).ToList();
        }

        PopupTemplate.Elements.Add(new Element
        {
            Type = PopupElementType.Text,
            Text = string.Empty,
            SelectableFields = selectableFields
        });
    }

    /// <summary>
    /// Does the same as AddElement.
    /// </summary>
    private void AddTextContent()
    {
        AddElement();
    }

    private bool CanSetPopupTemplate(object layer)
    {
        return layer is FeatureLayer || layer is ArcGISMapImageSublayer;
    }

    /// <summary>
    /// Handles the class's own property changes. A selected layer is loaded before its fields are
    /// read. On load failure the attribute list is cleared and the template is kept. A selection
    /// that is neither a feature layer nor a sublayer clears the template.
    /// </summary>
    private async void InfoViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(SelectedLayer))
        {
            if (SelectedLayer is FeatureLayer featureLayer)
            {
                try
                {
                    await featureLayer.FeatureTable.LoadAsync();
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Error loading feature table");
                    PopupTemplate.Attributes.Clear();
                    return;
                }

                // Another layer may have been selected while the table was loading.
                if (!ReferenceEquals(SelectedLayer, featureLayer))
                {
                    return;
                }

                // Attributes are refilled with the field names of the freshly loaded table, before
                // the popup definition is translated.
                PopupTemplate.Attributes.Clear();
                foreach (Field field in featureLayer.FeatureTable.Fields)
                {
                    PopupTemplate.Attributes.Add(field.Name);
                }

                LoadFromLayer(featureLayer.PopupDefinition);
            }
            else if (SelectedLayer is ArcGISMapImageSublayer mapImageSublayer)
            {
                try
                {
                    await mapImageSublayer.LoadAsync();
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Error loading map image sublayer");
                    PopupTemplate.Attributes.Clear();
                    return;
                }

                // Another layer may have been selected while the sublayer was loading.
                if (!ReferenceEquals(SelectedLayer, mapImageSublayer))
                {
                    return;
                }

                PopupTemplate.Attributes.Clear();
                if (mapImageSublayer.Table?.Fields != null)
                {
                    foreach (Field field in mapImageSublayer.Table?.Fields)
                    {
                        PopupTemplate.Attributes.Add(field.Name);
                    }
                }


                LoadFromLayer(mapImageSublayer.PopupDefinition);
            }
            else
            {
                ClearPopupTemplate();
            }
        }

        // WMS entries are matched by comparing the stored Url with the layer's Source as a string.
        if (e.PropertyName == nameof(SelectedWmsLayer) && SelectedWmsLayer != null)
        {
            var existingWmsInfo = _properties.WmsInfos.FirstOrDefault(x => x.Url == SelectedWmsLayer.Source.ToString());
            if (existingWmsInfo == null)
            {
                // A layer with no stored entry gets a new WmsInfo named after the layer, with all
                // of its sublayers listed as unselected.
                WmsInfo = new WmsInfo
                {
                    DisplayName = SelectedWmsLayer?.Name,
                    Url = SelectedWmsLayer.Source.ToString(),
                    Version = ParseWmsVersion(SelectedWmsLayer.Version.ToString()),
                };
                foreach (WmsSublayer sublayer in SelectedWmsLayer.Sublayers)
                {
                    WmsInfo.Sublayers.Add(new WmsSublayerInfo { Name = sublayer.SublayerInfo.Name, Selected = false });
                }
            }
            else
            {
                // An existing entry is edited directly; SaveWms later replaces it in the list with
                // a clone.
                WmsInfo = existingWmsInfo;
            }

            PropertyChanged.Raise(() => WmsInfo);
        }
    }

    /// <summary>
    /// Maps the WMS version enum name to its dotted form, for example "V111" to "1.1.1". Any other
    /// text is returned unchanged.
    /// </summary>
    private string ParseWmsVersion(string version)
    {
        return version switch
        {
            "V130" => "1.3.0",
            "V111" => "1.1.1",
            "V110" => "1.1.0",
            "V100" => "1.0.0",
            _ => version
        };
    }

    /// <summary>
    /// Translates a PopupDefinition into editable elements, replacing the title and element list.
    /// Only text, fields, media and expression elements are carried over; other element types are
    /// skipped. A null definition clears the template.
    /// </summary>
    private void LoadFromLayer(PopupDefinition popupDefinition)
    {
        if (popupDefinition != null)
        {
            PopupTemplate.Title = popupDefinition?.Title;
            PopupTemplate.Elements.Clear();
            foreach (PopupElement element in popupDefinition.Elements)
            {
                if (element is TextPopupElement textPopupElement)
                {
                    PopupTemplate.Elements.Add(
                        new Element { Type = PopupElementType.Text, Text = textPopupElement.Text });
                }
                else if (element is FieldsPopupElement fieldsPopupElement)
                {
                    // The fields list is rebuilt from the currently selected layer, so every field
                    // is offered and the ones named in the definition are preselected.
                    List<SelectableField> selectableFields = null;

                    if (SelectedLayer is FeatureLayer featureLayer)
                    {
                        selectableFields = featureLayer.FeatureTable.Fields
                            .Select(x => new SelectableField(x.Name, x.Alias)).ToList();
                    }

                    if (SelectedLayer is ArcGISMapImageSublayer mapImageSublayer)
                    {
                        selectableFields = mapImageSublayer.Table?.Fields
                            ?.Select(x => new SelectableField(x.Name, x.Alias)).ToList() ?? new List<SelectableField>();
                    }

                    foreach (PopupField field in fieldsPopupElement.Fields)
                    {
                        // Matching is by exact field name. A matching field takes the definition's
                        // label as its alias and its tooltip parsed into FieldTooltips.
                        SelectableField foundField = selectableFields.FirstOrDefault(x => x.Name == field.FieldName);
                        if (foundField != null)
                        {
                            foundField.IsSelected = true;
                            foundField.Alias = field.Label;
                            foundField.FieldTooltip = GetTooltipEnumValue(field.Tooltip);
                        }
                    }

                    PopupTemplate.Elements.Add(new Element
                    {
                        Type = PopupElementType.Fields,
                        Title = fieldsPopupElement.Title,
                        Description = fieldsPopupElement.Description,
                        FieldInfos = new ObservableCollection<FieldInfo>(fieldsPopupElement.Fields.Select(x => new FieldInfo
                        {
                            FieldName = x.FieldName,
                            Label = x.Label
                        })),
                        SelectableFields = selectableFields
                    });
                }
                else if (element is MediaPopupElement mediaPopupElement)
                {
                    // Only the first media item of the element is shown in the editor.
                    PopupMedia media = mediaPopupElement.Media[0];
                    MediaInfo mediaInfo = new MediaInfo
                    {
                        Title = media.Title,
                        Value = new MediaValue { SourceURL = media.Value.SourceUrl }
                    };

                    PopupTemplate.Elements.Add(new Element
                    {
                        Type = PopupElementType.Media, Title = mediaPopupElement.Title,
                        Description = mediaPopupElement.Description, MediaInfo = mediaInfo
                    });
                }
                else if (element is ExpressionPopupElement expressionPopupElement)
                {
                    PopupTemplate.Elements.Add(new Element
                    {
                        Title = expressionPopupElement.PopupExpression.Title,
                        Type = PopupElementType.Expression,
                        Expression = expressionPopupElement.PopupExpression.Expression,
                        ReturnType = expressionPopupElement.PopupExpression.ReturnType
                    });
                }
            }
        }
        else
        {
            ClearPopupTemplate();
        }
    }

    /// <summary>
    /// Resets only the title and elements; Attributes is left as it is.
    /// </summary>
    private void ClearPopupTemplate()
    {
        PopupTemplate.Title = string.Empty;
        PopupTemplate.Elements.Clear();
    }

    /// <summary>
    /// Decides which layers are offered for popup editing. Map image layers are offered whole, not
    /// their sublayers.
    /// </summary>
    private bool IsSupportedLayer(Layer layer)
    {
        return layer is FeatureLayer || layer is ArcGISMapImageLayer;
    }

    /// <summary>
    /// Rebuilds both layer lists whenever the map plugin reports a config change.
    /// </summary>
    private void MapPluginMapConfigChanged(object sender, EventArgs e)
    {
        GetLayersForPopupTemplate();
        GetLayerForWmsInfo();
    }

    private void RemoveElement(Element element)
    {
        if (PopupTemplate.Elements.Contains(element))
        {
            PopupTemplate.Elements.Remove(element);
        }
    }

    /// <summary>
    /// Builds a new PopupDefinition from the editor elements, assigns it to the selected layer and
    /// reloads the editor from it. Reloading puts the editor into the saved form, for example with
    /// blank labels replaced by field names. If no feature layer or sublayer is selected, the
    /// definition is built but assigned nowhere.
    /// </summary>
    private void Save()
    {
        PopupDefinition popupDefinition = new PopupDefinition
        {
            Title = PopupTemplate.Title
        };
        popupDefinition.Elements.Clear();
        foreach (Element element in PopupTemplate.Elements)
        {
            if (element.Type == PopupElementType.Text)
            {
                popupDefinition.Elements.Add(new TextPopupElement(element.Text));
            }

            if (element.Type == PopupElementType.Fields)
            {
                List<PopupField> popupFields = new List<PopupField>();
                // Only fields marked as selected are written. A blank alias falls back to the
                // field name, so a field "ID" with an empty alias gets the label "ID".
                foreach (SelectableField selectedField in element.SelectableFields.Where(x => x.IsSelected))
                {
                    popupFields.Add(new PopupField
                    {
                        FieldName = selectedField.Name,
                        Label = string.IsNullOrWhiteSpace(selectedField.Alias) ? selectedField.Name : selectedField.Alias,
                        Tooltip = (int)selectedField.FieldTooltip == 0 ? string.Empty : selectedField.FieldTooltip.ToString()
                    });
                }

                popupDefinition.Elements.Add(new FieldsPopupElement(popupFields)
                {
                    Title = element.Title,
                    Description = element.Description
                });
            }

            if (element.Type == PopupElementType.Media)
            {
                // Each media element is saved as a single image item.
                PopupMedia popupMedia = new PopupMedia
                {
                    Title = element.MediaInfo.Title,
                    Type = PopupMediaType.Image,
                    Value = new PopupMediaValue
                    {
                        SourceUrl = element.MediaInfo.Value.SourceURL
                    }
                };

                List<PopupMedia> mediaList = new List<PopupMedia>();
                mediaList.Add(popupMedia);

                MediaPopupElement mediaPopupElement = new MediaPopupElement(mediaList)
                {
                    Title = element.Title, Description = element.Description
                };

                popupDefinition.Elements.Add(mediaPopupElement);
            }

            if (element.Type == PopupElementType.Expression)
            {
                ExpressionPopupElement expressionPopupElement = new ExpressionPopupElement(new PopupExpression()
                {
                    Expression = element.Expression,
                    ReturnType = element.ReturnType.Value,
                    Title = element.Title
                });
                popupDefinition.Elements.Add(expressionPopupElement);
            }
        }

        if (SelectedLayer is FeatureLayer fl)
        {
            fl.PopupDefinition = popupDefinition;
        }
        else if (SelectedLayer is ArcGISMapImageSublayer sl)
        {
            sl.PopupDefinition = popupDefinition;
        }

        LoadFromLayer(popupDefinition);

        // Notifies the map plugin that the configuration changed, after the layer already holds
        // the new definition.
        _mapPlugin.InvokeMapConfigChanged();
    }

    /// <summary>
    /// Replaces any stored entry with the same Url by a clone of the edited WmsInfo. The edited
    /// instance can then be cleared without emptying the stored copy.
    /// </summary>
    private void SaveWms()
    {
        var infoWms = _properties.WmsInfos.FirstOrDefault(x => x.Url == WmsInfo.Url);
        if (infoWms != null)
        {
            _properties.WmsInfos.Remove(infoWms);
        }

        _properties.WmsInfos.Add(WmsInfo.Clone());

        // Deselecting the layer and clearing the form leave the editor empty for the next choice.
        SelectedWmsLayer = null;
        WmsInfo.Clear();
        _mapPlugin.InvokeMapConfigChanged();
    }

    /// <summary>
    /// After a yes/no confirmation, removes the selected layer's popup definition and empties the
    /// editor. Declining changes nothing.
    /// </summary>
    private void Remove()
    {
        if (RadWindowHelper.ShowQuestionMB("Opravdu chcete smazat obsah popup template?", "Popup template"))
        {
            switch (SelectedLayer)
            {
                case FeatureLayer fl:
                    fl.PopupDefinition = null;
                    break;
                case ArcGISMapImageSublayer ms:
                    ms.PopupDefinition = null;
                    break;
            }

            LoadFromLayer(null);
            _mapPlugin.InvokeMapConfigChanged();
        }
    }

    /// <summary>
    /// Drops the stored entry whose Url matches the edited WmsInfo, then resets the editor and
    /// notifies the map plugin.
    /// </summary>
    private void RemoveWms()
    {
        if (WmsInfo == null)
        {
            return;
        }

        _properties.WmsInfos.Remove(_properties.WmsInfos.FirstOrDefault(x => x.Url == WmsInfo.Url));

        SelectedWmsLayer = null;
        WmsInfo.Clear();
        _mapPlugin.InvokeMapConfigChanged();
    }

    /// <summary>
    /// Parses a stored tooltip string case-insensitively into Phone or Media; null or any other
    /// text gives None.
    /// </summary>
    private FieldTooltips GetTooltipEnumValue(string strTooltip)
    {
        if (string.Equals(strTooltip, FieldTooltips.Phone.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return FieldTooltips.Phone;
        }

        if (string.Equals(strTooltip, FieldTooltips.Media.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return FieldTooltips.Media;
        }

        return FieldTooltips.None;
    }

    /// <summary>
    /// Rebuilds the popup layer list from the map's filtered operational layers. The previous
    /// selection is remembered before the list is cleared and assigned again afterwards. Assigning
    /// it re-raises SelectedLayer, which reloads the template from that layer, even if the layer is
    /// no longer in the map.
    /// </summary>
    public void GetLayersForPopupTemplate()
    {
        Object tempLayer = SelectedLayer;

        LayersForPopupTemplate.Clear();

        if (_mapPlugin?.MapView?.Map?.OperationalLayers != null)
        {
            foreach (Layer layer in _mapPlugin.MapView.Map.OperationalLayers.Filtered())
            {
                AddLayerToPopupTemplate(layer);
            }
        }

        if (tempLayer != null)
        {
            SelectedLayer = tempLayer;
        }
    }

    /// <summary>
    /// Unlike the popup list, this walks every operational layer without filtering.
    /// </summary>
    private void GetLayerForWmsInfo()
    {
        LayersForWmsInfo.Clear();

        if (_mapPlugin?.MapView?.Map?.OperationalLayers != null)
        {
            foreach (Layer layer in _mapPlugin.MapView.Map.OperationalLayers)
            {
                AddLayerToWmsInfo(layer);
            }
        }
    }

    /// <summary>
    /// Recurses into group layers, so nested WMS layers are found at any depth.
    /// </summary>
    private void AddLayerToWmsInfo(Layer layer)
    {
        if (layer is GroupLayer groupLayer)
        {
            foreach (var groupLayerLayer in groupLayer.Layers)
            {
                AddLayerToWmsInfo(groupLayerLayer);
            }
        }
        else if (layer is WmsLayer wmsLayer)
        {
            LayersForWmsInfo.Add(wmsLayer);
        }
    }

    /// <summary>
    /// Recurses into group layers, keeping only the layer types IsSupportedLayer accepts.
    /// </summary>
    private void AddLayerToPopupTemplate(Layer layer)
    {
        if (layer is GroupLayer groupLayer)
        {
            foreach (var groupLayerLayer in groupLayer.Layers)
            {
                AddLayerToPopupTemplate(groupLayerLayer);
            }
        }
        else if (IsSupportedLayer(layer))
        {
            LayersForPopupTemplate.Add(layer);
        }
    }

    #endregion
}
