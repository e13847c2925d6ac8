/*
 * Contract for a component that acts on a list of PositionObject items.
 */
using System.Collections.Generic;
using WELNEVEL.GisCore.PluginInterfaces.Models;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface IAutoNotice
  {
    void Invoke(List<PositionObject> positionObjects);
  }
}
