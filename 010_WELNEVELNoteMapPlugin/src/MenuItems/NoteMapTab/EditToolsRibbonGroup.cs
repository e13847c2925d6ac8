/*
 * Registers the "Editace" ribbon group inside the drawing tab, addressed by the path
 * "NoteMapRibbonTab/" with index 5, and builds it as a RadRibbonGroup with a small icon taken from
 * the plugin assembly's own resources.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // skupina nástrojů pro editaci
    public class EditToolsRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 5;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Name is the class name, which is the path segment a child would use to reach this
            // group, as "NoteMapRibbonTab/ModeRibbonGroup" does for ModeRibbonGroup.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Editace",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/editShape16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
