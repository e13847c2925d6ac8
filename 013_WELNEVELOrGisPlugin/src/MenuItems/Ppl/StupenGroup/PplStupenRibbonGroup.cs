/*
 * Builds the "Stupeň JPO" ribbon group at the second position of the PPL tab. The Jpo buttons
 * register beneath it.
 */
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;

public class PplStupenRibbonGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the class name "PplStupenRibbonGroup", matching the Jpo buttons' Path. Height
        // 100 matches the state group.
        var registration = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Stupeň JPO",
            Height = 100
        };
        return registration;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 on the PPL tab places it after PplStateRibbonGroup, which is at 0.
        return new MenuControlRegistration
        {
            Path = "PplRibbonTab/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabItem
        };
    }
}
