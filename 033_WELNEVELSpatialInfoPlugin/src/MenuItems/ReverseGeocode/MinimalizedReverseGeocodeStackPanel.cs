/*
 * Registers an empty StackPanel with a four-pixel right margin as explorer panel content at index
 * 3, with an empty path.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems.ReverseGeocode;

public class MinimalizedReverseGeocodeStackPanel : MenuControl
{
    /// <summary>
    /// Creates a new panel on each call, so callers never share an instance.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        StackPanel stackPanel = new StackPanel()
        {
            Margin = new Thickness(0, 0, 4, 0)
        };

        return stackPanel;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration()
        {
            Path = "",
            Index = 3,
            MenuType = MenuControlType.ExplorerPanelContent
        };
    }
}
