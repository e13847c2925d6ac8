/*
 * Registers a plain WPF Separator as a separator entry with an empty path and index 98. Each call
 * to GetRegistrationControl creates a new one.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using Thickness = System.Windows.Thickness;

namespace WELNEVEL.SpatialInfoPlugin.MenuItems;

public class SpatialInfoSeparatorMenuItem : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "",
            MenuType = MenuControlType.Separator,
            Index = 98
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        return new Separator();
    }
}
