/*
 * Exposes the top-level map layers and an event signalling that this set changed.
 */
using System.Collections.Generic;
using Esri.ArcGISRuntime.Mapping;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void RootLayerChangedHandler();

  public interface ILayersManger
  {
    IEnumerable<Layer> RootLayers { get; }

    event RootLayerChangedHandler RootLayerChanged;
  }
}
