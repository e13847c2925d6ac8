/*
 * Tests the coordinate and geometry utilities against fixed reference values. One Prague point is
 * converted between WGS84, S-JTSK, UTM, MGRS and GEOREF, each way and back, within a metre for
 * projected and tiny fractions of a degree for geographic values. WKT text is parsed into ArcGIS
 * Runtime geometries, written back and checked for ring orientation. Malformed WKT and MGRS must
 * raise ArgumentException, and unreadable GEOREF codes must give null.
 */
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.EsriUtils.WKTUtils;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 006 EsriUtils: coordinate conversions, WKT, MGRS/UTM and GEOREF, on paths that load without WPF.
/// </summary>
public class EsriUtilsTests
{
    // Old Town Square, Prague. S-JTSK (EPSG 5514) from PROJ 9.1 with EPSG transformation 5239
    // "S-JTSK to WGS 84 (5)", accuracy 1 m: cct of the 4326 -> 5514 pipeline.
    const double Lon = 14.42076, Lat = 50.08804;
    /// <summary>
    /// Both reference values are negative, the EPSG 5514 sign convention that the first data row
    /// passes through unchanged.
    /// </summary>
    const double SjtskX = -742835.929, SjtskY = -1042944.735;

    /// <summary>
    /// The second row passes 1042944.735 and 742835.929, so the converter must recognise positive
    /// S-JTSK and swap and negate back; the third row passes latitude first.
    /// </summary>
    [Theory]
    [InlineData(SjtskX, SjtskY)]            // EPSG 5514, negative: kept
    [InlineData(-SjtskY, -SjtskX)]          // positive S-JTSK (X southing, Y westing): swapped and negated
    [InlineData(Lat, Lon)]                  // WGS84 degrees, either order: projected
    public void ConvertToSjtsk_gives_the_same_point_for_all_three_input_forms(double x, double y)
    {
        CoordinateNormalizer.ConvertToSjtsk(x, y, out var jtskX, out var jtskY);

        // The double third argument is an absolute tolerance, so any result within 1 m of the
        // reference passes.
        Assert.Equal(SjtskX, jtskX, 1.0);
        Assert.Equal(SjtskY, jtskY, 1.0);
    }

    [Fact]
    public void CoordinateConverter_projects_Prague_to_SJTSK_within_a_metre_and_back()
    {
        var sjtsk = CoordinateConverter.Convert([Lon, Lat]);
        Assert.Equal(SjtskX, sjtsk[0], 1.0);
        Assert.Equal(SjtskY, sjtsk[1], 1.0);

        // The forward call relies on default codes, which therefore mean WGS84 to S-JTSK; 1e-6
        // degrees back is about a tenth of a metre.
        var wgs = CoordinateConverter.Convert(sjtsk, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS84);
        Assert.Equal(Lon, wgs[0], 1e-6);
        Assert.Equal(Lat, wgs[1], 1e-6);
    }

    [Theory]
    [InlineData("POINT (1 2)")]
    [InlineData("LINESTRING (0 0, 10 0, 10 10)")]
    [InlineData("POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0), (2 2, 2 4, 4 4, 4 2, 2 2))")]
    [InlineData("MULTIPOINT ((1 2), (3.5 -4))")]
    [InlineData("MULTILINESTRING ((0 0, 1 1), (2 2, 3 3))")]
    [InlineData("MULTIPOLYGON (((0 0, 10 0, 10 10, 0 10, 0 0)), ((20 0, 30 0, 30 10, 20 0)))")]
    public void Wkt_read_and_written_back_is_the_same_text(string wkt)
    {
        var writer = new StringWriter();
        // The writer must reproduce the exact spacing, number format and part order of the input,
        // so 3.5 and -4 check that decimals and signs survive.
        new GeometryToWkt().AppendGeometryTaggedText(GeometryFromWKT.Parse(wkt), 0, writer);

        Assert.Equal(wkt, writer.ToString());
    }

    [Fact]
    public void Wkt_polygon_with_hole_becomes_clockwise_outer_ring_and_counter_clockwise_hole()
    {
        // Both rings here run counter-clockwise, so the parse must reverse the outer ring and keep
        // the hole; the missing spaces and line break must also be accepted.
        var polygon = Assert.IsType<Polygon>(GeometryFromWKT.Parse(
            "POLYGON((0 0,10 0,10 10,0 10,0 0),\n (2 2,4 2,4 4,2 4,2 2))"));

        Assert.Equal(2, polygon.Parts.Count);
        // The part's points are wrapped without a spatial reference just to run the orientation
        // check.
        Assert.False(Algorithms.IsCCW(new PointCollection(polygon.Parts[0].Points, null)));
        Assert.True(Algorithms.IsCCW(new PointCollection(polygon.Parts[1].Points, null)));
    }

    [Theory]
    [InlineData("POINT (1)")]                    // number expected
    [InlineData("POINT (1 2")]                   // ')' expected
    [InlineData("POINT (1 2) x")]                // end of text expected
    [InlineData("CIRCLE (1 2)")]                 // unknown type
    [InlineData("POLYGON ((0 0, 1 0, 1 1))")]    // ring not closed
    public void Malformed_wkt_throws_ArgumentException(string wkt)
    {
        Assert.Throws<ArgumentException>(() => GeometryFromWKT.Parse(wkt));
    }

    [Fact]
    public void Utm_and_Mgrs_convert_both_ways_on_Prague()
    {
        // UTM 33N of the point above, from PROJ (EPSG 4326 -> 32633): 458563.545 5548580.127.
        var mgrs = MgrsConverter.UtmToMgrs("33 N 458563 5548580");
        // MGRS keeps the last five digits of each value, 458563 to 58563 and 5548580 to 48580,
        // while band U and square VR stand for the dropped digits.
        Assert.Equal("33U VR 58563 48580", mgrs.ToString());

        Assert.Equal("33 N 458563 5548580", MgrsConverter.MgrsToUtm(mgrs.ToString()).ToString());
        // Digit groups of unequal length, 4 and 3, are rejected.
        Assert.Throws<ArgumentException>(() => MgrsConverter.MgrsToUtm("33U VR 5856 485"));
    }

    [Fact]
    public void Georef_converts_both_ways_and_reads_the_search_example()
    {
        // The point is passed longitude first, as in the CoordinateConverter calls.
        Assert.Equal("NKQF2524505282", GeorefConverter.WgsToGeoref([Lon, Lat]));

        // The example FindCoordsViewModel shows: 15°53.709' E, 49°45.670' N.
        var lonLat = GeorefConverter.GeorefToWgs("PKAE5370945670");
        Assert.Equal(15 + 53.709 / 60, lonLat[0], 1e-9);
        Assert.Equal(49 + 45.670 / 60, lonLat[1], 1e-9);
        // Converting back yields the same code, so there is no rounding drift at a thousandth of a
        // minute.
        Assert.Equal("PKAE5370945670", GeorefConverter.WgsToGeoref(lonLat));
    }

    /// <summary>
    /// Unreadable GEOREF codes give null instead of throwing, unlike malformed WKT and MGRS.
    /// </summary>
    [Theory]
    [InlineData("NKQF252450528")]    // odd digit count
    [InlineData("NKQF6005")]         // 60 minutes
    public void Georef_that_is_not_a_code_gives_null(string georef)
    {
        Assert.Null(GeorefConverter.GeorefToWgs(georef));
    }
}
