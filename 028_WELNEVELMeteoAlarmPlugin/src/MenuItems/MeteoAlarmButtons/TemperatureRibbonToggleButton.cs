/*
 * Adds a large temperature toggle to the alarm ribbon group, starting checked. GetRegistration
 * gives its placement and GetRegistrationControl builds the button, which stands for two
 * temperature-related MeteoAlarmType values.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class TemperatureRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 0 is the lowest in the group, so this button comes first, ahead of the label at 1.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 0, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/1.png";
        // Tag holds both temperature types, so a single toggle covers them together.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Teploty",
            ToolTip = "Teploty",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Temperature, MeteoAlarmType.TemperatureUnderZero}
        };
        // The title reuses Text, so it must be set after the initializer.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy zvýšených teplot");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
