/*
 * Supplies a large ribbon toggle button for the outlook of dangerous phenomena. It sits at index
 * 13 of the shared MeteoAlarm ribbon group and starts checked. Its Tag carries
 * MeteoAlarmType.ViewDanger, and the same enum value picks its icon.
 */
using System;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

class ViewDangerRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // The Wind button uses index 1 and the Water button index 6 on this same path, so indexes
        // must stay distinct to keep the order.
        var registration = new MenuControlRegistration()
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup",
            Index = 13
        };

        return registration;
    }

    public override System.Windows.FrameworkElement GetRegistrationControl()
    {
        // The icon file is named after the enum's integer value, so ViewDanger (14) loads
        // Images/32/14.png.
        var uri = $"/WELNEVEL.MeteoAlarmPlugin;component/Images/32/{(int)MeteoAlarmType.ViewDanger}.png";


        // The Tag holds an array of alert types, here with a single entry.
        var rtb = new RadRibbonToggleButton
        {
            Text = "Výhled jevů",
            ToolTip = "Výhled nebezpečných jevů",
            LargeImage = new BitmapImage(new Uri(uri, UriKind.Relative)),
            Size = ButtonSize.Large,
            IsChecked = true,
            Tag = new MeteoAlarmType[]
            {
                MeteoAlarmType.ViewDanger
            }
        };

        ScreenTip.SetTitle(rtb, rtb.Text);
        ScreenTip.SetDescription(rtb, "Výhled nebezpečných jevů");

        KeyTipService.SetAccessText(rtb, "");

        return rtb;
    }
}
