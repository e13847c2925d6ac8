// Stand-in for the Esri ArcGIS Maps SDK: features and feature tables; service tables ask no server.
namespace Esri.ArcGISRuntime.Data;

public partial interface GeoElement
{
}

public partial class Feature : GeoElement
{
    public Geometry.Geometry Geometry { get; set; }
}

public abstract partial class FeatureTable
{
}

public class ServiceFeatureTable(Uri uri) : FeatureTable
{
    public Uri Source { get; } = uri;
}
