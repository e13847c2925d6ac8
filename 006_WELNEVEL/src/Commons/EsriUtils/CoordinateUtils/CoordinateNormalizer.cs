/*
 * Turns an X,Y pair into S-JTSK map coordinates, choosing the treatment by the sign and size of X.
 * A negative X is kept as is. An X below 100 is treated as degrees and projected from WGS84. A
 * larger positive X is taken as a positive pair and swapped. The MapPoint overloads wrap the
 * result in EsriConstants.SpatialReferenceSjtsk.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.CoordinateUtils;

public static class CoordinateNormalizer {
    /// <summary>
    /// Konvertuje zadané X,Y do formátu SjSK
    /// </summary>
    /// <param name="x">1.řádek vstupních dat</param>
    /// <param name="y">2.řádek vstupních dat</param>
    public static void ConvertToSjtsk(double x, double y, out double jtskX, out double jtskY) {
        if (x < 0) {
            jtskX = x;
            jtskY = y;
        } else if (x < 100) {
            // The larger value is taken as latitude and passed second, so 49.8, 15.5 in either
            // order goes in as [15.5, 49.8].
            var (mx, my) = (Math.Max(x, y), Math.Min(x, y));
            var point = CoordinateConverter.Convert([my, mx]);
            (jtskX, jtskY) = (point[0], point[1]);
        } else {
            (jtskX, jtskY) = (y * -1, x * -1);
        }
    }

    public static MapPoint ConvertToSjtskAsMapPoint(double x, double y) {
        ConvertToSjtsk(x, y, out var outX, out var outY);
        return new MapPoint(outX, outY, EsriConstants.SpatialReferenceSjtsk);
    }

    public static MapPoint ConvertToSjtskAsMapPoint(long? x, long? y) {
        // A missing value gives the point (0, 0) instead of null.
        if (x == null || y == null) {
            return new MapPoint(0, 0, EsriConstants.SpatialReferenceSjtsk);
        }

        ConvertToSjtsk(x.Value, y.Value, out var outX, out var outY);
        return new MapPoint(outX, outY, EsriConstants.SpatialReferenceSjtsk);
    }
}
