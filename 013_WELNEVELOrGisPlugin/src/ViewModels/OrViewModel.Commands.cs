/*
 * Exposes the view model's map commands as RelayCommand properties. Each one is created on first
 * access through ??= and kept in its backing field. The commands read the shared OrModel
 * collections and selection, then pass work to the routing service, map visualizer, map window or
 * plugin. The nearest-search commands turn feature geometries into map points and hand them, with
 * the current position, to FindNearest. The assign and move commands do not act at once: they set
 * state on the model, such as the active map tool and the target id or feature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls.GridView;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Colors = System.Windows.Media.Colors;
using Binding = System.Windows.Data.Binding;
using MessageBox = System.Windows.MessageBox;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using Task = System.Threading.Tasks.Task;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class OrViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Collects incidents whose State is 300 and keeps those with Point geometry. Each becomes
        /// a MapPoint in the spatial reference built from its EPSG code. Incidents with other or
        /// missing geometry map to null and are filtered out. The command parameter passes
        /// unchanged to FindNearest, and nothing runs when _routing is null.
        /// </summary>
        public ICommand FindNearestIncidentFromStackCommand => _findNearestIncidentFromStackCommand ??= new RelayCommand(
            p => {
                    // The anonymous types carry the incident along, but only the bare MapPoint
                    // reaches FindNearest. The vehicle command, by contrast, keeps an Id with each
                    // point.
                    _routing?.FindNearest(_currenPosition,
                        OrModel.AllHandledIncidents.Where(incident => incident.State == 300)
                            .Select(incident => new
                            {   
                                incident, point = incident.DynamicFeature.Geometry as Point 
                            })
                            .Select(b => new
                            { b.incident, mapPoint = b.point != null ? new MapPoint(b.point.X, b.point.Y, SpatialReference.Create(b.point.EPSG)) : null })
                            .Select(b => b.mapPoint)
                            .Where(point => point != null)
                            .ToList(), p);
                }
            );

        /// <summary>
        /// Candidates are vehicles whose State is 7 or 4. Each point is wrapped in a RouteMapPoint
        /// together with the vehicle Id, so the Id travels with the point into FindNearest.
        /// </summary>
        public ICommand FindNearestVehicleCommand
        {
            get
            {
                return _findNearestVehicleCommand ??= new RelayCommand(
                    p => {
                            // The final filter uses ?. so it drops both vehicles without Point
                            // geometry, whose wrapper is null, and wrappers with a null MapPoint.
                            _routing?.FindNearest(_currenPosition,
                                OrModel.HandledVehicles.Where(x => x.State == 7 || x.State == 4)
                                    .Select(vehicle => new
                                    {   
                                        vehicle,  point = vehicle.DynamicFeature.Geometry as Point   
                                    })
                                    .Select(b => new
                                    {   b.vehicle, 
                                        mapPoint = b.point != null ? new RouteMapPoint(b.point.X, b.point.Y,
                                            SpatialReference.Create(b.point.EPSG), b.vehicle.Id) : null })
                                    .Select(b => b.mapPoint)
                                    .Where(point => point?.MapPoint != null)
                                    .ToList(), p);
                        }
                );
            }
        }

        /// <summary>
        /// Routes from the identified map feature to the first selected incident. The start point
        /// is awaited before the end point is set, so the two calls run in order. The command is
        /// enabled only when routing exists, at least one incident is selected and a feature is
        /// identified.
        /// </summary>
        public ICommand RouteVehicleToIncidentCmd => _routeVehicleToIncidentCmd ??= new RelayCommand(
            async p => {
                    if (IdentifiedMapFeature.DynamicFeature.Geometry is Point vehiclePoint)
                    {
                        // If either geometry is not a Point, no routing call is made. Both
                        // MapPoints are built from X and Y alone, without a spatial reference.
                        if (_orModel.HandledSelectedIncident.FirstOrDefault()?.DynamicFeature
                            .Geometry is Point incidentPoint)
                        {
                            await _routing.SetRoutingStartPointAsync(new MapPoint(vehiclePoint.X, vehiclePoint.Y),
                                true, false);
                            await _routing.SetRoutingEndPointAsync(
                                new MapPoint(incidentPoint.X, incidentPoint.Y), true);
                        }
                    }
                }
                , o => _routing != null && _orModel?.HandledSelectedIncident?.Any() == true && IdentifiedMapFeature != null);

        public ICommand AssignVehicleToIncidentCmd {
            get
            {
                // Switches the model into the assign-vehicle tool, changes the map cursor and
                // turns clustering off.
                return _assignVehicleToIncidentCmd ??= new RelayCommand(
                    (p) =>
                    {
                        Logger.LogDebug($@"START assign vehicle to incident, vwhicle id is {p}");
                        _orModel.ActiveMapTool = OrModel.MapToolEnum.AssignVehicle;
                        _mapWindow.SetMapCursor(_orGISPlugin.VehicleCursor);
                        // The parameter must be non-null and its text must parse as a whole
                        // number. For example, "42" gives 42, while non-numeric text makes
                        // Convert.ToInt64 throw a FormatException.
                        _orModel.AssignVehicleId = Convert.ToInt64(p.ToString());
                        _mapVisualizer.SetClustererIsActive(false);
                    }
                );
            }
        }



        public ICommand ZoomToFireUnitsCmd
        {
            get
            {
                return _zoomToFireUnitsCmd ??= new RelayCommand(
                    (param) =>
                    {
                        // Only the first unit of the list is used, so the list must be non-empty.
                        // Its dynamic feature Id and its runtime type are passed to
                        // ZoomToDynamicFeature.
                        if (param is List<MapFireUnitFeature> fireUnitFeatures)
                        {
                            ZoomToDynamicFeature(fireUnitFeatures.First().DynamicFeature.Id, fireUnitFeatures.First().GetType());
                        }
                    }
                );
            }
        }
        public ICommand SelectFireUnitCmd
        {
            get
            {
                return _selectFireUnitCmd ??= new RelayCommand(
                    (param) =>
                    {
                        // Parameters that are not MapFireUnitFeature are ignored.
                        if (param is MapFireUnitFeature feature)
                        {
                            _orModel.ClickedFeature = feature;
                            // Raises the menu command event for the stored feature's dynamic
                            // feature, with the code 300L.
                            _ralriroAdapter.InvokeMenuCommandEvent(_orModel.ClickedFeature.DynamicFeature, 300L);
                        }
                    }
                );
            }
        }

        public ICommand MoveFireUnitCmd
        {
            get
            {
                return _moveFireUnitCmd ??= new RelayCommand(
                    param => {
                            // Execute checks CanMoveFireUnit again because the setting can change
                            // after CanExecute was last queried.
                            if (param is MapFireUnitFeature feature 
                                && _properties.CanMoveFireUnit)
                            {
                                _orModel.ClickedFeature = feature;
                                _orModel.ActiveMapTool = OrModel.MapToolEnum.FireUnitMove;
                                // MovingFeature and ClickedFeature now refer to the same instance.
                                _orModel.MovingFeature = _orModel.ClickedFeature;
                            
                            }
                        }, o => 
                            _properties.CanMoveFireUnit 
                );
            }
        }

        public SAPViewModel SapViewModel { get; private set; }

        public ICommand ZoomToFeatureCmd
        {
            get
            {
                return _zoomToFeatureCmd ??= new RelayCommand(
                    (param) =>
                    {
                        var graphic = (param as CmdParam)?.Graphic;
                        // Finds the handled feature whose Id equals the graphic's "Id" attribute.
                        // That attribute must hold a boxed Int64, or the unboxing cast throws an
                        // InvalidCastException. The zoom then uses DefaultZoomScale from the
                        // properties.
                        var identifiedFeature = _orModel.HandledFeatures
                            .FirstOrDefault(x => x.Id == (Int64)graphic.Attributes["Id"]);
                        _mapVisualizer.ZoomToFeature(identifiedFeature, _properties.DefaultZoomScale);
                    });
            }
        }

        public ICommand SelectFeatureCmd
        {
            get
            {
                return _selectFeatureCmd ??= new RelayCommand(
                    (param) =>
                    {
                        var graphic = (param as CmdParam)?.Graphic;
                        // Uses the same Id lookup as ZoomToFeatureCmd, with the same requirement
                        // that the "Id" attribute be a boxed Int64.
                        var identifiedFeature = _orModel.HandledFeatures
                            .FirstOrDefault(x => x.Id == (Int64)graphic.Attributes["Id"]);
                        // Selects the feature first, then reports the selection through
                        // FeaturedSelected, passing the same Id to both.
                        _orGISPlugin.SelectFeature(identifiedFeature.Id, true);
                        _orGISPlugin.FeaturedSelected(identifiedFeature.Id);
                    });
            }
        }


        public void InitializeHandlers()
        {
            
            var zpvGraphicsLayer = _mapVisualizer.VehicleGraphicsLayer;
            var featureGraphicsLayer = _mapVisualizer.FeatureGraphicsLayer;
            var clusteredGraphicsLayer = _mapVisualizer.ClusteredGraphicsLayer;
            var fireUnitGraphicsLayer = _mapVisualizer.FireUnitGraphicsLayer;
            var selectedIncidentsGraphicsLayer = _mapVisualizer.SelectedIncidentsGraphicsLayer;
            var routesGraphicsLayer = _mapVisualizer.ZpvGraphicsLayer;
            var routesGraphicsLayer2 = _mapVisualizer.VoxSireneGraphicsLayer;
            var campsGraphicsLayer = _mapVisualizer.CampGraphicsLayer;
        }

    }
}
