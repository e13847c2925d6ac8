/*
 * Registers an empty StackPanel with a four-pixel right margin as expander content at index 0,
 * under the path SpatialInfoPanelExpander.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems.ReverseGeocode;

public class ReverseGeocodeStackPanel : MenuControl
{

    public override FrameworkElement GetRegistrationControl()
    {
        StackPanel stackPanel = new StackPanel()
        {
            Margin = new Thickness(0, 0, 4, 0)
        };

        return stackPanel;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // This path equals the Name that SpatialInfoPanelExpander gives its RadExpander, which is
        // its own type name.
        return new MenuControlRegistration()
        {
            Path = "SpatialInfoPanelExpander",
            Index = 0,
            MenuType = MenuControlType.ExpanderContent
        };
    }
}
