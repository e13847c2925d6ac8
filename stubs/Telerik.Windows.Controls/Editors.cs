// Stand-in for Telerik UI for WPF: colour picker and numeric up-down on the nearest WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls;

public class RadColorPicker : ContentControl
{
    public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(nameof(SelectedColor),
        typeof(Color), typeof(RadColorPicker), new FrameworkPropertyMetadata(default(Color), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public Color SelectedColor
    {
        get => (Color)GetValue(SelectedColorProperty);
        set => SetValue(SelectedColorProperty, value);
    }

    public Color AutomaticColor { get; set; }
    public string MainPaletteHeaderText { get; set; }
    public string StandardPaletteHeaderText { get; set; }
    public string RecentColorsHeaderText { get; set; }
    public string NoColorText { get; set; }
    public Visibility StandardPaletteVisibility { get; set; }
    public Visibility NoColorVisibility { get; set; }
    public bool IsRecentColorsActive { get; set; }
}

// The range is open: the callers set no bounds and bind sizes of any value.
public abstract class RadRangeBase : RangeBase
{
    protected RadRangeBase() => (Minimum, Maximum) = (double.MinValue, double.MaxValue);
}

public class RadNumericUpDown : RadRangeBase
{
    public bool IsInteger { get; set; }
}
