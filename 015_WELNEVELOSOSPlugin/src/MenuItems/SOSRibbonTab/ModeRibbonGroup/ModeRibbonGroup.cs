/*
 * Builds the "Režim" ribbon group, which holds the edit and select toggle buttons on the OSOS tab.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ModeRibbonGroup;

public class ModeRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 comes after ToolsRibbonGroup's 0 and before EditGeometryRibbonGroup's 2 among
        // the tab's groups.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 1,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the type name, the value the toggle buttons' Path
        // "OSOSRibbonTab/ModeRibbonGroup" has to match.
        var control = new RadRibbonGroup
        {
            Header = "Režim",
            ToolTip = "Skupina režimů",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/mode16.png", UriKind.Relative))
        };
        return control;
    }
}
