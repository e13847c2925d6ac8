/*
 * Supplies an ordered wrap panel that is placed inside the search group, which its Path names as
 * InfoRibbonGroup. Its own Name is its class name.
 */
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem.InfoGroup;

public class InfoWrapPanel : MenuControl
{
    public override MenuControlRegistration GetRegistration() =>
        new() { Path = "HomeRibbonTab/InfoRibbonGroup/", Index = 1, MenuType = MenuControlType.Control };

    public override FrameworkElement GetRegistrationControl() => new RadOrderedWrapPanel { Name = GetType().Name };
}
