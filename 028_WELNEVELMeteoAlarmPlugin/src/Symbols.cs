/*
 * Shared fill symbols for painting areas by warning level, plus a transparent and a black no-data
 * symbol. The fields are static readonly references, but the symbol objects are mutable:
 * SetSymbolColors changes the fills of the four level symbols in place, so every user holding
 * these instances sees the new colours. Only the no-data symbol has a visible outline; the others
 * use transparent 0.2-width outlines.
 */
using System.Drawing;
using Esri.ArcGISRuntime.Symbology;


namespace WELNEVEL.MeteoAlarmPlugin
{
    public static class Symbols
    {
        public static readonly SimpleFillSymbol TransparentSymbol = new SimpleFillSymbol { Color = Color.Transparent, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2), Style = SimpleFillSymbolStyle.Solid };
        public static readonly SimpleFillSymbol NoDataSymbol = new SimpleFillSymbol { Color = Color.Black, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 0.2), Style = SimpleFillSymbolStyle.Solid };
        public static readonly SimpleFillSymbol NormalLevelSymbol = new SimpleFillSymbol { Color = Color.Green, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2), Style = SimpleFillSymbolStyle.Solid };
        public static readonly SimpleFillSymbol LowLevelSymbol = new SimpleFillSymbol { Color = Color.Yellow, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2), Style = SimpleFillSymbolStyle.Solid };
        public static readonly SimpleFillSymbol HighLevelSymbol = new SimpleFillSymbol { Color = Color.Orange, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2), Style = SimpleFillSymbolStyle.Solid};
        public static readonly SimpleFillSymbol ExtremeLevelSymbol = new SimpleFillSymbol { Color = Color.Red, Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2), Style = SimpleFillSymbolStyle.Solid };


        /// <summary>
        /// Only the fill colour of the level symbols changes; outlines, TransparentSymbol and
        /// NoDataSymbol keep their settings.
        /// </summary>
        public static void SetSymbolColors(Color normal, Color low, Color high, Color extrem)
        {
            ExtremeLevelSymbol.Color = extrem;
            HighLevelSymbol.Color = high;
            LowLevelSymbol.Color = low;
            NormalLevelSymbol.Color = normal;
        }
    }
}
