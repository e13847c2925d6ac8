/*
 * Builds a ribbon button whose screen tip describes opening the file that holds the connection
 * settings for the configuration service. It registers the button as an application-button entry,
 * not under the configuration tab.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class OpenAppConfig : MenuControl
    {
        #region Public Methods

        public override FrameworkElement GetRegistrationControl()
        {
            // No Size is set here, unlike the group's buttons, so this control keeps its default
            // size.
            RadRibbonButton openRibbonButton = new RadRibbonButton
            {
                Text = "Nastavení konfigurační služby",
                LargeImage = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/tools.png", UriKind.Relative))
            };

            ScreenTip.SetTitle(openRibbonButton, "Konfigurační služba");
            ScreenTip.SetDescription(openRibbonButton, "Otevře soubor s nastavením připojení ke konfigurační službě");
            return openRibbonButton;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // ApplicationButton with an empty Path keeps this entry out of the
            // ConfigurationRibbonTab hierarchy that the other items register into.
            return new MenuControlRegistration
            {
                Index = 1,
                MenuType = MenuControlType.ApplicationButton,
                Path = string.Empty
            };
        }

        #endregion Public Methods
    }
}
