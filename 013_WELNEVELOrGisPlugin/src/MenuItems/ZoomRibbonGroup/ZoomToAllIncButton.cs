/*
 * Defines one zoom button. GetRegistrationControl builds a ribbon button with small and large
 * icons, a screen tip naming the CTRL + 4 shortcut and the key tip 4. GetRegistration files the
 * button under the Home tab, the zoom group and the wrap panel at index 4.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

public class ZoomToAllIncButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var btn = new RadRibbonButton
        {
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udal_all_16.png", UriKind.Relative)),
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom_udal_all_32.png", UriKind.Relative))
        };
        // The screen tip title has two lines, and its shortcut text is display only, because this
        // class makes no key binding.
        ScreenTip.SetTitle(btn, "Výřez na všechny události\nZkratka CTRL + 4");
        KeyTipService.SetAccessText(btn, "4");
        return btn;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Path segments are joined with "/" and end with one. The sibling buttons in this panel
        // use the indices 0, 1, 2, 3, 4, 5 and 10.
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/" + nameof(ZoomRibbonGroup) + "/" + nameof(ZoomToWrapPanel) + "/",
            Index = 4,
            MenuType = MenuControlType.Button
        };
    }
}
