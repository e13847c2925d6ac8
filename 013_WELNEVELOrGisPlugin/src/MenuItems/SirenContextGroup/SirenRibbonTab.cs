/*
 * Builds the "Sirény" ribbon tab in the siren contextual group and registers it at index 99 under
 * the root path. The siren groups and buttons hang below it.
 */
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SirenRibbonTab : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var tab = new RadRibbonTab
        {
            Header = "Sirény",
            Name = GetType().Name,
            ContextualGroupName = "SirenContextualGroup"
        };

        ScreenTip.SetTitle(tab, "Sirény");
        ScreenTip.SetDescription(tab, "Zobrazení a výběry sirén systému varování obyvatel");

        return tab;
    }
    
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 99,
            MenuType = MenuControlType.Main,
            Path = "/"
        };
    }
}
