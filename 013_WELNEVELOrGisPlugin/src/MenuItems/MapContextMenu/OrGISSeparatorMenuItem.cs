/*
 * Supplies a Separator for the map view context menu, registered with an empty path and sharing
 * index 1 with the single-item entries.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows.Controls;
using System.Windows;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class OrGISSeparatorMenuItem : MenuControl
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
        return new Separator();
    }
}
