using WELNEVEL.GisCore.PluginInterfaces;
using System.Windows;

namespace WELNEVEL.OrGISPlugin
{
    /// <summary>
    /// Line styles with Czech display names; the explicit numbers keep stored values stable when
    /// members are reordered.
    /// </summary>
    public enum LineType
    {
        // Shrnutí:
        //     A solid line style.
        [LocalizeDescription("Plná")]
        Solid = 0,
        // Shrnutí:
        //     A dash line style.
        [LocalizeDescription("Čárkovaná")]
        Dash = 1,
        // Shrnutí:
        //     A dash dot line style.
        [LocalizeDescription("Čerchovaná")]
        DashDot = 2,
        // Shrnutí:
        //     A dash dot dot line style.
        [LocalizeDescription("Čerchovaná se dvěma tečkama")]
        DashDotDot = 3,
        // Shrnutí:
        //     A dotted line style.
        [LocalizeDescription("Tečkovaná")]
        Dot = 4
    }
}
