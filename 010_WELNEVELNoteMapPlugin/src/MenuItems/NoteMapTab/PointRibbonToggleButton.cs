/*
 * Registers the point-marker toggle as the first entry, at index 0, in the geometry wrap panel
 * inside GeometryRibbonGroup, and builds it as a RadRibbonToggleButton with a tooltip and a large
 * image.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    //zařazení toggle tlačítka pro výběr Bod do skupiny pro výběr geometrie
    class PointRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/GeometryRibbonGroup/GeometryWrapPanel";
            registration.Index = 0;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // No Text is given, so the tooltip is the button's only text label. IsAutoSize is set
            // in place of a fixed Size, and each call creates a new BitmapImage.
            return new RadRibbonToggleButton()
            {
                ToolTip = "Zakreslení značky",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/AdvancedShapes/kresleniBod.png", UriKind.Relative)),
                IsAutoSize = true,

            };
        }
    }
}
