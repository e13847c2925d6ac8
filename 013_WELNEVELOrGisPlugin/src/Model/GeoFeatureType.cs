namespace WELNEVEL.OrGISPlugin.Model;

/// <summary>
/// Kinds of map feature, sent to the dispatch as the menu command of a feature picked with a map tool.
/// </summary>
public enum GeoFeatureType
{
    Incident
}
