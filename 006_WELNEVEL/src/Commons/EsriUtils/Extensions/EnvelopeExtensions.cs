/*
 * Builds new envelopes from existing ones, keeping the first envelope's spatial reference. Expand
 * scales an envelope about its center, and Union returns the box that covers two envelopes. Union
 * treats NaN bounds, which empty envelopes report, as absent.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.Commons.EsriUtils.Extensions;

public static class EnvelopeExtensions {
    /// <summary>
    /// Scales width and height about the center by factor: 1 keeps the size, 2 doubles it, and 0
    /// collapses it to the center point. Without a factor, 1.2, the margin the callers give elsewhere.
    /// </summary>
    public static Envelope Expand(this Envelope envelope, double factor = 1.2) {
        if (envelope == null)
            throw new ArgumentOutOfRangeException(nameof(envelope), "envelope is null");
        if (factor < 0.0)
            throw new ArgumentOutOfRangeException(nameof(factor), "value is less than 0");
        MapPoint center = envelope.GetCenter();
        // These are half-extents. A 100 × 40 envelope with the default 1.2 gives ±60 and ±24
        // around the center, so the result is 120 × 48.
        double dWidth = envelope.Width * 0.5 * factor;
        double dHeight = envelope.Height * 0.5 * factor;

        return new Envelope(center.X - dWidth, center.Y - dHeight, center.X + dWidth, center.Y + dHeight, envelope.SpatialReference);
    }

    public static Envelope Union(this Envelope extent, Envelope extent2) {
        if (extent == null)
            throw new ArgumentOutOfRangeException(nameof(extent), "envelope is null");
        // The comparison runs only when both references are set. A null reference on either side
        // passes, and the result takes extent's reference.
        if (extent.SpatialReference != null && extent2.SpatialReference != null && !extent.SpatialReference.IsEqual(extent2.SpatialReference))
            throw new ArgumentOutOfRangeException(nameof(extent), "SpatialReference not equal");

        double xMin;
        double xMax;
        double yMin;
        double yMax;

        // Support for mixed empty/non-empty
        if (!double.IsNaN(extent.XMin)) {
            // Each bound is merged on its own. If both are numbers the outer one wins; if one is
            // NaN the other is used, and if both are NaN the result stays NaN.
            xMin = !double.IsNaN(extent2.XMin) ? Math.Min(extent2.XMin, extent.XMin) : extent.XMin;
        } else {
            xMin = extent2.XMin;
        }
        if (!double.IsNaN(extent.XMax)) {
            xMax = !double.IsNaN(extent2.XMax) ? Math.Max(extent2.XMax, extent.XMax) : extent.XMax;
        } else {
            xMax = extent2.XMax;
        }
        if (!double.IsNaN(extent.YMin)) {
            yMin = !double.IsNaN(extent2.YMin) ? Math.Min(extent2.YMin, extent.YMin) : extent.YMin;
        } else {
            yMin = extent2.YMin;
        }
        if (!double.IsNaN(extent.YMax)) {
            yMax = !double.IsNaN(extent2.YMax) ? Math.Max(extent2.YMax, extent.YMax) : extent.YMax;
        } else {
            yMax = extent2.YMax;
        }

        return new Envelope(xMin, yMin, xMax, yMax, extent.SpatialReference);
    }
}
