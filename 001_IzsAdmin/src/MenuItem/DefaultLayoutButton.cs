/*
 * Defines a menu control that builds a large ribbon button with a text label and a blue glyph
 * image, and a registration that gives the button's ribbon path, index and a menu type without a
 * separator.
 */
using TelerikUtils.Glyphs;
using WELNEVEL.GisCore.WindowComponents;
using System;
using static WELNEVEL.GisCore.WindowComponents.MenuControlRegistration;
using Telerik.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using Telerik.Windows.Controls.RibbonView;

namespace IzsAdmin.MenuItem
{
    public class DefaultLayoutButton : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            RadRibbonButton result = new RadRibbonButton();
            // The name comes from the runtime type, so a subclass of this button gets its own
            // class name instead.
            result.Name = GetType().Name;
            result.Text = "Výchozí rozložení";
            // The glyph brush is made from fixed RGB components, and a new brush is created on
            // each call.
            result.LargeImage = TelerikUtils.Glyphs.GlyphUtils.GetGlyphImageSource("&#xe02a", new SolidColorBrush(Color.FromRgb(37, 160, 218)), 12);
            result.Size = ButtonSize.Large;

            return result;
        }
 
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/HermesTraceGroup/",
                Index = 9,
                MenuType = MenuControlType.ButtonNoSeparator,                
            };
        }
    }
}
