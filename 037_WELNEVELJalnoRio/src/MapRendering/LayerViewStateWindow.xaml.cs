/*
 * Code-behind for a Telerik window whose content comes entirely from its XAML.
 */
using Telerik.Windows.Controls;

namespace WELNEVEL.JalnoRio.MapRendering;

public partial class LayerViewStateWindow : RadWindow
{
    public LayerViewStateWindow()
    {
        InitializeComponent();
    }
}
