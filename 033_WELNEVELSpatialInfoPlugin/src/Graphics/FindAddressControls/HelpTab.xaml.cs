/*
 * Code-behind for the help tab; it only binds the shared FindAddressViewModel as its DataContext.
 */
using System.Windows.Controls;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class HelpTab
{
    public HelpTab(FindAddressViewModel findAddressViewModel)
    {
        InitializeComponent();
        DataContext = findAddressViewModel;
    }
}
