// Stand-in for the Esri ArcGIS Maps SDK: symbols; they keep what they are given, nothing is drawn.
using System.Drawing;
using Esri.ArcGISRuntime.UI;

namespace Esri.ArcGISRuntime.Symbology;

public abstract partial class Symbol : System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// MemberwiseClone copies only the top level, so a clone shares its Outline and, for a
    /// CompositeSymbol, its Symbols list with the original. The SDK's Clone gives an independent
    /// copy.
    /// </summary>
    public Symbol Clone() => (Symbol)MemberwiseClone();

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
}

public abstract class MarkerSymbol : Symbol
{
}

public abstract class FillSymbol : Symbol
{
}

public abstract class LineSymbol(Color color, double width) : Symbol
{
    public Color Color { get; set; } = color;
    public double Width { get; set; } = width;
}

public class PictureMarkerSymbol(RuntimeImage image) : MarkerSymbol
{
    private readonly RuntimeImage _image = image;

    public double Angle { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double OffsetX { get; set; }
    public double OffsetY { get; set; }

    public static async Task<PictureMarkerSymbol> CreateAsync(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        using var buffer = new MemoryStream();
        await stream.CopyToAsync(buffer);
        return new PictureMarkerSymbol(new RuntimeImage(buffer.ToArray()));
    }
}
