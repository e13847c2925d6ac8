/*
 * Planar helpers: Euclidean distance between two points, and a ring orientation test based on the
 * highest vertex and its neighbours.
 */
using Esri.ArcGISRuntime.Geometry;
using System;

namespace WELNEVEL.EsriUtils.WKTUtils
{
    public class Algorithms
    {
        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));

        }

        public static Boolean IsCCW(PointCollection ring)
        {
            // sanity check
            if (ring.Count < 3)
                throw new ArgumentException("Invalid LinearRing");

            // Strict > keeps the first of several vertices that share the top Y.
            var hiPt = ring[0];
            var hiIndex = 0;
            for (var i = 1; i < ring.Count; i++)
            {
                var p = ring[i];
                if (p.Y > hiPt.Y)
                {
                    hiPt = p;
                    hiIndex = i;
                }
            }

            // point before highest point
            var iPrev = hiIndex - 1;
            // Goes to Count-2 rather than Count-1 because a closed ring repeats its first point as
            // its last.
            if (iPrev < 0) iPrev = ring.Count - 2;

            // point after highest point
            var iNext = hiIndex + 1;
            if (iNext >= ring.Count) iNext = 1;

            var prev = ring[iPrev];
            var next = ring[iNext];

            var dx1 = prev.X - hiPt.X;
            var dy1 = prev.Y - hiPt.Y;

            var dx2 = next.X - hiPt.X;
            var dy2 = next.Y - hiPt.Y;

            // The sign gives the turn at the top vertex: for (0,0),(2,0),(0,2),(0,0) the top is
            // (0,2), prev is (2,0), next is (0,0), cross is 4, so the result is true.
            double cross = dx2 * dy1 - dy2 * dx1;

            if (cross == 0) return prev.X > next.X;
            return cross > 0;
        }
    }
}
