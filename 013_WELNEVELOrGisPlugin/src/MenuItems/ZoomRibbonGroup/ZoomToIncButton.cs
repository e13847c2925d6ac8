/*
 * Defines the zoom button with the CTRL + 1 shortcut. GetRegistrationControl creates a ribbon
 * button with small and large icons, a two-line screen tip and the key tip 1. GetRegistration
 * places it at index 1 in the zoom group's wrap panel on the Home tab.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToIncButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton
        {
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udal_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udal_32.png", UriKind.Relative))
        };
        // The newline splits the tip title into a caption line and a shortcut line.
        ScreenTip.SetTitle(btn, "Výřez na aktivní událost\nZkratka CTRL + 1");
        KeyTipService.SetAccessText(btn, "1");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // The path string must match the names of the group and panel, which nameof keeps in step
        // with their classes.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 1,
            MenuType = MenuControlType.Button
        };
    }
}
