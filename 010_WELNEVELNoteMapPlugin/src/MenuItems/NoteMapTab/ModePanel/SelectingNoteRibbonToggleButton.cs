/*
 * Adds the "Výběr" toggle button for selection mode to the mode group of the drawing tab,
 * registered under "NoteMapRibbonTab/ModeRibbonGroup", which matches the Name that ModeRibbonGroup
 * gives itself.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ModePanel
{
    //zařazení toggle tlačítka pro režim výběr
    class SelectingNoteRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/ModeRibbonGroup";
            // Index 2 is one above the 1 used by the editing toggle in the same group.
            registration.Index = 2;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Only LargeImage is set, which is the image shown with Size Large, and there is no
            // SmallImage for a reduced size.
            var registrationControl = new RadRibbonToggleButton
            {
                Text = "Výběr",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/newSelect32.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            KeyTipService.SetAccessText(registrationControl, "V");
            ScreenTip.SetTitle(registrationControl, "Výběr");
            ScreenTip.SetDescription(registrationControl, "Výběr grafických prvků");
            return registrationControl;
        }
    }
}
