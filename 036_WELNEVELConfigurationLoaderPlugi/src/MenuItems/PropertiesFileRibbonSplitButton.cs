/*
 * Builds the large Soubor drop-down for the configuration group. Its drop-down content is a
 * vertical stack holding a save button and a load split button. Both inner buttons are exposed
 * through properties with private setters, but they exist only after GetRegistrationControl has
 * run, and both are null before that. Each further call replaces them with new instances, so
 * references taken earlier point at controls that are no longer in the returned drop-down.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class PropertiesFileRibbonSplitButton : MenuControl
    {
        #region Public Properties

        /// <summary>
        /// Tlacitko pro ulozeni konfigurace do souboru
        /// </summary>
        public RadRibbonButton SaveRibbonButton { get; private set; }

        /// <summary>
        /// Tlacitko pro nacteni konfigurace ze souboru
        /// </summary>
        public RadRibbonSplitButton LoadRibbonButton { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public override FrameworkElement GetRegistrationControl()
        {
            RadRibbonDropDownButton fileButton = new RadRibbonDropDownButton
            {
                Text = "Soubor",
                LargeImage = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/file.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            ScreenTip.SetTitle(fileButton, "Uložení/Načtení konfigurace do/ze souboru");

            KeyTipService.SetAccessText(fileButton, "S");

            // The button is stored in the property rather than in a local, which is what makes it
            // reachable from outside once this method returns.
            SaveRibbonButton = new RadRibbonButton
            {
                Text = "Uložit do souboru",
                Padding = new Thickness(5),
            };

            KeyTipService.SetAccessText(SaveRibbonButton, "U");

            LoadRibbonButton = new RadRibbonSplitButton
            {
                Text = "Načíst ze souboru",
                Padding = new Thickness(5),
                DropDownButtonPosition = DropDownButtonPosition.Bottom,
            };

            KeyTipService.SetAccessText(LoadRibbonButton, "N");

            System.Windows.Controls.StackPanel dropdownStackPanel = new System.Windows.Controls.StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Vertical
            };
            // Save is added before Load, so in the vertical stack it appears above the load split
            // button.
            dropdownStackPanel.Children.Add(SaveRibbonButton);
            dropdownStackPanel.Children.Add(LoadRibbonButton);

            // The stack panel becomes the content shown when the Soubor button is opened, so the
            // two inner buttons are not placed directly in the ribbon group.
            fileButton.DropDownContent = dropdownStackPanel;

            return fileButton;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // Index 1 falls between the Nový button's 0 and the reload button's 2, which register
            // under the same path.
            return new MenuControlRegistration
            {
                Index = 1,
                Path = $"ConfigurationRibbonTab/SavePropertiesRibbonGroup",
                MenuType = MenuControlType.RibbonGroup
            };
        }

        #endregion Public Methods
    }
}
