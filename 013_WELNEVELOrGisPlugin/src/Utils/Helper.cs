/*
 * Turns a point DTO tagged with an EPSG code into a MapPoint, accepting only 4326 or 102067; a
 * null point gives null.
 */
using System;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;

namespace WELNEVEL.OrGISPlugin.Utils;

public static class Helper
{
    public const int DefaultSpatialReferenceWkid = 102067;
    /// <summary>
    /// Same code as DefaultSpatialReferenceWkid, so both constants name one reference.
    /// </summary>
    public const int SjtskSpatialReferenceWkid = 102067;
    public const int WgsSpatialReferenceWkid = 4326;

    public static readonly SpatialReference DefaultSpatialReference = SpatialReference.Create(DefaultSpatialReferenceWkid);

    public static MapPoint MapPointFromPoint(Point p, SpatialReference sr)
    {
        if (p == null)
        {
            return null;
        }

        double x,y;
        // 4326 points go through CoordinateConverter.Convert; 102067 points are copied as they
        // are; any other code throws ArgumentException.
        if (p.EPSG == WgsSpatialReferenceWkid)
        {
            var reprojected = CoordinateConverter.Convert([p.X, p.Y], null, null);
            x = reprojected[0];
            y = reprojected[1];
        }
        else if (p.EPSG == SjtskSpatialReferenceWkid)
        {
            x = p.X;
            y = p.Y;
        }
        else
        {
            throw new ArgumentException("not supported EPSG " + p.EPSG);
        }
        
        // The sr argument is only attached to the result; the coordinates are not transformed into
        // it.
        return new MapPoint(x, y, sr);
    }

}
