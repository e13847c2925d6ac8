// Stand-in for Telerik UI for WPF: the small image of ribbon buttons; a large button shows LargeImage, a smaller one SmallImage, each falling back to the other.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls;

public partial class RadRibbonButton
{
    public static readonly DependencyProperty SmallImageProperty =
        DependencyProperty.Register(nameof(SmallImage), typeof(ImageSource), typeof(RadRibbonButton));

    public ImageSource SmallImage { get => (ImageSource)GetValue(SmallImageProperty); set => SetValue(SmallImageProperty, value); }
}

public partial class RadRibbonToggleButton
{
    public static readonly DependencyProperty SmallImageProperty =
        DependencyProperty.Register(nameof(SmallImage), typeof(ImageSource), typeof(RadRibbonToggleButton));

    public ImageSource SmallImage { get => (ImageSource)GetValue(SmallImageProperty); set => SetValue(SmallImageProperty, value); }
}

internal class RibbonImage : IMultiValueConverter
{
    private static readonly RibbonImage Instance = new();

    // The button's content: its image above its text.
    public static StackPanel Content(object button)
    {
        var image = new Image { MaxWidth = 32, MaxHeight = 32 };
        image.SetBinding(Image.SourceProperty, Binding(button));
        var text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
        text.SetBinding(TextBlock.TextProperty, new Binding("Text") { Source = button });
        return new StackPanel { Children = { image, text } };
    }

    public static MultiBinding Binding(object button)
    {
        var binding = new MultiBinding { Converter = Instance };
        foreach (var path in new[] { "LargeImage", "SmallImage", "Size" })
            binding.Bindings.Add(new Binding(path) { Source = button });
        return binding;
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var large = values[0] as ImageSource;
        var small = values[1] as ImageSource;
        return values[2] is ButtonSize.Large ? large ?? small : small ?? large;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
