// Stand-in for Telerik UI for WPF: whether a RadWindow is open (shown and not closed or hidden).
namespace Telerik.Windows.Controls;

public partial class RadWindow
{
    public bool IsOpen => IsVisible;
}
