/*
 * Creates the ribbon group that hosts the measurement button and registers it on the home tab at
 * index 89. Its control's Name is the class name, which matches the segment in the drop-down
 * button's registration path.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeasureToolsPlugin.Buttons
{
    public class MeasureRibbonGroup : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonGroup()
            {
                Name = GetType().Name,
                Header = "Měření",
                Visibility = Visibility.Visible
            };
            return control;
        }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Index = 89,
                MenuType = MenuControlType.BUTTON,
                Path = "HomeRibbonTab/",

            };
        }
    }
}
