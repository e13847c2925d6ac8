/*
 * One geoprocessing task addressed by the URL given at construction, with input and output
 * parameter lists that start empty and can't be swapped for other lists.
 */
using System.Collections.Generic;
using System.Net;
using WELNEVEL.GisCore.PluginInterfaces.GPTasks;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerGPTask : IGPTask
{
    public ArcGISServerGPTask(string url)
    {
        Url = url;
        InputAttributes = new List<IGPAttributes>();
        OutputAttributes = new List<IGPAttributes>();
    }

    public string DisplayName { get; set; }
    public string Url { get; private set; }
    public string Description { get; set; }
    public string GetTokenUrl { get; set; }
    public List<IGPAttributes> InputAttributes { get; private set; }
    public List<IGPAttributes> OutputAttributes { get; private set; }
    public string ExecutionType { get; set; }
    /// <summary>
    /// Null unless a caller sets it.
    /// </summary>
    public NetworkCredential NetworkCredentials { get; set; }
}
