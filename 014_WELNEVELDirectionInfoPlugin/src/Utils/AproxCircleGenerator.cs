using System;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.DirectionInfoPlugin.Utils
{
    /// <summary>
    /// Approximates a circle by a polygon, for spatial filters of services.
    /// </summary>
    public static class AproxCircleGenerator
    {
        private const int PointCount = 64;

        public static Polygon CreateRing(MapPoint center, double radius)
        {
            var points = Enumerable.Range(0, PointCount)
                .Select(i => 2 * Math.PI * i / PointCount)
                .Select(angle => new MapPoint(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle),
                    center.SpatialReference));
            return new Polygon(new[] { points }, center.SpatialReference);
        }
    }
}
