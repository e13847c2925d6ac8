// Stand-in for the Esri ArcGIS Maps SDK: identify on a graphics overlay; nothing is drawn, so no graphic is hit.
using System.Windows;

namespace Esri.ArcGISRuntime.UI.Controls;

public partial class MapView
{
    public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, Point screenPoint,
        double tolerance, bool returnPopupsOnly, int maximumResults) =>
        Task.FromResult(new IdentifyGraphicsOverlayResult(graphicsOverlay));
}
