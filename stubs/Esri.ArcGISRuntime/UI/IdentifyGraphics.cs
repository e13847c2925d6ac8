// Stand-in for the Esri ArcGIS Maps SDK: what identify finds on a graphics overlay.
namespace Esri.ArcGISRuntime.UI;

public class IdentifyGraphicsOverlayResult(GraphicsOverlay graphicsOverlay)
{
    public GraphicsOverlay GraphicsOverlay { get; } = graphicsOverlay;
    public IReadOnlyList<Graphic> Graphics { get; init; } = [];
}
