/*
 * Registers the ellipse-drawing toggle at index 7 in the geometry wrap panel of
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
    //zařazení toggle tlačítka pro výběr Ellips (elipsa) do skupiny pro výběr geometrie
    class PolygonElipseRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // Index 7 places it between the circle at 6 and the free polygon at 8 among the
            // toggles at this path.
            registration.Index = 7;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení elipsy",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniElipsa.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
