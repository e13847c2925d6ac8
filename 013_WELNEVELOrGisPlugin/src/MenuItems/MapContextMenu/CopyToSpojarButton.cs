/*
 * Supplies a map context-menu entry for copying coordinates and its registration data. The
 * returned MenuItem carries only a header.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class CopyToSpojarButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new MenuItem
        {
            Header = "Kopírovat souřadnice pro Dispečerskou aplikaci",
        };
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 101 is one above the 100 shared by the two other coordinate-copy entries in this
        // menu.
        return new MenuControlRegistration
        {
            Path = "",
            MenuType = MenuControlType.MapContextMenu,
            Index = 101
        };
    }
}
