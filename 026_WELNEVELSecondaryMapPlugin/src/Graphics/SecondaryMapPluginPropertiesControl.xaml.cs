/*
 * Code-behind for the plugin's settings control. The constructor only loads the XAML layout, and
 * GetControl creates a new instance on each call.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.SecondaryMapPlugin.Graphics;

/// <summary>
/// Interaction logic for SecondaryMapPluginPropertiesControl.xaml
/// </summary>
public partial class SecondaryMapPluginPropertiesControl : UserControl
{
    public SecondaryMapPluginPropertiesControl()
    {
        InitializeComponent();
    }
}
