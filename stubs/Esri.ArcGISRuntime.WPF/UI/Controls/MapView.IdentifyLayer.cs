// Stand-in for the Esri ArcGIS Maps SDK: identifying one layer of the map view; no layer answers, so nothing is found.
using System.Windows;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.UI.Controls;

public partial class MapView
{
    public Task<IdentifyLayerResult> IdentifyLayerAsync(ILayerContent layer, Point screenPoint, double tolerance, bool returnPopupsOnly) =>
        Task.FromResult(new IdentifyLayerResult(layer));
}
