/*
 * Registers the first group of the drawing tab, at index 0, which holds the shape-choice toggle
 * buttons, and builds it as a RadRibbonGroup with a header, a tooltip and an icon.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // první menu prvek je RadRibbonGroup pro výběr tvaru
    public class GeometryRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 0;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Its Name, "GeometryRibbonGroup", is the middle segment of
            // "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel", the path that each shape
            // toggle button registers under.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Výběr Geometrie",
                ToolTip = "Nástroje pro výběr ke kreslení geometrie.",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Shapes/shapes16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
