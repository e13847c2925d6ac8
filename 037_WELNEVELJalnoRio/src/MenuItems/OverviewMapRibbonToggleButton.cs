/*
 * Defines a ribbon toggle button for the overview map, with localized text, large and small icons,
 * a screen tip and key tip "P". GetRegistration places it at index 1 in the settings group of the
 * other tab.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class OverviewMapRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(OthersRibbonTab)}/SettingsRibbonGroup/",
        Index = 1,
        MenuType = MenuControlType.Button
    };

    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonToggleButton()
    {
        Text = Resources.OverviewMapRibbonToggleButton_Text,
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/overviewMap32.png", System.UriKind.Relative)),
        SmallImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/overviewMap16.png", System.UriKind.Relative)),
        Size = ButtonSize.Large
    }.SetScreenTip(
            Resources.OverviewMapRibbonToggleButton_ScreenTip_Title,
            Resources.OverviewMapRibbonToggleButton_ScreenTip_Description

        ).SetKeyTip("P");
}
