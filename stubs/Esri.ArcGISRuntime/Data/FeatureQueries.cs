// Stand-in for the Esri ArcGIS Maps SDK: feature attributes, table fields and queries; a table asks no server, so it loads no fields and finds no features.
namespace Esri.ArcGISRuntime.Data;

public partial interface GeoElement
{
    IDictionary<string, object> Attributes { get; }
    Geometry.Geometry Geometry { get; set; }
}

public partial class Feature
{
    public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
}

public partial class FeatureTable
{
    public IReadOnlyList<Field> Fields { get; } = [];

    public Task LoadAsync() => Task.CompletedTask;

    /// <summary>
    /// The parameters and the field choice are ignored here, while the SDK filters the features by
    /// the parameters and loads the chosen fields.
    /// </summary>
    public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters, QueryFeatureFields queryFeatureFields) =>
        Task.FromResult(new FeatureQueryResult([]));
}

public class Field(string name, string alias)
{
    public string Name { get; } = name;
    public string Alias { get; } = alias;
    public bool IsEditable { get; init; }
}

public class FeatureQueryResult(IEnumerable<Feature> features) : IEnumerable<Feature>
{
    public IEnumerator<Feature> GetEnumerator() => features.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public partial class QueryParameters
{
    public Geometry.Geometry Geometry { get; set; }
    public SpatialRelationship SpatialRelationship { get; set; }
    public string WhereClause { get; set; }
    public bool ReturnGeometry { get; set; }
    public Geometry.SpatialReference OutSpatialReference { get; set; }
}

public enum SpatialRelationship { Unknown, Intersects }

public enum QueryFeatureFields { IdsOnly, Minimum, LoadAll }
