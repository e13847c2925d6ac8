/*
 * Adds a large snow toggle to the alarm ribbon group, starting checked. GetRegistration gives its
 * placement and GetRegistrationControl builds the button, which represents three snow-related
 * MeteoAlarmType values together.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class SnowRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 2 places it after the label at 1 and before Ice at 3 within the group.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 2, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/3.png";
        // The ToolTip is longer than Text, while the screen-tip title below uses only the short
        // Text. Tag groups three types under this one toggle.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Sněhové srážky",
            ToolTip = "Sněhové srážky a sněhové jevy spojené se zesíleným větrem",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Snow, MeteoAlarmType.SnowPhenomenon, MeteoAlarmType.Snowfall}
        };
        // The title must follow the initializer because it reads result.Text.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy sněhových srážek a sněhových jevů spojených se zesíleným větrem");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
