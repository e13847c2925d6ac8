/*
 * Builds the "Sledování" ribbon group and registers it at index 0 on the home tab.
 * PauseTargetButton refers to it by the name "TargetingGroup".
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.TargetingGroup;

public class TargetingGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        var group = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Sledování",
            Icon = new BitmapImage(new Uri(@"/WELNEVEL.OrGisPlugin;component/Images/Target.png", UriKind.Relative))
        };

        return group;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/",
            Index = 0,
            MenuType = MenuControlType.Main
        };
    }
}
