/*
 * Creates the top-level ribbon tab that both alarm groups register under, linked to a contextual
 * group by name.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems;

public class MeteoAlarmRibbonTab : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Name becomes "MeteoAlarmRibbonTab", the first segment of every child Path. The nameof
        // call turns the contextual group type into its name string, which a type rename keeps in
        // step.
        RadRibbonTab result = new RadRibbonTab
        {
            Header = "Výstrahy ČHMÚ",
            Name = GetType().Name,
            ContextualGroupName = nameof(MeteoAlarmContextualGroup),
        };
        // "V" is the keyboard access key shown for this tab.
        KeyTipService.SetAccessText(result, "V");
        return result;
    }

    public override MenuControlRegistration GetRegistration()
    {
        // Path "/" registers the tab at the root.
        return new MenuControlRegistration {Index = 99, MenuType = MenuControlType.RibbonControl, Path = "/"};
    }
}
