/*
 * Holds the selected incident's uuid as a read-write string.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface ISelectedIncidetnUUID
  {
    string IncidentUUID { get; set; }
  }
}
