using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // skupina nástrojů pro kótování
    public class MeasureRibbonGroup : MenuControl
    {
        /// <summary>
        /// Index 6 places the measure group after the edit tools group (5) in the NoteMapRibbonTab.
        /// </summary>
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 6;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Name is the class name, so the measure buttons can use "MeasureRibbonGroup" as a part
            // of their Path.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Kótování",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/Measure16.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
