// Stand-in for Telerik UI for WPF: the tree view on the WPF TreeView.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public class RadTreeView : TreeView
{
    protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
}

public class RadTreeViewItem : TreeViewItem
{
    protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
}
