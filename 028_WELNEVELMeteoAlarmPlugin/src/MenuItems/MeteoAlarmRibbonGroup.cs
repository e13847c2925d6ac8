/*
 * Creates the ribbon group titled for alarms under MeteoAlarmRibbonTab. This group is the
 * container that every alarm-type button and the hidden label register into.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

public class MeteoAlarmRibbonGroup : MenuControl
{
    public override MenuControlRegistration GetRegistration()
    {
        // The Path names only the tab, with a trailing slash. Index 0 puts this group before the
        // settings group at 1.
        return new MenuControlRegistration {Path = "MeteoAlarmRibbonTab/", Index = 0, MenuType = MenuControlType.RibbonControl};
    }

    public override FrameworkElement GetRegistrationControl()
    {
        // Name comes from GetType().Name, giving "MeteoAlarmRibbonGroup", which is the second
        // segment of the Path every alarm button registers under. Renaming the class therefore
        // moves those buttons' target.
        RadRibbonGroup result = new RadRibbonGroup
        {
            Header = "Výstrahy",
            Name = GetType().Name,
            Icon = new BitmapImage(new Uri("/WELNEVEL.MeteoAlarmPlugin;component/Images/Alarms.png", UriKind.Relative)),
        };
        return result;
    }
}
