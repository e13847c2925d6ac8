// Stand-in for Telerik UI for WPF: application theme and palettes; they keep the values they are given and draw nothing.
using System.Windows.Media;

namespace Telerik.Windows.Controls;

public abstract class Theme { }

public class Windows8Theme : Theme { }

public class VisualStudio2019Theme : Theme { }

public static class StyleManager
{
    public static Theme ApplicationTheme { get; set; }
}

public class Windows8Palette
{
    public static Windows8Palette Palette { get; } = new();
    public Color AccentColor { get; set; }
    public Color BasicColor { get; set; }
    public Color StrongColor { get; set; }
    public Color MainColor { get; set; }
    public Color MarkerColor { get; set; }
    public double DisabledOpacity { get; set; }
    public double FontSize { get; set; } = System.Windows.SystemFonts.MessageFontSize;
    public double FontSizeL { get; set; } = 14;
    public double FontSizeXL { get; set; } = 16;
}

public class VisualStudio2019Palette
{
    public static VisualStudio2019Palette Palette { get; } = new();
    public Color AccentColor { get; set; }
    public Color AccentMainColor { get; set; }
    public Color AccentDarkColor { get; set; }
    public Color AccentSecondaryDarkColor { get; set; }
    public Color AccentMouseOverColor { get; set; }
    public Color AccentFocusedColor { get; set; }
    public Color AccentForegroundColor { get; set; }
    public Color ValidationColor { get; set; }
    public Color BasicColor { get; set; }
    public Color SemiBasicColor { get; set; }
    public Color PrimaryColor { get; set; }
    public Color SecondaryColor { get; set; }
    public Color MarkerColor { get; set; }
    public Color MarkerInvertedColor { get; set; }
    public Color IconColor { get; set; }
    public Color AlternativeColor { get; set; }
    public Color MouseOverColor { get; set; }
    public Color ComplementaryColor { get; set; }
    public Color MainColor { get; set; }
    public Color HeaderColor { get; set; }
    public Color DockingBackgroundColor { get; set; }
    public Color ReadOnlyBackgroundColor { get; set; }
    public Color ReadOnlyBorderColor { get; set; }
    public double DisabledOpacity { get; set; }
    public double ReadOnlyOpacity { get; set; }
}
