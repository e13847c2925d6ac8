/*
 * Creates a ribbon tab titled Ostatní, with a screen tip and key tip O, registered with Path / and
 * Index 5.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem;

public class OthersRibbonTab : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        // Name is the class name, which is the first segment of the Paths used by
        // SettingsRibbonGroup and by both help buttons.
        var tab = new RadRibbonTab {
            Header = "Ostatní",
            Name = GetType().Name
        };
        ScreenTip.SetTitle(tab, "Ostatní");
        ScreenTip.SetDescription(tab, "Ostatní ovládací prvky");
        KeyTipService.SetAccessText(tab, "O");
        return tab;
    }

    public override MenuControlRegistration GetRegistration() => new() { Index = 5, MenuType = MenuControlType.Control, Path = "/" };
}
