// Stand-in for Telerik UI for WPF: the tree view's PreviewSelected; a handler that marks it handled keeps the item unselected.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public partial class RadTreeView
{
    public static readonly RoutedEvent PreviewSelectedEvent = EventManager.RegisterRoutedEvent("PreviewSelected",
        RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeView));

    static RadTreeView() =>
        EventManager.RegisterClassHandler(typeof(RadTreeView), TreeViewItem.SelectedEvent, new RoutedEventHandler(OnItemSelected));

    public event RadRoutedEventHandler PreviewSelected { add => AddHandler(PreviewSelectedEvent, value); remove => RemoveHandler(PreviewSelectedEvent, value); }

    private static void OnItemSelected(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is not TreeViewItem item) return;
        var args = new RadRoutedEventArgs(PreviewSelectedEvent, item);
        ((RadTreeView)sender).RaiseEvent(args);
        if (args.Handled) item.IsSelected = false;
    }
}
