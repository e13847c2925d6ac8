/*
 * Adds the large "Odstranit kótování" button, which removes measurements from the selected graphic
 * items, to the measure group and builds it with both image sizes, a screen tip and a key tip.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.MeasurePanel
{
    //zařazení tlačítka pro odstranění kótování u vybraného grafického prvku
    class RemoveMeasureRibbonButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/MeasureRibbonGroup";
            // Index 1 is the same value the other two measure buttons use at this path.
            registration.Index = 1;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            var registrationControl = new RadRibbonButton()
            {
                Text = "Odstranit kótování",
                SmallImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/deleteSelMeasures16.png", UriKind.Relative)),
                LargeImage = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/deleteSelMeasures32.png", UriKind.Relative)),
                Size = ButtonSize.Large
            };
            // The screen tip title is longer than the button's Text because it adds "vybraných",
            // naming the items the removal applies to.
            ScreenTip.SetTitle(registrationControl, "Odstranit kótování vybraných");
            ScreenTip.SetDescription(registrationControl, "Odstraní kótování vybraných grafických prvků");
            KeyTipService.SetAccessText(registrationControl, "T");
            return registrationControl;
        }
    }
}
