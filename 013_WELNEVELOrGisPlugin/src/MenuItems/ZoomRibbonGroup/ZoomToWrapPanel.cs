/*
 * Registers an ordered wrap panel at index 0 in the home tab's zoom group, as a container that
 * zoom buttons such as ZoomToPlannedRouteButton name in their paths.
 */
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

public class ZoomToWrapPanel : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ZoomRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.Main
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The Name "ZoomToWrapPanel" from GetType().Name must stay equal to the path segment used
        // by the buttons placed in this panel.
        return new Telerik.Windows.Controls.RadOrderedWrapPanel
        {
            Margin = new Thickness(0, 0, 0, 0),
            Name = GetType().Name
        };
    }
}
