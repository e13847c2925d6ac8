/*
 * Supplies a map context-menu entry as a parent menu item holding five child items.
 * GetRegistration gives the placement data, and GetRegistrationControl builds the items. Every
 * call to GetRegistrationControl creates new items and stores the five children in public
 * properties, so those properties always point at the most recently built menu.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.RoutingPlugin.MenuItems.MapContexMenuItems
{
    public class RouteMenuItem : MenuControl
    {
        /// <summary>
        /// These stay null until GetRegistrationControl runs. Each later call replaces them with
        /// new instances, so references taken earlier still point at items of the previous menu.
        /// </summary>
        public MenuItem? StartRouteMenuItem { get; set; }
        public MenuItem? MidRouteMenuItem { get; set; }
        public MenuItem? EndRouteMenuItem { get; set; }
        public MenuItem? CancelRouteMenuItem { get; set; }
        public MenuItem? RemoveRouteMenuItem { get; set; }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/RouteActionsRibbonGroup/",
                MenuType = MenuControlType.MapContextMenu,
                Index = 1
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            MenuItem mainRouteMenuItem = new()
            {
                Header = "Trasa"
            };

            StartRouteMenuItem = new()
            {
                Header = "Počáteční bod"
            };

            MidRouteMenuItem = new()
            {
                Header = "Přes bod"
            };

            EndRouteMenuItem = new()
            {
                Header = "Koncový bod"
            };

            CancelRouteMenuItem = new()
            {
                Header = "Zastavit hledání trasy"
            };

            RemoveRouteMenuItem = new()
            {
                Header = "Vymazat trasu"
            };

            // The submenu shows the children in the order they are added here.
            mainRouteMenuItem.Items.Add(StartRouteMenuItem);
            mainRouteMenuItem.Items.Add(MidRouteMenuItem);
            mainRouteMenuItem.Items.Add(EndRouteMenuItem);
            mainRouteMenuItem.Items.Add(CancelRouteMenuItem);
            mainRouteMenuItem.Items.Add(RemoveRouteMenuItem);

            return mainRouteMenuItem;
        }
    }
}
