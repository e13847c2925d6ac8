/*
 * Adds a large rain-alarm toggle to the alarm ribbon group, starting checked. GetRegistration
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

internal class RainRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 5 places it after Storm at 4 and before Fire at 7 among the group's buttons.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 5, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/6.png";
        // Tag wraps the single type in an array, the shape all alarm-type buttons here share.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Dešťové srážky",
            ToolTip = "Dešťové srážky",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Rain}
        };
        // The title copies Text, so renaming the button label also changes the screen tip.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy dešťových srážek");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
