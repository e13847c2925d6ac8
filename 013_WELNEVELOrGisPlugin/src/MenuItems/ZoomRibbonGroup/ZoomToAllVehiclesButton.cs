/*
 * Defines the zoom button with the CTRL + 9 shortcut and the key tip 9. GetRegistrationControl
 * builds its icons and tips, and GetRegistration places it in the zoom group's wrap panel on the
 * Home tab at index 10.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToAllVehiclesButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton
        {
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_posadka_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_posadka_16.png", UriKind.Relative))
        };
        // The shortcut in the title is text for the user only, because no key binding is set up in
        // this class.
        ScreenTip.SetTitle(btn, "Výřez na všechny posádky\nZkratka CTRL + 9");
        KeyTipService.SetAccessText(btn, "9");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // At index 10 this button has the highest index among the shown buttons in the same panel,
        // which use 0 to 5.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 10,
            MenuType = MenuControlType.Button
        };
    }
}
