/*
 * Moves the map view, draws hover lines between vehicles and incidents, sizes symbols, gathers the
 * features near the selected incident, creates incidents and places the caller. The zoom helpers
 * turn one item into a point zoom at the configured scale and several into an extent enlarged by
 * 1.2. Caller updates share the `_setCallerThr*` fields with a lazily built throttle timer whose
 * callback reads those fields, so only the latest values reach the visualizer. Near-feature data
 * is written into the selected incident's `NearFeatureInfo` and then its symbols are refreshed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Extensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Caller = GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.OrGISPlugin.ViewModels;

public partial class OrViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Zooms to a single graphic at the default scale, or to the union of all graphic extents
    /// enlarged by a factor of 1.2.
    /// </summary>
    private void ZoomToGraphics(IEnumerable<Graphic> graphics)
    {
        if (graphics.Count() == 1)
        {
            MapPoint point = graphics.First().Geometry.AsPoint();
            this._mapWindow.ZoomToAsync(point.X, point.Y, this._properties.DefaultZoomScale);
        }
        else
        {
            Envelope? envelope = null;
            foreach (Graphic graphic in graphics)
            {
                // One graphic without geometry or extent ends the whole method with no zoom, even
                // if other graphics were already unioned.
                if (graphic.Geometry == null || graphic.Geometry.Extent == null)
                    return;
                envelope = (envelope == null ? graphic.Geometry.Extent : envelope.Union(graphic.Geometry.Extent));
            }
            if (envelope != null)
                this._mapWindow.ZoomToAsync(envelope.Expand(1.2));
        }
    }
    /// <summary>
    /// Zooms to one feature only when its geometry is a DTO point; for any other count the target
    /// comes from the incident and selected-incident layers, not from the passed features.
    /// </summary>
    internal void ZoomToMapFeatures(IEnumerable<MapFeature> features)
    {
        if (features.Count() == 1)
        {
            var geometry = features.First().DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

            if (geometry != null)
                this._mapWindow.ZoomToAsync(geometry.X, geometry.Y, this._properties.DefaultZoomScale);
        }
        else
        {
            // The combined extent of both layers is null-checked before zooming.
            Envelope? selectedIncidentsGraphicsLayerBound = GeometryEngine.CombineExtents(this._mapVisualizer.IncidentGraphicsLayer.Extent, this._mapVisualizer.SelectedIncidentsGraphicsLayer.Extent);
            if (selectedIncidentsGraphicsLayerBound != null)
                this._mapWindow.ZoomToAsync(selectedIncidentsGraphicsLayerBound.Expand(1.2));
        }
    }
    /// <summary>
    /// Draws a straight line with texts from the hovered vehicle to its assigned incident, or from
    /// every assigned vehicle to the hovered incident.
    /// </summary>
    private void ShowHoveredLines()
    {
        if (this.HoveredMapFeature is MapVehicle)
        {
            // A vehicle gets a line only if its DTO says an incident id is set and that incident
            // is among the handled incidents.
            if (this.HoveredMapFeature.DynamicFeature is GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle && (this.HoveredMapFeature.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle).IncidentIdSpecified)
            {
                MapIncident? incidentByKey = this.OrModel.AllHandledIncidents.FirstOrDefault(incident => incident.DynamicFeature.Id == (this.HoveredMapFeature.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle).IncidentId);
                if (incidentByKey != null)
                {
                    if (this.HoveredMapFeature.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point vehiclePosition && incidentByKey.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point incidentpPosition)
                    {
                        var vehiclePoint = new MapPoint(vehiclePosition.X, vehiclePosition.Y);
                        var incidentPoint = new MapPoint(incidentpPosition.X, incidentpPosition.Y);
                        var pth = new Polyline(new PointCollection() { vehiclePoint, incidentPoint });
                        // Keys take the form "vehicleId:incidentId" for the line and the same with
                        // ":t" for its texts, so each vehicle-incident pair has its own entries.
                        this._mapVisualizer.ShowHoveredline(pth, (this.HoveredMapFeature).Id + ":" + incidentByKey.Id);
                        this._mapVisualizer.ShowHoveredLineTexts(vehiclePoint, incidentPoint, (this.HoveredMapFeature).Id + ":" + incidentByKey.Id + ":t");
                    }
                }
            }
        }
        else if (this.HoveredMapFeature is MapIncident && !GetAllSelectedItems().Contains(HoveredMapFeature))
        {
            this._orModel.HandledVehicles.Where(
                    (vehicle) => vehicle.DynamicFeature is GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle && (vehicle.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle).IncidentIdSpecified && (vehicle.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle).IncidentId == this.HoveredMapFeature.DynamicFeature.Id).ForEach(
                    (vehicle =>
                    {
                        if (vehicle.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point vehiclePosition && this.HoveredMapFeature.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point incidentpPosition)
                        {
                            var vehiclePoint = new MapPoint(vehiclePosition.X, vehiclePosition.Y);
                            var incidentPoint = new MapPoint(incidentpPosition.X, incidentpPosition.Y);
                            var pth = new Polyline(new PointCollection() { vehiclePoint, incidentPoint });
                            this._mapVisualizer.ShowHoveredline(pth, vehicle.Id + ":" + this.HoveredMapFeature.Id);
                            this._mapVisualizer.ShowHoveredLineTexts(vehiclePoint, incidentPoint, vehicle.Id + ":" + this.HoveredMapFeature.Id + ":t");
                        }
                    }));
        }
        // Runs after either branch, and also when nothing was drawn or the hovered feature is
        // neither a vehicle nor an incident.
        this._mapVisualizer.RemoveOldHoveredLine();
    }
    /// <summary>
    /// Tracking of features runs only while the model does not mark tracking as paused.
    /// </summary>
    private void SetTrackingPause()
    {
        if (this._orModel.TrackingPaused)
            return;
        this.TrackFeatures();
    }
    /// <summary>
    /// Maps map resolution to symbol size: 3.0 up to resolution 1, otherwise 3 / (ln r + 2), e.g. r
    /// = 10 gives 3 / 4.30 ≈ 0.70.
    /// </summary>
    public void SetSymbolSize(double resolution)
    {
        // A NaN resolution leaves the current symbol size unchanged.
        if (double.IsNaN(resolution))
            return;
        // For r just above 1 the formula gives about 1.5, so the size drops from 3.0 to about 1.5
        // there and keeps shrinking as r grows.
        this._orModel.SymbolSize = resolution <= 1.0 ? 3.0 : Math.Min(3.0, 3.0 / (Math.Log(resolution) + 2.0));
        _ = this._mapVisualizer.ClusteredGraphicsLayer;
    }
    
    /// <summary>
    /// Collects fire unit positions as map points with their own EPSG spatial reference.
    /// </summary>
    private async Task<List<MapPoint>> GetPointsFromFireUnits()
    {
        // When the fire unit layer is visible the handled features are used; otherwise the fire
        // units in the current extent are fetched from the IKIS view model.
        List<MapFeature> fireUnitMapFeatures = _mapVisualizer.FireUnitGraphicsLayer.IsVisible ? OrModel.HandledFireUnitsFeatures.Items : await _orGISPlugin.IkisViewModel.GetFireUnitsInExtent();
        
        // Features whose geometry is not a DTO point are dropped, so the list can be shorter than
        // the input.
        return fireUnitMapFeatures
            .Select(jpo => new { MapFeature = jpo, point = jpo.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point })
            .Select(b => new { b.MapFeature, mapPoint = b.point != null ? new MapPoint(b.point.X, b.point.Y, SpatialReference.Create(b.point.EPSG)) : null })
            .Select(b => b.mapPoint)
            .Where(point => point != null)
            .ToList();
    }
    
    /// <summary>
    /// Rebuilds the near-feature list of the first selected incident; nothing happens when there is
    /// no selection or it is not an incident DTO.
    /// </summary>
    public void SetNearFeatureInfoToSelectedIncident()
    {
        var incidentFeature = this._orModel.HandledSelectedIncident.FirstOrDefault();
        if (incidentFeature == null) return;

        var incident = incidentFeature.DynamicFeature as GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident;
        if (incident == null) return;

        // The existing collection is cleared and reused rather than replaced, so holders of that
        // collection see the new items.
        if (incident.NearFeatureInfo != null)
            incident.NearFeatureInfo.Clear();
        else
            incident.NearFeatureInfo = new ObservableCollection<GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo>();

        //předzpracování zájmových map features
        _orModel.HandedTermActionFeatures.Items.Select(feature =>
        {return new
        {
            feature,
            distance = MapVisualizer.CountDistance(incidentFeature.DynamicFeature.Geometry, feature.DynamicFeature.Geometry)
        };})
            .Where(b => b.distance <= _properties.DistanceIncidentToObjects)
            .Select(b => (GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo)b.feature.ToFeatureInfo(b.distance))
            .ForEach(x => incident.NearFeatureInfo.Add(x));

        // Same distance filter for fire units; items are appended after the term action features,
        // keeping the group order term action, fire unit, ZPV, camp, IKIS object.
        _orModel.HandledFireUnitsFeatures.Items.Select(feature =>
        {return new
        {
            feature,
            distance = MapVisualizer.CountDistance(incidentFeature.DynamicFeature.Geometry, feature.DynamicFeature.Geometry)
        };})
            .Where(b => b.distance <= _properties.DistanceIncidentToObjects)
            .Select(b => (GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo)b.feature.ToFeatureInfo(b.distance))
            .ForEach(x => incident.NearFeatureInfo.Add(x));

        // A feature is kept when its distance is at most the configured limit, e.g. with a limit
        // of 500 a distance of 500 is kept and 501 is not.
        _orModel.HandledZpvFeatures.Items.Select(feature =>
        {return new
        {
            feature,
            distance = MapVisualizer.CountDistance(incidentFeature.DynamicFeature.Geometry, feature.DynamicFeature.Geometry)
        };})
            .Where(b => b.distance <= _properties.DistanceIncidentToObjects)
            .Select(b => (GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo)b.feature.ToFeatureInfo(b.distance))
            .ForEach(x => incident.NearFeatureInfo.Add(x));

        // Camp features follow the ZPV features in the list.
        _orModel.HandledCampFeatures.Items.Select(feature =>
        {return new
        {
            feature,
            distance = MapVisualizer.CountDistance(incidentFeature.DynamicFeature.Geometry, feature.DynamicFeature.Geometry)
        };})
            .Where(b => b.distance <= _properties.DistanceIncidentToObjects)
            .Select(b => (GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo)b.feature.ToFeatureInfo(b.distance))
            .ForEach(x => incident.NearFeatureInfo.Add(x));

        // IKIS object features come last.
        _orModel.HandledIkisObjektFeatures.Items.Select(feature =>
        {return new
        {
            feature,
            distance = MapVisualizer.CountDistance(incidentFeature.DynamicFeature.Geometry, feature.DynamicFeature.Geometry)
        };})
            .Where(b => b.distance <= _properties.DistanceIncidentToObjects)
            .Select(b => (GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureInfo)b.feature.ToFeatureInfo(b.distance))
            .ForEach(x => incident.NearFeatureInfo.Add(x));

        // Symbols are refreshed only after all five groups have been added.
        _orModel.HandledSelectedIncident.UpdateSymbols();
    }

    /// <summary>
    /// Async void, so callers cannot await it and exceptions are not returned to them.
    /// </summary>
    public async void CreateNewIncident(MapPoint mapPoint, Dictionary<string, string>? locationInfo = null)
    {
        // Location info passed in is used as is; only a null or empty dictionary triggers the
        // lookup for the clicked point.
        if (locationInfo == null || !locationInfo.Any())
        {
            // The lookup result may be null, which the log line below turns into empty details.
            locationInfo = await this._orModel.GetLocationInfoAsync(mapPoint);
        }
       
        // Upozornění na lokalitu - obec na kterou byl bod klinut
        if (mapPoint.SpatialReference != null)
            this._ralriroAdapter.NewIcidentCreated(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point() { X = Convert.ToSingle(mapPoint.X), Y = Convert.ToSingle(mapPoint.Y), EPSG = mapPoint.SpatialReference.Wkid }, locationInfo);
        
        // The tool is reset and the log entry written even when the adapter was not notified
        // because the point had no spatial reference.
        this._orModel.ActiveMapTool = OrModel.MapToolEnum.None;
        // Details read as "key: value; key: value".
        var details = locationInfo != null ? string.Join("; ", locationInfo.Select(item => $"{item.Key}: {item.Value}")) : string.Empty;
        this.OperatorLogger.LogInformation("Vytvořena nová událost: x:{0}; y:{1}; lokalní informace: {2}", mapPoint.X, mapPoint.Y, details);
    }
    /// <summary>
    /// All three caller entry points go through the throttled setter; this one supplies an operator
    /// localization and no geometry.
    /// </summary>
    public void SetCaller(Caller? caller, GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace? lokalizace)
    {
        SetCallerThrottleTimer(caller, lokalizace, null);
    }
    /// <summary>
    /// Passes the polygon as the geometry argument with no localization.
    /// </summary>
    public void SetCallerPolygon(Caller? caller, GisPublicContracts.IntegrationDTOs.GeometryDTO.Polygon? lokalizace)
    {
        SetCallerThrottleTimer(caller, null, lokalizace);
    }
    /// <summary>
    /// Passes the circle section as the geometry argument with no localization.
    /// </summary>
    public void SetCallerCircle(Caller? caller, GisPublicContracts.IntegrationDTOs.GeometryDTO.CircleSection? lokalizace)
    {
        SetCallerThrottleTimer(caller, null, lokalizace);
    }
    /// <summary>
    /// Stores the latest caller inputs and triggers the shared throttle timer, which places the
    /// caller on the map.
    /// </summary>
    public void SetCallerThrottleTimer(Caller? caller, GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace? lokalizace, GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry? geometry)
    {
        this.Logger.LogDebug("+");

        // After the throttle limit is reached, it's always the last one that is kept (all the previous call are scrapped)
        this._setCallerThrCaller = caller;
        // Only one of localization and geometry is expected to be set; a non-null localization
        // wins in the callback.
        this._setCallerThrLokalizace = lokalizace;
        this._setCallerThrGeometry = geometry;
        // Created once on the first call; the callback reads the fields at run time, so later
        // calls only update the fields and invoke it again.
        this._setCallerThrottler ??= new ThrottleTimer(DefaultThrottleTimerValue, async () =>
        {
            Geometry? sektor;
            if (this._setCallerThrLokalizace != null)
                sektor = await GetSektorCaller(this._setCallerThrLokalizace);
            else sektor = GetSektorCaller(this._setCallerThrGeometry);
            this._mapVisualizer.SetCaller(this._setCallerThrCaller, sektor);
        });

        this._setCallerThrottler.Invoke();

        // Set right away, independent of when the throttled callback runs.
        this.IsCallerActive = true;
    }
    /// <summary>
    /// Turns an operator localization into a sector geometry for the caller.
    /// </summary>
    private async Task<Geometry?> GetSektorCaller(GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace lokalizace)
    {
        if (lokalizace == null)
        {
            return null;
        }

        switch (lokalizace.Typ)
        {
            // An Info35S41 localization yields no sector; its point, when parsed, is written into
            // the pending caller's geometry instead.
            case GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.Info35S41:
                var geomPoint = GetInfo35Point(lokalizace.Info35);
                if (geomPoint != null)
                    this._setCallerThrCaller.Geometry = geomPoint;
                return null;
            // Each operator type returns null when its payload is missing.
            case GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.O2:
                return lokalizace.O2 != null ? await GetO2CallerSektor(lokalizace.O2) : null;
            case GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.TMobile:
                return lokalizace.Tm != null ? GetTMobileCallerSektor(lokalizace.Tm) : null;
            case GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.Vodafone:
                return lokalizace.Vf != null ? GetVodafoneCallerSektor(lokalizace.Vf) : null;
        }
        // Any other localization type gives no sector.
        return null;
    }
}
