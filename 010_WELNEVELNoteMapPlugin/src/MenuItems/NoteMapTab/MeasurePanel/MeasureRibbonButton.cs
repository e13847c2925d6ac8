/*
 * Adds the large "Kótovat vybrané" button, which measures the selected graphic items, to the
 * measure group of the drawing tab. GetRegistration gives its path and index, and
 * GetRegistrationControl builds the button with both image sizes, a screen tip and a key tip.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.MeasurePanel
{
    //zařazení tlačítka pro kótování vybraného prvku
    class MeasureRibbonButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/MeasureRibbonGroup";
            // Index 1 is shared with MeasureRibbonToggleButton and RemoveMeasureRibbonButton,
            // which register at this same path.
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Unlike the groups, the button gets no Name, and Size Large means the LargeImage is
            // the one shown.
            var registrationControl = new RadRibbonButton()
            {
                Text = "Kótovat vybrané",
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/MeasureSelect16.png", UriKind.Relative)),
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/MeasureSelect32.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            ScreenTip.SetTitle(registrationControl, "Kótovat vybrané");
            ScreenTip.SetDescription(registrationControl, "Kótuje (změří) vybrané grafické prvky");
            KeyTipService.SetAccessText(registrationControl, "M");
            return registrationControl;
        }
    }
}
