/*
 * Builds the Objekty ribbon group container for the home tab, with a header and a small icon. The
 * object-action buttons register beneath it.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;

public class ObjektyActionsRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // This is one level above the buttons: the Path is the tab only, at Index 1.
        return new MenuControlRegistration
        {
            Path = "HomeRibbonTab/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabItem
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name comes from GetType().Name and equals "ObjektyActionsRibbonGroup", the text used in
        // the buttons' Path strings. Renaming the class changes this Name but leaves those strings
        // unchanged.
        var registration = new RadRibbonGroup
        {
            Name = GetType().Name,
            Header = "Objekty",
            Icon = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/ObjektyGroup16.png", UriKind.Relative))
        };
        return registration;
    }
}
