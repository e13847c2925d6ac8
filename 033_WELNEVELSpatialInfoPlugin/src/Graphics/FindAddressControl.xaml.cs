/*
 * Shows the address search view bound to the FindAddressViewModel it receives, and limits its
 * width to 400.
 */
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// Interaction logic for FindAddressControl.xaml
/// </summary>
public partial class FindAddressControl
{
    public FindAddressControl(FindAddressViewModel findAddressViewModel)
    {
        MaxWidth = 400;
        InitializeComponent();
        DataContext = findAddressViewModel;
    }
}
