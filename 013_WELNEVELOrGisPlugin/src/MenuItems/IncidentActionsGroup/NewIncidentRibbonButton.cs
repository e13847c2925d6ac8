/*
 * Supplies the large "Nová událost" toggle button with access text U. Its index 0 is the lowest in
 * the incident actions group.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class NewIncidentRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // A new button instance is built on every call.
        var button = new RadRibbonToggleButton()
        {
            Text = "Nová událost",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/newIncident32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "U");
        return button;
    }
}
