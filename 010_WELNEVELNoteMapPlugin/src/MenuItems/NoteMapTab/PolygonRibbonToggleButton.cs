/*
 * Registers the polygon-drawing toggle at index 3 in the geometry wrap panel of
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
    //zařazení toggle tlačítka pro výběr Polygon (polygon) do skupiny pro výběr geometrie
    class PolygonRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // Index 3 is also used by PolylineFreeRibbonToggleButton at the same path.
            registration.Index = 3;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení polygonu",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniPolygon.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
