/*
 * Adds a large settings toggle, starting checked, that limits the display to alarms with low, high
 * or extreme danger. GetRegistration places it in the settings group and GetRegistrationControl
 * builds it.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

internal class OnlyDangerRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 is the highest among the three settings toggles, so it comes last, after the
        // only-active toggle at 1.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmSettingRibbonGroup", Index = 2, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Pouze nebezpečí",
            ToolTip = "Zobrazí pouze výstrahy s nízkým, vysokým a extremním nebezpečím",
            LargeImage = new BitmapImage(new Uri("/WELNEVEL.MeteoAlarmPlugin;component/Images/onlyDanger.png",
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = MeteoAlarmType.Wind
        };
        // The screen-tip title reuses Text, and the description repeats the ToolTip wording.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí pouze výstrahy s nízkým, vysokým a extremním nebezpečím");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
