/*
 * Defines the ribbon tab for drawing user graphics: GetRegistration places it at the root path "/"
 * with index 3 as a menu item, and GetRegistrationControl builds the RadRibbonTab with its header,
 * screen tip and key tip.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems
{
    // první menu prvek je RadRibbonTab - definice pod-menu pro NoteMap
    class NoteMapRibbonTab : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "/";
            registration.Index = 3;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The class name, "NoteMapRibbonTab", becomes the tab's Name, and the groups and
            // buttons in the NoteMapTab folder begin their paths with this same text, so renaming
            // the class must be matched in all of those paths.
            var registrationControl = new RadRibbonTab
            {
                Name = this.GetType().Name,
                Header = "Kreslení",
                
            };
            ScreenTip.SetTitle(registrationControl, "Kreslení uživatelské grafiky");
            ScreenTip.SetDescription(registrationControl, "Kreslení uživatelské grafiky (grafických poznámek)");
            KeyTipService.SetAccessText(registrationControl, "K");
            return registrationControl;
        }
    }
}
