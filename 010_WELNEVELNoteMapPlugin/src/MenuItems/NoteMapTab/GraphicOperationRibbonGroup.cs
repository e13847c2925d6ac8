using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // skupina grafických operací (obálková zóna)
    public class GraphicOperationRibbonGroup : MenuControl
    {
        /// <summary>
        /// Index 7 places this group after the measure group (6) and before export / import (8).
        /// </summary>
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 7;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // Name is the class name, so the buffer controls can use "GraphicOperationRibbonGroup"
            // as a part of their Path.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Operace",
                Icon = new BitmapImage(new Uri("/WELNEVEL.NoteMapPlugin;component/Images/Tools/buffer.png", UriKind.Relative))
            };
            return registrationControl;
        }
    }
}
