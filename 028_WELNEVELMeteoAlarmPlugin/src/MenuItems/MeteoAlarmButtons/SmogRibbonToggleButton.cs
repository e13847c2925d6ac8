/*
 * Adds a large smog toggle to the alarm ribbon group, starting checked. GetRegistration gives its
 * placement and GetRegistrationControl builds the button, which stands for four MeteoAlarmType
 * values at once.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class SmogRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 11 is the highest among the buttons registered in this group, so it sorts after
        // Other at 9.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 11, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/12.png";
        // Tag carries four types, so one toggle covers them all together and none can be toggled
        // alone through this button.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Smogová situace",
            ToolTip = "Smogová situace",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.PM10, MeteoAlarmType.NO2, MeteoAlarmType.O3, MeteoAlarmType.S02}
        };
        // The screen-tip title reuses Text after the initializer sets it.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy smogové situace");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
