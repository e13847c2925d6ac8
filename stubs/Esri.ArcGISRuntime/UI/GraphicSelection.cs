// Stand-in for the Esri ArcGIS Maps SDK: selected graphics of an overlay and adding several graphics at once; nothing is drawn.
namespace Esri.ArcGISRuntime.UI;

public partial class Graphic
{
    public bool IsSelected { get; set; }
}

public partial class GraphicsOverlay
{
    public IEnumerable<Graphic> SelectedGraphics => Graphics.Where(g => g.IsSelected);
}

public partial class GraphicCollection
{
    public void AddRange(IEnumerable<Graphic> graphics)
    {
        foreach (var graphic in graphics.ToList())
            Add(graphic);
    }
}
