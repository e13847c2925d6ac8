/*
 * Holds a window's position, size and maximized state, and converts them to and from a
 * semicolon-separated text in the order Left, Top, Width, Height, Maximized.
 */
using System;
using WELNEVEL.Commons.Extensions.SystemExtensions;

namespace WPFAppCommonClasses
{
    public struct WindowBounds
    {
        public WindowBounds(double left, double top, double width, double height, bool maximized) : this()
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Maximized = maximized;
        }

        public double Top { get; set; }

        public double Left { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool Maximized { get; set; }

        public string Serialize()
        {
            return Serialize(this);
        }

        public static string Serialize(WindowBounds value)
        {
            // Example: Left 10, Top 20, Width 800, Height 600, not maximized gives
            // "10;20;800;600;False"; numbers are formatted with the current culture, which
            // Deserialize also uses to parse.
            return $"{value.Left};{value.Top};{value.Width};{value.Height};{value.Maximized}";
        }
        
        public static WindowBounds Deserialize(string value)
        {
            value.ThrowIfNull(() => value);
            // Parts beyond the fifth are ignored; fewer than five parts throw
            // IndexOutOfRangeException, and text that cannot be parsed throws FormatException.
            string[] splittedValue = value.Split(';');
            return new WindowBounds
            {
                Left = Convert.ToDouble(splittedValue[0]),
                Top = Convert.ToDouble(splittedValue[1]),
                Width = Convert.ToDouble(splittedValue[2]),
                Height = Convert.ToDouble(splittedValue[3]),
                Maximized = Convert.ToBoolean(splittedValue[4]),
            };
        }


    }
}
