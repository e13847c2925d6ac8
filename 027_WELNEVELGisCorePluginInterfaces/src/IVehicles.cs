/*
 * Exposes vehicle ids and an observable collection of loaded SapObject items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface IVehicles
  {
    List<long> VehiclesIds { get; }
    ObservableCollection<SapObject> LoadedSapCollection { get; }
  }
}
