// Stand-in for the Esri ArcGIS Maps SDK: a feature table's load status; tables load nothing and count as loaded.
namespace Esri.ArcGISRuntime.Data;

public partial class FeatureTable
{
    public LoadStatus LoadStatus => LoadStatus.Loaded;

    public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters, CancellationToken cancellationToken) =>
        QueryFeaturesAsync(parameters, QueryFeatureFields.LoadAll, cancellationToken);
}
