/*
 * Partial of the view model that turns caller-location data into map geometries, runs zoom and pan
 * commands, and exposes the add, update and remove API for vehicles. Caller coordinates from the
 * DTOs go through the shared coordinate converters to map points, which then become circles, pie
 * sectors or polygons. The zoom and pan commands create one ThrottleTimer each on first use. They
 * store their arguments in fields first, and the timer callbacks read those fields when they run.
 * The vehicle API keeps the _orModel collections, trace points, map lines and the boat graphics
 * layer in step and reports its outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.EsriUtils.Geometry;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using System.Windows.Threading;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using GeometryPolygon = GisPublicContracts.IntegrationDTOs.GeometryDTO.Polygon;
using Envelope = Esri.ArcGISRuntime.Geometry.Envelope;
using Microsoft.Extensions.Configuration;
using Vehicle = GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle;
using GeometryCircleSection = GisPublicContracts.IntegrationDTOs.GeometryDTO.CircleSection;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using System.Data.Common;



namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class OrViewModel : INotifyPropertyChanged,IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Converts a DTO caller geometry into a map geometry in S-JTSK coordinates, handling only
        /// circle sections and polygons and returning null for any other geometry type.
        /// </summary>
        private Geometry GetSektorCaller(
            GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry)
        {
            if (geometry is GeometryCircleSection geomCs)
            {
                WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateNormalizer.ConvertToSjtsk(
                    Convert.ToDouble(geomCs.X), Convert.ToDouble(geomCs.Y),
                    out var X, out var Y);
                // A section from 0 to 0 or from 0 to 360 covers the full angle, so it is drawn as
                // a whole circle. For example, Start 0 and Stop 360 gives a circle, while Start 0
                // and Stop 90 gives a pie sector. RadiusOut is truncated to int only in the circle
                // case.
                if (geomCs.Start == 0 && (geomCs.Stop == 0 || geomCs.Stop == 360))
                {
                    return Circle.Create(new MapPoint(X, Y), (int)geomCs.RadiusOut, 120);
                }
                else
                {
                    return PieceOfPie.Create(new MapPoint(X, Y), geomCs.RadiusOut, geomCs.Start, geomCs.Stop);
                }
            }

            else if (geometry is GeometryPolygon geomP)
            {
                var pointCollection = new PointCollection();
                // Each ring vertex is converted on its own and added in ring order, so the polygon
                // keeps the vertex order of the DTO.
                geomP.Ring.ForEach(point =>
                {
                    WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateNormalizer.ConvertToSjtsk(
                        Convert.ToDouble(point.X), Convert.ToDouble(point.Y),
                        out var X, out var Y);
                    pointCollection.Add(new MapPoint(X, Y));
                });
                return new Esri.ArcGISRuntime.Geometry.Polygon(pointCollection);
            }
            return null;
        }

        /// <summary>
        /// Returns null when info35 or its Cxy is missing, and also when the string fallback cannot
        /// parse both L and B.
        /// </summary>
        private Point GetInfo35Point(Info35 info35)
        {
            if (info35?.Cxy != null)
            {
                // Both projected values must be positive to be used. They are swapped and negated
                // into the point: X=1000 and Y=700000 become X=-700000 and Y=-1000.
                if (info35.Cxy.Y > 0 && info35.Cxy.X > 0)
                {
                    return new Point() { X = -info35.Cxy.Y, Y = -info35.Cxy.X, EPSG = 102067 };
                }
                else
                {
                    // Used when either projected value is zero or negative. L and B are parsed as
                    // degree strings and passed to the converter in the order L, B.
                    var coordXopt = StringToWGS(info35.Cxy.L);
                    var coordYopt = StringToWGS(info35.Cxy.B);

                    if (coordXopt != null && coordYopt != null)
                    {
                        double[] point = WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new[] { (double)coordXopt, (double)coordYopt });
                        return new Point() { X = (float)point[0], Y = (float)point[1], EPSG = 102067 };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Parses a degrees-minutes-seconds string into decimal degrees. Returns null when no
        /// degree part is present or the degree part does not parse. A null coord makes
        /// Regex.Replace throw ArgumentNullException.
        /// </summary>
        private double? StringToWGS(string coord)
        {
            Logger.LogDebug("+ {0}", coord);
            // Strips the N and E hemisphere letters in either case, so "50°5'30\"N" becomes
            // "50°5'30\"".
            coord = Regex.Replace(coord, "[NEne]", string.Empty);

            // Decimal points become commas because the TryParse calls below use the current
            // culture.
            coord = coord.Replace('.', ',');

            string stupne = null, minuty = null, vteriny = null;
            double coordinate = 0.0, min, vt;

            if (coord.Length > 0)
            {
                // Without a degree sign the whole string ends up in the degree part. Minutes
                // follow the degree sign up to an apostrophe, and seconds follow that up to a
                // double quote.
                var tmp = coord.Split('°');
                if (tmp.Length > 0)
                {
                    stupne = tmp[0];
                }

                if (tmp.Length > 1)
                {
                    var tmp2 = tmp[1].Split('\'');
                    if (tmp2.Length > 0)
                    {
                        minuty = tmp2[0];
                    }

                    if (tmp2.Length > 1)
                    {
                        var tmp3 = tmp2[1].Split('"');
                        if (tmp3.Length > 0)
                        {
                            vteriny = tmp3[0];
                        }
                    }
                }
            }


            // Worked case: degrees 50, minutes 5 and seconds 30 give 50 + 5/60 + 30/3600 =
            // 50.091667. Minutes or seconds that fail to parse are left out, and no error is
            // reported.
            if (stupne != null && !string.IsNullOrEmpty(stupne))
            {
                if (!double.TryParse(stupne, out coordinate))
                {
                    Logger.LogDebug("-");
                    return null;
                }
                if (minuty != null && !string.IsNullOrEmpty(minuty) && double.TryParse(minuty, out min))
                {
                    coordinate += (min / 60);
                }
                if (vteriny != null && !string.IsNullOrEmpty(vteriny) && double.TryParse(vteriny, out vt))
                {
                    coordinate += (vt / 3600);
                }
                Logger.LogDebug("-");
                return coordinate;
            }
            Logger.LogDebug("-");
            return null;
        }

        /// <summary>
        /// Loads the sector geometry from the database table named in _properties, using o2.Z as
        /// the id value.
        /// </summary>
        private async Task<Geometry> GetO2CallerSektor(O2 o2)
        {
            return await _mssqlO2CallerSectorDAO.GetDataAsync(
                _properties.ConnectionStringO2CallerSector,
                _properties.TableNameO2CallerSector,
                _properties.GeometryAttributeNameO2CallerSector,
                _properties.IdAttributeNameO2CallerSector, o2.Z);
        }

        /// <summary>
        /// Converts the D and S values with the shared converter (D first) and builds a pie sector
        /// from the record's radius and azimuth range.
        /// </summary>
        private Geometry GetVodafoneCallerSektor(VF vf)
        {
            double[] point = WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new[] { Convert.ToDouble(vf.D), Convert.ToDouble(vf.S) });
            return PieceOfPie.Create(new MapPoint(point[0], point[1]), vf.Radius, vf.AzStart, vf.AzStop);
        }

        /// <summary>
        /// Only the position comes from the record. The circle always has radius 1000, whatever
        /// else the record holds.
        /// </summary>
        private Geometry GetTMobileCallerSektor(TM tm)
        {
            double[] point = WELNEVEL.Commons.EsriUtils.CoordinateUtils.CoordinateConverter.Convert(new[] { Convert.ToDouble(tm.D), Convert.ToDouble(tm.S) });
            return Circle.Create(new MapPoint(point[0], point[1]), 1000, 120);
        }


        /// <summary>
        /// Removes both the caller graphic and the incident-to-caller line, then clears
        /// IsCallerActive.
        /// </summary>
        public void RemoveCaller(long id)
        {
            _mapVisualizer.RemoveCaller();
            _mapVisualizer.RemoveIncidentToCallerLine();
            IsCallerActive = false;
        }


        /// <summary>
        /// Move tools are disabled and the moving state is cleared before the await, so no further
        /// move can start while the location lookup runs. CanMoveAll is turned back on only after
        /// the adapter call and the line redraw have finished.
        /// </summary>
        public async void MoveFeatureToNewPosition(DynamicFeature dymamicFeature)
        {
            _orModel.CanMoveAll = false;
            _orModel.MovingFeature = null;
            _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

            Dictionary<string, string> locationInfo = null;
            // The location lookup runs only for point geometries. For any other geometry the
            // adapter gets null location info.
            if (dymamicFeature.Geometry is Point p)
            {
                locationInfo = await _orModel.GetLocationInfoAsync(new MapPoint(p.X, p.Y));
            }
            _ralriroAdapter.MoveFeature(dymamicFeature, dymamicFeature.Geometry, locationInfo);
            _mapVisualizer.ClearFeatureFence();
            // ShowSelectedLines goes through the dispatcher so the redraw runs on the dispatcher's
            // thread.
            _orModel.CurrentDispatcher.Invoke(ShowSelectedLines);
            _orModel.CanMoveAll = true;
        }

        #region Zoom

        /// <summary>
        /// Prefers the caller sector, zooming to its extent enlarged by 1.2. Falls back to the
        /// caller point at the default scale, and does nothing when neither graphic exists.
        /// </summary>
        internal void ZoomToCaller()
        {
            if (_orModel.CallerSectorGraphic != null && _orModel.CallerSectorGraphic.Geometry != null)
            {
                _mapWindow.ZoomToAsync(_orModel.CallerSectorGraphic.Geometry.Extent.Expand(1.2));
            }
            else if (_orModel.CallerGraphic != null)
            {
                _mapWindow.ZoomToAsync(_orModel.CallerGraphic.MapPoint.X,
                    _orModel.CallerGraphic.MapPoint.Y, _properties.DefaultZoomScale);
            }
        }

        internal void ZoomToIncAndCaller()
        {
            // Without a caller graphic there is nothing to zoom to. With one, the list holds at
            // least the caller point, so First() always finds an element.
            if (_orModel.CallerGraphic == null) return;
            var geometries = new List<MapPoint>();
            geometries.AddRange(_orModel.AllHandledIncidents.Where(inc => inc.Selected)
                .Select(i => i.MapPoint));
            geometries.Add(_orModel.CallerGraphic.MapPoint);
            Envelope extent = geometries.First().Extent;
            // Unions the extents of all selected incident points and the caller point into a
            // single envelope.
            extent = geometries.Aggregate(extent, (current, g) => current.Union(g.Extent));
            _mapWindow.ZoomToAsync(extent.Expand(1.2));
        }

        /// <summary>
        /// The timer is created only once, and its callback reads the selection when it runs rather
        /// than when this method is called.
        /// </summary>
        public void ZoomToSelected()
        {
            if (_zoomToSelectedThrottler == null)
            {
                _zoomToSelectedThrottler = new ThrottleTimer(DefaultThrottleTimerValue,
                    async () =>
                    {
                        await _mapVisualizer.ZoomToFeatures(GetAllSelectedItems(), _properties.DefaultZoomScale);
                    });
            }

            _zoomToSelectedThrottler.Invoke();
        }

        /// <summary>
        /// Always returns true, including when there are no handled features or none of them has a
        /// point geometry and so no zoom happens.
        /// </summary>
        public async Task<bool> ZoomToFeatures()
        {
            Logger.LogDebug("");
            if (_orModel.HandledFeatures.Count > 0)
            {
                Envelope extent = null;
                // The collection is copied before iteration, so changes during the loop do not
                // break the enumeration. Features without a point geometry are skipped.
                _orModel.HandledFeatures.ToList().ForEach(feature =>
                {
                    var point = feature.Geometry as Point;
                    if (point == null) return;
                    // Point DTO coordinates are taken to be S-JTSK and are tagged with that
                    // spatial reference before their extents are unioned.
                    MapPoint mpoint = new MapPoint(point.X, point.Y, WELNEVEL.Commons.EsriUtils.EsriConstants.SpatialReferenceSjtsk);

                    if (extent == null)
                    {
                        extent = mpoint.Extent;
                    }
                    else
                    {
                        extent = extent.Union(mpoint.Extent).Extent;
                    }
                });
                if (extent != null)
                {
                    await _mapWindow.ZoomToAsync(extent.Expand(1.2));
                }
            }
            return true;
        }

        /// <summary>
        /// The arguments go into fields because the lambda is created only on the first call and
        /// cannot see later parameters. Whenever the throttled callback runs, it uses the values
        /// from the most recent call.
        /// </summary>
        public void ZoomToIncident(long id, double? scale1, double? scale2)
        {
            _zoomToIncidentThrId = id;
            _zoomToIncidentThrScale1 = scale1;
            _zoomToIncidentThrScale2 = scale2;

            if (_zoomToIncidentThrottler == null)
            {
                _zoomToIncidentThrottler = new ThrottleTimer(DefaultThrottleTimerValue,
                    () =>
                    {
                        // The incident is looked up when the callback fires, so an incident
                        // removed in the meantime results in no zoom.
                        var feature = _orModel.AllHandledIncidents.FirstOrDefault(f => f.DynamicFeature.Id == _zoomToIncidentThrId);
                        if (feature != null)
                        {
                            _mapWindow.ZoomToAsync(feature.MapPoint.X, feature.MapPoint.Y, _zoomToIncidentThrScale1 ?? _properties.DefaultZoomScale);

                            if (_incidentOverview != null && _properties.IncidentOverviewIsVisible)
                            {
                                _incidentOverview.SetActiveIncident(feature);
                                // The overview scale is cut to int by the cast, so 2500.7 becomes
                                // 2500, and a null scale2 stays null.
                                int? scale = _zoomToIncidentThrScale2 != null ? (int?)_zoomToIncidentThrScale2 : null;
                                _incidentOverview.ZoomTo(feature.MapPoint.X, feature.MapPoint.Y, scale);
                            }
                        }
                    });
            }

            _zoomToIncidentThrottler.Invoke();
        }

        /// <summary>
        /// Uses the same field-plus-throttler pattern as ZoomToIncident. It zooms to the default
        /// scale rather than keeping the current one, and always returns true.
        /// </summary>
        public bool PanToFeature(long id)
        {
            Logger.LogDebug($"id:{id}");
            _panToFeatureThrId = id;
            if (_panToFeatureThrottler == null)
            {
                _panToFeatureThrottler = new ThrottleTimer(DefaultThrottleTimerValue,
                    () =>
                    {
                        var feature = _orModel.HandledFeatures.FirstOrDefault(f => f.Id == _panToFeatureThrId);
                        if (feature != null && feature.Geometry is Point)
                        {
                            var point = feature.Geometry as Point;
                            _mapWindow.ZoomToAsync(point.X, point.Y, _properties.DefaultZoomScale);
                        }
                    });
            }

            _panToFeatureThrottler.Invoke();
            return true;
        }
        #endregion
        #region API
        /// <summary>
        /// The trace is updated for every incoming vehicle, both new and existing. Always returns
        /// true.
        /// </summary>
        public bool AddOrUpdateVehicle(Vehicle updatedVehicle)
        {
            MapVehicle currentVehicle = _orModel.HandledVehicles.FirstOrDefault(vehicle => vehicle.DynamicFeature.Id == updatedVehicle.Id);
            _orModel.UpdateTrace(updatedVehicle);

            if (currentVehicle == null)
            {
                currentVehicle = _orModel.CreateVehicle(updatedVehicle);
            }
            else
            {
                // Tracking is re-run before the model is updated with the new data.
                if (currentVehicle.Tracked)
                {
                    TrackFeatures();
                }

                _orModel.UpdateVehicle(currentVehicle, updatedVehicle);

                var selectedItems = GetAllSelectedItems();
                // Lines are redrawn when the selected vehicle's IncidentIdSpecified flag differs
                // from the update's, or when the vehicle is assigned to an incident that is
                // currently selected. Otherwise CheckSelectedLines decides what to do. The
                // new-vehicle branch skips all of these line checks.
                if (selectedItems.Contains(currentVehicle) &&
                    currentVehicle.DynamicFeature is Vehicle &&
                    (currentVehicle.DynamicFeature as Vehicle).IncidentIdSpecified != updatedVehicle.IncidentIdSpecified)
                {
                    _orModel.CurrentDispatcher.Invoke(() => ShowSelectedLines());
                }
                else if ((currentVehicle.DynamicFeature as Vehicle)?.IncidentIdSpecified == true &&
                         selectedItems.FirstOrDefault(item =>
                             item.DynamicFeature is Incident && (item.DynamicFeature as Incident)?.Id == (currentVehicle.DynamicFeature as Vehicle)?.IncidentId) !=
                         null)
                {
                    _orModel.CurrentDispatcher.Invoke(() => ShowSelectedLines());
                }
                else
                {
                    CheckSelectedLines();
                }
            }
            // Refreshing the collection view makes WPF re-apply filtering, sorting and grouping
            // for the vehicle list.
            if (updatedVehicle is VehicleZZS)
            {
                _orModel.HandledVehicleCollectionView.View.Refresh();
            }
            return true;
        }

        public bool AddOrUpdateVehicle(OtherVehicle updatedVehicle)
        {
            // Vehicles from a provider with no entry in HandledOtherVehiclesList are rejected with
            // false, not created.
            if (!_orModel.HandledOtherVehiclesList.ContainsKey(updatedVehicle.ProviderId))
                return false;

            var currentVehicle = _orModel.HandledOtherVehiclesList[updatedVehicle.ProviderId].FirstOrDefault(v => v.DynamicFeature.Id == updatedVehicle.Id);

            if (currentVehicle == null)
            {
                currentVehicle = _orModel.CreateVehicle(updatedVehicle);
            }
            else
            {
                _orModel.UpdateVehicle(currentVehicle, updatedVehicle);
            }
            return true;
        }

        /// <summary>
        /// Keeps HandledCasBoatList and the boat graphics layer in step by hand, using the "Id"
        /// graphic attribute to link the two. Always returns true.
        /// </summary>
        public bool AddOrUpdateCasBoat(OtherVehicle updatedVehicle)
        {
            var currentVehicle = _orModel.HandledCasBoatList.FirstOrDefault(cb => cb.DynamicFeature.Id == updatedVehicle.Id);
            if (currentVehicle == null)
            {
                // New boats are marked IsStateChange = true when they are added.
                currentVehicle = new MapVehicle()
                {
                    DynamicFeature = updatedVehicle,
                    IsStateChange = true
                };
                _orModel.HandledCasBoatList.Add(currentVehicle);

                var graphic = VehiclePresentation.GetOtherVehicle(updatedVehicle, _orModel.CasBoatSymbolPictureMarkerOld);
                graphic.Attributes.Add("Id", updatedVehicle.Id);
                graphic.Attributes.Add("Note", updatedVehicle.Note);
                graphic.Attributes.Add("Bearing", updatedVehicle.Bearing);
                graphic.Attributes.Add("Speed", updatedVehicle.Speed);

                _mapVisualizer.CasBoatGraphicsLayer.Graphics.Add(graphic);
            }
            else
            {
                currentVehicle.DynamicFeature = updatedVehicle;
                // The new graphic is built only so its Geometry and Symbol can be copied onto the
                // existing graphic. The existing graphic stays in the layer, and its attributes
                // are overwritten in place.
                var newGraphic = VehiclePresentation.GetOtherVehicle(updatedVehicle, _orModel.CasBoatSymbolPictureMarkerOld);
                // Equals compares the boxed attribute value with the Id. This lookup depends on
                // the add branch having created a graphic with the same Id for every boat in the
                // list.
                var graphic = _mapVisualizer.CasBoatGraphicsLayer.Graphics.FirstOrDefault(t => Equals(t.Attributes["Id"], updatedVehicle.Id));
                graphic.Attributes["Id"] = updatedVehicle.Id;
                graphic.Attributes["Note"] = updatedVehicle.Note;
                graphic.Attributes["Bearing"] = updatedVehicle.Bearing;
                graphic.Attributes["Speed"] = updatedVehicle.Speed;
                graphic.Geometry = newGraphic.Geometry;
                graphic.Symbol = newGraphic.Symbol;

            }

            return true;
        }

        public bool RemoveVehicle(Vehicle rVehicle)
        {
            // The first matching type pattern wins. AED, FR and MR vehicles are removed only from
            // their own lists and return at once, so trace, line and view cleanup happens only in
            // the default branch.
            switch (rVehicle)
            {
                case VehicleAED _:
                    var featureAED = _orModel.HandledAEDVehicles.FirstOrDefault(v => v.DynamicFeature.Id == rVehicle.Id);
                    if (featureAED == null)
                        return false;

                    _orModel.HandledAEDVehicles.Remove(featureAED);
                    return true;
                case VehicleFR _:
                    var featureFR = _orModel.HandledFRVehicles.FirstOrDefault(v => v.DynamicFeature.Id == rVehicle.Id);
                    if (featureFR == null)
                        return false;

                    _orModel.HandledFRVehicles.Remove(featureFR);
                    return true;

                case VehicleMR _:
                    var featureMR = _orModel.HandledMRVehicles.FirstOrDefault(v => v.DynamicFeature.Id == rVehicle.Id);
                    if (featureMR == null)
                        return false;

                    _orModel.HandledMRVehicles.Remove(featureMR);
                    return true;

                default:
                    var vehicle = _orModel.HandledVehicles.FirstOrDefault(v => v.DynamicFeature.Id == rVehicle.Id);
                    if (vehicle == null)
                        return false;

                    _orModel.HandledVehicles.Remove(vehicle);

                    // Matching trace points are copied to a list first, so the collection is not
                    // changed while it is being enumerated.
                    foreach (var tracePoint in _orModel.TracePoints.Items.Where(tp => tp.MapVehicle.Id == vehicle.Id).ToList())
                    {
                        _orModel.TracePoints.Remove(tracePoint);
                    }

                    _mapLinesManager.Remove(vehicle);
                    break;
            }
            // Reached only through the default branch. The ZZS vehicle view is refreshed after the
            // removal, just as after an add or update.
            if (rVehicle is VehicleZZS)
            {
                _orModel.HandledVehicleCollectionView.View.Refresh();
            } 
            return true;

        }
        #endregion
    }
}
