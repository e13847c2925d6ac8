/*
 * Converts between MGRS grid references and UTM coordinates, and parses and formats both as text.
 * MgrsConverter only builds one class and calls its conversion. Utm.ToMgrs projects the point to
 * WGS84 to find the latitude band and reads the 100 km letters from the shared tables. Mgrs.ToUtm
 * reverses this by turning the letters back into metres. Both projections go through
 * CoordinateConverter's UTM33 code.
 */
using System.Text.RegularExpressions;

namespace WELNEVEL.Commons.EsriUtils.CoordinateUtils;

public class Mgrs {
    public char band;
    public char e100k;
    public int easting;

    public char n100k;
    public int northing;
    public int zone;

    /// <summary>
    /// The column set is chosen by (zone - 1) % 3 and indexed by the 100 km column minus one. The
    /// row set is chosen by (zone - 1) % 2 and indexed by the 100 km row modulo 20.
    /// </summary>
    public static readonly string[] E100KLetters = ["ABCDEFGH", "JKLMNPQR", "STUVWXYZ"];
    public static readonly string[] N100KLetters = ["ABCDEFGHJKLMNPQRSTUV", "FGHJKLMNPQRSTUVABCDE"];
    /// <summary>
    /// Each band spans 8 degrees from -80, so index = floor(lat / 8 + 10). The repeated X lets
    /// latitude 80 reach index 20 and still get X.
    /// </summary>
    public const string LatBands = "CDEFGHJKLMNPQRSTUVWXX";

    public Mgrs(int zone, char band, char e100K, char n100K, int easting, int northing) {
        if (1 > zone || zone > 60) throw new ArgumentException("Invalid MGRS grid reference");
        if (LatBands.IndexOf(band) == -1) throw new ArgumentException("Invalid MGRS grid reference");

        this.zone = zone;
        this.band = band;
        e100k = e100K;
        n100k = n100K;
        this.easting = easting;
        this.northing = northing;
    }

    public Mgrs(string mgrsGridRef) {
        mgrsGridRef = mgrsGridRef.Trim();
        // Zone, band, the two 100 km letters, then easting and northing with the same number of
        // digits, spaced or not: "33U VR 58563 48580" or "33UVR5856348580".
        var m = Regex.Match(Regex.Replace(mgrsGridRef, @"\s+", "").ToUpperInvariant(), @"^(\d{1,2})([A-Z])([A-Z])([A-Z])(\d{0,10})$");
        var digits = m.Groups[5].Value;
        if (!m.Success || digits.Length % 2 != 0) throw new ArgumentException("Invalid MGRS grid reference");
        zone = int.Parse(m.Groups[1].Value);
        band = m.Groups[2].Value[0];
        e100k = m.Groups[3].Value[0];
        n100k = m.Groups[4].Value[0];
        // Fewer digits mean a coarser square, so "584 485" is 58400 and 48500 metres.
        easting = int.Parse(digits[..(digits.Length / 2)].PadRight(5, '0'));
        northing = int.Parse(digits[(digits.Length / 2)..].PadRight(5, '0'));
        if (1 > zone || zone > 60 || LatBands.IndexOf(band) == -1) throw new ArgumentException("Invalid MGRS grid reference");
    }

    /// <summary>
    ///     Konvertuje MGRS do UTM formátu
    /// </summary>
    /// <returns>UTM</returns>
    public Utm ToUtm() {
        var zoneIsNorth = band >= 'N';
        // In zone 33, (33 - 1) % 3 = 2 selects "STUVWXYZ", so 'V' at index 3 gives (3 + 1) *
        // 100000 = 400000.
        var east = (E100KLetters[(zone - 1) % 3].IndexOf(e100k) + 1) * 100000;
        // In zone 33 the first row set applies, so 'R' at index 15 gives 1500000. This is a
        // northing within one 2,000 km cycle.
        var n100 = N100KLetters[(zone - 1) % 2].IndexOf(n100k) * 100000;
        var southing = (LatBands.IndexOf(band) - 10) * 8;
        var northingOfSouthing = CoordinateConverter.Convert([0, southing], CoordinateConverter.EPSGCodes.WGS84, CoordinateConverter.EPSGCodes.UTM33)[1];
        var nSouthing = 0;
        while (nSouthing + n100 + northing < northingOfSouthing) nSouthing += 2000000;
        return new Utm(zone, zoneIsNorth, east + easting, nSouthing + n100 + northing);
    }

