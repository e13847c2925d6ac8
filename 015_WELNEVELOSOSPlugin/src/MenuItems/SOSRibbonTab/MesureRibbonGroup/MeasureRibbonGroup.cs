/*
 * Builds the "Měření" ribbon group on the OSOS tab, which holds the measure toggle and the
 * unit-selection panel.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.MesureRibbonGroup;

public class MeasureRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 5 is shared with EditRibbonGroup under the same "OSOSRibbonTab/" Path.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 5,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the type name, matched by "OSOSRibbonTab/MeasureRibbonGroup" in
        // MeasureRibbonToggleButton and MeasureWrapPanel. The namespace spelling differs and plays
        // no part in that match.
        var control = new RadRibbonGroup
        {
            Header = "Měření",
            ToolTip = "Měření grafiky v mapě",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/Measure16.png", UriKind.Relative))
        };
        return control;
    }
}
