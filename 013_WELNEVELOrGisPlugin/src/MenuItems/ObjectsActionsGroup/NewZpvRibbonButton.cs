/*
 * Builds a large toggle button with an image, a screen-tip title and a key tip, and registers it
 * in the Objekty ribbon group between the object and ZPV move buttons.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class NewZpvRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 4 follows MoveFireUnitRibbonButton (2) and precedes the two buttons that use 5.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 4,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Nový ZPV",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/newZPV.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };
        // The screen-tip title and the key tip are attached properties, so they are set after the
        // initializer.
        ScreenTip.SetTitle(button, "Umístit novou ZPV");
        KeyTipService.SetAccessText(button, "Z");

        return button;
    }

}
