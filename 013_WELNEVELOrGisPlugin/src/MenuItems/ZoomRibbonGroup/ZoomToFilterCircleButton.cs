/*
 * Defines the zoom button with the CTRL + 5 shortcut. The control gets a large image, a screen tip
 * and the key tip 5. The registration puts it in the zoom group's wrap panel on the Home tab at
 * index 5.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToFilterCircleButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton
        {
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_FilterCircle_16.png", UriKind.Relative))
        };
        ScreenTip.SetTitle(btn, "Výřez na filtrovací kružnici\nZkratka CTRL + 5");
        // Key tip 5 matches the digit of the CTRL shortcut, as in the other zoom buttons.
        KeyTipService.SetAccessText(btn, "5");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 5 here is within the wrap panel, separate from the index 5 the group itself uses
        // on the tab.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 5,
            MenuType = MenuControlType.Button
        };
    }
}
