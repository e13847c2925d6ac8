// Stand-in for the Esri ArcGIS Maps SDK: a feature query with its default fields and the offset it may generalize by; no server is asked, so it finds nothing.
namespace Esri.ArcGISRuntime.Data;

public partial class FeatureTable
{
    public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters) => QueryFeaturesAsync(parameters, QueryFeatureFields.LoadAll);
}

public partial class QueryParameters
{
    public double MaxAllowableOffset { get; set; }
}
