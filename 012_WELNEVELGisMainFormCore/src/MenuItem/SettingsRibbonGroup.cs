/*
 * Creates the settings ribbon group inside OthersRibbonTab at Index 1; the help and documentation
 * buttons register under its path.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem;

public class SettingsRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration() => new() { Path = "OthersRibbonTab/", Index = 1, MenuType = MenuControlType.Control };

    /// <summary>
    /// Name is the class name, the segment used in those buttons' Paths. The icon comes from
    /// another assembly's resources.
    /// </summary>
    public override FrameworkElement GetRegistrationControl() =>
        new RadRibbonGroup {
            Header = "Nastavení",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.JalnoRio;component/Images/mapGroup16.png", UriKind.Relative))
        };
}
