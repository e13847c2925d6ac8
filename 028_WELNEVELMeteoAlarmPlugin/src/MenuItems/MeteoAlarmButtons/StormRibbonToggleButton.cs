/*
 * Adds a large storm-alarm toggle to the alarm ribbon group, starting checked. GetRegistration
 * gives its placement and GetRegistrationControl builds the button, tagged with a one-element
 * MeteoAlarmType array.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class StormRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 4 places it after Ice at 3 and before Rain at 5 within the same group.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 4, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/5.png";
        // The ToolTip is longer than Text. Tag keeps the array shape the other alarm-type buttons
        // use.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Bouřky",
            ToolTip = "Bouřky s doprovodnímy jevy",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Storm}
        };
        // The screen-tip title comes from the short Text, not from the longer ToolTip.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy bouřek s doprovodnímy jevy");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
