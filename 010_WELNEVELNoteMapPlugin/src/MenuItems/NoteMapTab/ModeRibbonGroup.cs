/*
 * Registers the "Režim" ribbon group, where the selection and editing toggles are placed, under
 * the drawing tab at index 1, and builds it with a header, a tooltip and an icon.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // menu prvek RadRibbonGroup pro výběr režimu
    public class ModeRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The Name "ModeRibbonGroup" is what the toggles' path
            // "NoteMapRibbonTab/ModeRibbonGroup" points to, so a rename of this class has to be
            // matched in their paths.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Režim",
                ToolTip = "Určení režimu - výběr / editace",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/mode16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
