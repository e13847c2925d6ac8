/*
 * Ribbon menu entry for the edit geometry group: GetRegistration tells the host where the control
 * goes and what kind it is, and GetRegistrationControl builds the large confirm button placed
 * there.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup
{
    internal class SaveEditGeometryRibbonButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            // Shares its Path with the undo button, which uses Index 1 where this uses 3.
            return new MenuControlRegistration()
            {
                Path = "OSOSRibbonTab/EditGeometryRibbonGroup",
                Index = 3,
                MenuType = MenuControlType.Button
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Each call creates a new button; image paths are relative pack URIs resolved against
            // the plugin assembly's resources.
            return new RadRibbonButton()
            {
                Text = "Potvrdit",
                ToolTip = "Potvrdit změny a ukončit editaci prvku",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/save32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/save16.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
        }
    }
}
