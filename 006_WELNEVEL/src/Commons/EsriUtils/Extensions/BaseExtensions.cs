using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.Extensions;

/// <summary>
/// Pomocne extenze pro globalni pouziti
/// </summary>
public static class BaseExtensions {
    /// <summary>
    /// Returns a new point with the same X, Y and reference, or null for null input.
    /// </summary>
    public static MapPoint? MakeCopy(this MapPoint? point) {
        return point == null ? null : new MapPoint(point.X, point.Y, point.SpatialReference);
    }
}
