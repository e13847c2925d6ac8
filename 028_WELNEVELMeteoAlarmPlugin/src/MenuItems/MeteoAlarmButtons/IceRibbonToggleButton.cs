/*
 * Adds a large ice toggle to the alarm ribbon group, starting checked. GetRegistration gives its
 * placement under the tab and group, and GetRegistrationControl builds the button, which stands
 * for three related MeteoAlarmType values at once.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class IceRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 3 places it after Snow at 2 and before Storm at 4 within the same group.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 3, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/4.png";
        // Tag lists three types, so this single toggle represents all three together and none of
        // them can be switched separately through it.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Led a námraza",
            ToolTip = "Led a námraza",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Ice, MeteoAlarmType.IcePhenomenon, MeteoAlarmType.SlipperyIce}
        };
        // The title is taken from Text, so both change together.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy led a námraza");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
