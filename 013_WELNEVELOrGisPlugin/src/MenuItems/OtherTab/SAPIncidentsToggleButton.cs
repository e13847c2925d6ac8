/*
 * Builds a large toggle that shows SaP for incidents, with an image, a screen-tip title, a
 * description and a key tip. It is registered in the Others tab settings group.
 */
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class SAPIncidentsToggleButton : MenuControl
{
    public override System.Windows.FrameworkElement? GetRegistrationControl()
    {
        // The toggle starts unchecked by default, because IsChecked is not set.
        var button = new RadRibbonToggleButton
        {
            Text = "Zobrazit SaP k událostem",
            Size = ButtonSize.Large,
            LargeImage =
                new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/IncidentsSaP.png", UriKind.Relative)),
        };
        ScreenTip.SetTitle(button, "Zobrazit SaP k událostem");
        ScreenTip.SetDescription(button, "Zobrazit SaP ke všem událostem");
        // The key tip SU is two letters long, whereas SAPToggleButton uses the single letter S.
        KeyTipService.SetAccessText(button, "SU");
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // SAPToggleButton uses the same Path and the same Index 200.
        return new MenuControlRegistration
        {
            Path = "OthersRibbonTab/SettingsRibbonGroup",
            Index = 200,
            MenuType = MenuControlType.RibbonTabItem
        };
    }
}
