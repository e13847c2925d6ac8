// Stand-in for the Esri ArcGIS Maps SDK: simple, composite and text symbols; they keep what they are given, nothing is drawn.
using System.Drawing;

namespace Esri.ArcGISRuntime.Symbology;

public enum SimpleMarkerSymbolStyle { Circle, Diamond, X, Cross, Square, Triangle }

/// <summary>
/// This stub has fewer line styles than the SDK, which also has Null and long-dash styles. Symbol
/// JSON naming one of those styles fails to parse here.
/// </summary>
public enum SimpleLineSymbolStyle { Solid, Dash, DashDot, DashDotDot, Dot, ShortDash, ShortDot }

/// <summary>
/// This stub has fewer fill styles than the SDK, which also has Cross, Horizontal and Vertical.
/// </summary>
public enum SimpleFillSymbolStyle { Solid, Null, ForwardDiagonal, DiagonalCross, BackwardDiagonal }

public enum HorizontalAlignment { Left, Center, Right }

public enum VerticalAlignment { Middle, Top, Baseline, Center = Middle }

public enum FontWeight { Normal, Bold }

public class SimpleMarkerSymbol : MarkerSymbol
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
    public SimpleLineSymbol Outline { get; set; }
    public double Angle { get; set; }
    public double OffsetX { get; set; }
    public double OffsetY { get; set; }
}

public class SimpleLineSymbol(SimpleLineSymbolStyle style, Color color, double width) : LineSymbol(color, width)
{
    public SimpleLineSymbol() : this(SimpleLineSymbolStyle.Solid, Color.Empty, 1)
    {
    }

    public SimpleLineSymbolStyle Style { get; set; } = style;
}

public class SimpleFillSymbol(SimpleFillSymbolStyle style, Color color, SimpleLineSymbol outline) : FillSymbol
{
    public SimpleFillSymbol() : this(SimpleFillSymbolStyle.Solid, Color.Empty, null)
    {
    }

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

public class TextSymbol : MarkerSymbol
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
    public string FontFamily { get; set; }
    public Color BackgroundColor { get; set; }
    public Color OutlineColor { get; set; }
    public double OutlineWidth { get; set; }
    public double Angle { get; set; }
    public double OffsetX { get; set; }
    public double OffsetY { get; set; }
}
