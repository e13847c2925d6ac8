/*
 * Supplies the large toggle button for selecting an incident, registered at index 1 of the
 * incident actions group with the two-letter access text VD.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class SelectIncidentRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // MoveIncidentRibbonButton registers under the same path with the same index 1.
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton()
        {
            Text = "Vybrat událost",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/selectIncident32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "VD");
        return button;
    }
}
