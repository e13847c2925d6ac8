/*
 * Supplies the large Nový button for the configuration group, with its image, size and key tip,
 * and registers it under that group's path.
 */
using System;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class NewPropertiesRibbonButton : MenuControl
    {
        #region Public Methods

        public override System.Windows.FrameworkElement GetRegistrationControl()
        {
            // The image is loaded through a relative pack URI into the plugin assembly's Images
            // folder, so newfile.png must be compiled into that assembly as a resource.
            RadRibbonButton newRibbonButton = new RadRibbonButton
            {
                Text = "Nový",
                LargeImage = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/newfile.png", UriKind.Relative)),
                Size = ButtonSize.Large,
            };

            KeyTipService.SetAccessText(newRibbonButton, "N");

            return newRibbonButton;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // Index 0 is the lowest of the indices 0 to 3 used by the buttons that register under
            // this same group path.
            return new MenuControlRegistration
            {
                Index = 0,
                MenuType = MenuControlType.RibbonGroup,
                Path = $"ConfigurationRibbonTab/SavePropertiesRibbonGroup"
            };
        }

        #endregion Public Methods
    }
}
