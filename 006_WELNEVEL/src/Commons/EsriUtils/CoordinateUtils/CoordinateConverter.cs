/*
 * Projects single points between spatial references with the ArcGIS Runtime GeometryEngine and
 * returns them as two-element {X, Y} arrays. The enum overload casts each code to its integer
 * well-known ID and passes it to the array overload. The array overload builds a MapPoint from the
 * input. When no reference is given, it takes WGS84 as the source and spatial reference 5514 as
 * the target.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.CoordinateUtils;

public static class CoordinateConverter {
    /// <summary>
    /// Each value is the ID passed to SpatialReference.Create, so an alias projects exactly like
    /// the member it equals.
    /// </summary>
    public enum EPSGCodes {
        SJTSK = 102067,
        WGS84 = 4326,
        Mercator = 3857,
        ETRS89 = 25833,
        UTM33 = 32633,

        // Other names the callers use for the same systems. The S-JTSK/05 names are used for the
        // map's own S-JTSK coordinates.
        SJTSK_EPSG102067 = SJTSK,
        S_JTSK_EPSG_102067 = SJTSK,
        Krovak_East_North_102067 = SJTSK,
        EPSG102067 = SJTSK,
        S_JTSK = SJTSK,
        S_JTSK05_Modif_East_North = SJTSK,
        S_JTSK05_Modified_krovak = SJTSK,
        WGS84_EPSG4326 = WGS84,
        WGS84_4326 = WGS84,
        WGS_EPSG_4326 = WGS84,
        WGS_1984_EPSG_4326 = WGS84,
        WGS1984 = WGS84,
        EPSG4326 = WGS84,
        GEODETIC = WGS84,
        ETRS89_UTM_EPSG_25833 = ETRS89,
        UTM_33N = UTM33,
        ETRS89_13N_EPSG_32633 = UTM33
    }

    /// <summary>
    /// Only the first two entries are read, X first and Y second, so WGS84 input must be longitude,
    /// then latitude.
    /// </summary>
    public static double[] Convert(double[] values, SpatialReference? from = null, SpatialReference? to = null) {
        from ??= SpatialReferences.Wgs84;
        to ??= SpatialReference.Create(5514);

        MapPoint from_mapPoint = new(values[0], values[1], from);
        var toCordinate = GeometryEngine.Project(from_mapPoint, to) as MapPoint;
        return new[] { toCordinate.X, toCordinate.Y };
    }

    public static double[] Convert(MapPoint point, SpatialReference? to = null) {
        to ??= SpatialReference.Create(5514);
        var toCordinate = GeometryEngine.Project(point, to) as MapPoint;
        return new[] { toCordinate.X, toCordinate.Y };
    }

    public static double[] Convert(double[] values, EPSGCodes from, EPSGCodes to) {
        return CoordinateConverter.Convert(values, SpatialReference.Create((int)from), SpatialReference.Create((int)to));
    }
}
