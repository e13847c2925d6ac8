/*
 * Registers a bold, vertically centred text label in the alarm ribbon group that starts hidden.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class NoAlarmsControl : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 places the label right after Temperature at 0.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 1, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Hidden, unlike Collapsed, still reserves the label's layout space, so making it visible
        // does not shift its neighbours.
        var result = new TextBlock
        {
            Text = "Žádné výstrahy",
            Visibility = Visibility.Hidden,
            VerticalAlignment = VerticalAlignment.Center,
            FontWeight = FontWeights.Bold
        };
        return result;
    }
}
