/*
 * Supplies the ribbon group that holds the zoom buttons. It registers at the root of the Home
 * ribbon tab at index 5 and builds a group with a header and a small icon.
 */
namespace WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.WindowComponents;

using Telerik.Windows.Controls;

public class ZoomRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = RibbonTabEnum.HomeRibbonTab.ToString() + "/",
            Index = 5,
            MenuType = MenuControlType.Button
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the runtime type name, which for this class equals the nameof(ZoomRibbonGroup)
        // segment that the zoom buttons use in their paths. A class rename therefore changes both
        // together.
        var btn = new RadRibbonGroup { Name = this.GetType().Name, Header = "Výřez", Icon = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/zoom16.png", UriKind.Relative)) };
        return btn;
    }
}
