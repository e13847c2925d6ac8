/*
 * Creates a large toggle button with an image for the Objekty ribbon group and registers it under
 * that group. No handler or checked state is set here.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class MoveObjektRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 comes after NewObjektRibbonButton (0) among the buttons registered with this
        // Path.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Přesunout objekt",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveObjekt.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The single-letter key tip B is the only keyboard hint. No screen tip is set.
        KeyTipService.SetAccessText(button, "B");

        return button;
    }

}
