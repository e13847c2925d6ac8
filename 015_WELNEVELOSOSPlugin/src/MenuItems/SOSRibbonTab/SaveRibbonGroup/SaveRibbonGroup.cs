/*
 * Builds the "Odeslání" ribbon group, which hosts SaveButton and has no tooltip set.
 */
using WELNEVEL.GisCore.WindowComponents;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.SaveRibbonGroup;

public class SaveRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 7 follows the two groups at Index 5 and precedes IncidentRibbonGroup's 10.
        return new MenuControlRegistration
        {
            Path = "OSOSRibbonTab/",
            Index = 7,
            MenuType = MenuControlType.Ribbon
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name from GetType().Name must stay equal to the "SaveRibbonGroup" segment in
        // SaveButton's Path.
        var control = new RadRibbonGroup
        {
            Header = "Odeslání",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.OSOSPlugin;component/Images/upload16.png", UriKind.Relative))
        };
        return control;
    }
}
