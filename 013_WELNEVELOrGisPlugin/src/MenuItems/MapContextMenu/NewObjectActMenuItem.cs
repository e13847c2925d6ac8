/*
 * Supplies the "Nový objekt" entry of the map view context menu, registered with an empty path at
 * index 1 like the other single context-menu items.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class NewObjectActMenuItem : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var result = new MenuItem() { Header = "Nový objekt" };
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
