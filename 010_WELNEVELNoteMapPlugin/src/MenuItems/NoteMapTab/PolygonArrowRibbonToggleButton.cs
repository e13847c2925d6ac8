/*
 * Registers the arrow-drawing toggle at index 5 in the geometry wrap panel of GeometryRibbonGroup.
 * The control is an image-only RadRibbonToggleButton, built fresh on each call.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    //zařazení toggle tlačítka pro výběr Arrow (šipky) do skupiny pro výběr geometrie
    class PolygonArrowRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            // No toggle in this wrap panel uses index 4, so the arrow at 5 comes right after the
            // two toggles at index 3.
            registration.Index = 5;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonToggleButton()
            {
                ToolTip = "Kreslení šipky",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniSipka.png", UriKind.Relative)),
                IsAutoSize = true
            };
        }
    }
}
