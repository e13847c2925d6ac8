// Stand-in for the Esri ArcGIS Maps SDK: a cancellable feature query; no server is asked, so it finds nothing.
namespace Esri.ArcGISRuntime.Data;

public partial class FeatureTable
{
    public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters, QueryFeatureFields queryFeatureFields, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return QueryFeaturesAsync(parameters, queryFeatureFields);
    }
}
