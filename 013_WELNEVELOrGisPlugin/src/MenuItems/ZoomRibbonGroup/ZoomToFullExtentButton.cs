/*
 * Defines the zoom button with the CTRL + 0 shortcut. GetRegistration places it first, at index 0,
 * in the zoom group's wrap panel on the Home tab. GetRegistrationControl builds it with small and
 * large icons, a screen tip and the key tip 0.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToFullExtentButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 is the lowest index among the buttons sharing this wrap panel path.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 0,
            MenuType = MenuControlType.Button
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton { SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_cr_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_cr_32.png", UriKind.Relative)) };
        ScreenTip.SetTitle(btn, "Výřez celé území\nZkratka CTRL + 0");
        // The key tip digit follows the same digit-per-button scheme as the CTRL shortcut in the
        // title.
        KeyTipService.SetAccessText(btn, "0");
        return btn;
    }
}
