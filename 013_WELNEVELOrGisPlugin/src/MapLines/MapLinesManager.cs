/*
 * Keeps a list of MapLine objects and their two graphics (line and text) in step on the map
 * visualizer's SelectedLinesGraphicsLayer, so that selected incidents are joined to their assigned
 * vehicles and SAP features. UpdateSelectedMapLines does the main reconciliation against the view
 * model's current selection, handled collections and visibility toggles. CheckSelectedMapLines and
 * Remove are narrower removals. All three methods take a graphic out of the layer only together
 * with its list entry, so _mapLines and the layer's contents change together.
 */
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.Logging;
using OrGisPlugin.Graphics;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.Model.SAPFeature;
using WELNEVEL.OrGISPlugin.ViewModels;

namespace WELNEVEL.OrGISPlugin.MapLines;

public class MapLinesManager
{
    private readonly ILogger<MapLinesManager> _logger;
    private readonly OrViewModel _orViewModel;
    private readonly MapVisualizer _mapVisualizer;
    /// <summary>
    /// Every MapLine held here has had its Graphic and TextGraphic added to
    /// SelectedLinesGraphicsLayer; a line whose Graphic came out null is never stored.
    /// </summary>
    private readonly List<MapLine> _mapLines;

    public MapLinesManager(OrViewModel orViewModel, MapVisualizer mapVisualizer)
    {
        _logger = ApplicationLogging.CreateLogger<MapLinesManager>();
        _orViewModel = orViewModel;
        _mapVisualizer = mapVisualizer;
        _mapLines = new List<MapLine>();
    }

