/*
 * Builds the "Stav PPL" ribbon group container at the first position of the PPL tab. The state
 * buttons register under its name.
 */
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;

public class PplStateRibbonGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {

        // Name is the class name, "PplStateRibbonGroup", which is the text used in the state
        // buttons' Path. Height 100 is fixed.
        var registration = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Stav PPL",
            Height = 100
        };
        return registration;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 on the PPL tab comes before PplStupenRibbonGroup, which is at Index 1.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/",
            Index = 0,
            MenuType = MenuControlType.RibbonTabItem
        };
    }
}
