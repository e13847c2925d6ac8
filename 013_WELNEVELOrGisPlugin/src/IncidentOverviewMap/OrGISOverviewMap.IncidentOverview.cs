using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.IncidentOverviewMap
{
    /// <summary>
    /// The overview map as the program's incident overview: zooming, its incidents, and the distance
    /// rings around the active incident.
    /// </summary>
    public partial class OrGisOverviewMap
    {
        /// <summary>
        /// Without a scale the overview plugin chooses it (zoom to the point).
        /// </summary>
        public void ZoomTo(double x, double y, int? scale = null)
        {
            if (scale.HasValue)
                _overviewMapPlugin.ZoomTo(x, y, scale.Value);
            else
                _overviewMapPlugin.ZoomTo(new MapPoint(x, y));
        }

        public void ZoomTo(MapIncident incident, int? scale = null)
        {
            if (incident?.MapPoint != null)
                ZoomTo(incident.MapPoint.X, incident.MapPoint.Y, scale);
        }

        void IIncidentOverview.SetIncidents(IEnumerable<MapIncident> incidents) => SetIncidents(incidents.ToList());

        /// <summary>
        /// Draws the distance rings around the active incident (shown while DistanceCirclesVisible).
        /// </summary>
        public void SetActiveIncident(MapIncident incident)
        {
            AddProximityCircle(incident?.DynamicFeature?.Geometry as Point, DistanceCirclesVisible);
        }

        public bool DistanceCirclesVisible
        {
            get => _isShowProximityCircleOverviewMap;
            set
            {
                _isShowProximityCircleOverviewMap = value;
                SetVisibility(value);
                PropertyChanged.Raise(() => DistanceCirclesVisible);
            }
        }
    }
}
