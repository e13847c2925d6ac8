/*
 * Creates the "Události a opatření" ribbon group at index 1 of HomeRibbonTab. Its Name is the
 * class name, which is the segment the incident buttons put in their path
 * HomeRibbonTab/IncidentActionsRibbonGroup/.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class IncidentActionsRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/",
            Index = 1,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Renaming this class changes the group Name, so the child buttons' paths would have to
        // change with it.
        var result = new RadRibbonGroup() { Name = this.GetType().Name };
        result.Header = "Události a opatření";
        result.Icon = new BitmapImage(new Uri("/WELNEVEL.OrGisPlugin;component/Images/IncidentGroup16.png", UriKind.Relative));
        return result;
    }
}
