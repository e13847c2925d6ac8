/*
 * Lets an admin build and order the reverse geocode list in a Telerik tree view by drag and drop.
 * DragOver decides during each drag whether a drop is allowed and what the drag visual shows. Drop
 * reads the same payload again before acting on _properties.ReverseGeocodes. Dragging an existing
 * ReverseGeocode reorders it. Dragging an object whose type is named ArcGISServerGeocodeService
 * creates a new entry through the plugin from that object's properties, then places it next to the
 * drop target.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using WELNEVEL.AdminSpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin;
using WELNEVEL.SpatialInfoPlugin.Models;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows;

/// <summary>
/// Interakční logika pro ReverseGeocodeConfigurationTab.xaml
/// </summary>
public partial class ReverseGeocodeConfigurationTab : UserControl
{
    /// <summary>
    /// The plugin creates new entries, and _properties holds the ReverseGeocodes collection that
    /// Drop reorders.
    /// </summary>
    private readonly AdminSpatialInfoPlugin _adminSpatialInfoPlugin;
    private readonly SpatialInfoPluginProperties _properties;

    public ReverseGeocodeConfigurationTab(AdminSpatialInfoPlugin adminSpatialInfoPlugin, 
        SpatialInfoPluginProperties properties)
    {
        _adminSpatialInfoPlugin = adminSpatialInfoPlugin;
        _properties = properties;
        // DataContext is assigned before InitializeComponent, so the XAML bindings see the plugin
        // as soon as they are created.
        DataContext = adminSpatialInfoPlugin;
        InitializeComponent();

        // The true argument makes both handlers run even when the tree view has already handled
        // the drag events itself.
        DragDropManager.AddDragOverHandler(
            ReverseGeocodeTreeView, 
            DragOver, true);
        DragDropManager.AddDropHandler(
            ReverseGeocodeTreeView, 
            Drop, true);
    }

    /// <summary>
    /// Only the first dragged item is checked. Each rejection sets Effects and DropAction to None,
    /// marks the drop impossible, clears the target template and shows the rejection text.
    /// </summary>
    private void DragOver(object sender, DragEventArgs e)
    {
        var dragDropOptions = DragDropPayloadManager.GetDataFromObject(e.Data,
            TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
        if (dragDropOptions == null)
        {
            return;
        }

        // These are the defaults for an accepted drag; the checks below override them.
        e.Effects = DragDropEffects.Copy;
        dragDropOptions.DropAction = DropAction.Move;
        if (!(dragDropOptions.DragVisual is TreeViewDragVisual dragVisual))
        {
            return;
        }
        dragVisual.DropTargetTemplate = new DataTemplate();
        // When the tree view already reports the drop as impossible, only the text is changed
        // here.
        if (!dragVisual.IsDropPossible)
        {
            dragVisual.DropActionText = "Nelze přesunout";
        }

        var item = dragDropOptions.DraggedItems.FirstOrDefault();

        if(item == null)
        {
            e.Effects = DragDropEffects.None;
            dragDropOptions.DropAction = DropAction.None;
            dragVisual.IsDropPossible = false;
            dragVisual.DropTargetTemplate = new DataTemplate();
            dragVisual.DropActionText = "Nelze přesunout";
            return;
        }

        var dropInfo = new DropInfo
        {
            DraggedItem = item,
            DropPosition = dragDropOptions.DropPosition,
        };

        if (dragDropOptions.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = dragDropOptions.DropTargetItem.Item;
            dropInfo.Index = dragDropOptions.DropTargetItem.Index;
        }

        // Dropping into an existing entry is refused, so the list stays one level deep. Inside
        // with no target item, on empty space, passes on.
        if (dropInfo.DropPosition == DropPosition.Inside && dropInfo.DropTargetItem != null)
        {
            e.Effects = DragDropEffects.None;
            dragDropOptions.DropAction = DropAction.None;
            dragVisual.IsDropPossible = false;
            dragVisual.DropTargetTemplate = new DataTemplate();
            dragVisual.DropActionText = "Nelze přesunout";
            return;
        }

        // DropAction None keeps the tree view from moving the entry itself; Drop reorders
        // ReverseGeocodes instead.
        if (dropInfo.DraggedItem is ReverseGeocode)
        {
            e.Effects = DragDropEffects.Move;
            dragDropOptions.DropAction = DropAction.None;
            return;
        }

        // Any other object is matched by its runtime type name alone, so a type of that name from
        // any namespace is accepted.
        if (dropInfo.DraggedItem.GetType().Name != "ArcGISServerGeocodeService")
        {
            e.Effects = DragDropEffects.None;
            dragDropOptions.DropAction = DropAction.None;
            dragVisual.IsDropPossible = false;
            dragVisual.DropTargetTemplate = new DataTemplate();
            dragVisual.DropActionText = "Nelze přesunout";
            return;
        }
    }

    /// <summary>
    /// This is async void because it is an event handler; the placement step at the end waits for
    /// CreateReverseGeocode to finish.
    /// </summary>
    public async void Drop(object sender, DragEventArgs e)
    {
        var dragDropOptions = DragDropPayloadManager.GetDataFromObject(e.Data,
            TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
        if (dragDropOptions == null)
        {
            return;
        }

        var item = dragDropOptions.DraggedItems.FirstOrDefault();
        if (item == null)
        {
            return;
        }

        var dropInfo = new DropInfo
        {
            DraggedItem = item,
            DropPosition = dragDropOptions.DropPosition,
        };

        if (dragDropOptions.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = dragDropOptions.DropTargetItem.Item;
            dropInfo.Index = dragDropOptions.DropTargetItem.Index;
        }

        if (dropInfo.DraggedItem is ReverseGeocode)
        {
            var reverseGeocode = _properties.ReverseGeocodes.FirstOrDefault(d => d == dropInfo.DraggedItem as ReverseGeocode);
            if (reverseGeocode != null)
            {
                // Example: with count 5, an entry at 1 dropped After the item at index 3 gives 4
                // in ReorderIndex. Since 4 is greater than 1 it becomes 3, so Move(1, 3).
                var oldIndex = _properties.ReverseGeocodes.IndexOf(reverseGeocode);
                var count = _properties.ReverseGeocodes.Count;
                // An index equal to Count means after the last item, so it is clamped to
                // Count - 1.
                var newIndex = dropInfo.ReorderIndex(oldIndex, count);
                _properties.ReverseGeocodes.Move(oldIndex,
                    newIndex >= count ? newIndex - 1 : newIndex);
            }

            return;
        }

        // The values are read by reflection, so any object exposing these property names can
        // supply them. The as casts below turn a value of another type into null.
        var urlProperty = dropInfo.DraggedItem.GetType().GetProperty("Url");
        var nameProperty = dropInfo.DraggedItem.GetType().GetProperty("Name");
        var addressFieldsProperty = dropInfo.DraggedItem.GetType().GetProperty("AddressFields");
        var candidateFieldsProperty = dropInfo.DraggedItem.GetType().GetProperty("CandidateFields");
        var getTokenUrlProperty = dropInfo.DraggedItem.GetType().GetProperty("GetTokenUrl");
        var networkCredentialProperty = dropInfo.DraggedItem.GetType().GetProperty("NetworkCredential");

        if (urlProperty != null && nameProperty != null && addressFieldsProperty != null && candidateFieldsProperty != null)
        {
            var url = urlProperty.GetValue(dropInfo.DraggedItem, null);
            var name = nameProperty.GetValue(dropInfo.DraggedItem, null);
            var addressFields = addressFieldsProperty.GetValue(dropInfo.DraggedItem, null);
            var candidateFields = candidateFieldsProperty.GetValue(dropInfo.DraggedItem, null);
            var getTokenUrl = getTokenUrlProperty.GetValue(dropInfo.DraggedItem, null);
            var networkCredential = networkCredentialProperty.GetValue(dropInfo.DraggedItem, null);

            // Creation needs a non-null name, url and both field lists. GetTokenUrl and
            // NetworkCredential are passed through as they are.
            if (name != null && url != null &&  addressFields != null && candidateFields != null)
            {
                await _adminSpatialInfoPlugin.CreateReverseGeocode(name as string,
                    url as string,
                    addressFields as List<string>, 
                    candidateFields as List<string>, 
                    getTokenUrl as string,
                    networkCredential as NetworkCredential);
            }
        }

        // Only the creation path reaches here, because a ReverseGeocode drag returned earlier. The
        // last entry in the list is moved beside the target. Example: count 6 and target Index 2
        // with After gives 3, so Move(5, 3). A result equal to count keeps the entry last.
        if (dropInfo.DropTargetItem is ReverseGeocode)
        {
            var count = _properties.ReverseGeocodes.Count;
            var newIndex = dropInfo.Index + (dropInfo.DropPosition == DropPosition.After ? 1 : 0);
            _properties.ReverseGeocodes.Move(count - 1,
                    newIndex >= count ? newIndex - 1 : newIndex);
               
        }
    }
}
