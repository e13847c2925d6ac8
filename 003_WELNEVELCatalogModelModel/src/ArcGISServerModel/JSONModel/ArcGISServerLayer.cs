/*
 * One layer as read from a service's JSON, plus in-memory context that JSON serialization skips,
 * such as its server, service, map details and token address.
 */
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class ArcGISServerLayer
{
    public ArcGISServerLayer()
    {
        // Relationships starts as an empty list; SubLayerIds has no such default and stays null
        // unless set.
        Relationships = new List<RelationShip>();
    }

    public string Id { get; set; }

    public string Name { get; set; }

    public string Url { get; set; }

    public string Type { get; set; }

    public string DisplayField { get; set; }

    public List<string> SubLayerIds { get; set; }

    public List<RelationShip> Relationships { get; set; }

    public NetworkCredential NetworkCredentials { get; set; }

    [JsonIgnore]
    public string MapName { get; set; }

    [JsonIgnore]
    public string Description { get; set; }

    [JsonIgnore]
    public string CopyrightText { get; set; }

    [JsonIgnore]
    public int SpatialReference { get; set; }

    [JsonIgnore]
    public ArcGISServer Server { get; set; }

    [JsonIgnore]
    public ArcGISServerService Service { get; set; }

    [JsonIgnore]
    public double? MinScale { get; set; }

    [JsonIgnore]
    public double? MaxScale { get; set; }

    [JsonIgnore]
    public string GetTokenUrl { get; set; }

    /// <summary>
    /// Both are nullable, so a missing value stays null instead of becoming zero or false.
    /// </summary>
    public int? MaxRecordCount { get; set; }

    public bool? SupportsStatistics { get; set; }
}
