using System.Linq;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.StreetViewPlugin
{
    public partial class GoogleStreetViewViewModel
    {
        /// <summary>
        /// With Ctrl held, the view turns from the shown point toward the cursor.
        /// </summary>
        private void MapPluginOnMapMouseMove(MapPoint position, MouseEventArgs e)
        {
            if (!IsActive || _lastMousePosition == null || Keyboard.Modifiers != ModifierKeys.Control) return;
            Heading = GetAngleBetweenPoints(_lastMousePosition, position);
        }

        /// <summary>
        /// A route line looks from its end along its last segment; any other geometry uses lastPoint.
        /// </summary>
        public string GetStreetViewUrl(Geometry geometry, MapPoint lastPoint = null, bool isShow = true, string apiKey = null)
        {
            double? angle = null;
            var point = lastPoint ?? geometry as MapPoint;
            if (geometry is Polyline polyline && polyline.Parts.LastOrDefault()?.Points is { Count: > 1 } points)
            {
                point ??= points[^1];
                angle = GetAngleBetweenPoints(points[^2], points[^1]);
            }

            return point == null ? null : GetStreetViewUrl(point, angle, isShow, apiKey);
        }
    }
}
