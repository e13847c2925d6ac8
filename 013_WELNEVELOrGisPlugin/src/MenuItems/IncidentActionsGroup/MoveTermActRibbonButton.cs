/*
 * Supplies the large toggle button for moving a timed measure, at index 4 of the incident actions
 * group. It has access text E and a screen tip title that spells out the full label.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class MoveTermActRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // NewFeatureFromMapRibbonButton also uses index 4 under the same path.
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
            Text = "Přesunout opatření",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/moveOpatreni.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        ScreenTip.SetTitle(button, "Přesunout termínované opatření");
        KeyTipService.SetAccessText(button, "E");
        return button;
    }
}
