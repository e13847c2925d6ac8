/*
 * Builds the "Odeslání" ribbon group at index 9 in the siren tab. Index 9 places it after the
 * selection group at index 1, and ActivateSirenButton names it in its path.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
namespace WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;

public class SendSirenRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "SirenRibbonTab/",
            Index = 9,
            MenuType = MenuControlType.Main,
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // The Name "SendSirenRibbonGroup" from GetType().Name must stay equal to
        // ActivateSirenButton's path segment.
        var group = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Odeslání",
            Icon = new BitmapImage(new Uri(@"/WELNEVEL.OSOSPlugin;component/Images/upload16.png", UriKind.Relative))
        };

        return group;
    }
}
