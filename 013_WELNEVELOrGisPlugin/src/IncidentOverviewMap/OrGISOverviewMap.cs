/*
 * Draws incidents, selected incidents and proximity circles on the overview map, using graphics
 * overlays owned by an OverviewMapVisualizer. OnImportsSatisfied resolves dependencies from the
 * service provider and creates the visualizer, which registers its overlays with the overview map
 * plugin; every other method uses that visualizer, so OnImportsSatisfied must run first. Incident
 * overlays are rebuilt from scratch on each sync. Proximity circles are drawn once around a point,
 * then moved, shown or hidden by finding graphics tagged with the TargetCircle attribute.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.IncidentOverviewMap;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Esri.ArcGISRuntime.Symbology;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;
using System.Windows.Controls;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using WELNEVEL.Commons.EsriUtils.Geometry;
using WELNEVEL.GisCore.ScrutorInterfaces;
using System;
using Microsoft.Extensions.DependencyInjection;

namespace WELNEVEL.OrGISPlugin.IncidentOverviewMap
{
    public partial class OrGisOverviewMap : INotifyPropertyChanged, IPartImportsSatisfiedNotification, IIncidentOverview
    {

        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// These three stay null until OnImportsSatisfied runs.
        /// </summary>
        private IOverviewMapPlugin _overviewMapPlugin;
        private OrGISPluginProperties _properties;
        private OverviewMapVisualizer _overviewMapVisualizer;

        private bool _isShowIncidents = false;

        private bool _isShowProximityCircleOverviewMap = true;

        public OrGisOverviewMap(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }
        public void OnImportsSatisfied()
        {
            _overviewMapPlugin = _serviceProvider.GetService<IOverviewMapPlugin>();
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();
            _overviewMapVisualizer = new OverviewMapVisualizer(this, _overviewMapPlugin);
        }


        /// <summary>
        /// Clears the incident overlay, adds one graphic per incident at its point geometry with
        /// the incident symbol, then refreshes the extent; an empty list leaves the overlay empty.
        /// </summary>
        public void SetIncidents(List<MapIncident> incidents)
        {
            _overviewMapVisualizer.IncidentsGraphicLayer.Graphics.Clear();
            foreach (var incident in incidents)
            {

                var point = (incident.DynamicFeature.Geometry is Point) ? (incident.DynamicFeature.Geometry as Point) : null;
                _overviewMapVisualizer.IncidentsGraphicLayer.Graphics.Add(
                    new Esri.ArcGISRuntime.UI.Graphic(
                        new Esri.ArcGISRuntime.Geometry.MapPoint(point.X, point.Y),
                        PublicSymbols.IncidentSimpleSymbol)
                    );
            }
            _overviewMapVisualizer.RefreshExtent();
        }

        /// <summary>
        /// Same rebuild as SetIncidents, but on the separate selected-incident overlay, so an
        /// incident can appear in both.
        /// </summary>
        public void SetSelectedIncidents(List<MapIncident> incidents)
        {
            _overviewMapVisualizer.SelectedIncidentsGraphicLayer.Graphics.Clear();
            foreach (var incident in incidents)
            {

                var point = (incident.DynamicFeature.Geometry is Point) ? (incident.DynamicFeature.Geometry as Point) : null;
                _overviewMapVisualizer.SelectedIncidentsGraphicLayer.Graphics.Add(
                    new Esri.ArcGISRuntime.UI.Graphic(
                        new Esri.ArcGISRuntime.Geometry.MapPoint(point.X, point.Y),
                        PublicSymbols.SelectedIncidentSimpleSymbol)
                    );
            }
            _overviewMapVisualizer.RefreshExtent();
        }

        /// <summary>
        /// Replaces any existing circles with five concentric rings, one per distance in the list,
        /// with a red outline 3 wide and a null fill so only the ring shows; a null point just
        /// removes the old circles.
        /// </summary>
        public void AddProximityCircle(Point point, bool isActive)
        {
            RemoveProximityCircle();
            if(point == null)
            {
                return;
            }
            var esriPoint = new Esri.ArcGISRuntime.Geometry.MapPoint(point.X, point.Y, SpatialReference.Create(5514));
            List<int> distances = new List<int>() { 100, 500, 1000, 5000, 10000 };
            for (int i = 0; i < distances.Count; i++)
            {
                var pattern = SimpleLineSymbolStyle.Solid;
                // Styles alternate by index: 100 solid, 500 dashed, 1000 solid, 5000 dashed, 10000
                // solid.
                if (i % 2 != 0)
                {
                    pattern = SimpleLineSymbolStyle.Dash;
                }

                int d = distances[i];
                

                var graphic = new Esri.ArcGISRuntime.UI.Graphic()
                {
                    Symbol = new SimpleFillSymbol(SimpleFillSymbolStyle.Null,
                            Color.FromArgb(0, 0, 0, 0),
                            new SimpleLineSymbol(pattern, Color.Red, 3)),
                    Geometry = Circle.Create(esriPoint, d, 120),
                    IsVisible = isActive,                    
                };
                // ProximityCircleMove and SetVisibility select circles by this marker, and
                // ProximityCircleMove reads size back to rebuild each circle with the same
                // distance around a new centre.
                graphic.Attributes["TargetCircle"] = true;
                // Save size as metadata
                graphic.Attributes["size"] = d;
                _overviewMapVisualizer.ProximityCircleGraphicLayer.Graphics.Add(graphic);
            }
        }

        /// <summary>
        /// Recentres every tagged circle on the given point; a geometry that is not a Point leaves
        /// all circles where they are.
        /// </summary>
        public void ProximityCircleMove(GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry)
        {            
            var targetCircles = _overviewMapVisualizer.ProximityCircleGraphicLayer.Graphics
                .Where(g => g.Attributes.ContainsKey("TargetCircle"));
            foreach (var graphic in targetCircles)
            {
                var point = (geometry is Point) ? (geometry as Point) : null;
                if (point != null)
                {
                    var esriPoint = new Esri.ArcGISRuntime.Geometry.MapPoint(point.X, point.Y);                    
                    graphic.Geometry = Circle.Create(esriPoint, Convert.ToInt32(graphic.Attributes["size"]), 120);
                }
            }
        }
        /// <summary>
        /// Clears the whole circle overlay, not only tagged graphics.
        /// </summary>
        public void RemoveProximityCircle()
        {
            _overviewMapVisualizer.ProximityCircleGraphicLayer.Graphics.Clear();
        }

        /// <summary>
        /// Changes each tagged graphic, not the overlay's own visibility, which
        /// UpdateVisibilityLayers sets; a circle shows only when both are on.
        /// </summary>
        public void SetVisibility(bool isActive)
        {
            _overviewMapVisualizer.ProximityCircleGraphicLayer.Graphics
                .Where(g => g.Attributes.ContainsKey("TargetCircle"))
                .ToList().ForEach(g => g.IsVisible = isActive);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Each of the two calls refreshes the extent, so a sync refreshes it twice.
        /// </summary>
        public void SyncIncidents(XamlCollection<MapIncident> handledIncidents, XamlCollection<MapIncident> handledSelectedIncident)
        {
            // Syncing Incidents
            SetIncidents(handledIncidents.Items.ToList());
            SetSelectedIncidents(handledSelectedIncident.Items.ToList());
        }

        /// <summary>
        /// An overlay is visible only when the overview is visible and its own flag is set; e.g.
        /// overview visible, incidents off, circles on hides both incident overlays and shows the
        /// circle overlay.
        /// </summary>
        public void UpdateVisibilityLayers(bool incidentOverviewIsVisible, bool incidentInOverviewMap, bool proximityCircleOverviewMap)
        {
            var incidentVisibility = incidentInOverviewMap && incidentOverviewIsVisible;
            var targetCircleVisibility = proximityCircleOverviewMap && incidentOverviewIsVisible;
            _overviewMapVisualizer.IncidentsGraphicLayer.IsVisible = incidentVisibility;
            _overviewMapVisualizer.SelectedIncidentsGraphicLayer.IsVisible = incidentVisibility;
            _overviewMapVisualizer.ProximityCircleGraphicLayer.IsVisible = targetCircleVisibility;

        }

    }
}
