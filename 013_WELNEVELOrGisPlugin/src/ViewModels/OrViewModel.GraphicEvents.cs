/*
 * Keeps the model's first- and second-type vehicle lists in step with incoming updates, and turns
 * map-window pointer events into selection changes and hover state. OnImportsSatisfied resolves
 * every collaborator from the service provider, subscribes to the map window's hover and click
 * events, and only then calls Init, so both handlers rely on those fields already being set. A
 * click toggles the selection of features on the feature graphics layer and redraws their symbol.
 * Hover results are matched layer by layer against the model's collections and published through
 * two notifying properties.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.Graphics;
using WELNEVEL.OrGISPlugin.IncidentOverviewMap;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Microsoft.Extensions.DependencyInjection;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;
using MapVehicleFR = WELNEVEL.OrGISPlugin.Model.OrFeatures.MapVehicleFR;
using MapVehicleMR = WELNEVEL.OrGISPlugin.Model.OrFeatures.MapVehicleMR;
using OrModel = WELNEVEL.OrGISPlugin.Model.OrModel;
using Feature = GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature;
using Point = System.Windows.Point;
using System.Xml.Serialization;
using System.ServiceModel;
using static System.Web.HttpUtility;

namespace WELNEVEL.OrGISPlugin.ViewModels;

public partial class OrViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Upserts by vehicle Id with a linear search where the first match wins: an existing
    /// MapVehicleFR is updated in place, otherwise the DTO is wrapped in a new MapVehicleFR with
    /// IsStateChange set and appended. The method returns true on both paths.
    /// </summary>
    public bool AddOrUpdateVehicle(VehicleFR updatedVehicle)
    {
        var vehicle = _orModel.HandledFRVehicles.FirstOrDefault(vehicle => vehicle.DynamicFeature.Id == updatedVehicle.Id);
        if (vehicle != null)
        {
            vehicle.Update(updatedVehicle);
        }
        else
        {
            var mapVehicle = new MapVehicleFR { DynamicFeature = updatedVehicle, IsStateChange = true };
            _orModel.HandledFRVehicles.Add(mapVehicle);
        }
        return true;
    }

    /// <summary>
    /// Same upsert as the FR overload, applied to HandledMRVehicles with MapVehicleMR wrappers; it
    /// also returns true on both paths.
    /// </summary>
    public bool AddOrUpdateVehicle(VehicleMR updatedVehicle)
    {
        var vehicle = _orModel.HandledMRVehicles.FirstOrDefault(vehicle => vehicle.DynamicFeature.Id == updatedVehicle.Id);
        if (vehicle != null)
        {
            vehicle.Update(updatedVehicle);
        }
        else
        {
            var mapVehicle = new MapVehicleMR { DynamicFeature = updatedVehicle, IsStateChange = true };
            _orModel.HandledMRVehicles.Add(mapVehicle);
        }
        return true;
    }

    public void OnImportsSatisfied()
    {
        // GetService yields null for a type with no registration, so a missing IMapPlugin makes
        // the event subscriptions below throw, and any other missing service surfaces only when
        // its field is first used.
        _orModel = _serviceProvider.GetService<OrModel>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _mapWindow = _serviceProvider.GetService<IMapPlugin>();
        _ralriroAdapter = _serviceProvider.GetService<IRCSGisAdapter>();
        _orGisOverviewMap = _serviceProvider.GetService<OrGisOverviewMap>();
        _incidentOverview = _serviceProvider.GetService<IIncidentOverview>();
        _selectingFeatures = _serviceProvider.GetService<ISelectingFeatures>();
        _spatial = _serviceProvider.GetService<ISpatial>();
        _ososPlugin = _serviceProvider.GetService<IOsosPlugin>();
        _routingViewModel = _serviceProvider.GetService<RoutingViewModel>();
        _mapBookmark = _serviceProvider.GetService<IMapBookmark>();
        _orGISPlugin = _serviceProvider.GetService<OrGISPlugin>();
        _infoLayers = _serviceProvider.GetService<IInfoLayers>();
        _phoneCall = _serviceProvider.GetService<IPhoneCall>();
        SapViewModel = _serviceProvider.GetService<SAPViewModel>();

        // Subscribing after every field is assigned matters because both handlers read
        // _mapVisualizer and _orModel as soon as an event arrives.
        _mapWindow.EnterOrLeaveOnGraphic += MapWindowEnterOrLeaveOnGraphic;
        _mapWindow.ClickedOnGraphic += MapWindowClickedOnGraphic;

        Init();
    }

    /// <summary>
    /// Being async void, this handler lets the map window continue without waiting for the symbol
    /// lookups to finish.
    /// </summary>
    private async void MapWindowClickedOnGraphic(List<IdentityResult>? results)
    {
        if (results == null)
            return;

        foreach (var result in results)
        {
            // Only hits on the feature graphics layer that contain at least one graphic are
            // handled; only the first graphic of each such hit is used.
            if (result.GraphicsOverlay.Id == _mapVisualizer.FeatureGraphicsLayer.Id && result.Graphics.Any())
            {
                var graphic = result.Graphics[0];
                // The graphic's "Id" attribute must hold a boxed long, since the cast unboxes it
                // directly; a missing key or a different numeric type throws here.
                var feature = _orModel.HandledFeatures.FirstOrDefault(x => x.Id == (long)graphic.Attributes["Id"]);

                if (feature != null)
                {
                    // Each click flips the state, so clicking a selected feature unselects it,
                    // gives it the unselected symbol for its type and order, and still reports its
                    // id to the plugin.
                    feature.IsSelected = !feature.IsSelected;
                    graphic.Symbol = await global::GisPublicContracts.Graphic.PublicSymbols.GetFeatureSymbol(feature.FeatureType, feature.IsSelected, feature.Order);
                    _orGISPlugin.FeaturedSelected(feature.Id);
                }
            }
        }
    }

    /// <summary>
    /// A null list clears IdentifiedMapFeature but leaves IdentifiedFeature as it is. The layers
    /// are checked in a fixed order and each hit overwrites the previous one, so if incidents and
    /// vehicles are both hit, the vehicle wins. A non-null list that matches no layer changes
    /// neither property.
    /// </summary>
    private void MapWindowEnterOrLeaveOnGraphic(List<IdentityResult>? results)
    {
        if (results is null)
        {
            IdentifiedMapFeature = null;
            return;
        }
        // Check for graphic from Incidents layer
        var result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.IncidentGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledIncidents.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }
        // Check for graphic from SelectedIncidents layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.SelectedIncidentsGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledSelectedIncident.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }
        // Check for graphic from vehicles layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.VehicleGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledVehicles.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }

        // Check for Feature graphic from features layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.FeatureGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            // This layer feeds IdentifiedFeature instead of IdentifiedMapFeature, and matches on
            // the graphic's "id" attribute unboxed as a long.
            var graphic = _orModel.HandledFeatures.FirstOrDefault(x => x.Id == (long)firstGraphic.Attributes["id"]);
            IdentifiedFeature = graphic;
        }
        // Check for graphic from term actions layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.TermActionGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandedTermActionFeatures.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }

        // Check for graphic from objects layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.IkisObjektGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledIkisObjektFeatures.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }

        // Check for graphic from ZPV layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.ZpvGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledZpvFeatures.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }

        // Check for graphic from fire units layer
        result = results.FirstOrDefault(x => x.GraphicsOverlay.Id == _mapVisualizer.FireUnitGraphicsLayer.Id);
        if (result != null)
        {
            var firstGraphic = result.Graphics.FirstOrDefault();
            var graphic = _orModel.HandledFireUnitsFeatures.GetByGraphic(firstGraphic);
            IdentifiedMapFeature = graphic;
        }
    }

    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the value is unchanged, so
    /// bindings refresh on each hover event.
    /// </summary>
    public MapFeature? IdentifiedMapFeature
    {
        get => _identifiedMapFeature;
        set
        {
            _identifiedMapFeature = value;
            PropertyChanged.Raise(() => IdentifiedMapFeature);
        }
    }

    /// <summary>
    /// Set only by hovering the feature graphics layer and never cleared by the null-results path;
    /// like IdentifiedMapFeature, it notifies on every assignment.
    /// </summary>
    public Feature? IdentifiedFeature
    {
        get => _identifiedFeature;
        set
        {
            _identifiedFeature = value;
            PropertyChanged.Raise(() => IdentifiedFeature);
        }
    }
}
