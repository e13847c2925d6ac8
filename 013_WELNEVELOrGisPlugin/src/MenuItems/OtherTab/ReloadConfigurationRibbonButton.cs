/*
 * Supplies a large refresh button for the settings group of the Others tab. It has a screen-tip
 * title and no key tip, and no action is attached here.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.OtherTab;

public class ReloadConfigurationRibbonButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 9 within SettingsRibbonGroup; the SaP and route toggles use the 200s.
        return new MenuControlRegistration
        {
            Path = "OthersRibbonTab/SettingsRibbonGroup/",
            Index = 9,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // This is a RadRibbonButton, not a toggle, so the control has no checked state.
        var button = new RadRibbonButton
        {
            Text = "Obnovit",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/refresh32.png", UriKind.Relative)),
            Size = ButtonSize.Large
        };
        ScreenTip.SetTitle(button, "Obnova/Refresh konfigurace");
        return button;
    }
}
