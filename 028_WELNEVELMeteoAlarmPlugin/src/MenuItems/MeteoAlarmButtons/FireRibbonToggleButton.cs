/*
 * Adds a large fire-alarm toggle to the alarm ribbon group, starting checked. GetRegistration
 * tells the host where to place it, and GetRegistrationControl builds the button and tags it with
 * the MeteoAlarmType it stands for.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems.MeteoAlarmButtons;

internal class FireRibbonToggleButton : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 7 orders this button among the others in the same group, after Rain at 5 and
        // before Fog at 8.
        return new MenuControlRegistration
        {
            Path = "MeteoAlarmRibbonTab/MeteoAlarmRibbonGroup", Index = 7, MenuType = MenuControlType.RibbonControl
        };
    }

    public override FrameworkElement GetRegistrationControl()
    {
        var uri = "/WELNEVEL.MeteoAlarmPlugin;component/Images/32/8.png";
        // Tag is a one-element array rather than a bare value, so it has the same shape as
        // multi-type buttons such as Ice and Smog.
        var result = new RadRibbonToggleButton
        {
            IsChecked = true,
            Text = "Požáry",
            ToolTip = "Požáry",
            LargeImage = new BitmapImage(new Uri(uri,
                UriKind.Relative)),
            Size = ButtonSize.Large,
            Tag = new[] {MeteoAlarmType.Fire}
        };
        // The title reuses Text, so it must come after the initializer that sets Text.
        ScreenTip.SetTitle(result, result.Text);
        ScreenTip.SetDescription(result, "Zobrazí výstrahy požárů");
        KeyTipService.SetAccessText(result, "");
        return result;
    }
}
