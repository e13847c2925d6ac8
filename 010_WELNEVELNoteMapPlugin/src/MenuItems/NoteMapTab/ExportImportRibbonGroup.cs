/*
 * Registers the "Export / import" ribbon group for the graphic layer under the drawing tab at
 * index 8, the highest index among the groups registered at "NoteMapRibbonTab/".
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // Export / import grafické vrstvy
    public class ExportImportRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 8;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The icon is a relative pack URI into the WELNEVEL.NoteMapPlugin assembly, so the
            // image has to be built into that assembly as a resource at Images/Tools/expImp16.png
            // for it to load.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Export / import",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/expImp16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
