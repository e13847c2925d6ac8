/*
 * Holds a route record with two coordinate pairs and turns each into a map point through
 * CoordinateNormalizer.ConvertToSjtsk; the Jpo pair becomes a RouteMapPoint tagged with JpoId.
 */
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.OrGISPlugin.Ppl;

internal class PplRouteDTO
{
    public long JpoId { get; set; }
    public long JpoJtskX { get; set; }
    public long JpoJtskY { get; set; }
    public string JpoName { get; set; }
    public long MpJtskX { get; set; }
    public long MpJtskY { get; set; }
    public int StupenPpl { get; set; }

    public RouteMapPoint GetJpoMapPoint()
    {
        CoordinateNormalizer.ConvertToSjtsk(JpoJtskX, JpoJtskY, out var x, out var y);
        return new RouteMapPoint
        {
            Id = JpoId,
            MapPoint = new MapPoint(x, y),
        };
    }

    public MapPoint GetMpMapPoint()
    {
        CoordinateNormalizer.ConvertToSjtsk(MpJtskX, MpJtskY, out var x, out var y);
        // The point is built without a spatial reference, unlike Helper.MapPointFromPoint.
        return new MapPoint(x, y);
    }
}
