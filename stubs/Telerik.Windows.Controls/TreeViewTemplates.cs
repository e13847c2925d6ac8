// Stand-in for Telerik UI for WPF: the tree view's selection mode (kept) and its hierarchical item template on WPF's own.
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public partial class RadTreeView
{
    public SelectionMode SelectionMode { get; set; }
}

public class HierarchicalDataTemplate : System.Windows.HierarchicalDataTemplate
{
    public Type ItemsSourceType { get; set; }
}
