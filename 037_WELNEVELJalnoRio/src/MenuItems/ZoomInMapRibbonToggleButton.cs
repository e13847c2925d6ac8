/*
 * Defines a large ribbon toggle button for zooming in, with localized text, a screen tip and a
 * two-letter key tip, registered at index 0 in the home tab's map group.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class ZoomInMapRibbonToggleButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonToggleButton
    {
        Text = Resources.ZoomInRibbonToggleButton_Text,
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/ZoomInMap.png", System.UriKind.Relative)),
        Size = ButtonSize.Large
    }.SetScreenTip(
            Resources.ZoomInRibbonToggleButton_ScreenTip_Title,
            Resources.ZoomInRibbonToggleButton_ScreenTip_Description
        ).SetKeyTip("ZI");

    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(HomeRibbonTab)}/MapRibbonGroup/",
        Index = 0,
        MenuType = MenuControlType.Button,
    };
}
