/*
 * Builds the "Událost" ribbon group on the OSOS tab, which hosts IncidentWrapPanel.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.IncidentRibbonGroup;

public class IncidentRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 10 is the highest value among the groups registered under "OSOSRibbonTab/".
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 10,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name comes from GetType().Name and is matched by IncidentWrapPanel's Path
        // "OSOSRibbonTab/IncidentRibbonGroup/", so renaming the class breaks that match.
        var control = new RadRibbonGroup
        {
            Header = "Událost",
            ToolTip = "Vybraná událost",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/Incident16.png", UriKind.Relative))
        };
        return control;
    }
}
