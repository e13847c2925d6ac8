/*
 * Supplies the large toggle button for moving an incident, registered at index 1 of
 * HomeRibbonTab/IncidentActionsRibbonGroup/ with access text D.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class MoveIncidentRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // SelectIncidentRibbonButton also uses index 1 in this group.
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // A toggle button keeps a checked state between clicks, unlike a plain ribbon button.
        var button = new RadRibbonToggleButton()
        {
            Text = "Přesunout událost",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveIncident32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "D");
        return button;
    }
}
