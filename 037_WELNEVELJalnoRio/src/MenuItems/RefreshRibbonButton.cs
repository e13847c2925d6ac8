/*
 * Defines a large ribbon button for refreshing the map, with a localized caption, a screen tip and
 * key tip "R", placed first (Index 0) in the home tab's map group.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class RefreshRibbonButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonButton
    {
        Text = Resources.RefreshRibbonButton_Text,
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/mapRefresh32.png", System.UriKind.Relative)),
        Size = ButtonSize.Large
    }.SetScreenTip(
            Resources.RefreshRibbonButton_ScreenTip_Title,
            Resources.RefreshRibbonButton_RefreshRibbonButton_ScreenTip_Description
        ).SetKeyTip("R");

    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(HomeRibbonTab)}/MapRibbonGroup/",
        Index = 0,
        MenuType = MenuControlType.Button
    };
}
