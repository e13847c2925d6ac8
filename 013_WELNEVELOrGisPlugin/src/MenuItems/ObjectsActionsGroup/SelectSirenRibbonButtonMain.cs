/*
 * Creates a large "select siren" toggle button with an image, and registers it in the Objekty
 * ribbon group. The button starts collapsed.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class SelectSirenRibbonButtonMain : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // MoveZpvRibbonButton uses the same Path and the same Index 5.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/ObjektyActionsRibbonGroup/",
            Index = 5,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Visibility is Collapsed, so the button takes no layout space when first shown. Nothing
        // in this class makes it visible.
        var button = new RadRibbonToggleButton
        {
            Text = "Vybrat sirénu",
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/selectSiren32.png", UriKind.Relative)),
            Visibility = Visibility.Collapsed,
            Size = ButtonSize.Large
        };
        return button;
    }
}
