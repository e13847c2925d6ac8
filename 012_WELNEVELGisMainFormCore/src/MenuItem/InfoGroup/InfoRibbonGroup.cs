/*
 * Creates the search ribbon group on the home tab, registered under Path HomeRibbonTab/ at Index
 * 10.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem.InfoGroup;

public class InfoRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration() => new() { Path = "HomeRibbonTab/", Index = 10, MenuType = MenuControlType.Control };

    /// <summary>
    /// Name is the class name, which is the segment InfoWrapPanel uses in its Path. The icon is
    /// loaded from another assembly's resources, so that assembly must be loadable.
    /// </summary>
    public override FrameworkElement GetRegistrationControl() =>
        new RadRibbonGroup {
            Name = GetType().Name,
            Header = "Vyhledávání",
            Icon = new BitmapImage(new Uri("/WELNEVEL.SpatialInfoPlugin;component/Images/binoculars16.png", UriKind.Relative))
        };
}
