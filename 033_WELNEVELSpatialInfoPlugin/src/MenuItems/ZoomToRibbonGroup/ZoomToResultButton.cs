/*
 * Defines the icon-only ribbon button for zooming to search results. It is registered at index 7
 * in HomeRibbonTab/ZoomRibbonGroup/ZoomToWrapPanel/ with key tip 7.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems.ZoomToRibbonGroup;

public class ZoomToResultButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ZoomRibbonGroup/ZoomToWrapPanel/",
            Index = 7,
            MenuType = MenuControlType.Button
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        RadRibbonButton radRibbonButton = new RadRibbonButton()
        {
            SmallImage = GetIcon(16),
            LargeImage = GetIcon(32)
        };

        ScreenTip.SetTitle(radRibbonButton, "Výřez na výsledky hledání");

        KeyTipService.SetAccessText(radRibbonButton, "7");
        return radRibbonButton;

        // Local function declared after the return statement. It builds zoom_search_16.png or
        // zoom_search_32.png from the size argument, so both files must exist as resources.
        ImageSource GetIcon(int size)
        {
            return new BitmapImage(new Uri($"/WELNEVEL.SpatialInfoPlugin;component/Images/zoom_search_{size}.png", UriKind.Relative));
        }
    }
}
