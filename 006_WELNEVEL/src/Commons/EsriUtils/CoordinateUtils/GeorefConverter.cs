using System.Globalization;
using System.Text.RegularExpressions;

namespace WELNEVEL.Commons.EsriUtils.CoordinateUtils;

/// <summary>
/// GEOREF (World Geographic Reference System). From 180° W and 90° S: a letter for the 15° longitude
/// zone (A-Z without I and O), a letter for the 15° latitude band (A-M without I), a letter each for
/// the 1° longitude and latitude within it (A-Q without I and O), then the minutes of longitude and of
/// latitude with the same number of digits, two for whole minutes and more for their fractions. A code
/// names the south-west corner of its cell.
/// </summary>
public static class GeorefConverter {
    private const string LonZones = "ABCDEFGHJKLMNPQRSTUVWXYZ";
    private const string LatBands = "ABCDEFGHJKLM";
    private const string Degrees = "ABCDEFGHJKLMNPQ";

    /// <summary>
    /// Five minute digits each, thousandths of a minute, as "PKAE5370945670". For example
    /// [15.89515, 49.76117] gives "PKAE5370945670".
    /// </summary>
    public static string WgsToGeoref(double[] lonLat) {
        // Thousandths of a minute from 180° W and 90° S, cut and not rounded; the east and north
        // edges fall into the last cell. The tiny addend keeps a cell corner read back by
        // GeorefToWgs from falling into the cell before it through rounding of the double.
        var lon = (long)Math.Floor(Math.Clamp(lonLat[0] + 180, 0, 360 - 1e-9) * 60000 + 1e-6);
        var lat = (long)Math.Floor(Math.Clamp(lonLat[1] + 90, 0, 180 - 1e-9) * 60000 + 1e-6);
        var (lonDegrees, latDegrees) = ((int)(lon / 60000), (int)(lat / 60000));
        return $"{LonZones[lonDegrees / 15]}{LatBands[latDegrees / 15]}{Degrees[lonDegrees % 15]}{Degrees[latDegrees % 15]}" +
               $"{lon % 60000:00000}{lat % 60000:00000}";
    }

    /// <summary>
    /// Returns [longitude, latitude] of the south-west corner of the cell, or null when the text is
    /// not a GEOREF code (upper case, no spaces).
    /// </summary>
    public static double[] GeorefToWgs(string georef) {
        var match = Regex.Match(georef ?? string.Empty, "^([A-HJ-NP-Z])([A-HJ-M])([A-HJ-NP-Q])([A-HJ-NP-Q])(\\d*)$");
        var digits = match.Groups[5].Value;
        if (!match.Success || digits.Length % 2 != 0 || digits.Length == 2) {
            return null;
        }

        var lon = LonZones.IndexOf(match.Groups[1].Value[0]) * 15 + Degrees.IndexOf(match.Groups[3].Value[0]) - 180.0;
        var lat = LatBands.IndexOf(match.Groups[2].Value[0]) * 15 + Degrees.IndexOf(match.Groups[4].Value[0]) - 90.0;
        if (digits.Length > 0) {
            var half = digits.Length / 2;
            var lonMinutes = ToMinutes(digits[..half]);
            var latMinutes = ToMinutes(digits[half..]);
            if (lonMinutes >= 60 || latMinutes >= 60) {
                return null;
            }
            lon += lonMinutes / 60;
            lat += latMinutes / 60;
        }

        return [lon, lat];
    }

    /// <summary>"53709" is 53.709 minutes.</summary>
    private static double ToMinutes(string digits) {
        return double.Parse(digits.Insert(2, "."), CultureInfo.InvariantCulture);
    }
}
