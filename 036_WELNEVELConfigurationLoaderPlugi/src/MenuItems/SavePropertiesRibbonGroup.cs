/*
 * Creates the Konfigurace ribbon group and registers it under ConfigurationRibbonTab, and the four
 * configuration buttons then register beneath this group.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;

namespace WELNEVEL.ConfigurationLoaderPlugin.MenuItems
{
    public class SavePropertiesRibbonGroup : MenuControl
    {
        #region Public Methods

        public override FrameworkElement GetRegistrationControl()
        {
            // Name comes from the class name, SavePropertiesRibbonGroup, which is exactly the
            // second segment of the Path the four buttons register with.
            RadRibbonGroup group = new RadRibbonGroup
            {
                Name = GetType().Name,
                Header = "Konfigurace",
                Icon = new BitmapImage(new Uri($"/WELNEVEL.ConfigurationLoaderPlugin;component/Images/save16.png", UriKind.Relative))
            };
            return group;
        }

        public override MenuControlRegistration GetRegistration()
        {
            // This is the only registration in this code whose Path is ConfigurationRibbonTab.
            return new MenuControlRegistration
            {
                Index = 50,
                MenuType = MenuControlType.RibbonGroup,
                Path = $"ConfigurationRibbonTab"
            };
        }

        #endregion Public Methods
    }
}
