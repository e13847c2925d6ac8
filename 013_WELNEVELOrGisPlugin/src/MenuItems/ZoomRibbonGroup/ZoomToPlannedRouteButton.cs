/*
 * Supplies an image-only button for zooming to planned routes, registered at index 6 inside
 * ZoomToWrapPanel in the home tab's zoom group. The button has a screen tip and the key tip "6".
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

public class ZoomToPlannedRouteButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // No Text or Size is set, so the button shows only its large image and relies on the
        // screen tip for its label.
        var button1 = new RadRibbonButton
        {
            LargeImage = new BitmapImage(new Uri(@"/WELNEVEL.OrGISPlugin;component/Images/zoom_dojezd_16.png", UriKind.Relative))
        };
        // The "\n" puts the shortcut hint on a second line. This is title text only, and nothing
        // in this class binds CTRL + 6.
        ScreenTip.SetTitle(button1, "Výřez na dojezdové trasy" + "\n" + "Zkratka CTRL + 6");
        // The key tip "6" matches the number in the shortcut hint shown in the title.
        KeyTipService.SetAccessText(button1, "6");
        return button1;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ZoomRibbonGroup/ZoomToWrapPanel/",
            Index = 6,
            MenuType = MenuControlType.Main
        };
    }
}
