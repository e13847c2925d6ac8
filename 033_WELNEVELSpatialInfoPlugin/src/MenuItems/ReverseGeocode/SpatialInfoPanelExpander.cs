/*
 * Supplies a collapsible RadExpander with the header "Územní info" and font size 16, holding an
 * empty vertical StackPanel. It is registered as expander content at index 0 with an empty path.
 */
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems.ReverseGeocode;

public class SpatialInfoPanelExpander : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Naming the expander after this class produces the value that ReverseGeocodeStackPanel
        // uses as its Path.
        RadExpander radExpander = new RadExpander()
        {
            Header = "Územní info",
            Name = GetType().Name,
            FontSize = 16
        };

        StackPanel stackPanel = new StackPanel()
        {
            Orientation = Orientation.Vertical,
        };

        radExpander.Content = stackPanel;
        return radExpander;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration()
        {
            Index = 0,
            MenuType = MenuControlType.ExpanderContent,
            Path = string.Empty
        };
    }
}
