/*
 * Supplies the "Nová událost" entry of the map view context menu, registered with an empty path at
 * index 1. Each call creates a new MenuItem.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class NewIncidentMenuItem : MenuControl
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
        var result = new MenuItem() { Header = "Nová událost" };
        return result;
    }
}
