/*
 * Registers the free-polygon drawing toggle at index 8 in the geometry wrap panel of
 * GeometryRibbonGroup. The control is an image-only RadRibbonToggleButton, built fresh on each
 * call.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    //zařazení toggle tlačítka pro výběr Free (volný polygon) do skupiny pro výběr geometrie
    class PolygonFreeRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // Index 8 places it between the ellipse at 7 and the rectangle at 9 among the toggles
            // at this path.
            registration.Index = 8;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení volného polygonu",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniFreehandPolygon.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
