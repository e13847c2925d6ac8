/*
 * Code-behind for the route tab. Focusing the From or To box records which box is active in
 * LastSearchText, 0 for From and 1 for To, and clears the shared address results so the old list
 * is not shown for the other box.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.SpatialInfoPlugin.Models;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class RouteTab
{
    private readonly RouteViewModel _routeViewModel;

    public RouteTab(RouteViewModel routeViewModel)
    {
        InitializeComponent();
        _routeViewModel = routeViewModel;
        DataContext = routeViewModel;
    }

    private void FromTextBox_OnGotFocus(object sender, RoutedEventArgs e)
    {
        _routeViewModel.LastSearchText = 0;
        _routeViewModel.FindAddressViewModel.FindAddressResults.Clear();
        if (!_routeViewModel.IsSetFrom && !string.IsNullOrWhiteSpace(_routeViewModel.FromSearchText))
            _routeViewModel.FromSearchText = _routeViewModel.FromSearchText;
    }

    private void ToTextBox_OnGotFocus(object sender, RoutedEventArgs e)
    {
        _routeViewModel.LastSearchText = 1;
        _routeViewModel.FindAddressViewModel.FindAddressResults.Clear();
        if (!_routeViewModel.IsSetTo && !string.IsNullOrWhiteSpace(_routeViewModel.ToSearchText))
            _routeViewModel.ToSearchText = _routeViewModel.ToSearchText;
    }
}
