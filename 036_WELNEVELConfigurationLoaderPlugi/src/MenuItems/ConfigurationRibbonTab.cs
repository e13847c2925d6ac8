/*
 * Creates the plugin's top-level Konfigurace ribbon tab and registers it at the root path, so the
 * configuration group can then register beneath it.
 */
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    internal class ConfigurationRibbonTab : MenuControl
    {
        #region Public Methods

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration
            {
                Path = $"/",
                Index = 6,
                MenuType = MenuControlType.RibbonGroup
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Name is taken from the class name, giving ConfigurationRibbonTab, which is the first
            // Path segment used by the group and buttons. The tab starts collapsed and stays
            // hidden until its Visibility is changed.
            RadRibbonTab tab = new RadRibbonTab
            {
                Name = GetType().Name,
                Header = "Konfigurace",
                Visibility = Visibility.Collapsed
            };
            ScreenTip.SetTitle(tab, "Konfigurace");
            KeyTipService.SetAccessText(tab, "F");
            return tab;
        }

        #endregion Public Methods
    }
}
