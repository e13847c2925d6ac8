/*
 * Registers a side-menu entry and supplies an expanded Telerik expander headed for the map layers.
 * The expander starts empty; MapLayersControlViewModel later fills its Content with the
 * operational layer tree.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.LayersManagerPlugin.MapLayersControl.MenuItem;

public class OperationalLayersControlExpander : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // These registration values match the basemap expander exactly: empty path, index 0, side
        // menu.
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
                                   Header = "Mapové vrstvy", 
                                   Margin = new Thickness(0,4,4,0),
                                   IsExpanded = true,
                                   FontSize = 16
                               };

        return expander;
    }
}
