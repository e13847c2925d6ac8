/*
 * Adds the "Kótování" toggle button, which switches measuring of drawn items on and off, to the
 * measure group of the drawing tab. It is built with both image sizes, a tooltip, a screen tip and
 * a key tip.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.MeasurePanel
{
    //zařazení togglebutton prvku pro aktivaci měření při zakreslování
    class MeasureRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/MeasureRibbonGroup";
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // ToolTip and the ScreenTip description carry the same text, so any wording change has
            // to be made in both places.
            var registrationControl = new RadRibbonToggleButton()
            {
                Text = "Kótování",
                ToolTip = "Aktivuje kótování (měření) kreslených prvků",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/Measure32.png", UriKind.Relative)),
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/Measure16.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            ScreenTip.SetTitle(registrationControl, "Kótování");
            ScreenTip.SetDescription(registrationControl, "Aktivuje kótování (měření) kreslených prvků");
            // Key tip R, next to M and T on the other two measure buttons, keeps the access
            // letters in this group distinct.
            KeyTipService.SetAccessText(registrationControl, "R");
            return registrationControl;
        }
    }
}
