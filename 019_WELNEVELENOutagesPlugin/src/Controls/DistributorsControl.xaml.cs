/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WELNEVEL.ENOutagesPlugin.Controls;

public partial class DistributorsControl : UserControl
{
    public DistributorsControl()
    {
        InitializeComponent();
    }
}
