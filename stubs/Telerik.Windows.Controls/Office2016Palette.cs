// Stand-in for Telerik UI for WPF: the Office 2016 palette; it keeps the values it is given.
using System.Windows.Media;

namespace Telerik.Windows.Controls;

public class Office2016Palette
{
    public static Office2016Palette Palette { get; } = new();
    public Color AccentColor { get; set; }
}
