using System;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.DirectionInfoPlugin.Utils
{
    /// <summary>
    /// Finds where the line from an origin inside the map extent towards a target leaves the extent.
    /// </summary>
    public static class ExtremePointUtils
    {
        public static MapPoint GetExtremePoint(IMapPlugin mapPlugin, MapPoint origin, MapPoint target)
        {
            Envelope extent = mapPlugin.GetExtent();
            double dx = target.X - origin.X;
            double dy = target.Y - origin.Y;
            // The smallest positive share of the vector that reaches a side of the extent.
            double t = Math.Min(Share(dx, extent.XMin - origin.X, extent.XMax - origin.X),
                Share(dy, extent.YMin - origin.Y, extent.YMax - origin.Y));
            t = Math.Min(t, 1);
            return new MapPoint(origin.X + dx * t, origin.Y + dy * t, origin.SpatialReference);
        }

        private static double Share(double delta, double toMin, double toMax)
        {
            if (delta > 0)
            {
                return toMax / delta;
            }

            return delta < 0 ? toMin / delta : double.PositiveInfinity;
        }
    }
}
