/*
 * Builds a large ribbon toggle button with an image, a screen-tip title and a key tip, and
 * registers it under the Objekty group. The button has no action attached here.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class MoveFireUnitRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // The ObjektyActionsRibbonGroup segment matches the Name that ObjektyActionsRibbonGroup
        // takes from its class name. Index 2 lies between MoveObjektRibbonButton (1) and
        // NewZpvRibbonButton (4).
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 2,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Přesunout JPO",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveFireUnit.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        ScreenTip.SetTitle(button, "Přesunout polohu JPO");
        // The screen tip and key tip are attached properties, so they stay on the returned
        // control.
        KeyTipService.SetAccessText(button, "J");

        return button;
    }

}
