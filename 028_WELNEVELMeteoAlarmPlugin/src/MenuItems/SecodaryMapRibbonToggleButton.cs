/*
 * Adds a large settings toggle, starting checked, for showing alarms in the secondary map.
 * GetRegistration places it in the settings group and GetRegistrationControl builds it.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

internal class SecodaryMapRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 makes it the first toggle in the settings group, ahead of only-active at 1.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmSettingRibbonGroup", Index = 0, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Sekundární mapa",
            ToolTip = "Zobrazí výstrahy v sekundární mapě",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.MeteoAlarmPlugin;component/Images/secondaryMap.png",
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = MeteoAlarmType.Wind
        };
        // The screen-tip title copies Text, and the description repeats the ToolTip wording.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy v sekundární mapě");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
