/*
 * Registers one entry of the map's context menu with the host. GetRegistration tells the host
 * where the entry sits and in what order, and GetRegistrationControl builds the WPF MenuItem that
 * is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GPPlugin.MenuItems
{
    /// <summary>
    /// Item of the map's context menu; Index sets its order among the items.
    /// </summary>
    public class GPMenuItem : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration
            {
                Path = "HomeRibbonTab/RouteActionsRibbonGroup/",
                MenuType = MenuControlType.MapContextMenu,
                Index = 90,
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The item is created collapsed, so it stays hidden until other code makes it visible.
            return new MenuItem()
            {
                Header = "Analýzy",
                Visibility = Visibility.Collapsed
            };
        }
    }
}
