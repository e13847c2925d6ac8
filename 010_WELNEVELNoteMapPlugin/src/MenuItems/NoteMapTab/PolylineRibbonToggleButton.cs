/*
 * Registers the polyline-drawing toggle at index 2 in the geometry wrap panel of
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
    //zařazení toggle tlačítka pro výběr Polyline (lomená čára) do skupiny pro výběr geometrie
    class PolylineRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // Index 2 follows the text toggle at 1 and comes before the two toggles that share
            // index 3.
            registration.Index = 2;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení lomené čáry",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniLomenaCara.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
