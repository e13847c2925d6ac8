/*
 * Supplies the large "new object" toggle button with its image, and registers it first in the
 * Objekty ribbon group path used by the object-action buttons.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class NewObjektRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 is the lowest index among the buttons registered with this Path.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton
        {
            Text = "Nový objekt",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/newObjekt.png", UriKind.Relative)),
            Size = ButtonSize.Large,
        };
        // The key tip is O. No screen tip is attached.
        KeyTipService.SetAccessText(button, "O");

        return button;
    }

}
