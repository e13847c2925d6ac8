/*
 * String extensions that wrap text in HTML b, i and font tags for the report window's markup.
 */
namespace WELNEVEL.MapBookmarksPlugin.Windows
{
    public static class HtmlExtensions
    {
        public static string Bold(this string s)
        {
            return "<b>" + s + "</b>";
        }

        public static string Italic(this string s)
        {
            return "<i>" + s + "</i>";
        }

        public static string Font(this string s, int? size, string color = null)
        {
            // Size and color are each optional, e.g. Font(4) gives "<font size=4 >s</font>", and
            // the color value is written unquoted.
            var sizeStr = size == null
                ? string.Empty
                : $"size={size}";

            var colorStr = string.IsNullOrWhiteSpace(color)
                ? string.Empty
                : "color=" + color;

            return $"<font {sizeStr} {colorStr}>{s}</font>";
        }
    }
}
