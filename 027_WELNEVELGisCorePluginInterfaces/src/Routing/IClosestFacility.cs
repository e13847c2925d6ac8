/*
 * Searches for the nearest of given route or plain map points from a current position; the
 * non-generic Task returns nothing, leaving FindNearestCompleted as the declared outlet.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Routing
{
	/// <summary>
	/// Advanced routing
	/// </summary>
	public interface IClosestFacility
	{
		Task FindNearest(MapPoint currentPosition, List<RouteMapPoint> points, object param);
		Task FindNearest(MapPoint currentPosition, List<MapPoint> points, object param);

		event FindNearestCompletedHandler FindNearestCompleted;
	}
}
