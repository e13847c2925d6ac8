/*
 * Builds the "Výběr sirén" ribbon group and registers it at index 1 in the siren tab. The clear,
 * select and deselect buttons name this group in their paths.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SelectSirenRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/",
            Index = 1,
            MenuType = MenuControlType.Main,
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The Name "SelectSirenRibbonGroup" comes from the class and is the second segment of the
        // buttons' paths.
        var group = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Výběr sirén",
            Icon = new BitmapImage(new Uri(@"/WELNEVEL.OSOSPlugin;component/Images/upload16.png", UriKind.Relative))
        };

        return group;
    }
}
