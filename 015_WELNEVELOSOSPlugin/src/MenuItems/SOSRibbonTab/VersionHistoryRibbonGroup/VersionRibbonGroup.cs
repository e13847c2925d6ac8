/*
 * Builds the "Historie" ribbon group, which holds the version toggle button on the OSOS tab.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.VersionHistoryRibbonGroup;

public class VersionRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 3 comes after EditGeometryRibbonGroup's 2 and before the two groups at 5 under
        // "OSOSRibbonTab/".
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 3,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name is "VersionRibbonGroup" from the type. VersionRibbonToggleButton's Path uses this
        // name rather than the namespace's "VersionHistoryRibbonGroup".
        var control = new RadRibbonGroup
        {
            Header = "Historie",
            ToolTip = "Verze grafiky vzniklé v čase",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/history16.png", UriKind.Relative))
        };
        return control;
    }

}
