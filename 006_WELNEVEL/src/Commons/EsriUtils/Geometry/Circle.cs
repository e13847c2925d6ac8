using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.Geometry;
public class Circle {

    /// <summary>
    /// Vytvoří polygon, který je tvořen kružnicí známého bodu středu a poloměru. Vrací polygon ve SpatialReferenceSjtsk.
    /// </summary>
    /// <param name="center">Střed kružnice. Nesmí být zadánoNULL.</param>
    /// <param name="radius">Poloměr kruhu v prostorových jednotkách.</param>
    /// <param name="pointCount">Počet bodů používaných k aproximaci kruhu jako mnohoúhelníku.</param>
    public static Polygon Create(MapPoint center, double radius, int pointCount = 120) {
        if (center == null)
            throw new ArgumentNullException(nameof(center), "Center cannot be null.");
        if (radius < 0)
            throw new ArgumentOutOfRangeException(nameof(radius), "Radius cannot be negative.");
        if (pointCount < 0)
            throw new ArgumentOutOfRangeException(nameof(pointCount), "Point count cannot be negative.");

        // The points are always tagged with the Sjtsk reference, whatever reference the center
        // carries.
        PointCollection points = new(EsriConstants.SpatialReferenceSjtsk);
        // The loop runs pointCount + 1 times, so the last vertex repeats the first at angle 2π and
        // closes the ring. With 120 points each step is 3 degrees.
        for (int i = 0; i <= pointCount; i++) {
            double angle = 2 * Math.PI / pointCount * i;
            double y = Math.Cos(angle) * radius + center.X;
            double x = Math.Sin(angle) * radius + center.Y;
            points.Add(new MapPoint(y, x));
        }

        return new Polygon(points);
    }
}
