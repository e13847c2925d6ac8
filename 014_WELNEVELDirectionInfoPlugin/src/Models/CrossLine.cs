using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WELNEVEL.DirectionInfoPlugin.Models
{
    /// <summary>
    /// A screen line from (X1, Y1) to (X2, Y2) crossed at its end by a bar HeadWidth long.
    /// </summary>
    public class CrossLine : Shape
    {
        public static readonly DependencyProperty X1Property = Arrow.Register(nameof(X1), typeof(CrossLine));
        public static readonly DependencyProperty Y1Property = Arrow.Register(nameof(Y1), typeof(CrossLine));
        public static readonly DependencyProperty X2Property = Arrow.Register(nameof(X2), typeof(CrossLine));
        public static readonly DependencyProperty Y2Property = Arrow.Register(nameof(Y2), typeof(CrossLine));
        public static readonly DependencyProperty HeadWidthProperty = Arrow.Register(nameof(HeadWidth), typeof(CrossLine));

        public double X1 { get => (double)GetValue(X1Property); set => SetValue(X1Property, value); }
        public double Y1 { get => (double)GetValue(Y1Property); set => SetValue(Y1Property, value); }
        public double X2 { get => (double)GetValue(X2Property); set => SetValue(X2Property, value); }
        public double Y2 { get => (double)GetValue(Y2Property); set => SetValue(Y2Property, value); }
        public double HeadWidth { get => (double)GetValue(HeadWidthProperty); set => SetValue(HeadWidthProperty, value); }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var start = new Point(X1, Y1);
                var end = new Point(X2, Y2);
                Vector along = end - start;
                if (along.Length > 0)
                {
                    along.Normalize();
                }

                Vector halfBar = new Vector(-along.Y, along.X) * (HeadWidth / 2);
                var geometry = new GeometryGroup();
                geometry.Children.Add(new LineGeometry(start, end));
                geometry.Children.Add(new LineGeometry(end + halfBar, end - halfBar));
                geometry.Freeze();
                return geometry;
            }
        }
    }
}
