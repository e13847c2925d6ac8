/*
 * Registers the "Nastavení Geometrie" ribbon group for shape settings under the drawing tab and
 * builds it with a header, a plain-string tooltip and an icon.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // menu prvek RadRibbonGroup pro nastavení tvaru
    public class GeometryOptionsRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            // Index 1 is also the value that ModeRibbonGroup registers at the same
            // "NoteMapRibbonTab/" path.
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The same shapes16.png icon is used by GeometryRibbonGroup, and the tooltip here is a
            // plain string rather than a ScreenTip as on the tab.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Nastavení Geometrie",
                ToolTip = "Nástroje pro nastavení geometrie.",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Shapes/shapes16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
