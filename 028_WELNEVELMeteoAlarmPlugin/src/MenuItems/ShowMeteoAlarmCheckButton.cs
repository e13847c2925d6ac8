/*
 * Registers a plain WPF CheckBox labelled for the alarm layer as a DynamicLayer entry in the layer
 * visibility expander, rather than as a ribbon control.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

public class ShowMeteoAlarmCheckButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Path = "DynamicLayersVisibilityExpander", Index = 10, MenuType = MenuControlType.DynamicLayer
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // IsChecked is left at the CheckBox default of false. The margin is 6 left, 4 top, 4 right
        // and 0 bottom.
        return new CheckBox
        {
            Content = "Výstrahy ČHMÚ",
            Margin = new Thickness(6, 4, 4, 0)
        };
    }
}
