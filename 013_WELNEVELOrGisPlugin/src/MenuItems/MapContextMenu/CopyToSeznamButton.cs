/*
 * Adds a map context-menu entry captioned for copying coordinates. The entry is a plain MenuItem
 * with a header and no handler.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class CopyToSeznamButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var button = new MenuItem
        {
            Header = "Kopírovat souřadnice (ala Seznam)",
        };
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // The registration is the same as CopyToGoogleButton's: empty Path, MapContextMenu, Index
        // 100.
        return new MenuControlRegistration
        {
            Path = "",
            MenuType = MenuControlType.MapContextMenu,
            Index = 100
        };
    }
}
