/*
 * Keeps the incident, vehicle, boat and siren collections in _orModel in step with the main map,
 * the overview map, routing and the other plugins as features are added, updated, removed,
 * selected or tracked. An incident's selection is held twice: by its Selected flag and by which of
 * HandledIncidents or HandledSelectedIncident holds it. Code that moves an incident between these
 * lists then calls SyncIncidents with both lists. Tracking changes end in TrackFeatures, which
 * zooms the map window to the tracked points. The remaining handlers switch ribbon texts and
 * icons, react to map tool and mouse events, mark the nearest vehicle after routing, and draw
 * RUIAN outlines for selected features through the spatial plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class OrViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Looks in the list kept for the vehicle's ProviderId and removes the first entry whose
        /// DynamicFeature.Id matches. Returns false and changes nothing when there is no such
        /// entry. No map graphic is removed here, unlike RemoveCasBoat.
        /// </summary>
        public bool RemoveOtherVehicle(OtherVehicle vehicle
        )
        {
            var foundVehicle = _orModel.HandledOtherVehiclesList[vehicle.ProviderId].FirstOrDefault(v => v.DynamicFeature.Id == vehicle.Id);
            if (foundVehicle == null)
            {
                return false;
            }

            _orModel.HandledOtherVehiclesList[vehicle.ProviderId].Remove(foundVehicle);
            return true;
        }

        /// <summary>
        /// Removes the boat from the model list and also removes its graphic from
        /// CasBoatGraphicsLayer, matched by the "Id" attribute. If the model entry exists but no
        /// graphic matches, only the model entry is removed and the result is still true.
        /// </summary>
        public bool RemoveCasBoat(OtherVehicle vehicle
        )
        {
            var foundBoat = _orModel.HandledCasBoatList.FirstOrDefault(v => v.DynamicFeature.Id == vehicle.Id);
            if (foundBoat == null)
            {
                return false;
            }

            _orModel.HandledCasBoatList.Remove(foundBoat);

            var mapBoat = _mapVisualizer.CasBoatGraphicsLayer.Graphics.FirstOrDefault(x => x.Attributes["Id"].Equals(vehicle.Id));
            if (mapBoat != null)
            {
                _mapVisualizer.CasBoatGraphicsLayer.Graphics.Remove(mapBoat);
            }

            return true;
        }

        /// <summary>
        /// An unknown id creates a new map incident and syncs the overview map. A known id is
        /// updated in place, and if it is selected its geometry and data are also sent to the
        /// circles, plugins and bookmark. In both cases a nearest-info lookup may follow. Returns
        /// false only when the incident is the one being moved.
        /// </summary>
        public bool AddOrUpdateIncident(Incident incident)
        {
            var mapIncident = _orModel.AllHandledIncidents.FirstOrDefault(inc => inc.DynamicFeature.Id == incident.Id
            );
            if (mapIncident == null)
            {
                mapIncident = _orModel.CreateIncident(incident);
                _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);
            }
            else
            {
                // Leaves the incident that the user is dragging untouched, so the incoming data
                // does not change it. The nearest-info lookup below is skipped too.
                if (mapIncident == _orModel.MovingFeature) return false;

                // Zooming to tracked features runs before UpdateIncident is applied to this
                // incident.
                if (mapIncident.Tracked)
                {
                    TrackFeatures();
                }

                _orModel.UpdateIncident(mapIncident, incident);
                _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);

                // Only the selected incident drives the target and proximity circles, the info
                // sent to the other plugin, SapViewModel, the bookmark context and the info
                // plugin. Unselected incidents get only the model and overview-map update.
                if (mapIncident.Selected)
                {
                    _mapVisualizer.TargetCircleMove(mapIncident.DynamicFeature.Geometry);
                    _orGisOverviewMap.ProximityCircleMove(mapIncident.DynamicFeature.Geometry);
                    if (_ososPlugin != null)
                    {
                        Logger.LogInformation("NisUuid=" + incident.NisUuid);
                        _ososPlugin.NisIncidentUuid = incident.NisUuid;
                        _ososPlugin.IncidentInfo = new Dictionary<string, string>
                        {
                            { nameof(incident.Id), incident.Id.ToString() },
                            { "Klasifikace", incident.Classification },
                            { "Stav", incident.StateName },
                            { "Adresa", incident.Address }
                        };
                    }

                    // datové schránky a notifikace chceme načítat pouze dokud je zásah otevřen
                    SapViewModel.NisIncidentUuid = incident.State < 500 ? incident.NisUuid : null;
                    if (_mapBookmark != null)
                    {
                        // Only IncidentHZS carries a ClassificationId. Other incident types pass 0
                        // as the bookmark context classification.
                        if (incident is IncidentHZS inc)
                        {
                            _mapBookmark.SetContext(inc.ClassificationId, incident.Id);
                        }
                        else
                        {
                            _mapBookmark.SetContext(0, incident.Id);
                        }
                    }

                    _orGISPlugin.SetIncToInfoPlugin(mapIncident, true);
                    SetNearFeatureInfoToSelectedIncident();
                }
            }
            // Runs for both new and updated incidents, but only when info layers exist and the
            // geometry is a Point. The continuation is not awaited, so the method returns true
            // before AdditionalInfo is filled.
            if (_infoLayers!=null && mapIncident.DynamicFeature.Geometry is Point point)
            {
                _infoLayers.GetNearestInfoAsync(point.X,point.Y).ContinueWith((task) => 
                {
                    if (task.IsCanceled)
                    {
                        Logger.LogError("Nearest info is cancelled",task.Exception);
                    }
                    else if (task.IsFaulted)
                    {
                        Logger.LogError(task.Exception, "Nearest info is faulted");
                    }
                    else if (task.IsCompleted)
                    {
                        // Each key/value pair from the lookup becomes an Information entry.
                        // AdditionalInfo is replaced by a new collection built from these entries,
                        // not merged with the old one.
                        IEnumerable<Information> infos = task.Result.Select(pair => new Information { Key = pair.Key, Value = pair.Value });
                        ((Incident)mapIncident.DynamicFeature).AdditionalInfo = new(infos);
                    }
                });
            }
            return true;
        }

        /// <summary>
        /// Removes the incident from whichever list matches its Selected flag and then syncs the
        /// overview map. Returns false when no handled incident has this id.
        /// </summary>
        public bool RemoveIncident(long id
        )
        {
            var foundIncident = _orModel.AllHandledIncidents.FirstOrDefault(inc => inc.DynamicFeature.Id == id);
            if (foundIncident == null)
            {
                return false;
            }

            if (foundIncident.Selected)
            {
                _orModel.HandledSelectedIncident.Remove(foundIncident);
                _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);
            }
            else
            {
                _orModel.HandledIncidents.Remove(foundIncident);
                _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);
            }

            return true;
        }

        /// <summary>
        /// Recomputes the highlighted map lines after any selection change. SetSelect and
        /// ClearSelect both end with this call.
        /// </summary>
        public void ShowSelectedLines()
        {
            _mapLinesManager.UpdateSelectedMapLines();
        }
        private void CheckSelectedLines()
        {
             _mapLinesManager.CheckSelectedMapLines();
        }

        /// <summary>
        /// Does nothing while tracking is paused or nothing is tracked. One tracked point zooms to
        /// DefaultZoomScale. Several points zoom to the union of their extents. The zoom calls are
        /// not awaited.
        /// </summary>
        public void TrackFeatures()
        {
            if (_orModel.TrackingPaused)
            {
                return;
            }

            Envelope extent = null;
            var trackedItems = _orModel.GetAllTrackedItems();
            // A single tracked feature without Point geometry returns here without any zoom.
            if (trackedItems.Count == 1)
            {
                if (trackedItems[0].DynamicFeature.Geometry is Point point)
                {
                    _ = _mapWindow.ZoomToAsync(point.X, point.Y, _properties.DefaultZoomScale);
                }
                return;
            }

            if (trackedItems.Count > 1)
            {
                // The zoom call sits inside the loop, so one is issued per feature with the extent
                // grown so far. Example: three tracked points give three ZoomToAsync calls, and
                // the last covers all three expanded by 1.2.
                trackedItems.ForEach(feature =>
                {
                    if (feature.DynamicFeature.Geometry is Point point)
                    {
                        Envelope newExtent = new MapPoint(point.X, point.Y).Extent;
                        extent = extent == null ? newExtent : extent.Union(newExtent);
                    }

                    if (extent != null)
                    {
                        _ = _mapWindow.ZoomToAsync(extent.Expand(1.2));
                    }
                });
            }
        }

        /// <summary>
        /// Sets or clears the selection of one feature found by id and type. Returns false if no
        /// feature matches. Selecting an incident adds the target circle, caller line, route and
        /// closest-facility timer. Any other call, including selecting a non-incident feature,
        /// removes them.
        /// </summary>
        public bool SetSelect(long id
            , Type type
            , bool select
        )
        {
            var foundFeature = GetMapFeatureByIdAndType(id, type);
            if (foundFeature == null)
            {
                return false;
            }

            // The incident moves between lists only when its current Selected flag differs from
            // the request, so repeating the same call does not add it twice. The flag is set only
            // after this, so these checks see the old value.
            if (select && foundFeature is MapIncident incident && !incident.Selected)
            {
                _orModel.HandledIncidents.Remove(incident);
                _orModel.HandledSelectedIncident.Add(incident);
            }
            else if (!select && foundFeature is MapIncident selectedIncident && selectedIncident.Selected)
            {
                _orModel.HandledIncidents.Add(selectedIncident);
                _orModel.HandledSelectedIncident.Remove(selectedIncident);
            }

            _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);
            foundFeature.Selected = select;
            ShowSelectedLines();
            // Draw target circle on selected incident
            if (select && foundFeature is MapIncident selInc && selInc.Selected)
            {
                // Without a ProximityCircle in the model, the target circle and the overview
                // proximity circle are not drawn. Caller line and routing still run.
                if (_orModel.ProximityCircle != null)
                {
                    _orModel.ProximityCircle.Incident = foundFeature as MapIncident;
                    _mapVisualizer.AddTargetCircle((foundFeature as MapIncident).DynamicFeature.Geometry as Point, OrModel.ProximityCircle.IsActive);
                    _orGisOverviewMap.AddProximityCircle((foundFeature as MapIncident).DynamicFeature.Geometry as Point, OrModel.ProximityCircle.IsActive);
                }

                if (IsCallerActive)
                {
                    _mapVisualizer.IncidentToCallerLine((foundFeature as MapIncident).DynamicFeature.Geometry as Point, _orModel.CallerGraphic.MapPoint);
                }
                _routingViewModel.DisplayRoute(true);
                // The closest-facilities timer starts only if it exists and has a positive
                // interval. A zero interval leaves it stopped.
                if (_routingViewModel.ClosestFacilitiesTimer != null && _routingViewModel.ClosestFacilitiesTimer.Interval > TimeSpan.Zero)
                {
                    _routingViewModel.ClosestFacilitiesTimer.Start();
                }
                SetNearFeatureInfoToSelectedIncident();
            }
            else
            {
                // This branch also runs when select is true but the feature is not a MapIncident.
                // Example: selecting a vehicle clears the target circle, caller line and routes to
                // the incident.
                _mapVisualizer.RemoveTargetCircle();
                _orGisOverviewMap.RemoveProximityCircle();
                _mapVisualizer.RemoveIncidentToCallerLine();
                _routingViewModel.ClosestFacilitiesTimer?.Stop();
                _mapVisualizer.ClearRoutesToIncident();
            }
            
            return true;
        }

    
        /// <summary>
        /// Clears the Selected flag on every selected incident and vehicle. Then it moves all
        /// selected incidents back to HandledIncidents, empties the selected list and syncs the
        /// overview map once. The selected list is cleared only after the loop, so the enumeration
        /// is never modified.
        /// </summary>
        public void ClearSelect()
        {
            GetAllSelectedItems().ForEach(feature => feature.Selected = false);
            if (_orModel.HandledSelectedIncident.Count > 0)
            {
                foreach (var mapIncident in _orModel.HandledSelectedIncident.Items)
                {
                    _orModel.HandledIncidents.Add(mapIncident);
                }

                _orModel.HandledSelectedIncident.Clear();
                _orGisOverviewMap.SyncIncidents(_orModel.HandledIncidents, _orModel.HandledSelectedIncident);
            }
            ShowSelectedLines();
        }

        /// <summary>
        /// A null siren is ignored. IsSireneSelected becomes true on any selection but false only
        /// when the last id is removed from SelectedVoxSirenIds.
        /// </summary>
        public void SelectVoxSiren(MapVoxFeature siren, bool asSelected)
        {
            if (siren == null)
            {
                return;
            }

            siren.Selected = asSelected;

            if (asSelected)
            {
                _orModel.SelectedVoxSirenIds.Add(siren.Id);
                _orModel.IsSireneSelected = true;
            }
            else
            {
                _orModel.SelectedVoxSirenIds.Remove(siren.Id);
                if (_orModel.SelectedVoxSirenIds.Count == 0)
                {
                    _orModel.IsSireneSelected = false;
                }
            }
        }

        /// <summary>
        /// Toggles the flag and passes the new value to the public overload. For a feature that is
        /// not a MapVoxFeature, the overload receives null and returns, so only the flag changes.
        /// </summary>
        private void SelectVoxSiren(MapFeature f)
        {
            if (f == null)
            {
                return;
            }

            f.Selected = !f.Selected;

            SelectVoxSiren(f as MapVoxFeature, f.Selected);
        }

        /// <summary>
        /// Returns false for an unknown feature. When no item is tracked any more, the pause flag
        /// is reset so the next tracking starts unpaused. Listeners are notified before the zoom.
        /// </summary>
        public bool SetTracked(long id
            , Type type
            , bool tracked
        )
        {
            var foundFeature = GetMapFeatureByIdAndType(id, type);
            if (foundFeature == null)
            {
                return false;
            }

            foundFeature.Tracked = tracked;

            if (!_orModel.GetAllTrackedItems().Any())
            {
                _orModel.TrackingPaused = false;
            }

            _orModel.TrackPositionsChanged();

            TrackFeatures();

            return true;
        }
        /// <summary>
        /// Untracks everything and resets the pause, but issues no zoom.
        /// </summary>
        public void ClearTracked()
        {
            _orModel.GetAllTrackedItems().ForEach(feature => feature.Tracked = false);
            _orModel.TrackingPaused = false;
            _orModel.TrackPositionsChanged();
        }

        /// <summary>
        /// Adds a "new incident" item to the spatial info context menu. The command acts only on a
        /// dictionary whose "point" entry is a MapPoint. "localInfo" is passed on when present, and
        /// becomes null if it is not a string dictionary. Nothing is registered when _spatial is
        /// null.
        /// </summary>
        public void CreateMenuItemsForSpatialPlugin()
        {
            var newIncidentMenuItem = new RadMenuItem
            {
                Header = hzsAddIncidentText,
                Command = new RelayCommand(o =>
                {
                    if (o is Dictionary<string, object> attr && attr.ContainsKey("point"))
                    {
                        if (attr["point"] is MapPoint point)
                        {
                            if (attr.ContainsKey("localInfo"))
                            {
                                var localInfo=attr["localInfo"] as Dictionary<string, string>;
                                CreateNewIncident(point,localInfo);
                            }
                            else
                                CreateNewIncident(point, null);
                        }
                    }
                })
            };

            // The item is shown or collapsed by _properties.CanCreateIncident through the
            // boolean-to-visibility converter.
            newIncidentMenuItem.SetBinding(UIElement.VisibilityProperty, new Binding
            {
                Source = _properties,
                Path = new PropertyPath(nameof(_properties.CanCreateIncident)),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
            });

            _spatial?.RegisterContextMenuToSpatialInfoResults(newIncidentMenuItem);
        }

        /// <summary>
        /// Incidents are taken only from HandledSelectedIncident, and only those whose flag is set.
        /// Vehicles are taken from HandledVehicles by their flag.
        /// </summary>
        public List<MapFeature> GetAllSelectedItems()
        {
            var result = new List<MapFeature>();
            result.AddRange(_orModel.HandledSelectedIncident.Where(inc => inc.Selected));
            result.AddRange(_orModel.HandledVehicles.Where(v => v.Selected));
            return result;
        }

        /// <summary>
        /// Returns 1 when the incident lies inside the caller sector polygon and 0 when outside.
        /// Returns -1 when this cannot be decided: no sector geometry, a point or non-polygon
        /// sector, an unknown incident or non-Point geometry, or a polygon with no parts.
        /// </summary>
        public int IncidentInsideTelephonyAreaCheck(long incidentId)
        {
            // Area
            if (OrModel.CallerSectorGraphic?.Geometry == null)
            {
                return -1;
            }

            if (OrModel.CallerSectorGraphic.Geometry is MapPoint)
            {
                return -1;
            }

            if (!(OrModel.CallerSectorGraphic.Geometry is Polygon currentPolygon))
            {
                return -1;
            }

            var incident = OrModel.AllHandledIncidents.FirstOrDefault(i => i.Id == incidentId)
                ?.DynamicFeature.Geometry as Point;
            if (incident == null)
            {
                return -1;
            }

            return currentPolygon.Parts.Count > 0
                ? GeometryEngine.Intersects(currentPolygon, new MapPoint(incident.X, incident.Y)) ? 1 : 0
                : -1;
        }

        /// <summary>
        /// Activates a map tool under _orModel's ToString() with the cursor change off.
        /// </summary>
        private void mapToolButton_Checked(object sender, RoutedEventArgs e)
        {
            _mapWindow.SetToolActive(_orModel.ToString(), false);
        }

        /// <summary>
        /// Activation of a tool whose name differs from this view model's ToString() ends
        /// position-click mode and records that another tool owns the cursor.
        /// </summary>
        private void _mapWindow_MapToolActivate(string sender, bool changeCursor)
        {
            if (!sender.Equals(ToString()))
            {
                _otherChangeCursor = true;
                IsPositionClick = false;
            }
        }

        /// <summary>
        /// Activates the position-click tool under this view model's own ToString(), with the
        /// cursor change on.
        /// </summary>
        private void positionClickRibbonToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            _mapWindow.SetToolActive(ToString(), true);
        }

        private void _hoveredLinesTimer_Tick(object sender, EventArgs e)
        {
            ShowHoveredLines();
        }

        /// <summary>
        /// Every mouse-down stores the map position. A position click is performed only while
        /// IsPositionClick is set.
        /// </summary>
        private void MapWindowOnMapMouseDown(MapPoint mapPoint, System.Windows.Point point, MouseButtonEventArgs e)
        {
            _currenPosition = mapPoint;
            if (IsPositionClick)
            {
                DoPositionClick(mapPoint);
            }
        }

        /// <summary>
        /// Texts follow useZzsText, but icons follow IsZZS alone. Example: IsZZS true with
        /// IsZZSUdalostText true gives HZS texts with ZZS icons. The two zoom-to-caller buttons are
        /// visible only for ZZS and are skipped if not created.
        /// </summary>
        private void _properties_CommonPropertiesUpdated()
        {
            var useZzsText = _properties.IsZZS && !_properties.IsZZSUdalostText;

            _newIncidentBtn.Text = useZzsText ? zzsAddIncidentText : hzsAddIncidentText;
            _newIncidentBtn.LargeImage = new BitmapImage(new Uri(_properties.IsZZS ? zzsAddIncidentIcon : hzsAddIncidentIcon, UriKind.Relative));
            _moveIncidentBtn.Text = useZzsText ? zzsMoveIncidentText : hzsMoveIncidentText;
            _moveIncidentBtn.LargeImage = new BitmapImage(new Uri(_properties.IsZZS ? zzsMoveIncidentIcon : hzsMoveIncidentIcon, UriKind.Relative));
            _selectIncidentBtn.Text = useZzsText ? zzsSelectIncidentText : hzsSelectIncidentText;
            _selectIncidentBtn.LargeImage = new BitmapImage(new Uri(_properties.IsZZS ? zzsSelectIncidentIcon : hzsSelectIncidentIcon, UriKind.Relative));

            if (_zoomToCallerButton != null)
            {
                _zoomToCallerButton.Visibility = _properties.IsZZS ? Visibility.Visible : Visibility.Collapsed;
            }

            if (_zoomToIncCallerButton != null)
            {
                _zoomToIncCallerButton.Visibility = _properties.IsZZS ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A removed route clears the Marked flag on every handled vehicle.
        /// </summary>
        private void RoutingOnRemovedRoute()
        {
            _orModel.HandledVehicles.Where(x => x.Marked).ForEach(x => x.Marked = false);
        }

        /// <summary>
        /// Clears all marks first, so at most one vehicle stays marked. If no vehicle has the id,
        /// none is marked.
        /// </summary>
        private void RoutingOnFindNearestCompleted(long id)
        {
            _orModel.HandledVehicles.Where(x => x.Marked).ForEach(x => x.Marked = false);

            var nearestVehicle = _orModel.HandledVehicles.FirstOrDefault(x => x.Id == id);
            if (nearestVehicle != null)
            {
                nearestVehicle.Marked = true;
            }
        }

        /// <summary>
        /// Without the spatial plugin it returns before clearing, so earlier RUIAN graphics stay.
        /// Otherwise it clears them and draws each selected feature in turn, awaiting each lookup.
        /// </summary>
        public async Task ProcessSelectedFeatures()
        {
            Logger.LogDebug("-");
            if (_spatial == null)
            {
                return;
            }

            _mapVisualizer.ClearRuianGraphic();
            foreach (Feature feature in OrModel.HandledSelectedFeatures)
            {
                await DrawRuianGraphic(feature);
            }
            Logger.LogDebug("-");
        }

        /// <summary>
        /// Skips features with the default FeatureType, a RuianId of 0 or less, or no layer for
        /// their type (negative id). The spatial lookup takes both ids as strings. Nothing is drawn
        /// when it returns null.
        /// </summary>
        public async Task DrawRuianGraphic(Feature f)
        {
            Logger.LogDebug($"id:{f.Id} FeatureType:{f.FeatureType} ruianId:{f.RuianId}");
            if (f.FeatureType != default(FeatureTypes) && f.RuianId > 0)
            {
                int layerId = _mapVisualizer.GetLayerForFeatureType(f.FeatureType);
                if (layerId >= 0)
                {
                    var graphicFeature = await _spatial.FindGraphicNisizsAsync(f.RuianId.ToString(), layerId.ToString());
                    if (graphicFeature != null)
                    {
                        _mapVisualizer.DrawRuianGraphic(graphicFeature, f.Label, f.RuianId, f.FeatureType);
                    }
                }
            }
            Logger.LogDebug($" -id:{f.Id}");
        }

        /// <summary>
        /// Moves the circles and caller line to the geometry of MovingFeature. When MovingFeature
        /// is not a MapIncident, null is passed. The caller line is redrawn whenever CallerGraphic
        /// exists, without checking IsCallerActive.
        /// </summary>
        public void InicidentMoved()
        {
            if (_orModel.ProximityCircle != null && _orModel.ProximityCircle.Incident != null)
            {
                _mapVisualizer.TargetCircleMove((_orModel.MovingFeature as MapIncident)?.DynamicFeature.Geometry);
                _orGisOverviewMap.ProximityCircleMove((_orModel.MovingFeature as MapIncident)?.DynamicFeature.Geometry);
            }

            if (_orModel.CallerGraphic != null)
            {
                _mapVisualizer.IncidentToCallerLine((_orModel.MovingFeature as MapIncident)?.DynamicFeature.Geometry as Point, _orModel.CallerGraphic.MapPoint);
            }
        }

        /// <summary>
        /// A null position shows nothing and raises no event, but the active map tool is still
        /// reset to None.
        /// </summary>
        public void NewFeatureFromMap(MapPoint position)
        {
            if (position != null)
            {
                _mapVisualizer.ShowNewFeatureFromMap(position);
                _orGISPlugin.NewFeatureFromMapEventInvoke(position);
            }

            _orModel.ActiveMapTool = WELNEVEL.OrGISPlugin.Model.OrModel.MapToolEnum.None;
        }

        /// <summary>
        /// Updates an existing AED vehicle in place, matched by DynamicFeature.Id. Otherwise it
        /// wraps the DTO in a new MapVehicleAED flagged as a state change. Always returns true.
        /// </summary>
        public bool AddOrUpdateVehicle(VehicleAED updatedVehicle)
        {
            var mapVehicle = _orModel.HandledAEDVehicles.FirstOrDefault(vehicle => vehicle.DynamicFeature.Id == updatedVehicle.Id);
            if (mapVehicle != null)
            {
                mapVehicle.Update(updatedVehicle);
            }
            else
            {
                var newVehicle = new MapVehicleAED
                {
                    DynamicFeature = updatedVehicle,
                    IsStateChange = true
                };
                _orModel.HandledAEDVehicles.Add(newVehicle);
            }

            return true;
        }
    }
}
