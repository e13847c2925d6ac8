/*
 * Code-behind for a position point control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class PositionPointControl  : UserControl
{
    public PositionPointControl()
    {
        InitializeComponent();
    }
}
