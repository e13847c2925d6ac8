using Telerik.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using ImageSource = System.Windows.Media.ImageSource;


namespace TelerikUtils.Glyphs
{

    public class GlyphUtils
    {
        public static ImageSource GetGlyphImageSource(string glyphCode, System.Windows.Media.Brush brush = null, int fontSize = 12)
        {
            if(brush == null)
            {
                brush = Brushes.Black;
            }
            // The glyph is drawn with the TelerikWebUI font, so codes must belong to that font.
            return RadGlyph.GetImageSource(GetGlyph(glyphCode), fontSize, brush, "TelerikWebUI");
        }

        private static string GetGlyph(string hexCode)
        {
            // Takes the four hex digits after "&#x", for example "&#xe703;" gives 0xE703, and
            // turns them into one char; shorter strings or other digits throw.
            return ((char)int.Parse(hexCode.Substring(3, 4), System.Globalization.NumberStyles.HexNumber)).ToString();
        }
    }
}
