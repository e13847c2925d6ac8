/*
 * Creates a large image toggle button with a screen-tip title and a key tip, and registers it in
 * the Objekty ribbon group. The class itself attaches no behaviour.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class MoveZpvRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // SelectSirenRibbonButtonMain uses the same Path and the same Index 5.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 5,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Přesunout ZPV",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveZPV.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        ScreenTip.SetTitle(button, "Přesunout polohu ZPV");
        // NewZpvRibbonButton, which sits in the same group, also uses Z as its key tip.
        KeyTipService.SetAccessText(button, "Z");

        return button;
    }

}
