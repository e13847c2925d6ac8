using System;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.GisCore.Extensions;

namespace WELNEVEL.GisCore.Extensions
{
    public static class GeometryExtension
    {
        /// <summary>
        /// Tolerances are in the map units of the compared extents; spatial references are not
        /// compared.
        /// </summary>
        private const double BigEqualsTolerance = 150.0;

        private const double NormalEqualsTolerance = 10.0;
        /// <summary>
        ///    Test if all ordinates of 2 envelopes are equal with some tolerance, false if second geometry is null
        /// </summary>
        private static bool Equals(Envelope env1, Envelope env2, double tolerance)
        {
            // Strict comparison: a difference of exactly the tolerance fails. env1 must not be
            // null.
            return env2 != null
                   && Math.Abs(env1.XMax - env2.XMax) < tolerance
                   && Math.Abs(env1.XMin - env2.XMin) < tolerance
                   && Math.Abs(env1.YMax - env2.YMax) < tolerance
                   && Math.Abs(env1.YMin - env2.YMin) < tolerance;
        }

        /// <summary>
        ///     Test if all ordinates of 2 envelopes are equal with some tolerance, false if second geometry is null
        /// </summary>
        public static bool EqualsRoughly(this Envelope env1, Envelope env2)
        {
            return env2 != null
                   && Math.Abs(env1.XMax - env2.XMax) < BigEqualsTolerance
                   && Math.Abs(env1.XMin - env2.XMin) < BigEqualsTolerance
                   && Math.Abs(env1.YMax - env2.YMax) < BigEqualsTolerance
                   && Math.Abs(env1.YMin - env2.YMin) < BigEqualsTolerance;
        }

        /// <summary>
        ///     Test if all ordinates of 2 envelopes are equal with some tolerance, false if second geometry is null
        /// </summary>
        public static bool EqualsNearly(this Geometry value, Geometry otherGeom)
        {
            return (otherGeom != null) && Equals(value.Extent, otherGeom.Extent, NormalEqualsTolerance);
        }

        /// <summary>
        /// Non-point geometries are measured from their extent centres. For example, an extent of
        /// 0..10 by 0..20 counts as point (5,10). Neither argument may be null.
        /// </summary>
        public static double EuclidDistance(this Geometry value, Geometry otherGeom)
        {
            var ourPnt = value.AsPoint();
            var otherPnt = otherGeom.AsPoint();
            var x = ourPnt.X - otherPnt.X;
            var y = ourPnt.Y - otherPnt.Y;
            return Math.Sqrt(x*x + y*y);
        }

        public static MapPoint AsPoint(this Geometry g)
        {
            if (g == null) return null;
            var pnt = g as MapPoint;
            if (pnt != null) return pnt;

            // For a non-point geometry this returns the extent centre, not a point on the geometry
            // itself.
            return g.Extent.GetCenter();
        }

        /// <summary>
        /// True only if both coordinates are below -100000. Points in the S-JTSK extent of
        /// EsriConstants are all negative.
        /// </summary>
        public static bool IsSjtskValid(this MapPoint thisPnt)
        {
            return thisPnt.X < -100000 && thisPnt.Y < -100000;
        }
    }
}
