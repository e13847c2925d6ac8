using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.StreetViewPlugin;

public partial class MapyCzPanoramaViewModel
{
    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<StreetViewPluginProperties>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _expanderManager = _serviceProvider.GetService<IExpanderManager>();
        _control = _serviceProvider.GetService<MapyCzPanoramaControl>();
        _throttleTimer = new ThrottleTimer(500, RefreshImage);

        _properties.PropertyChanged += _properties_PropertyChanged;
        PropertyChanged += MapyCzPanoramaViewModel_PropertyChanged;
        _mapPlugin.MapMouseClick += MapPluginOnMapMouseClick;
        _mapPlugin.MapMouseDoubleClick += MapPluginOnMapMouseClick;
    }

    /// <summary>
    /// A route line looks from its end along its last segment; any other geometry uses lastPoint.
    /// </summary>
    public string GetPanoramaUrl(Geometry geometry, MapPoint lastPoint = null, bool isShow = true, string apiKey = null)
    {
        double? angle = null;
        var point = lastPoint ?? geometry as MapPoint;
        if (geometry is Polyline polyline && polyline.Parts.LastOrDefault()?.Points is { Count: > 1 } points)
        {
            point ??= points[^1];
            angle = GetAngleBetweenPoints(points[^2], points[^1]);
        }

        return point == null ? null : GetPanoramaUrl(point, angle, isShow, apiKey);
    }
}
