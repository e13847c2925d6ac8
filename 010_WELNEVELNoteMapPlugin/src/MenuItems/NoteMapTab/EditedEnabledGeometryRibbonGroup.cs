/*
 * Registers the "Editace geometrie" ribbon group in the drawing tab at index 3, and unlike the
 * other groups under "NoteMapRibbonTab/" it sets no icon or tooltip, only a Name and a header.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab
{
    // Editace bude proběhat nad existujícím tvarem
    public class EditedEnabledGeometryRibbonGroup : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();

            registration.Path = "NoteMapRibbonTab/";
            registration.Index = 3;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The Name taken from the class name is the text a child's path segment has to match
            // to place controls inside this group.
            var registrationControl = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Editace geometrie"
            };
            return registrationControl;
        }
    }
}
