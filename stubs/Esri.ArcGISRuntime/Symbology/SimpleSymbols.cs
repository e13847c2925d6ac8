// Stand-in for the Esri ArcGIS Maps SDK: simple, composite and text symbols; they keep what they are given, nothing is drawn.
using System.Drawing;

namespace Esri.ArcGISRuntime.Symbology;

public enum SimpleMarkerSymbolStyle { Circle, Diamond }

public enum SimpleLineSymbolStyle { Solid }

public enum SimpleFillSymbolStyle { Solid }

public enum HorizontalAlignment { Left }

public enum VerticalAlignment { Middle }

public enum FontWeight { Normal }

public class SimpleMarkerSymbol : Symbol
{
    public SimpleMarkerSymbol()
    {
    }

    public SimpleMarkerSymbol(SimpleMarkerSymbolStyle style, Color color, double size)
    {
        Style = style;
        Color = color;
        Size = size;
    }

    public SimpleMarkerSymbolStyle Style { get; set; }
    public Color Color { get; set; }
    public double Size { get; set; }
    public double OffsetX { get; set; }
    public double OffsetY { get; set; }
}

public class SimpleLineSymbol(SimpleLineSymbolStyle style, Color color, double width) : Symbol
{
    public SimpleLineSymbolStyle Style { get; set; } = style;
    public Color Color { get; set; } = color;
    public double Width { get; set; } = width;
}

public class SimpleFillSymbol(SimpleFillSymbolStyle style, Color color, SimpleLineSymbol outline) : Symbol
{
    public SimpleFillSymbolStyle Style { get; set; } = style;
    public Color Color { get; set; } = color;
    public SimpleLineSymbol Outline { get; set; } = outline;
}

public class CompositeSymbol : Symbol
{
    public CompositeSymbol()
    {
    }

    public CompositeSymbol(IEnumerable<Symbol> symbols) => Symbols.AddRange(symbols);

    public List<Symbol> Symbols { get; } = new();
}

public class TextSymbol : Symbol
{
    public TextSymbol()
    {
    }

    public TextSymbol(string text, Color color, double size, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
    {
        Text = text;
        Color = color;
        Size = size;
        HorizontalAlignment = horizontalAlignment;
        VerticalAlignment = verticalAlignment;
    }

    public string Text { get; set; }
    public Color Color { get; set; }
    public double Size { get; set; }
    public HorizontalAlignment HorizontalAlignment { get; set; }
    public VerticalAlignment VerticalAlignment { get; set; }
    public FontWeight FontWeight { get; set; }
    public double OffsetX { get; set; }
    public double OffsetY { get; set; }
}