    public override string ToString() {
        const int accuracy = 10;

        var zs = zone.ToString().PadLeft(2, '0');
        // With accuracy 10 the divisor is 10^0, so each value prints as five zero-padded digits,
        // for example "33U VR 58563 48580".
        var es = (int)Math.Floor(easting / Math.Pow(10, 5 - accuracy / 2));
        var ns = (int)Math.Floor(northing / Math.Pow(10, 5 - accuracy / 2));
        var ee = es.ToString().PadLeft(accuracy / 2, '0');
        var nn = ns.ToString().PadLeft(accuracy / 2, '0');
        return string.Format("{0}{1} {2}{3} {4} {5}", zs, band, e100k, n100k, ee, nn);
    }
}

/// <summary>
///     Převodník MGRS
/// </summary>
public static class MgrsConverter {
    public static Mgrs UtmToMgrs(int zone, bool zoneIsNorth, double easting, double northing) {
        var utm = new Utm(zone, zoneIsNorth, easting, northing);
        return utm.ToMgrs();
    }

    public static Mgrs UtmToMgrs(string utmStr) {
        var utm = new Utm(utmStr);
        return utm.ToMgrs();
    }

    public static Utm MgrsToUtm(int zone, char band, char e100K, char n100K, int easting, int northing) {
        var mgrs = new Mgrs(zone, band, e100K, n100K, easting, northing);
        return mgrs.ToUtm();
    }

    public static Utm MgrsToUtm(string mgrsStr) {
        var mgrs = new Mgrs(mgrsStr);
        return mgrs.ToUtm();
    }
}

public class Utm {
    public double Easting;
    public double Northing;
    public int Zone;

    public bool ZoneIsNorth;

    public Utm(int zone, bool zoneIsNorth, double easting, double northing) {
        Zone = zone;
        ZoneIsNorth = zoneIsNorth;
        Easting = easting;
        Northing = northing;
    }

    /// <summary>
    /// Expects exactly four whitespace-separated parts, zone, N or S, easting and northing, as in
    /// "33 N 458563 5548580". Any other count throws.
    /// </summary>
    public Utm(string s) {
        var utmValues = Regex.Split(s, @"\s+");
        if (utmValues == null || utmValues.Length != 4) throw new ArgumentException("Invalid UTM coordinate");

        var strNorthSouth = utmValues[1].ToUpper();
        if (strNorthSouth != "S" && strNorthSouth != "N") throw new ArgumentException("Invalid UTM coordinate");

        Zone = Convert.ToInt32(utmValues[0]);
        ZoneIsNorth = strNorthSouth.Equals("N");
        Easting = Convert.ToDouble(utmValues[2]);
        Northing = Convert.ToDouble(utmValues[3]);
    }

    public Mgrs ToMgrs() {
        var lonlat = CoordinateConverter.Convert([Easting, Northing], CoordinateConverter.EPSGCodes.UTM33, CoordinateConverter.EPSGCodes.WGS84);

        var lat = lonlat[1];

        var band = Mgrs.LatBands[(int)Math.Floor(lat / 8 + 10)];
        var e100 = (int)Math.Floor(Easting / 100000);
        var e100K = Mgrs.E100KLetters[(Zone - 1) % 3][e100 - 1];
        // For northing 5548580, 55 % 20 = 15 gives 'R', and easting 458563 gives column 4 and the
        // letter 'V'.
        var n100 = (int)Math.Floor(Northing / 100000) % 20;
        var n100K = Mgrs.N100KLetters[(Zone - 1) % 2][n100];

        // The cast truncates before the modulo, so 458563.9 keeps 58563 metres within the square.
        var easting = (int)Easting % 100000;
        var northing = (int)Northing % 100000;

        return new Mgrs(Zone, band, e100K, n100K, easting, northing);
    }

    public override string ToString() {
        return string.Format("{0} {1} {2} {3}", Zone, ZoneIsNorth ? "N" : "S", Math.Floor(Easting), Math.Floor(Northing));
    }
}
