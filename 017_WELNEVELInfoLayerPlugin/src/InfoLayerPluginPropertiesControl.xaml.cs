/*
 * Code-behind for the properties editor; it loads its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.InfoLayerPlugin;

public partial class InfoLayerPluginPropertiesControl : UserControl
{
    public InfoLayerPluginPropertiesControl()
    {
        InitializeComponent();
    }
}
