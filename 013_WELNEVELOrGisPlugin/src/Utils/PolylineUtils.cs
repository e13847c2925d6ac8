/*
 * Extension methods on Esri geometries. NormalizeCoords passes polyline vertices through
 * CoordinateNormalizer.ConvertToSjtsk and rebuilds the polyline in the Sjtsk spatial reference.
 * GetCenter returns the midpoint of a geometry's extent, and Clone copies an envelope's corners
 * and spatial reference into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;

namespace WELNEVEL.OrGISPlugin.Utils;

public static class PolylineUtils
{
    public static Geometry NormalizeCoords(this Geometry geometry)
    {
        if (geometry == null)
        {
            return null;
        }

        // Only polylines are converted; every other geometry type is returned as the same
        // instance.
        if (geometry is Polyline polyline)
        {
            var firstPart = polyline.Parts.FirstOrDefault();

            if (firstPart != null)
            {
                // The first segment's start point is the only probe: if converting it changes
                // nothing, the whole polyline is taken as already in Sjtsk and returned unchanged,
                // with no other vertex checked.
                var p = firstPart[0].StartPoint;

                CoordinateNormalizer.ConvertToSjtsk(p.X, p.Y, out var x, out var y);

                if (p.X == x && p.Y == y)
                {
                    return geometry;
                }

                var parts = new List<List<Segment>>();
                foreach (var part in polyline.Parts)
                {
                    var segments = new List<Segment>();
                    foreach (var seg in part)
                    {
                        CoordinateNormalizer.ConvertToSjtsk(seg.StartPoint.X, seg.StartPoint.Y, out var startX,
                            out var startY);
                        CoordinateNormalizer.ConvertToSjtsk(seg.EndPoint.X, seg.EndPoint.Y, out var endX,
                            out var endY);

                        // Each segment is rebuilt as a straight line,
                        // so curves become chords.
                        segments.Add(new LineSegment(startX, startY, endX, endY, EsriConstants.SpatialReferenceSjtsk));
                    }

                    parts.Add(segments);
                }

                // Each part keeps its own segment list, so the output keeps the
                // original part boundaries.
                return new Polyline(parts, EsriConstants.SpatialReferenceSjtsk);
            }

            // A polyline with no parts is returned unchanged.
            return geometry;
        }

        return geometry;
    }

    public static MapPoint GetCenter(this Geometry geometry)
    {
        var envelope = geometry.Extent;
        // An empty geometry has a NaN extent; throwing here keeps a NaN point from reaching
        // callers.
        if (double.IsNaN(envelope.XMin) || double.IsNaN(envelope.XMax) || double.IsNaN(envelope.YMin) ||
            double.IsNaN(envelope.YMax))
        {
            throw new ArgumentException("Envelope is not valid");
        }

        var sr = envelope.SpatialReference;
        // Midpoint of the extent: XMin 10 and XMax 30 give x = 20, and the result keeps the
        // extent's spatial reference.
        double x = (envelope.XMin + envelope.XMax) / 2;
        double y = (envelope.YMin + envelope.YMax) / 2;

        return new MapPoint(x, y, sr);
    }

    public static Envelope Clone(this Envelope geometry)
    {
        return new Envelope(geometry.XMin, geometry.YMin, geometry.XMax, geometry.YMax, geometry.SpatialReference);
    }
}
