using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace WELNEVEL.JalnoRio.MenuItems;

/// <summary>
/// The shell's ribbon tabs, named here for the menu paths that take their names with nameof.
/// </summary>
internal static class HomeRibbonTab;

internal static class OthersRibbonTab;

/// <summary>
/// Screen tip and key tip set in the initializer chain of a ribbon control; each returns the control.
/// </summary>
internal static class RibbonExtensions
{
    public static T SetScreenTip<T>(this T element, string title, string description = null) where T : DependencyObject
    {
        ScreenTip.SetTitle(element, title);
        ScreenTip.SetDescription(element, description);
        return element;
    }

    public static T SetKeyTip<T>(this T element, string keyTip) where T : DependencyObject
    {
        KeyTipService.SetAccessText(element, keyTip);
        return element;
    }
}
