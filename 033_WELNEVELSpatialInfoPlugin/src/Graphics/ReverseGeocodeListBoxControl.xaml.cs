/*
 * A WPF user control for reverse geocode results. Its code-behind only loads its XAML layout.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// Interaction logic for ReverseGeocodeListBoxControl.xaml
/// </summary>
public partial class ReverseGeocodeListBoxControl : UserControl
{
    public ReverseGeocodeListBoxControl()
    {
        InitializeComponent();
    }
}
