// Stand-in for the Esri ArcGIS Maps SDK: renderers; they keep their symbols and values, nothing is drawn.
namespace Esri.ArcGISRuntime.Symbology;

public abstract class Renderer
{
    /// <summary>
    /// Shallow in this stub, so a clone shares its lists and symbols with the original, unlike the
    /// SDK, whose Clone copies them too.
    /// </summary>
    public Renderer Clone() => (Renderer)MemberwiseClone();
}

public class SimpleRenderer(Symbol symbol) : Renderer
{
    public SimpleRenderer() : this(null)
    {
    }

    public Symbol Symbol { get; set; } = symbol;
}

public class UniqueValueRenderer : Renderer
{
    public IList<string> FieldNames { get; } = new List<string>();
    public IList<UniqueValue> UniqueValues { get; } = new List<UniqueValue>();
    public Symbol DefaultSymbol { get; set; }
    public string DefaultLabel { get; set; }
}

public class UniqueValue(string description, string label, Symbol symbol, object value)
{
    public string Description { get; } = description;
    public string Label { get; } = label;
    public Symbol Symbol { get; } = symbol;
    public object Value { get; } = value;
}
