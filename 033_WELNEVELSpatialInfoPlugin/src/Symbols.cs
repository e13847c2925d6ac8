/*
 * Builds a map pin marker as a layered composite symbol. It has a round head ringed in the
 * selected color, a downward triangular tail with the same two-tone outline, a white disc inside
 * the head and a black text label over that disc. The WPF-color overload only converts its two
 * colors and forwards to the System.Drawing overload, which builds every layer.
 */
using System.Drawing;

namespace WELNEVEL.SpatialInfoPlugin
{
    public class Symbols
    {
        public static Esri.ArcGISRuntime.Symbology.Symbol GetPinSymbol(System.Windows.Media.Color color, System.Windows.Media.Color selectedColor, string text)
        {
            // Each color is converted through its hex text form, which ColorTranslator.FromHtml
            // parses back into a System.Drawing color.
            Color c = System.Drawing.ColorTranslator.FromHtml(color.ToString());
            Color s = System.Drawing.ColorTranslator.FromHtml(selectedColor.ToString());

            return GetPinSymbol(c, s, text);

        }

        public static Esri.ArcGISRuntime.Symbology.Symbol GetPinSymbol(Color color, Color selectedColor, string text)
        {
            // Every layer shares this offset, so the whole pin is shifted rather than centered on
            // the map point: the head is drawn 35 units off it, and the tail is placed relative to
            // that.
            double PictureMarkerSymbol_OffsetY = 35;
            double PictureMarkerSymbol_OffsetX = 0;

            Esri.ArcGISRuntime.Symbology.CompositeSymbol symbol = new Esri.ArcGISRuntime.Symbology.CompositeSymbol();

            // Layers stack in the order added. This 38-size circle in selectedColor sits under the
            // 30-size circle in color, leaving a ring (38 - 30) / 2 = 4 wide around the head.
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol(Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle, selectedColor, 38)
            {
                OffsetY = PictureMarkerSymbol_OffsetY,
                OffsetX = PictureMarkerSymbol_OffsetX
            });
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol(Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle, color, 30)
            {
                OffsetY = PictureMarkerSymbol_OffsetY,
                OffsetX = PictureMarkerSymbol_OffsetX
            });

            // Angle 180 turns the triangle so it points away from the head. Its offset is 35 - 48
            // = -13, placing it 48 units from the head's center, and the 24-over-16 pair repeats
            // the two-color outline.
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol(Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Triangle, selectedColor, 24)
            {
                OffsetY = PictureMarkerSymbol_OffsetY - 48,
                OffsetX = PictureMarkerSymbol_OffsetX,
                Angle = 180
            });
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol(Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Triangle, color, 16)
            {
                OffsetY = PictureMarkerSymbol_OffsetY - 48,
                OffsetX = PictureMarkerSymbol_OffsetX,
                Angle = 180
            });

            // This 20-size disc inside the 30-size colored circle leaves a colored band (30 - 20)
            // / 2 = 5 wide and gives the label a white background.
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol(Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle, Color.White, 20)
            {
                OffsetY = PictureMarkerSymbol_OffsetY,
                OffsetX = PictureMarkerSymbol_OffsetX
            });

            // The label shares the head's offset, so it is anchored at the head's center with left
            // horizontal and middle vertical alignment.
            symbol.Symbols.Add(new Esri.ArcGISRuntime.Symbology.TextSymbol(text, Color.Black, 12, Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle) 
            { 
                OffsetY = PictureMarkerSymbol_OffsetY, 
                OffsetX = PictureMarkerSymbol_OffsetX 
            });

            return symbol;
        }
    }
}
