/*
 * Supplies a large toggle for showing all SaP, not only those for the selected incident. It has an
 * image, a screen tip with a description, and a key tip, and is registered in the Others settings
 * group.
 */
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class SAPToggleButton : MenuControl
{
    public override System.Windows.FrameworkElement? GetRegistrationControl()
    {
        // The only image is LargeImage, which matches ButtonSize.Large.
        var button = new RadRibbonToggleButton
        {
            Text = "Zobrazit všechny SaP",
            Size = ButtonSize.Large,
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/SaP.png", UriKind.Relative)),
        };
        ScreenTip.SetTitle(button, "Zobrazit všechny SaP");
        ScreenTip.SetDescription(button, "Zobrazit všechny SaP, nejen pro vybranou událost");
        KeyTipService.SetAccessText(button, "S");
        return button;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // SAPIncidentsToggleButton uses the same Path and the same Index 200.
        return new MenuControlRegistration
        {
            Path = "OthersRibbonTab/SettingsRibbonGroup",
            Index = 200,
            MenuType = MenuControlType.RibbonTabItem
        };
    }
}
