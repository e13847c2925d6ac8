/*
 * Draws one labelled line on a WPF panel in screen coordinates. The constructor builds an arrow or
 * cross-line shape from (x1, y1) to (x2, y2), adds a bold label rotated along the line at its
 * midpoint, and places both on the parent panel. Remove takes the same two elements off that
 * panel. Neither element takes hit tests, so mouse input reaches what lies beneath.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace WELNEVEL.DirectionInfoPlugin.Models
{
    public class ScreenArrow
    {
        private readonly System.Windows.Shapes.Shape _arrow;
        private readonly Label _label;
        private readonly Panel _parent;

        public ScreenArrow(double x1, double x2, double y1, double y2, string text, Color lineColor, Color textColor,
            Color textBackGroundColor, double lineThickness, double fontSize, Panel parent, bool isArrow)
        {
            _parent = parent;
            // Head size scales with thickness: a thickness of 5 gives an arrow head 25 wide and 15
            // high, while the cross-line gets only a HeadWidth of 15.
            if (isArrow)
            {
                _arrow = new Arrow()
                {
                    X1 = x1,
                    X2 = x2,
                    Y1 = y1,
                    Y2 = y2,
                    Stroke = new SolidColorBrush(lineColor),
                    StrokeThickness = lineThickness,
                    HeadWidth = lineThickness * 5,
                    HeadHeight = lineThickness * 3,
                    IsHitTestVisible = false
                };
            }
            else
            {
                _arrow = new CrossLine()
                {
                    X1 = x1,
                    X2 = x2,
                    Y1 = y1,
                    Y2 = y2,
                    Stroke = new SolidColorBrush(lineColor),
                    StrokeThickness = lineThickness,
                    HeadWidth = lineThickness * 3,
                    IsHitTestVisible = false
                };
            }

            var angle = GetAngle(x1, x2, y1, y2);
            // Folds the angle into -90 to 90 so the text never reads upside down. For example, a
            // line from (0,0) to (10,0) gives vector (-10,0) and angle -180, which becomes 0.
            if (angle > 90 || angle < -90)
            {
                angle += 180;
            }
            var textCenter = GetCenterOfPoints(x1, x2, y1, y2);
            _label = new Label
            {
                Content = text,
                Foreground = new SolidColorBrush(textColor),
                Background = new SolidColorBrush(textBackGroundColor),
                FontSize = fontSize,
                FontWeight = FontWeights.Bold,
                IsHitTestVisible = false,
            };
            _label.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            _label.RenderTransform = new RotateTransform(angle);
            // The margin puts the label's top-left corner, not its center, at the midpoint, e.g.
            // (0,0) and (10,4) give (5,2). The rotation turns about that corner because the
            // transform origin keeps its default.
            _label.Margin = new Thickness(textCenter.X, textCenter.Y, 0, 0);
            _parent?.Children.Add(_arrow);
            // With a null parent nothing is added, and Remove likewise does nothing.
            _parent?.Children.Add(_label);

        }

        public void Remove()
        {
            _parent?.Children.Remove(_arrow);
            _parent?.Children.Remove(_label);
        }

        private System.Windows.Point GetCenterOfPoints(double x1, double x2, double y1, double y2)
        {
            var xCenter = x1 + x2;
            var yCenter = y1 + y2;
            return new System.Windows.Point(xCenter / 2, yCenter / 2);
        }

        private double GetAngle(double x1, double x2, double y1, double y2)
        {
            var v1 = new Vector(x1 - x2, y1 - y2);
            var v2 = new Vector(1,0);
            // Vector.AngleBetween returns degrees from v1 to the x-axis, so negating it gives the
            // direction from the second point to the first. This angle is measured in screen
            // space, where y grows downward.
            return -Vector.AngleBetween(v1, v2);
        }
    }
}
