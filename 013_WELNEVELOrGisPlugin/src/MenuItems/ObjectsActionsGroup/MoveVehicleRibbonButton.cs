/*
 * Builds the large "move vehicle" toggle button with its image, and registers it in the same
 * Objekty group path as the other object actions.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class MoveVehicleRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 99 is the highest index used by any button registered with this Path.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 99,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Přesunout vozidlo",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveVehicle.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The key tip is two letters long ("MV"), whereas the other buttons in this group use one
        // letter.
        KeyTipService.SetAccessText(button, "MV");

        return button;
    }

}
