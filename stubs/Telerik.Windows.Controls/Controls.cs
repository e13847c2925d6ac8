// Stand-in for Telerik UI for WPF: basic controls, glyph images and converters, on the nearest WPF controls.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls;

public class RadButton : Button { }

public class RadProgressBar : ProgressBar { }

// While busy, its content is disabled.
public class RadBusyIndicator : ContentControl
{
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool),
        typeof(RadBusyIndicator), new PropertyMetadata(false, (d, e) => ((UIElement)d).IsEnabled = !(bool)e.NewValue));

    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    public object BusyContent { get; set; }
}

public static class RadGlyph
{
    // Draws the glyph text in the given font; a font that is not installed falls back to the system one.
    public static ImageSource GetImageSource(string glyph, double fontSize, Brush foreground, string fontFamily)
    {
        var text = new FormattedText(glyph, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
            new Typeface(fontFamily), fontSize, foreground, 1.0);
        var drawing = new DrawingGroup();
        using (var context = drawing.Open())
            context.DrawText(text, new Point());
        drawing.Freeze();
        return new DrawingImage(drawing);
    }
}

public class InvertedBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
}
