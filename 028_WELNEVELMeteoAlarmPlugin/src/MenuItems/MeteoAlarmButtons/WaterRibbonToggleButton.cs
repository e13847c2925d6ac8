/*
 * Supplies a large flood-warning toggle button at index 6 of the shared MeteoAlarm ribbon group.
 * The button starts checked, and its Tag carries MeteoAlarmType.Water, the same value that picks
 * its icon.
 */
using System;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

class WaterRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 6 places this button between Wind (1) and the outlook button (13) on the same
        // path.
        var registration = new MenuControlRegistration()
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup",
            Index = 6
        };

        return registration;
    }

    public override System.Windows.FrameworkElement GetRegistrationControl()
    {
        // The icon file is named after the enum's integer value, so Water (7) loads
        // Images/32/7.png.
        var uri = $"/WELNEVEL.MeteoAlarmPlugin;component/Images/32/{(int)MeteoAlarmType.Water}.png";


        // The Tag holds an array of alert types, here with a single entry.
        var rtb = new RadRibbonToggleButton
        {
            Text = "Povodně",
            ToolTip = "Povodně",
            LargeImage = new BitmapImage(new Uri(uri, UriKind.Relative)),
            Size = ButtonSize.Large,
            IsChecked = true,
            Tag = new MeteoAlarmType[]
            {
                MeteoAlarmType.Water
            }
        };

        ScreenTip.SetTitle(rtb, rtb.Text);
        ScreenTip.SetDescription(rtb, "Zobrazí výstrahy povodní");

        KeyTipService.SetAccessText(rtb, "");

        return rtb;
    }
}
