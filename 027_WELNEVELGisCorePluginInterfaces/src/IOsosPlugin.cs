/*
 * Contract holding the current incident uuid and an info map, with an event that delivers a list
 * of saved objects.
 */
using System.Collections.Generic;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void OSOSSavedHandler(List<object> grafikaLists);

  public interface IOsosPlugin
  {
    string NisIncidentUuid { get; set; }
    Dictionary<string, string> IncidentInfo { get; set; }

    event OSOSSavedHandler OSOSSaved;
  }
}
