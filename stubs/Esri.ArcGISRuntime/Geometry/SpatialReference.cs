// Stand-in for the Esri ArcGIS Maps SDK: Esri.ArcGISRuntime.Geometry.SpatialReference and SpatialReferences.
namespace Esri.ArcGISRuntime.Geometry;

/// <summary>A coordinate system known by its well-known ID.</summary>
public sealed class SpatialReference
{
    public SpatialReference(int wkid)
    {
        Wkid = wkid;
    }

    public int Wkid { get; }

    public static SpatialReference Create(int wkid) => new(wkid);

    public bool IsEqual(SpatialReference other) => other != null && other.Wkid == Wkid;
}

public static class SpatialReferences
{
    public static SpatialReference Wgs84 { get; } = new(4326);
}
