/*
 * Settings for one info maptip source: service URL, sublayer id, tolerance, template text, and
 * credentials with a token URL.
 */
using System.Net;

namespace WELNEVEL.GisCore.PluginInterfaces.Models
{
  public class InfoMaptip
  {
    public string Url { get; set; }
    public int SubLayerId { get; set; }
    public int Tolerance { get; set; }
    public string MaptipTemplate { get; set; }

    public NetworkCredential NetworkCredentials { get; set; }
    public string GetTokenUrl { get; set; }
    
    public InfoMaptip()
    {
      
    }
  }
}
