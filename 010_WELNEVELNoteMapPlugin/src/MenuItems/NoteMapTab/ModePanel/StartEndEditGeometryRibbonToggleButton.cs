/*
 * Adds the "Editace" toggle button, which turns shape editing of the selected item on and off, to
 * the mode group at index 1, next to the selection toggle's index 2.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ModePanel
{
    //zařazení toggle tlačítka pro režim editace
    class StartEndEditGeometryRibbonToggleButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/ModeRibbonGroup";
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Like the selection toggle it sets only LargeImage, and it reuses the editShape
            // images, whose small file, editShape16.png, is the EditToolsRibbonGroup icon.
            var registrationControl = new RadRibbonToggleButton
            {
                Text = "Editace",
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/editShape32.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            ScreenTip.SetTitle(registrationControl, "Editace");
            ScreenTip.SetDescription(registrationControl, "Editace tvaru vybraného prvku");
            // E is the key tip here, and V belongs to the selection toggle.
            KeyTipService.SetAccessText(registrationControl, "E");
            return registrationControl;
        }
    }
}
