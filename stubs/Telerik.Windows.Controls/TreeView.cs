// Stand-in for Telerik UI for WPF: the tree view on the WPF TreeView.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public partial class RadTreeView : System.Windows.Controls.TreeView
{
    protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
}

public partial class RadTreeViewItem : TreeViewItem
{
    protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
}
