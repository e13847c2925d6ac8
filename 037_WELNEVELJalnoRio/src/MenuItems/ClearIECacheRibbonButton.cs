/*
 * Defines a ribbon command as two parts: GetRegistrationControl builds a large button with
 * localized text, an icon from this assembly, a screen tip and key tip "C", and GetRegistration
 * says where to place it. It attaches no click handler itself.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;
using System.Windows.Media.Imaging;

namespace WELNEVEL.JalnoRio.MenuItems;

public class ClearIECacheRibbonButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() =>
        new RadRibbonButton
        {
            Text = Resources.ClearIECacheRibbonButton_Text,
            LargeImage = new BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/clearCache32.png", System.UriKind.Relative)),
            Size = ButtonSize.Large,
        }.SetScreenTip(
          Resources.ClearIECacheRibbonButton_ScreenTip_Title,
          Resources.ClearIECacheRibbonButton_ScreenTip_Description)
         .SetKeyTip("C");

    /// <summary>
    /// nameof yields the literal "OthersRibbonTab", so Path becomes
    /// "OthersRibbonTab/SettingsRibbonGroup/" and the button goes first (Index 0) in that group.
    /// </summary>
    public override MenuControlRegistration GetRegistration() => new ()
    {
        Path = $@"{nameof(OthersRibbonTab)}/SettingsRibbonGroup/",
        Index = 0,
        MenuType = MenuControlType.Button
    };
}
