/*
 * Signature for notifications carrying the route's current start and end stops.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void ChangedStopHandler(MapPoint startStop, MapPoint endStop);
}
