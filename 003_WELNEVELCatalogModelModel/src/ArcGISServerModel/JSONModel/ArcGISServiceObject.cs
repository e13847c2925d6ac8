/*
 * Service-level details as read from JSON, with the spatial reference nested as an object that
 * holds its Wkid; the nullable fields stay null when absent.
 */
using System.Collections.ObjectModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class ArcGISServiceObject
{
    public ObservableCollection<ArcGISServerLayer> Layers { get; set; }
    public bool SingleFusedMapCache { get; set; }
    public string MapName { get; set; }
    public string Description { get; set; }
    public string CopyrightText { get; set; }
    public WkidObject SpatialReference { get; set; }

    public double? MinScale { get; set; }

    public double? MaxScale { get; set; }

    public int? MaxRecordCount { get; set; }

    public bool? SupportsStatistics { get; set; }
}
