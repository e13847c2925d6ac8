/*
 * Supplies the large Obnovit button, whose screen tip is about refreshing the configuration, and
 * registers it in the configuration group at index 2.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class ReloadConfigurationRibbonButton : MenuControl
    {
        #region Public Methods

        public override MenuControlRegistration GetRegistration()
        {
            // Index 2 sits between the file drop-down's 1 and the service button's 3. The Path
            // segments equal the class names that the tab and the group use as their control Name.
            return new MenuControlRegistration
            {
                Index = 2,
                MenuType = MenuControlType.RibbonGroup,
                Path = $"ConfigurationRibbonTab/SavePropertiesRibbonGroup"
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            RadRibbonButton ribbonButton = new RadRibbonButton
            {
                Text = "Obnovit",
                LargeImage = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/refresh32.png", UriKind.Relative)),
                Size = ButtonSize.Large,
            };
            ScreenTip.SetTitle(ribbonButton, "Obnova/Refresh konfigurace");
            // Access text O is the key tip that reaches this button from the keyboard.
            KeyTipService.SetAccessText(ribbonButton, "O");

            return ribbonButton;
        }

        #endregion Public Methods
    }
}
