/*
 * Returns panorama URL strings for a map point with optional angle or for a geometry; Invoke takes
 * a point.
 */
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
	public interface IPanorama
	{
		string GetPanoramaUrl(MapPoint point, double? angle = null, bool isShow = true, string apiKey = null);
		string GetPanoramaUrl(Geometry geometry, MapPoint lastPoint = null, bool isShow = true, string apiKey = null);
		void Invoke(MapPoint modelLastMouseMapPoint);
	}
}
