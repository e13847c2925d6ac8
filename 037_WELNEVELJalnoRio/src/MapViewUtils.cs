/*
 * Two MapView extension helpers: one converts the visible extent into map units per screen pixel,
 * the other turns a mouse position into a map point.
 */
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.Windows.Input;

namespace WELNEVEL.JalnoRio
{
    public static class MapViewUtils
    {
        //calculate map resolution
        public static double GetMapResolution(this MapView mapView)
        {
            double? mapSizeWidth = mapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)?.TargetGeometry?.Extent
                ?.Width;

            Grid grid = mapView.GetVisualParent<Grid>();

            if (mapSizeWidth != null)
            {
                // The extent width divided by the width of the enclosing Grid gives map units per
                // pixel; without a current viewpoint, the method returns 0.
                double? result = mapSizeWidth / grid.ActualWidth;
                return result.Value;
            }
            return 0;
        }

        public static MapPoint? GetPositionAsMapPoint(this MapView mapView, MouseEventArgs e)
        {
            Point locationPoint = e.GetPosition(mapView);
            return mapView.ScreenToLocation(locationPoint);
        }
    }
}
