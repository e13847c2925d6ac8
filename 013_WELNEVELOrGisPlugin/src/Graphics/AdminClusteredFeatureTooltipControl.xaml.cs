/*
 * Code-behind whose constructor only loads the control's XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class AdminClusteredFeatureTooltipControl
{
    public AdminClusteredFeatureTooltipControl()
    {
        InitializeComponent();
    }
}
