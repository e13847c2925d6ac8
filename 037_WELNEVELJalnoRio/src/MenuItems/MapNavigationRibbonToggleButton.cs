/*
 * Defines a large ribbon toggle button for map navigation, with a localized caption, a large icon
 * only, a screen tip and key tip "R". It is registered in the settings group of the other tab.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class MapNavigationRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(OthersRibbonTab)}/SettingsRibbonGroup/",
        Index = 1,
        MenuType = MenuControlType.Button
    };

    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonToggleButton()
    {
        Text = Resources.MapNavigationRibbonToggleButton_Text,
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/mapNavigation32.png", System.UriKind.Relative)),
        Size = ButtonSize.Large
    }.SetScreenTip(
            Resources.MapNavigationRibbonToggleButton_ScreenTip_Title,
            Resources.MapNavigationRibbonToggleButton_ScreenTip_Description
        ).SetKeyTip("R");
}
