using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    /// <summary>
    /// Selecting and deselecting VOX sirens on the map by point, rectangle and polygon; the selection
    /// goes to the server with SendVoxSirenSelection.
    /// </summary>
    public partial class IkisViewModel
    {
        private MapPoint _voxSirenRectStart;
        private List<MapPoint> _voxSirenPolygon;

        /// <summary>
        /// The siren symbol under the point, within 10 pixels.
        /// </summary>
        public async Task SelectVoxSirenAtAsync(MapPoint mapPoint, bool select)
        {
            var graphics = await _mapWindow.IdentifyGraphicsOverlayAsync(_mapVisualizer.VoxSireneGraphicsLayer, mapPoint, 10);
            if (graphics.Count > 0 && _orModel.HandledVoxSirenFeatures.GetByGraphic(graphics[0]) is MapVoxFeature siren)
            {
                _orViewModel.SelectVoxSiren(siren, select);
            }
        }

        public void StartVoxSirenRectSelection(MapPoint mapPoint) => _voxSirenRectStart = mapPoint;

        /// <summary>
        /// Ends the rectangle started by StartVoxSirenRectSelection; without one it does nothing.
        /// </summary>
        public void EndVoxSirenRectSelection(MapPoint mapPoint, bool select)
        {
            if (_voxSirenRectStart == null || mapPoint == null)
            {
                return;
            }
            var start = _voxSirenRectStart;
            _voxSirenRectStart = null;
            SelectVoxSirensInside(new Envelope(System.Math.Min(start.X, mapPoint.X), System.Math.Min(start.Y, mapPoint.Y),
                System.Math.Max(start.X, mapPoint.X), System.Math.Max(start.Y, mapPoint.Y), mapPoint.SpatialReference), select);
        }

        public void AddVoxSirenPolygonVertex(MapPoint mapPoint) => (_voxSirenPolygon ??= new List<MapPoint>()).Add(mapPoint);

        /// <summary>
        /// Closes the polygon drawn with AddVoxSirenPolygonVertex; fewer than three vertices select nothing.
        /// </summary>
        public void EndVoxSirenPolygonSelection(bool select)
        {
            var vertices = _voxSirenPolygon;
            _voxSirenPolygon = null;
            if (vertices is { Count: > 2 })
            {
                SelectVoxSirensInside(new Polygon(vertices), select);
            }
        }

        private void SelectVoxSirensInside(Geometry area, bool select)
        {
            foreach (var siren in _orModel.HandledVoxSirenFeatures.Items.OfType<MapVoxFeature>().Where(s => s.MapPoint != null).ToList())
            {
                if (GeometryEngine.Intersects(area, new MapPoint(siren.MapPoint.X, siren.MapPoint.Y, area.SpatialReference)))
                {
                    _orViewModel.SelectVoxSiren(siren, select);
                }
            }
        }
    }
}
