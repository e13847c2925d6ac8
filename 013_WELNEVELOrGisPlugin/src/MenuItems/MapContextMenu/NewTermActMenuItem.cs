/*
 * Supplies the "Nové opatření" entry of the map view context menu at index 1 with an empty path.
 * The returned MenuItem carries only its header.
 */
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.GisCore;
using System.Windows.Controls;
using System.Windows;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class NewTermActMenuItem : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var result = new MenuItem() { Header = "Nové opatření" };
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
