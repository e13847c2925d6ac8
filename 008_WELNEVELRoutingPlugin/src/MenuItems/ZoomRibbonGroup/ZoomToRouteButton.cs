/*
 * Supplies a ribbon button for a wrap panel in the zoom group of the home tab. The button is
 * registered with MenuType.Build at index 8 and carries small and large icons from the plugin's
 * own resources, a screen-tip title and a key tip.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.RoutingPlugin.MenuItems.ZoomRibbonGroup
{
    public class ZoomToRouteButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/ZoomRibbonGroup/ZoomToWrapPanel/",
                Index = 8,
                MenuType = MenuControlType.Build,
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The relative pack URIs name image resources compiled into the WELNEVEL.RoutingPlugin
            // assembly.
            RadRibbonButton zoomToRouteButton = new()
            {
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.RoutingPlugin;component/Images/zoomToRoute16.png", UriKind.Relative)),
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.RoutingPlugin;component/Images/zoomToRoute32.png", UriKind.Relative))
            };

            ScreenTip.SetTitle(zoomToRouteButton, "Přiblížit na trasu");
            // The key tip shows the access text "8" on the button when ribbon key tips are
            // displayed.
            KeyTipService.SetAccessText(zoomToRouteButton, "8");

            return zoomToRouteButton;
        }
    }
}
