/*
 * Supplies the large Cfg Služba button, whose screen tip is about saving and loading configuration
 * through the configuration service. It registers the button in the configuration group with that
 * group's highest index.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class PropertiesServiceRibbonButton : MenuControl
    {
        #region Public Methods

        public override FrameworkElement GetRegistrationControl()
        {
            // service.png is resolved through a relative pack URI into the plugin assembly, so the
            // image must be compiled there as a resource.
            RadRibbonButton ribbonButton = new RadRibbonButton
            {
                Text = "Cfg Služba",
                LargeImage = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/service.png", UriKind.Relative)),
                Size = ButtonSize.Large,
            };

            KeyTipService.SetAccessText(ribbonButton, "C");

            ScreenTip.SetTitle(ribbonButton, "Uložení/Načtení konfigurace pomocí konfigurační služby");
            return ribbonButton;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // Index 3 is the largest of the indices 0 to 3 used under this group path.
            return new MenuControlRegistration
            {
                Index = 3,
                Path = $"ConfigurationRibbonTab/SavePropertiesRibbonGroup",
                MenuType = MenuControlType.RibbonGroup
            };
        }

        #endregion Public Methods
    }
}
