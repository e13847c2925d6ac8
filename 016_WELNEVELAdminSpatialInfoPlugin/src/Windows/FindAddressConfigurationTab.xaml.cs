/*
 * A WPF user control that sets up find-address entries by drag and drop onto FindAddressTreeView
 * and through several pickers. The constructor hooks DragOver and Drop onto the tree view.
 * DragOver chooses the allowed effect from the dragged item's type and position. Drop then either
 * reorders an existing FindAddress inside _properties.FindAddresses or passes a catalog source to
 * one of the plugin's CreateFindAddress overloads. The checkbox handlers and the two button
 * handlers all edit _adminSpatialInfoPlugin.SelectedFindAddress, so a find address must be
 * selected before they can act on it.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using WELNEVEL.AdminSpatialInfoPlugin.Models;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.SpatialInfoPlugin;
using WELNEVEL.SpatialInfoPlugin.Models;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows;
public partial class FindAddressConfigurationTab : UserControl
{
    private readonly ILogger<FindAddressConfigurationTab> _logger;
    /// <summary>
    /// Shared with the XAML as DataContext; supplies SelectedFindAddress, ConfigurationWindow and
    /// the CreateFindAddress overloads that Drop relies on.
    /// </summary>
    private readonly AdminSpatialInfoPlugin _adminSpatialInfoPlugin;
    /// <summary>
    /// Owns the FindAddresses collection that Drop reorders in place when an existing entry is
    /// dragged.
    /// </summary>
    private readonly SpatialInfoPluginProperties _properties;
    public FindAddressConfigurationTab(AdminSpatialInfoPlugin adminSpatialInfoPlugin, SpatialInfoPluginProperties properties, ILogger<FindAddressConfigurationTab> logger)
    {
        // DataContext is assigned before InitializeComponent, so bindings created while the XAML
        // loads resolve against the plugin.
        DataContext = adminSpatialInfoPlugin;
        _adminSpatialInfoPlugin = adminSpatialInfoPlugin;
        _properties = properties;
        _logger = logger;

        InitializeComponent();

        // The final true registers the handlers for events already marked handled, so they still
        // run after the tree view's own drag-drop handling has processed the event.
        DragDropManager.AddDragOverHandler(FindAddressTreeView, DragOver, true);
        DragDropManager.AddDropHandler(FindAddressTreeView, Drop, true);
    }

    /// <summary>
    /// Starts by allowing Copy, then moves the effect to Move for existing entries or to None for
    /// positions and types that Drop cannot use; each refusal also updates the drag visual's text
    /// and IsDropPossible.
    /// </summary>
    private void DragOver(object sender, DragEventArgs e)
    {
        TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
        if (options == null)
        {
            _logger.LogDebug("return - options == null");
            return;
        }

        // Copy is the default accepted result; later branches only narrow it to None or switch it
        // to Move.
        e.Effects = DragDropEffects.Copy;

        options.DropAction = DropAction.Copy;
        TreeViewDragVisual treeViewDragVisual = options.DragVisual as TreeViewDragVisual;
        if (treeViewDragVisual == null)
        {
            _logger.LogDebug(options.DragVisual?.ToString());
            _logger.LogDebug("return - treeViewDragVisual == null");
            return;
        }
        treeViewDragVisual.DropTargetTemplate = new DataTemplate();
        // When Telerik has already marked the drop as impossible, only the text is replaced; the
        // effect stays Copy and the checks below still run.
        if (!treeViewDragVisual.IsDropPossible)
        {
            treeViewDragVisual.DropActionText = "Nelze přesunout";
            _logger.LogDebug("!treeViewDragVisual.IsDropPossible, {0}", treeViewDragVisual.IsDropPossible);
        }


        // Only the first dragged item is examined, here and in Drop; any further selected items
        // are ignored.
        var draggedItem = options.DraggedItems.FirstOrDefault();
        _logger.LogDebug("options.DraggedItems {0}", options.DraggedItems.Count());
        if (draggedItem == null)
        {
            e.Effects = DragDropEffects.None;
            options.DropAction = DropAction.None;
            treeViewDragVisual.IsDropPossible = false;
            treeViewDragVisual.DropTargetTemplate = new DataTemplate();
            treeViewDragVisual.DropActionText = "Nelze přesunout";
            _logger.LogDebug("return - draggedItem == null");
            return;
        }

        _logger.LogDebug("DraggetItem {0}", draggedItem.GetType());
        _logger.LogDebug("options.DropPosition {0}", options.DropPosition);
        var dropInfo = new WELNEVEL.AdminSpatialInfoPlugin.Models.DropInfo
        {
            DraggedItem = draggedItem,
            DropPosition = options.DropPosition
        };
        // DropTargetItem is null when the pointer is not over an existing item, for example over
        // empty space in the tree; Index then keeps its default.
        if (options.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = options.DropTargetItem.Item;
            dropInfo.Index = options.DropTargetItem.Index;
        }


        // Dropping Inside another item is refused, so entries can only land before or after one;
        // an Inside position with no target item passes this check.
        if (dropInfo.DropPosition == DropPosition.Inside && dropInfo.DropTargetItem != null)
        {
            e.Effects = DragDropEffects.None;
            options.DropAction = DropAction.None;
            treeViewDragVisual.IsDropPossible = false;
            treeViewDragVisual.DropTargetTemplate = new DataTemplate();
            treeViewDragVisual.DropActionText = "Nelze přesunout";
            _logger.LogDebug("return - dropInfo.DropPosition {0}, dropInfo.DropTargetItem != null: {1}", dropInfo.DropPosition, dropInfo.DropTargetItem);
            return;
        }

        // An existing FindAddress is a reorder, so the effect becomes Move; Drop handles it by
        // moving it within the collection.
        if (dropInfo.DraggedItem is FindAddress)
        {
            e.Effects = DragDropEffects.Move;
            options.DropAction = DropAction.Move;
            _logger.LogDebug("return - dropInfo.DraggedItem == FindAddress");
            return;
        }
        // Accepted sources are a geocode service, SQL layer, JSON layer, map server layer, or an
        // ArcGISServerService whose Type is MapServer; every other type gets None here.
        if (!(dropInfo.DraggedItem is ArcGISServerGeocodeService)
            && !(dropInfo.DraggedItem is SQLLayer)
            && !(dropInfo.DraggedItem is JSONLayer)
            && !(dropInfo.DraggedItem is ArcGISServerMapServerLayer))
        {
            if (!(dropInfo.DraggedItem is ArcGISServerService)
                || (dropInfo.DraggedItem as ArcGISServerService).Type != ServiceTypeEnum.MapServer)
            {
                e.Effects = DragDropEffects.None;
                options.DropAction = DropAction.None;
                treeViewDragVisual.IsDropPossible = false;
                treeViewDragVisual.DropTargetTemplate = new DataTemplate();
                treeViewDragVisual.DropActionText = "Nelze přesunout";
                _logger.LogDebug("return - dropInfo.DraggedItem.GetType().Name != ArcGISServerGeocodeService");
                return;
            }
        }
    }

    /// <summary>
    /// An event handler, so it is async void and nothing awaits it; it rebuilds the same DropInfo
    /// as DragOver, then dispatches on the dragged item's type.
    /// </summary>
    private async void Drop(object sender, DragEventArgs e)
    {
        TreeViewDragDropOptions? options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
        if (options == null)
        {
            _logger.LogDebug("return - options == null");
            return;
        }

        var draggedItem = options.DraggedItems.FirstOrDefault();
        _logger.LogDebug("options.DraggedItems {0}", options.DraggedItems.Count());
        if (draggedItem == null)
        {
            _logger.LogDebug("return - draggedItem == null");
            return;
        }

        _logger.LogDebug("DraggetItem {0}", draggedItem.GetType());
        _logger.LogDebug("options.DropPosition {0}", options.DropPosition);
        var dropInfo = new WELNEVEL.AdminSpatialInfoPlugin.Models.DropInfo
        {
            DraggedItem = draggedItem,
            DropPosition = options.DropPosition
        };
        if (options.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = options.DropTargetItem.Item;
            dropInfo.Index = options.DropTargetItem.Index;
        }

        if (dropInfo.DraggedItem is FindAddress)
        {
            // Looks the dragged entry up in the collection; if it is not found there, nothing
            // moves, but the method still returns without creating anything.
            FindAddress findAddressFirst = _properties.FindAddresses.FirstOrDefault(d => d == dropInfo.DraggedItem as FindAddress); ;
            if (findAddressFirst != null)
            {
                int oldIndex = _properties.FindAddresses.IndexOf(findAddressFirst);
                // ReorderIndex turns the drop position and target index into a new slot for
                // oldIndex within itemsCount entries.
                int itemsCount = _properties.FindAddresses.Count();
                // ObservableCollection.Move needs an index below Count, so an index equal to Count
                // moves the entry to the last slot.
                int newIndex = dropInfo.ReorderIndex(oldIndex, itemsCount);
                _properties.FindAddresses.Move(oldIndex, newIndex >= itemsCount ? (newIndex - 1) : newIndex);
            }

            _logger.LogDebug("return - dropInfo.DraggedItem == FindAddres");
            return;
        }

        // A geocode service is used only when Name, Url, AddressFields and CandidateFields are all
        // non-null; otherwise the drop is ignored without logging.
        if (dropInfo.DraggedItem is ArcGISServerGeocodeService geocodeService
            && geocodeService.Name != null
            && geocodeService.Url != null
            && geocodeService.AddressFields != null
            && geocodeService.CandidateFields != null)
        {
            await _adminSpatialInfoPlugin.CreateFindAddress(geocodeService.Name, geocodeService.Url, geocodeService.AddressFields, geocodeService.ServiceDescription, geocodeService.SingleLineAddressField, geocodeService.CandidateFields, geocodeService.GetTokenUrl, geocodeService.NetworkCredential);
        }

        // An SQL layer needs a name, connection string, table and both coordinate attributes;
        // DbType, EPSG code and Columns are passed on unchecked.
        if (dropInfo.DraggedItem is SQLLayer sqlLayer
            && sqlLayer.Name != null
            && sqlLayer.ConnectionString != null
            && sqlLayer.TableName != null
            && sqlLayer.XAttribute != null
            && sqlLayer.YAttribute != null)
        {
            await _adminSpatialInfoPlugin.CreateFindAddress(sqlLayer.Name, sqlLayer.ConnectionString, sqlLayer.TableName, sqlLayer.XAttribute, sqlLayer.YAttribute, sqlLayer.DbType, sqlLayer.DbEpsgCode, sqlLayer.Columns);
        }

        // Only MapServer-type services are converted, matching the exception allowed in DragOver.
        if (dropInfo.DraggedItem is ArcGISServerService arcGISServerService
            && arcGISServerService.Type == ServiceTypeEnum.MapServer)
        {
            await _adminSpatialInfoPlugin.CreateFindAddress(arcGISServerService);
        }

        if (dropInfo.DraggedItem is ArcGISServerMapServerLayer arcGISServerMapServerLayer)
        {
            await _adminSpatialInfoPlugin.CreateFindAddress(arcGISServerMapServerLayer);
        }

        if (dropInfo.DraggedItem is JSONLayer jsonLayer)
        {
            _adminSpatialInfoPlugin.CreateFindAddress(jsonLayer);
        }
    }

    /// <summary>
    /// Bound to a checkbox whose DataContext is an InfoLayer row; it adds or removes that layer's
    /// ID in the selected find address's InfoLayersIDs.
    /// </summary>
    private void UseInfo_Checked(object sender, RoutedEventArgs e)
    {
        if (_adminSpatialInfoPlugin.SelectedFindAddress == null)
        {
            return;
        }

        var checkbox = sender as CheckBox;
        if (checkbox == null)
        {
            return;
        }

        var infoLayer = checkbox.DataContext as InfoLayer;
        if (infoLayer == null)
        {
            return;
        }

        // Only an explicit true adds the ID; false and the indeterminate null state both fall
        // through to Remove.
        if (checkbox.IsChecked.HasValue)
        {
            if (checkbox.IsChecked.Value)
            {
                _adminSpatialInfoPlugin.SelectedFindAddress.InfoLayersIDs.Add(infoLayer.ID);
                return;
            }
        }
        _adminSpatialInfoPlugin.SelectedFindAddress.InfoLayersIDs.Remove(infoLayer.ID);
    }

    /// <summary>
    /// Same pattern as UseInfo_Checked, but keeps RowDetailInfoLayerIds in step with the checkbox
    /// instead.
    /// </summary>
    private void UseInfoRowDetail_Checked(object sender, RoutedEventArgs e)
    {
        if (_adminSpatialInfoPlugin.SelectedFindAddress == null)
        {
            return;
        }

        var checkbox = sender as CheckBox;
        if (checkbox == null)
        {
            return;
        }

        InfoLayer? infoLayer = checkbox.DataContext as InfoLayer;
        if (infoLayer == null)
        {
            return;
        }

        if (checkbox.IsChecked.HasValue)
        {
            if (checkbox.IsChecked.Value)
            {
                _adminSpatialInfoPlugin.SelectedFindAddress.RowDetailInfoLayerIds.Add(infoLayer.ID);
                return;
            }
        }
        _adminSpatialInfoPlugin.SelectedFindAddress.RowDetailInfoLayerIds.Remove(infoLayer.ID);
    }

    /// <summary>
    /// Opens a modal ColumnsWindow over the selected find address's Columns, then writes the picked
    /// column into the property named by the button's CommandParameter.
    /// </summary>
    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        RadButton radButton = sender as RadButton;
        FindAddress findAddress = _adminSpatialInfoPlugin.SelectedFindAddress;

        ColumnsWindow columnsWindow = new ColumnsWindow() { Owner = Window.GetWindow(_adminSpatialInfoPlugin.ConfigurationWindow) };
        columnsWindow.ItemsListBox.ItemsSource = findAddress.Columns;
        columnsWindow.Header = "Sloupce '" + findAddress.TableName + "'";
        columnsWindow.ShowDialog();

        // The choice is read after ShowDialog returns, with any parenthesised suffix removed; if
        // no column comes back (null or blank), every case leaves the find address unchanged.
        string? column = PrepareColumn(columnsWindow.SelectedColumn);
        switch (radButton?.CommandParameter?.ToString())
        {
            // AddressAttribute and NoteAttributeTemplate are templates, so a pick is appended as a
            // {column} placeholder; e.g. "Street " plus column NAME gives "Street {NAME}". The
            // other cases replace the whole value.
            case nameof(findAddress.AddressAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.AddressAttribute += "{" + column + "}";
                break;
            case nameof(findAddress.SearchAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.SearchAttribute = column;
                break;
            case nameof(findAddress.VillageAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.VillageAttribute = column;
                break;
            case nameof(findAddress.PartVillageAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.PartVillageAttribute = column;
                break;
            case nameof(findAddress.UniqueKeyAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.UniqueKeyAttribute = column;
                break;
            case nameof(findAddress.NoteAttributeTemplate):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.NoteAttributeTemplate += "{" + column + "}";
                break;
            case nameof(findAddress.DistrictAttribute):
                if (!string.IsNullOrWhiteSpace(column))
                    findAddress.DistrictAttribute = column;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens a LayerAttributeWindow over the find address's SubLayers, then applies the picked
    /// attribute or layer to the property named by the button's CommandParameter.
    /// </summary>
    private void MapServerButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        RadButton radButton = sender as RadButton;
        FindAddress findAddress = _adminSpatialInfoPlugin.SelectedFindAddress;

        LayerAttributeWindow layerAttributeWindow = new LayerAttributeWindow() { Owner = Window.GetWindow(_adminSpatialInfoPlugin.ConfigurationWindow), Layers = findAddress.SubLayers, Header = "Attributy '" + findAddress.TableName + "'" };
        // Preselects the first sub-layer, so SelectedLayer is already set when the dialog opens;
        // with no sub-layers it is null.
        layerAttributeWindow.SelectedLayer = layerAttributeWindow.Layers.FirstOrDefault();

        // Picking LayerIds needs only a layer, so the attribute list is hidden and the layer list
        // may grow to any height.
        if (radButton?.CommandParameter?.ToString() == nameof(findAddress.LayerIds))
        {
            layerAttributeWindow.ItemsListBox.Visibility = Visibility.Collapsed;
            layerAttributeWindow.LayerListBox.MaxHeight = Double.MaxValue;
        }

        layerAttributeWindow.ShowDialog();

        // Both results are taken after the dialog closes; the attribute is cleaned by
        // PrepareColumn, while the layer is used as it is.
        string? attribute = PrepareColumn(layerAttributeWindow.SelectedAttribute);
        MapServiceSubLayer? layer = layerAttributeWindow.SelectedLayer;
        switch (radButton?.CommandParameter?.ToString())
        {
            // The first pick sets DisplayFieldName directly and later picks are appended as
            // placeholders; e.g. empty, then NAME gives "NAME", then CODE gives "NAME{CODE}".
            case nameof(findAddress.DisplayFieldName):
                if (string.IsNullOrWhiteSpace(attribute))
                    break;
                if (!string.IsNullOrWhiteSpace(findAddress.DisplayFieldName))
                { findAddress.DisplayFieldName += "{" + attribute + "}"; }
                else
                    findAddress.DisplayFieldName = attribute;
                break;
            // SearchFields builds a comma-separated list: picking A and then B gives "A,B".
            case nameof(findAddress.SearchFields):
                if (!string.IsNullOrWhiteSpace(attribute))
                {
                    if (string.IsNullOrWhiteSpace(findAddress.SearchFields))
                        findAddress.SearchFields = attribute;
                    else
                        findAddress.SearchFields += "," + attribute;
                }
                break;
            case nameof(findAddress.FieldX):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.FieldX = attribute;
                break;
            case nameof(findAddress.FieldY):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.FieldY = attribute;
                break;
            // Uses only the selected layer, not the attribute; since a layer is preselected, this
            // case appends the first sub-layer's Id unless the dialog changes or clears the
            // selection.
            case nameof(findAddress.LayerIds):
                if (layer != null)
                {
                    if (string.IsNullOrWhiteSpace(findAddress.LayerIds))
                        findAddress.LayerIds = layer.Id ?? "";
                    else
                        findAddress.LayerIds += "," + layer.Id;
                }
                break;
            // The remaining cases mirror ButtonBase_OnClick, so attributes from a map server fill
            // the same FindAddress properties as table columns.
            case nameof(findAddress.AddressAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.AddressAttribute += "{" + attribute + "}";
                break;
            case nameof(findAddress.SearchAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.SearchAttribute = attribute;
                break;
            case nameof(findAddress.VillageAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.VillageAttribute = attribute;
                break;
            case nameof(findAddress.PartVillageAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.PartVillageAttribute = attribute;
                break;
            case nameof(findAddress.UniqueKeyAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.UniqueKeyAttribute = attribute;
                break;
            case nameof(findAddress.NoteAttributeTemplate):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.NoteAttributeTemplate += "{" + attribute + "}";
                break;
            case nameof(findAddress.DistrictAttribute):
                if (!string.IsNullOrWhiteSpace(attribute))
                    findAddress.DistrictAttribute = attribute;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Cuts the text at the first "(" and trims what is left, e.g. "ADRESA (String)" gives "ADRESA"
    /// and " X " gives "X"; null stays null, and "(x)" gives an empty string, which callers treat
    /// as no pick.
    /// </summary>
    private string? PrepareColumn(string? selectedColumn)
    {
        if (selectedColumn != null && selectedColumn.Contains("("))
        {
            int index = selectedColumn.IndexOf("(");
            return selectedColumn.Remove(index).Trim();
        }
        return selectedColumn?.Trim();
    }
}
