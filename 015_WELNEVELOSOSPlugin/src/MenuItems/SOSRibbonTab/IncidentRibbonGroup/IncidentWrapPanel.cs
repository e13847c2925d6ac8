/*
 * Provides an empty vertical wrap panel placed as the first item of the incident group.
 */
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.IncidentRibbonGroup;

public class IncidentWrapPanel : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Unlike the sibling controls, Name is the literal "Událost" rather than the type name.
        // Vertical orientation stacks any added children top to bottom.
        var control = new RadWrapPanel
        {
            Name = "Událost",
            Orientation = Orientation.Vertical
        };

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // This Path ends with a trailing slash, whereas the button Paths in other groups do not.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/IncidentRibbonGroup/",
            Index = 0,
            MenuType = MenuControlType.Ribbon
        };
    }
}
