/*
 * Catalog node for a geoprocessing service; its type is set to GPServer on creation, and its tasks
 * live in a collection made once and never replaced from outside.
 */
using System.Collections.ObjectModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerGPService : ArcGISBaseObject
{
    public ArcGISServerGPService()
    {
        Type = ServiceTypeEnum.GPServer;
        Tasks = new ObservableCollection<ArcGISServerGPTask>();
    }

    public string Name { get; set; }
    public string Url { get; set; }
    public string Description { get; set; }
    public string ExecutionType { get; set; }
    public string MapServerName { get; set; }

    public ServiceTypeEnum Type { get; set; }

    /// <summary>
    /// Zero until set.
    /// </summary>
    public int MaximumRecords { get; set; }

    public ObservableCollection<ArcGISServerGPTask> Tasks { get; private set; }
}
