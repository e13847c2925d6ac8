/*
 * Defines the zoom button with the CTRL + 3 shortcut. GetRegistrationControl builds the button
 * with small and large icons, a screen tip and the key tip 3. GetRegistration puts it in the zoom
 * group's wrap panel on the Home tab at index 3.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToCallerButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton { SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_hovor_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_hovor_32.png", UriKind.Relative))};
        ScreenTip.SetTitle(btn, "Výřez na volajícího\nZkratka CTRL + 3");
        // The access text 3 is the key tip shown when ribbon key tips are active, separate from
        // the CTRL shortcut named in the title.
        KeyTipService.SetAccessText(btn, "3");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // The path segments for group and panel come from nameof, so they follow class renames of
        // those types.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 3,
            MenuType = MenuControlType.Button
        };
    }
}
