/*
 * Registers a "Kreslení" check box for the visibility of the note layer in the
 * DynamicLayersVisibilityExpander, as a MoreButton-type entry at index 10, and builds it as a
 * plain WPF CheckBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using static WELNEVEL.GisCore.WindowComponents.MenuControl;

namespace WELNEVEL.NoteMapPlugin.MenuItems
{
    //viditelnost vrstvy NoteMap při checkboxu v expanderu s poznámkami
    public class ShowGraphicLayerCheckButton : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "DynamicLayersVisibilityExpander";
            registration.Index = 10;
            registration.MenuType = MenuControlType.MoreButton;
            return registration;
        }

        public override FrameworkElement GetRegistrationControl()
        {
            // The check box starts unchecked, the CheckBox default, and its margin is 6 on the
            // left, 4 on the top, 4 on the right and 0 on the bottom.
            CheckBox checkBox = new CheckBox()
            {
                Content = "Kreslení",
                ToolTip = "Vrstva grafických poznámek",
                Margin = new Thickness(6, 4, 4, 0)
            };
            return checkBox;
        }
    }
}
