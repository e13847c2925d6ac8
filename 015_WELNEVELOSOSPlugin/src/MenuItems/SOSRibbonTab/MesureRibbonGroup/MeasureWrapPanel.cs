/*
 * Builds the unit-selection panel of the measure group: an ordered wrap panel holding two
 * non-editable combo boxes, one for length units and one for area units. The combo boxes are
 * exposed as properties so other code can fill and read them. Those properties stay null until
 * GetRegistrationControl runs, and each call replaces them with new instances.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.MesureRibbonGroup;

public class MeasureWrapPanel : MenuControl
{
    /// <summary>
    /// Set only by GetRegistrationControl, and null before that call.
    /// </summary>
    public RadRibbonComboBox DistanceComboBox { get; set; }
    public RadRibbonComboBox SquareDistanceComboBox { get; set; }
    /// <summary>
    /// Each call creates a new panel and new combo boxes and overwrites both properties. Any
    /// reference taken earlier then points at controls that are no longer in the returned panel.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {

        var control = new RadOrderedWrapPanel
        {
            Name = GetType().Name
        };

        // Created without items. With IsEditable false the user can only pick from the list, so
        // the list stays empty until something adds units.
        DistanceComboBox = new RadRibbonComboBox
        {
            Width = 70,
            IsEditable = false
        };
        ScreenTip.SetTitle(DistanceComboBox, "Jednotka měření délky");
        ScreenTip.SetDescription(DistanceComboBox, "");

        SquareDistanceComboBox = new RadRibbonComboBox
        {
            Width = 70,
            IsEditable = false
        };
        ScreenTip.SetTitle(SquareDistanceComboBox, "Jednotka měření plochy");
        ScreenTip.SetDescription(SquareDistanceComboBox, "");

        // The order of these two Add calls puts the length box before the area box in the panel.
        control.Children.Add(DistanceComboBox);
        control.Children.Add(SquareDistanceComboBox);

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/MeasureRibbonGroup",
            Index = 5,
            MenuType = MenuControlType.Ribbon
        };
    }
}
