/*
 * Supplies a large "check updates" ribbon button together with the registration that tells the
 * menu where to put it.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WPFAppCommonClasses.MenuItems
{
    public class CheckUpdatesButton: MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            // The button is created Collapsed and without a command, so it takes no ribbon space
            // until its Visibility is set to Visible.
            RadRibbonButton button = new RadRibbonButton
            {
                Text = "Zkontrolovat aktualizace",
                LargeImage = new BitmapImage(new Uri("/WPFAppCommonClasses;component/Images/refresh32.png", UriKind.Relative)), 
                Size = ButtonSize.Large,
                Visibility = Visibility.Collapsed
            };

            return button;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // Places the button by a slash-separated tab and group path, with index 500 and the
            // Button menu type.
            return new MenuControlRegistration
            {
                Index = 500,
                MenuType = MenuControlType.Button,
                Path = "OthersRibbonTab/SettingsRibbonGroup"
            };
        }
    }
}
