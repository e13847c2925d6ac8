/*
 * Adds a large settings toggle, starting checked, that switches between showing only currently
 * valid alarms and showing all of them from issue. GetRegistration places it in the settings group
 * and GetRegistrationControl builds it.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

internal class OnlyActiveDangerRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 puts it between the secondary-map toggle at 0 and the only-danger toggle at 2.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmSettingRibbonGroup", Index = 1, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Unlike the alarm-type buttons, it sets no Tag.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Pouze platné",
            ToolTip = "Zobrazovat jen platné výstrahy, nebo všechny už od jejich vyhlášení",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.MeteoAlarmPlugin;component/Images/onlyActive.png",
                UriKind.Relative)),
            Size = ButtonSize.Large
        };
        // The title comes from Text, and the description repeats the ToolTip wording.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazovat jen platné výstrahy, nebo všechny už od jejich vyhlášení");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
