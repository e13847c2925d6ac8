/*
 * Supplies the large toggle button for the service lookup, with a tooltip and access text W. Its
 * index 10 is the highest in the incident actions group.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class PositionClickRibbonToggleButton : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Unlike its siblings, this button also sets a plain ToolTip besides its label.
        var radButton = new RadRibbonToggleButton()
        {
            Text = "Zjištění služby",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/firefighter.png", UriKind.Relative)),
            ToolTip = "Na základě rajoinizace provede zjištění služby",
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(radButton, "W");
        return radButton;
    }
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 10,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }
}
