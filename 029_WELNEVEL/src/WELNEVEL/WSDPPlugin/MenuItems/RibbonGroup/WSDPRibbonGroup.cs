using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.WSDPPlugin.MenuItems.RibbonGroup
{
    /// <summary>
    /// Add control into the panel
    /// </summary>
    public class WSDPRibbonGroup : MenuControl
    {
        /// <summary>
        /// Customer control definition
        /// </summary>
        /// <returns>Control</returns>
        public override FrameworkElement GetRegistrationControl()
        {
            // Name comes from the type name, so it matches the last segment of the path
            // WSDPRibbonGrid registers under; renaming this class breaks that link.
            RadRibbonGroup group = new RadRibbonGroup { Name = GetType().Name, Header = "Informace z KN", Icon = new BitmapImage(new Uri("/WELNEVEL.WSDPPlugin;component/Images/parc16.png", UriKind.Relative)) };

            return group;
        }

        /// <summary>
        /// Location configuration
        /// </summary>
        /// <returns></returns>
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration
            {
                Index = 10,
                MenuType = MenuControlType.RibbonTabControl,
                Path = "HomeRibbonTab/"
            };
        }
    }
}
