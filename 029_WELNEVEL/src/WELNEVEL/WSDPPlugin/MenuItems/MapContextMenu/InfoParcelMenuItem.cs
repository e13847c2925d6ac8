/*
 * Provides a plain WPF MenuItem captioned "Informace o parcele" and a registration that places it
 * in the map context menu at Index 10 with an empty Path.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.WSDPPlugin.MenuItems.MapContextMenu
{
    public class InfoParcelMenuItem : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            MenuItem menuItem = new MenuItem();

            menuItem.Header = "Informace o parcele";

            return menuItem;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // InfoBuildingMenuItem registers with this same Index, MenuType and empty Path.
            return new MenuControlRegistration
            {
                Index = 10,
                MenuType = MenuControlType.MapContextMenu,
                Path = string.Empty
            };
        }
    }
}
