/*
 * Creates a large toggle for automatic routes to an incident, with an image, a screen tip and a
 * key tip. It is registered in the Others tab settings group.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class RoutesToIncidentToggleButton : MenuControl
{
    public override FrameworkElement? GetRegistrationControl()
    {
        // The toggle is not preset to checked, so it starts in its default state.
        var button = new RadRibbonToggleButton
        {
            Text = "Automaticky trasy k události",
            Size = ButtonSize.Large,
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/Routes32.png", UriKind.Relative))
        };
        ScreenTip.SetTitle(button, "Zobrazit trasy k události od vozidel");
        // Besides the title, a screen-tip description explains that optimal routes are computed
        // from the assigned vehicles to the selected incident.
        ScreenTip.SetDescription(button, "Automaticky počítá optimální trasy k vybrané události od přiřazených vozidel");
        KeyTipService.SetAccessText(button, "Z");
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 201 follows the two SaP toggles, which both use 200.
        return new MenuControlRegistration
        {
            Path = "OthersRibbonTab/SettingsRibbonGroup",
            Index = 201,
            MenuType = MenuControlType.RibbonTabItem
        };
    }
}