    /// <summary>
    /// Removes lines whose incident no longer matches the IncidentId on their vehicle's Vehicle
    /// DTO, taking both graphics off the layer.
    /// </summary>
    public void CheckSelectedMapLines()
    {
        // This catches lines whose vehicle now points to a different incident, so the line is
        // stale. A line with no vehicle, such as a SAP line, is not checked here.
        var removingLines = _mapLines.Where(line => line?.MapVehicle != null && line.MapIncident?.Id != (line.MapVehicle.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle)?.IncidentId).ToList();
        foreach (var line in removingLines)
        {
            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.Graphic);
            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.TextGraphic);
            _mapLines.Remove(line);
        }
    }
    
    /// <summary>
    /// Rebuilds the selected lines when all four toggles (incidents, incidents-and-objects,
    /// vehicles, all SAP) are checked, and otherwise clears every line. The checked path runs three
    /// passes in order: drop lines not tied to a selected item, drop or refresh lines against the
    /// handled collections, then add or refresh lines for each selected item.
    /// </summary>
    public void UpdateSelectedMapLines()
    {
        // Collects IdSAP values of SAP lines kept or created during this call; the last step
        // removes SAP lines whose id was not collected.
        var usedSaPs = new List<string>();
        if (_orViewModel.OrModel.IncidentsVisibility.IsChecked && _orViewModel.OrModel.IncAndObjVisibility.IsChecked && _orViewModel.OrModel.VehiclesVisibility.IsChecked && _orViewModel.OrModel.AllSapVisibility.IsChecked)
        {
            var selectedItems = _orViewModel.GetAllSelectedItems();

            _logger.LogDebug($"selected cnt:{selectedItems.Count}");
            // Iterates a copy because the body removes from _mapLines, and changing the live list
            // during List.ForEach would throw.
            _mapLines.ToList().ForEach(line =>
            {
                // A line survives if any selected item's feature Id equals its incident's or its
                // vehicle's feature Id.
                if (!selectedItems.Any(item =>
                        (item.DynamicFeature.Id == line.MapIncident.DynamicFeature?.Id) ||
                        (item.DynamicFeature.Id == line.MapVehicle?.DynamicFeature?.Id)))
                {
                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.Graphic);
                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.TextGraphic);

                    _logger.LogDebug("remove no selected mapLine:" + line.Id);
                    _mapLines.Remove(line);
                }
            });

            // Lines whose incident, vehicle or SAP feature has left the handled collections are
            // removed; the rest are redrawn for the current map extent.
            _mapLines.ToList().ForEach(mapLine =>
            {
                if (!_orViewModel.OrModel.AllHandledIncidents.Contains(mapLine.MapIncident) ||
                    !_orViewModel.OrModel.HandledVehicles.Items.Contains(mapLine.MapVehicle) ||
                    (mapLine.SaPFeature != null && !_orViewModel.OrModel.SapCollection.Contains(mapLine.SaPFeature)))
                {
                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(mapLine.Graphic);
                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(mapLine.TextGraphic);

                    _logger.LogDebug("remove other mapLine:" + mapLine.Id);
                    _mapLines.Remove(mapLine);
                }
                else
                {
                    mapLine.UpdateGraphics(_mapVisualizer.GetExtent());
                    if (mapLine.SaPFeature!= null)
                    {
                        usedSaPs.Add(mapLine.SaPFeature.IdSAP);
                    }
                }
            });

            // Lines are looked up by MapLine.GetMapLineId, so an existing pair is only refreshed
            // and not added twice.
            selectedItems.ForEach(item =>
            {
                if (item is MapIncident)
                {
                    // For a selected incident, every handled vehicle whose Vehicle DTO IncidentId
                    // equals the incident's feature Id gets a line.
                    _orViewModel.OrModel.HandledVehicles.Where(vehicle =>
                        (vehicle.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle)?.IncidentId == item.DynamicFeature.Id).ForEach(vehicle =>
                    {
                        var mapLine = _mapLines.FirstOrDefault(line => line.Id == MapLine.GetMapLineId(item as MapIncident, vehicle));
                        if (mapLine != null)
                        {
                            mapLine.UpdateGraphics(_mapVisualizer.GetExtent());
                        }
                        else
                        {
                            mapLine = new MapLine(item as MapIncident, vehicle, _mapVisualizer.SelectedLineSymbol, _mapVisualizer.GetExtent());
                            // When the new line has no Graphic it is not stored, so a later update
                            // builds it again.
                            if (mapLine.Graphic != null)
                            {
                                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.Graphic);
                                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.TextGraphic);
                                _logger.LogDebug("add vehicle mapLine:" + mapLine.Id);
                                _mapLines.Add(mapLine);
                            }
                        }
                    });

                    // SAP lines are drawn only with SapVisibility checked, pairing the incident's
                    // NisUuid with each SAP entry's IdInc.
                    if (_orViewModel.OrModel.SapVisibility.IsChecked)
                    {
                        _orViewModel.OrModel.SapCollection.Where(sap => sap.IdInc == (item as MapIncident)?.NisUuid).ForEach(sap =>
                        {
                            var mapLine = _mapLines.FirstOrDefault(line => line.Id == MapLine.GetMapLineId(item as MapIncident, sap));
                            if (mapLine != null)
                            {
                                mapLine.UpdateGraphics(_mapVisualizer.GetExtent());
                            }
                            else
                            {
                                mapLine = new MapLine(item as MapIncident, sap, _mapVisualizer.SapSelectedLineSymbol, OrGisSymbols.LineText, _mapVisualizer.GetExtent());
                                if (mapLine.Graphic != null)
                                {
                                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.Graphic);
                                    _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.TextGraphic);
                                    _logger.LogDebug("add sap mapLine:" + mapLine.Id);
                                    _mapLines.Add(mapLine);
                                }
                                // The id is recorded even when the Graphic is null; a refreshed
                                // SAP line was already recorded in the second pass.
                                usedSaPs.Add(sap.IdSAP);
                            }
                        });
                    }
                }
                else if (item is MapVehicle)
                {
                    // Only an explicit false skips the vehicle; if the feature is not a Vehicle
                    // DTO the comparison is null == false, which is false, and processing
                    // continues.
                    if ((item.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle)?.IncidentIdSpecified == false)
                    {
                        return;
                    }
                    // The vehicle's incident is searched among all handled incidents, so a
                    // selected vehicle draws its line even when its incident is not selected.
                    var incident = _orViewModel.OrModel.AllHandledIncidents.FirstOrDefault(inc =>
                        inc.DynamicFeature.Id == (item.DynamicFeature as GisPublicContracts.IntegrationDTOs.VehicleDTO
                            .Vehicle)?.IncidentId);
                    // With no handled incident matching the vehicle's IncidentId there is nothing
                    // to join, so no line is made.
                    if (incident == null)
                    {
                        return;
                    }
                    var mapLine = _mapLines.FirstOrDefault(line => line.Id == MapLine.GetMapLineId(incident, item as MapVehicle));
                    if (mapLine != null)
                    {
                        mapLine.UpdateGraphics(_mapVisualizer.GetExtent());
                    }
                    else
                    {
                        mapLine = new MapLine(incident, item as MapVehicle, _mapVisualizer.SelectedLineSymbol, _mapVisualizer.GetExtent());
                        if (mapLine.Graphic != null)
                        {
                            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.Graphic);
                            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Add(mapLine.TextGraphic);
                            _logger.LogDebug($"add vehicle mapLine:{mapLine.Id} from selected vehicle");
                            _mapLines.Add(mapLine);
                        }
                    }
                }
            });

            // Sweeps SAP lines not recorded this call, for example a line whose incident's NisUuid
            // no longer matches any SAP IdInc.
            _mapLines.Where(line => line.SaPFeature != null && !usedSaPs.Contains(line.SaPFeature.IdSAP)).ToList().ForEach(line =>
            {
                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.Graphic);
                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.TextGraphic);

                _logger.LogDebug("remove rest sap mapLine:" + line.Id);
                _mapLines.Remove(line);
            });
        }
        else
        {
            // With any of the four toggles unchecked, every line and both of its graphics are
            // removed.
            _mapLines.ToList().ForEach(line =>
            {
                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.Graphic);
                _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.TextGraphic);

                _mapLines.Remove(line);
            });
        }
    }

    /// <summary>
    /// Drops all lines whose MapVehicle compares equal with == to the given vehicle, along with
    /// their graphics.
    /// </summary>
    public void Remove(MapVehicle vehicle)
    {
        _mapLines.Where(line => line.MapVehicle == vehicle).ToList().ForEach(line =>
        {
            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.Graphic);
            _mapVisualizer.SelectedLinesGraphicsLayer.Graphics.Remove(line.TextGraphic);

            _logger.LogDebug("remove vehicle mapLine:" + line.Id);
            _mapLines.Remove(line);
        });
    }
}
