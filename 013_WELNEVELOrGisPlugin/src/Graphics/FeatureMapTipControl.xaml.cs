/*
 * Code-behind for a feature map tip; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class FeatureMapTipControl : UserControl
{
    public FeatureMapTipControl()
    {
        InitializeComponent();
    }
}
