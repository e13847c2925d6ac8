// Stand-in for Telerik UI for WPF: the ribbon toggle button's auto-size flag; it is kept, the WPF layout sizes the button.
namespace Telerik.Windows.Controls;

public partial class RadRibbonToggleButton
{
    public bool IsAutoSize { get; set; }
}
