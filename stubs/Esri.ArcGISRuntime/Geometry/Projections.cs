// Stand-in for the Esri ArcGIS Maps SDK: the coordinate systems behind GeometryEngine.Project, handed to ProjNET.
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace Esri.ArcGISRuntime.Geometry;

/// <summary>Coordinate systems the program uses, by WKID, and cached ProjNET transformations between them.</summary>
internal static class Projections
{
    private const string Degree = "UNIT[\"degree\",0.0174532925199433]";

    private const string Wgs84 =
        "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563],TOWGS84[0,0,0,0,0,0,0]]," +
        "PRIMEM[\"Greenwich\",0]," + Degree + "]";

    private const string Etrs89 =
        "GEOGCS[\"ETRS89\",DATUM[\"European_Terrestrial_Reference_System_1989\",SPHEROID[\"GRS 1980\",6378137,298.257222101]," +
        "TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0]," + Degree + "]";

    // Bessel 1841 with the 7-parameter Helmert shift (position vector) of S-JTSK to WGS 84.
    private const string Sjtsk =
        "GEOGCS[\"S-JTSK\",DATUM[\"System_Jednotne_Trigonometricke_Site_Katastralni\",SPHEROID[\"Bessel 1841\",6377397.155,299.1528128]," +
        "TOWGS84[570.8,85.7,462.8,4.998,1.587,5.261,3.56]],PRIMEM[\"Greenwich\",0]," + Degree + "]";

    // ProjNET's Krovak gives East-North with negative X and Y, as EPSG 5514 and ESRI 102067 do.
    private const string KrovakEastNorth =
        "PROJCS[\"S-JTSK / Krovak East North\"," + Sjtsk + ",PROJECTION[\"Krovak\"]," +
        "PARAMETER[\"latitude_of_center\",49.5],PARAMETER[\"longitude_of_center\",24.83333333333333]," +
        "PARAMETER[\"azimuth\",30.28813975277778],PARAMETER[\"pseudo_standard_parallel_1\",78.5]," +
        "PARAMETER[\"scale_factor\",0.9999],PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]";

    private static string Utm(string name, string geogcs, int zone) =>
        "PROJCS[\"" + name + "\"," + geogcs + ",PROJECTION[\"Transverse_Mercator\"]," +
        "PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\"," + (zone * 6 - 183) + "],PARAMETER[\"scale_factor\",0.9996]," +
        "PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]";

    private static readonly Dictionary<int, string> Definitions = new()
    {
        [4326] = Wgs84,
        [5514] = KrovakEastNorth,
        [102067] = KrovakEastNorth,
        [32633] = Utm("WGS 84 / UTM zone 33N", Wgs84, 33),
        [32634] = Utm("WGS 84 / UTM zone 34N", Wgs84, 34),
        [25833] = Utm("ETRS89 / UTM zone 33N", Etrs89, 33),
        [3857] = "PROJCS[\"WGS 84 / Pseudo-Mercator\"," + Wgs84 + ",PROJECTION[\"Popular Visualisation Pseudo-Mercator\"]," +
                 "PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",0],PARAMETER[\"scale_factor\",1]," +
                 "PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]"
    };

    private static readonly Dictionary<(int, int), MathTransform> Cache = new();

    public static MathTransform Get(int fromWkid, int toWkid)
    {
        lock (Cache)
        {
            if (Cache.TryGetValue((fromWkid, toWkid), out var cached))
                return cached;
            var factory = new CoordinateSystemFactory();
            var transform = new CoordinateTransformationFactory()
                .CreateFromCoordinateSystems(factory.CreateFromWkt(Definition(fromWkid)), factory.CreateFromWkt(Definition(toWkid)))
                .MathTransform;
            Cache[(fromWkid, toWkid)] = transform;
            return transform;
        }
    }

    /// <summary>
    /// Only the WKIDs listed in Definitions can be projected in this stub, and any other throws
    /// ArgumentException, whereas the Esri SDK knows far more spatial references by WKID.
    /// </summary>
    private static string Definition(int wkid) =>
        Definitions.TryGetValue(wkid, out var wkt)
            ? wkt
            : throw new ArgumentException($"Spatial reference {wkid} is not supported.", nameof(wkid));
}
