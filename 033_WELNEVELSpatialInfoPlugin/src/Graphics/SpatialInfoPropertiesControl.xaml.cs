/*
 * Code-behind for a properties user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

public partial class SpatialInfoPropertiesControl : UserControl
{
    public SpatialInfoPropertiesControl()
    {
        InitializeComponent();
    }
}
