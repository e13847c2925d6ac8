/*
 * Registers a side-menu entry and supplies an expanded Telerik expander headed for the basemap
 * layers. The expander is created empty; MapLayersControlViewModel later sets its Content to the
 * basemap layer tree.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.LayersManagerPlugin.MapLayersControl.MenuItem;

public class BasemapLayersControlExpander : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // An empty path and index 0 put it in the side menu with the same settings as the
        // operational-layers expander.
        return new MenuControlRegistration
        {
            Path = "",
            Index = 0,
            MenuType = MenuControlType.SideMenu,
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        RadExpander expander = new RadExpander 
                               { 
                                   Header = "Podkladové vrstvy", 
                                   Margin = new Thickness(0,4,4,0),
                                   IsExpanded = true,
                                   FontSize = 16
                               };

        return expander;
    }
}
