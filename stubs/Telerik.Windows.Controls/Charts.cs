// Stand-in for Telerik UI for WPF: the cartesian chart, its series and axes; the series keep their items, nothing is drawn or laid out.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Charting
{
    public struct RadRect(double x, double y, double width, double height)
    {
        public double X { get; } = x;
        public double Y { get; } = y;
        public double Width { get; } = width;
        public double Height { get; } = height;

        public bool Contains(double x, double y) => x >= X && x <= X + Width && y >= Y && y <= Y + Height && Width > 0 && Height > 0;
    }

    public class CategoricalDataPoint
    {
        public int CollectionIndex { get; init; }
        // Nothing is laid out, so every slot is empty.
        public RadRect LayoutSlot { get; init; }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianAxis : Control { }

    public class CategoricalAxis : CartesianAxis { }

    public class LinearAxis : CartesianAxis { }

    public abstract class CartesianSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(CartesianSeries));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string CategoryBinding { get; set; }
        public string ValueBinding { get; set; }

        // One point an item, in item order.
        public IEnumerable<CategoricalDataPoint> DataPoints =>
            ItemsSource?.Cast<object>().Select((_, i) => new CategoricalDataPoint { CollectionIndex = i }) ?? [];
    }

    public class AreaSeries : CartesianSeries { }

    public class BarSeries : CartesianSeries { }
}

namespace Telerik.Windows.Controls
{
    // The series are its items, so they share its data context.
    public class RadCartesianChart : ItemsControl
    {
        public CartesianAxis HorizontalAxis { get; set; }
        public CartesianAxis VerticalAxis { get; set; }
        public ItemCollection Series => Items;
    }
}
