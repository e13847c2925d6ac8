/*
 * Signature passing the mouse position as a WPF Point, not a MapPoint.
 */
using System.Windows;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
  public delegate void MapMouseMoveHandler(Point position);
}
