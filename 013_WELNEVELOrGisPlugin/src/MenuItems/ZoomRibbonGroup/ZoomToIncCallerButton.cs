/*
 * Defines the zoom button with the CTRL + 2 shortcut. Its control is a ribbon button with small
 * and large icons, a screen tip and the key tip 2. Its registration places it at index 2 in the
 * zoom group's wrap panel on the Home tab, between the index 1 and index 3 buttons.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

public class ZoomToIncCallerButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton
        {
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udhov_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udhov_32.png", UriKind.Relative))
        };
        ScreenTip.SetTitle(btn, "Výřez na aktivní událost a volajícího\nZkratka CTRL + 2");
        // The key tip digit 2 matches the digit of the CTRL shortcut named in the tip title.
        KeyTipService.SetAccessText(btn, "2");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // The path is built the same way as for the sibling buttons, so all of them land in one
        // panel.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 2,
            MenuType = MenuControlType.Button
        };
    }
}
