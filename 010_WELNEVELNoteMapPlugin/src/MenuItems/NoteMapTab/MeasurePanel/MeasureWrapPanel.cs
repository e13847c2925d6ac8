/*
 * Builds a wrap panel for the measure group that holds two unit pickers, one for length and one
 * for area, and exposes both combo boxes as public properties once the panel has been created.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.MeasurePanel
{
    //zařazení panelu s výběrem jednotek měření délky a plochy
    public class MeasureWrapPanel : MenuControl
    {
        /// <summary>
        /// These stay null until GetRegistrationControl runs, and each call replaces both with new,
        /// empty combo boxes, so references taken earlier no longer point at the displayed
        /// controls.
        /// </summary>
        public RadRibbonComboBox DistanceComboBox { get; set; }
        public RadRibbonComboBox SquareDistanceComboBox { get; set; }

        public override FrameworkElement GetRegistrationControl()
        {
            RadOrderedWrapPanel measureOrderedWrapPanel = new RadOrderedWrapPanel()
            {
                Name = this.GetType().Name
            };

            // IsEditable false limits the box to choosing from its items, and no items are added
            // here, so the list starts empty.
            this.DistanceComboBox = new RadRibbonComboBox()
            {
                Width = 60,
                IsEditable = false
            };
            ScreenTip.SetTitle(this.DistanceComboBox, "Jednotka měření délky");
            ScreenTip.SetDescription(this.DistanceComboBox, "");

            this.SquareDistanceComboBox = new RadRibbonComboBox()
            {
                Width = 60,
                IsEditable = false
            };
            ScreenTip.SetTitle(this.SquareDistanceComboBox, "Jednotka měření plochy");
            ScreenTip.SetDescription(this.SquareDistanceComboBox, "");

            // They are added in this order, so the length box comes before the area box in the
            // panel.
            measureOrderedWrapPanel.Children.Add(this.DistanceComboBox);
            measureOrderedWrapPanel.Children.Add(this.SquareDistanceComboBox);

            return measureOrderedWrapPanel;
        }

        public override MenuControlRegistration GetRegistration()
        {
            MenuControlRegistration registration = new MenuControlRegistration();
            registration.Path = "NoteMapRibbonTab/MeasureRibbonGroup";
            registration.Index = 5;
            registration.MenuType = MenuControlType.Menu;
            return registration;
        }
    }
}
