/*
 * Same shape as the panorama contract: street view URL strings for a point with angle, or a
 * geometry, plus Invoke.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
	public interface IStreetView
	{
		string GetStreetViewUrl(MapPoint point, double? angle = null, bool isShow = true, string apiKey = null);
		string GetStreetViewUrl(Geometry geometry, MapPoint lastPoint = null, bool isShow = true, string apiKey = null);
		void Invoke(MapPoint modelLastMouseMapPoint);
	}
}
