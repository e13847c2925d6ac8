/*
 * Shared fill symbols for map polygons: one fully transparent default and four solid fills, each
 * with a colour set from an HTML hex string.
 */
using Esri.ArcGISRuntime.Symbology;
using System.Drawing;

namespace WELNEVEL.ENOutagesPlugin;

public static class Symbols
{
    /// <summary>
    /// Both the fill and the outline are transparent, so polygons drawn with this symbol are
    /// invisible.
    /// </summary>
    public static readonly SimpleFillSymbol Default = new SimpleFillSymbol()
    {
        Color = Color.Transparent,
        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Transparent, 0.2),
        Style = SimpleFillSymbolStyle.Solid
    };

    /// <summary>
    /// The coloured symbols differ only in fill colour; all of them use the same solid black
    /// outline of width 0.2.
    /// </summary>
    public static readonly SimpleFillSymbol Blue = new SimpleFillSymbol()
    {
        Color = ColorTranslator.FromHtml("#4293F5"),
        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 0.2),
        Style = SimpleFillSymbolStyle.Solid
    };

    public static readonly SimpleFillSymbol Green = new SimpleFillSymbol()
    {
        Color = ColorTranslator.FromHtml("#46C93A"),
        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 0.2),
        Style = SimpleFillSymbolStyle.Solid
    };

    public static readonly SimpleFillSymbol Yellow = new SimpleFillSymbol()
    {
        Color = ColorTranslator.FromHtml("#FFE66B"),
        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 0.2),
        Style = SimpleFillSymbolStyle.Solid
    };

    public static readonly SimpleFillSymbol Red = new SimpleFillSymbol()
    {
        Color = ColorTranslator.FromHtml("#F73939"),
        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 0.2),
        Style = SimpleFillSymbolStyle.Solid
    };
}
