/*
 * Ribbon menu entry for the edit geometry group: GetRegistration gives the host its placement and
 * kind, and GetRegistrationControl builds the large undo button with back icons.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup
{
    internal class UndoEditGeometryRibbonButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            // Same Path as the save button, but Index 1 where that one uses 3.
            return new MenuControlRegistration()
            {
                Path = "OSOSRibbonTab/EditGeometryRibbonGroup",
                Index = 1,
                MenuType = MenuControlType.Button
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Each call returns a new button; image paths are relative pack URIs resolved against
            // the plugin assembly's resources.
            return new RadRibbonButton()
            {
                Text = "Zpět",
                ToolTip = "Vrátí poslední změny",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/back32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/back16.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
        }
    }
}
