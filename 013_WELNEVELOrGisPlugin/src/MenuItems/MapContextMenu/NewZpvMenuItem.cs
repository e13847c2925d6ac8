/*
 * Supplies the "Nové ZPV" entry of the map view context menu with an empty path at index 1. Each
 * call returns a new header-only MenuItem.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class NewZpvMenuItem : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var result = new MenuItem() { Header = "Nové ZPV" };
        return result;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = string.Empty,
            MenuType = MenuControlType.MapVieviewContextMenu,
            Index = 1
        };
    }
}
