/*
 * Code-behind for the settings tab. It binds the shared FindAddressViewModel as DataContext and
 * has no logic of its own.
 */
using System.Windows.Controls;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class SettingsTab
{
    public SettingsTab(FindAddressViewModel findAddressViewModel)
    {
        InitializeComponent();
        DataContext = findAddressViewModel;
    }
}
