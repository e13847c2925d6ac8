/*
 * Builds the fixed-size "Nástroje" ribbon group that hosts ToolsRibbonGallery on the OSOS tab.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ToolsRibbonGroup;
public class ToolsRibbonGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {

        // The width of 350 px leaves 25 px beyond the gallery's 325 px viewport, and the height is
        // fixed at 100 px. Name is the type name, matched by the gallery's Path.
        var controls = new RadRibbonGroup
        {
            Header = "Nástroje",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/symbols16.png", UriKind.Relative)),
            Width = 350,
            Height = 100
        };
        return controls;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 under "/OSOSRibbonTab/", written with a leading slash where most sibling groups
        // use "OSOSRibbonTab/".
        return new MenuControlRegistration
        {
            Index = 0,
            MenuType = MenuControlType.Ribbon,
            Path = "/OSOSRibbonTab/"
        };
    }
}
