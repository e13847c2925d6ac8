/*
 * Supplies the "Zjištění služby" entry of the map view context menu at index 1 with an empty path.
 * It carries the same label as PositionClickRibbonToggleButton.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class PositionClickMenuItem : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = string.Empty,
            MenuType = MenuControlType.MapVieviewContextMenu,
            Index = 1
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var result = new MenuItem() { Header = "Zjištění služby" };
        return result;
    }
}
