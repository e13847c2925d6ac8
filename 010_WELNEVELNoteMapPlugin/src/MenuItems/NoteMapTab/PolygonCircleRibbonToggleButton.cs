/*
 * Registers the circle-drawing toggle at index 6 in the geometry wrap panel of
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
    //zařazení toggle tlačítka pro výběr Circle (kruh) do skupiny pro výběr geometrie
    class PolygonCircleRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // Index 6 places it between the arrow at 5 and the ellipse at 7 among the toggles at
            // this path.
            registration.Index = 6;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení kruhu",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniKruh.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
