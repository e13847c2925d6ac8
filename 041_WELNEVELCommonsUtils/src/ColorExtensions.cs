using System.Windows.Media;

namespace WELNEVEL.Commons.Utils;

/// <summary>
/// WPF colours to the System.Drawing colours that map symbols take.
/// </summary>
public static class ColorExtensions
{
    public static System.Drawing.Color ToColor(this Color color) => System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

    public static System.Drawing.Color ToColor(this SolidColorBrush brush) => brush.Color.ToColor();
}
