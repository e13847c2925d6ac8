/*
 * Supplies the large toggle button for taking a position from the map, registered at index 4 of
 * the incident actions group.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class NewFeatureFromMapRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 4,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton()
        {
            Text = "Převzít polohu z mapy",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/newFeature32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The access text has two characters, DN, where most sibling buttons use a single letter.
        KeyTipService.SetAccessText(button, "DN");
        return button;
    }
}
