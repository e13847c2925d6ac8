// Stand-in for Telerik UI for WPF: the tab control and its tabs on the WPF ones.
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public class RadTabControl : TabControl { }

// IsBreak is kept; the tab strip wraps its rows by itself.
public class RadTabItem : TabItem
{
    public bool IsBreak { get; set; }
}
