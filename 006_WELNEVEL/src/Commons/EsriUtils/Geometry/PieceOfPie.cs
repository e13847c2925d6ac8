/*
 * Builds a pie-slice polygon from a center, a radius and two compass azimuths, measured clockwise
 * from north. The polygon starts at the center, then traces arc points every SectorSize degrees
 * from the smaller angle toward the larger. It adds a final point exactly at the larger angle and
 * closes back at the center. The instance overload can first push the apex backwards along the
 * slice's bisector and enlarge the radius.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.Geometry;

public class PieceOfPie {
    private const long SectorSize = 2;

    private static Polygon CreatePie(MapPoint center, double radius, long angle1, long angle2) {
        if (angle1 > angle2) {
            long x = angle1;
            angle1 = angle2;
            angle2 = x;
        }

        PointCollection pointCollection = new() {
            center
        };

        // From 0 to 7 the loop emits 0, 2, 4 and 6, and the step after it adds 7, so the arc
        // always ends on angle2.
        for (long i = angle1; i < angle2; i += SectorSize) {
            double angle = AzimutToCircle(i);
            // Converts degrees to radians. The value named y becomes the X coordinate and x
            // becomes the Y.
            var a = 0.017453292519943295 * angle;
            var y = (Math.Cos(a) * radius) + center.X;
            var x = (Math.Sin(a) * radius) + center.Y;
            pointCollection.Add(new MapPoint(y, x));
        }

        var lastAngle = AzimutToCircle(angle2);
        var la = 0.017453292519943295 * lastAngle;
        var ly = (Math.Cos(la) * radius) + center.X;
        var lx = (Math.Sin(la) * radius) + center.Y;
        pointCollection.Add(new MapPoint(ly, lx));

        pointCollection.Add(center);
        return new Polygon(pointCollection);
    }

    private static double AzimutToCircle(double angle) {
        // Maps an azimuth to a math angle counter-clockwise from east. Azimuth 0 gives 450, which
        // points north, and 90 gives 360, which points east.
        return 360 - angle + 90;
    }

    private long Normalize(long angle) {
        long normalizedAngle = angle < 0 ? 360L + angle : angle;
        if (normalizedAngle >= 360L) {
            normalizedAngle %= 360L;
        }

        return normalizedAngle;
    }

    public static Polygon Create(MapPoint center, double radius, long angle1, long angle2) {
        return CreatePie(center, radius, angle1, angle2);
    }

    public Polygon Create(MapPoint center, double radius, long angle1, long angle2, long expandBy) {
        if (expandBy > 1) {
            if (angle1 > angle2) {
                long tmp = angle1;
                angle1 = angle2;
                angle2 = tmp;
            }

            // Angles 0 and 90 with expandBy 10 move the apex 10 units toward the 225° azimuth and
            // grow the radius by 20.
            var angle = (angle1 + angle2) / 2.0;
            var alpha = 0.017453292519943295 * AzimutToCircle(angle);
            var y = Math.Cos(alpha) * expandBy;
            var x = Math.Sin(alpha) * expandBy;
            center = new MapPoint(center.X - y, center.Y - x);
            radius += expandBy * 2L;
        }

        return CreatePie(center, radius, angle1, angle2);
    }
}
