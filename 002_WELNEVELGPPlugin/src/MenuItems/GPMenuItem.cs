using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GPPlugin.MenuItems
{
    /// <summary>
    /// Ribbon button on the home tab; Index sets its order within the group.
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
            return new MenuItem()
            {
                Header = "Analýzy",
                Visibility = Visibility.Collapsed
            };
        }
    }
}
