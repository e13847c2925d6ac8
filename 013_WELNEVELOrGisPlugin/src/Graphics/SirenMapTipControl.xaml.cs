/*
 * Code-behind for a siren map tip; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class SirenMapTipControl : UserControl
{
    public SirenMapTipControl()
    {
        InitializeComponent();
    }
}
