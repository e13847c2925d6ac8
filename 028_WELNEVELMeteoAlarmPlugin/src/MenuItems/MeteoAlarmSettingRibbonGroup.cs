/*
 * Creates the settings ribbon group under MeteoAlarmRibbonTab, which holds the three settings
 * toggles. It reuses the same icon as the alarm group.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

public class MeteoAlarmSettingRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // Index 1 places this group after the alarm group at 0 on the same tab.
        return new MenuControlRegistration {Path = "MeteoAlarmRibbonTab/", Index = 1, MenuType = MenuControlType.RibbonControl};
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name becomes "MeteoAlarmSettingRibbonGroup", the second Path segment used by the
        // secondary-map, only-active and only-danger toggles.
        RadRibbonGroup result = new RadRibbonGroup
        {
            Header = "Nastavení",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.MeteoAlarmPlugin;component/Images/Alarms.png", UriKind.Relative)),
        };
        return result;
    }
}
