/*
 * Describes a geoprocessing task endpoint: a read-only URL, display text, execution type,
 * credentials with a token URL, and lists of input and output parameters.
 */
using System.Collections.Generic;
using System.Net;

namespace WELNEVEL.GisCore.PluginInterfaces.GPTasks
{
  public interface IGPTask
  {
    string DisplayName { get; set; }
    string Url { get; }
    string Description { get; set; }
    string ExecutionType { get; set; }
    string GetTokenUrl { get; set; } 
    NetworkCredential NetworkCredentials { get; set; }
    List<IGPAttributes> InputAttributes { get; }
    List<IGPAttributes> OutputAttributes { get; }
  }
}
