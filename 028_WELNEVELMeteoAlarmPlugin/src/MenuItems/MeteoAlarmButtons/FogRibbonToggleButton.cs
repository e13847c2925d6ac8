/*
 * Adds a large fog-alarm toggle to the alarm ribbon group, starting checked. GetRegistration gives
 * its placement and GetRegistrationControl builds the button, tagged with the one MeteoAlarmType
 * it covers.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class FogRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 8 puts it after Fire at 7 and before Other at 9 among the buttons of the same
        // group.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 8, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/9.png";
        // Tag holds a one-element array, the same shape every alarm-type button in this group
        // uses.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Mlhy",
            ToolTip = "Mlhy",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Fog}
        };
        // The screen-tip title copies Text after the initializer has set it.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy mlhy");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
