/*
 * Defines a ribbon toggle button for the scale line, with localized text, a screen tip and key tip
 * "M", registered third (Index 2) in the settings group of the other tab.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class ScaleLineToggleRibbonButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonToggleButton
    {
        Text = Resources.ScaleLineToggleRibbonButton_Text,
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/scaleLine32.png", System.UriKind.Relative)),
        SmallImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/scaleLine32.png", System.UriKind.Relative)),
        Size = ButtonSize.Large
    }.SetScreenTip(
            Resources.ScaleLineToggleRibbonButton_ScreenTip_Title,
            Resources.ScaleLineToggleRibbonButton_ScreenTip_Description
        ).SetKeyTip("M");

    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(OthersRibbonTab)}/SettingsRibbonGroup/",
        Index = 2,
        MenuType = MenuControlType.Button
    };
}
