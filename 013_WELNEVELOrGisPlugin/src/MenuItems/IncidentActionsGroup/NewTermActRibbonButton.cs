/*
 * Supplies the large toggle button for a new timed measure at index 3 of the incident actions
 * group. It has access text T and a screen tip title giving the full name.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class NewTermActRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 3,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var button = new RadRibbonToggleButton()
        {
            Text = "Nové opatření",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/newOpatreni.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        KeyTipService.SetAccessText(button, "T");
        // ScreenTip.SetTitle sets the hover title, which is longer than the button's Text.
        ScreenTip.SetTitle(button, "Nové termínované opatření");
        return button;
    }
}
