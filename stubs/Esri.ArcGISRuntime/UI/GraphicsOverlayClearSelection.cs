// Stand-in for the Esri ArcGIS Maps SDK: clearing an overlay's selection unselects each of its graphics.
namespace Esri.ArcGISRuntime.UI;

public partial class GraphicsOverlay
{
    public void ClearSelection()
    {
        foreach (var graphic in Graphics)
            graphic.IsSelected = false;
    }
}
