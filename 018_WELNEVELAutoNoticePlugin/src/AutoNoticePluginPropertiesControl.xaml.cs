using System.Windows.Controls;

namespace WELNEVEL.AutoNoticePlugin;

/// <summary>
/// Interaction logic for AutoNoticePluginPropertiesControl.xaml
/// </summary>
public partial class AutoNoticePluginPropertiesControl : UserControl
{
    /// <summary>
    /// Hosts a RadPropertyGrid for editing the plugin properties.
    /// </summary>
    public AutoNoticePluginPropertiesControl()
    {
        InitializeComponent();
    }
}
