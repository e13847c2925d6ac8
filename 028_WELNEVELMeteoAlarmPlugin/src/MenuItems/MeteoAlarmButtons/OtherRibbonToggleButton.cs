/*
 * Adds a large toggle for alarms of the Other type to the alarm ribbon group, starting checked.
 * GetRegistration gives its placement and GetRegistrationControl builds the button, tagged with a
 * one-element MeteoAlarmType array.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class OtherRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 9 places it after Fog at 8 and before Smog at 11 within the same group.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 9, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/10.png";
        // Tag is an array even for a single type, matching the multi-type buttons in this group.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Jiný jev",
            ToolTip = "jiný jev",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Other}
        };
        // The screen-tip title reuses Text, which the initializer has already set.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí jiné výstrahy");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
