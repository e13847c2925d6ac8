/*
 * Supplies a large wind-warning toggle button at index 1 of the shared MeteoAlarm ribbon group,
 * the lowest index used by these buttons. The button starts checked, and its Tag carries
 * MeteoAlarmType.Wind, which also picks its icon.
 */
using System;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

class WindRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 puts this button before Water (6) and the outlook button (13) on the same path.
        var registration = new MenuControlRegistration()
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup",
            Index = 1
        };

        return registration;
    }

    public override System.Windows.FrameworkElement GetRegistrationControl()
    {
        // The icon file is named after the enum's integer value, so Wind (2) loads
        // Images/32/2.png.
        var uri = $"/WELNEVEL.MeteoAlarmPlugin;component/Images/32/{(int)MeteoAlarmType.Wind}.png";


        // The Tag holds an array of alert types, here with a single entry.
        var rtb = new RadRibbonToggleButton
        {
            Text = "Vítr",
            ToolTip = "Vítr",
            LargeImage = new BitmapImage(new Uri(uri, UriKind.Relative)),
            Size = ButtonSize.Large,
            IsChecked = true,
            Tag = new MeteoAlarmType[]
            {
                MeteoAlarmType.Wind
            }
        };

        ScreenTip.SetTitle(rtb, rtb.Text);
        ScreenTip.SetDescription(rtb, "Zobrazí výstrahy větru");

        KeyTipService.SetAccessText(rtb, "");

        return rtb;
    }
}
