/*
 * Builds the two map graphics that link an incident to either a vehicle or a SAP feature: a
 * straight two-vertex polyline, and a text label showing the distance, placed by
 * MapVisualizer.GetCenterOfPoints and rotated along the line. Each constructor stores the
 * endpoints, derives Id, then calls CreateGraphic and CreateTextGraphic. UpdateGraphics later
 * rewrites the geometry and label of those same Graphic objects in place. Whenever SaPFeature is
 * set, its X and Y replace the vehicle position as the second endpoint.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts;
using GisPublicContracts.IntegrationDTOs;
using System;
using System.Windows;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.Model.SAPFeature;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.LogHelpers;
using Microsoft.Extensions.Logging;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using WELNEVEL.Commons.Extensions;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.MapLines;

public class MapLine
{
    private readonly ILogger<MapLine> _logger = ApplicationLogging.CreateLogger<MapLine>();
    const string AngleAttribute = "angle";
    const string TextAttribute = "text";

    public MapIncident MapIncident { get; }
    public MapVehicle MapVehicle { get; }
    public SAPFeature SaPFeature { get; }

    /// <summary>
    /// Grafika spojnice
    /// </summary>
    public Graphic Graphic { get; private set; }

    /// <summary>
    /// Grafika vzdálenosti (textový symbol)
    /// </summary>
    public Graphic TextGraphic { get; private set; }

    public MapLine(MapIncident incident, MapVehicle vehicle, LineSymbol lineSymbol, Envelope extent)
    {
        MapIncident = incident;
        MapVehicle = vehicle;
        // With either endpoint owner null the constructor stops here, so Id, Graphic and
        // TextGraphic all stay null.
        if (MapIncident == null || MapVehicle == null)
            return;
        Id = GetMapLineId(incident, vehicle);
        CreateGraphic(lineSymbol);
        CreateTextGraphic(extent);
        // lineSymbol.Width is read unconditionally here, so this constructor needs a non-null
        // lineSymbol.
        _logger.LogDebug($"line id:{Id}, symbol width:{lineSymbol.Width}");
    }

    public string Id { get; set; }

    /// <summary>
    /// Variant for a SAP feature: Id comes from its CallSign and the second endpoint from its X and
    /// Y, while MapVehicle stays null.
    /// </summary>
    public MapLine(MapIncident incident, SAPFeature sapFeature, LineSymbol lineSymbol, MarkerSymbol textSymbol, Envelope extent)
    {
        MapIncident = incident;
        SaPFeature = sapFeature;
        if (MapIncident == null || SaPFeature == null)
            return;
        Id = GetMapLineId(incident, sapFeature);
        CreateGraphic(lineSymbol);
        CreateTextGraphic(extent);
    }

    /// <summary>
    /// Metoda vytvoří grafický symbol pro text vzdálenosti
    /// </summary>
    private void CreateTextGraphic(Envelope extent)
    {
        var point1 = MapIncident?.DynamicFeature?.Geometry as Point;
        var point2 = MapVehicle?.DynamicFeature?.Geometry as Point;
        if (SaPFeature != null)
        {
            // SAP coordinates are narrowed to float to fit the Point DTO, so precision beyond
            // float's roughly seven significant digits is dropped.
            point2 = new Point() { X = (float)SaPFeature.X, Y = (float)SaPFeature.Y };
        }
        // A missing endpoint geometry leaves TextGraphic null.
        if (point1 == null || point2 == null)
            return;

        MapPoint geom = GetGeometry(point1, point2, extent, out double angle, out double distance);
        var textSymbol = global::OrGisPlugin.Graphics.OrGisSymbols.LineText;
        // Above 1000 the distance is shown in whole kilometres, otherwise in whole metres: 2600
        // gives "3 km" and 1000 gives "1000 m". Math.Round rounds halves to even, so 2500 gives "2
        // km".
        textSymbol.Text = distance > 1000 ? Math.Round(distance / 1000).ToString() + " km" : Math.Round(distance).ToString() + " m";
        textSymbol.Angle = Math.Round(angle);
        if (geom != null)
            TextGraphic = new Graphic() { Symbol = textSymbol, Geometry = geom };
    }

    /// <summary>
    /// Metoda vytvoří grafický symbol pro spojnici
    /// </summary>
    private void CreateGraphic(LineSymbol symbol)
    {
        var point1 = MapIncident?.DynamicFeature?.Geometry as Point;
        var point2 = MapVehicle?.DynamicFeature?.Geometry as Point;
        if (SaPFeature != null)
        {
            point2 = new Point() { X = (float)SaPFeature.X, Y = (float)SaPFeature.Y };
        }
        if (point1 == null || point2 == null)
            return;

        Polyline geom = GetPolyline(point1, point2);
        // A null symbol leaves Graphic null even though the polyline was built.
        if (symbol != null)
            Graphic = new Graphic() { Symbol = symbol, Geometry = geom };
    }

    /// <summary>
    /// Metoda na základě 2 bodů získá geometrii (bod), úhel a vzdálenost
    /// </summary>
    private MapPoint GetGeometry(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point point1, Point point2, Envelope extent, out double angle, out double distance)
    {
        if (point1 != null && point2 != null)
        {
            MapPoint p = new MapPoint(point1.X, point1.Y);
            MapPoint s = new MapPoint(point2.X, point2.Y);
            // Signed angle in degrees from the point2-to-point1 vector to the x axis. For example,
            // point1 (0,0) and point2 (10,0) give vector (-10,0) and an angle of 180.
            angle = System.Windows.Vector.AngleBetween(new Vector(point1.X - point2.X, point1.Y - point2.Y), new Vector(1, 0));
            // Angles beyond ±90 are turned half a turn so the label is not drawn upside down: 180
            // becomes 0, and -135 becomes -315, which points the same way as 45.
            if (angle > 90 || angle < -90)
            {
                angle = angle - 180;
            }
            // Distance between the two MapPoints; the label formatting treats this value as
            // metres.
            distance = MapVisualizer.CountDistance(p, s);
            var result1 = MapVisualizer.GetCenterOfPoints(p, s, extent);
            return result1;
        }
        else
        {
            angle = 0;
            distance = 0;
            // When an endpoint is missing, the method returns null with zero angle and distance,
            // so callers get no label position.
            return null;
        }
    }

    private Polyline GetPolyline(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point point1, Point point2)
    {
        if (point1 != null && point2 != null)
        {
            var p1 = new MapPoint(point1.X, point1.Y);
            var p2 = new MapPoint(point2.X, point2.Y);
            var coll = new PointCollection
            {
                p1,
                p2
            };
            Polyline geom = new Polyline(coll);
            return geom;
        }
        return null;
    }

    public void UpdateGraphics(Envelope extent)
    {
        // Unlike the construction path, this method uses MapIncident, its DynamicFeature, Graphic
        // and TextGraphic without null checks, so call it only on a line whose constructor built
        // both graphics.
        var point1 = MapIncident.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
        var point2 = MapVehicle?.DynamicFeature?.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
        if (SaPFeature != null)
        {
            point2 = new Point() { X = (float)SaPFeature.X, Y = (float)SaPFeature.Y };
        }
        // Geometry is swapped on the existing Graphic objects rather than creating new ones, so
        // anything already holding them sees the update.
        Graphic.Geometry = GetPolyline(point1, point2);
        MapPoint geom = GetGeometry(point1, point2, extent, out double angle, out double distance);
        TextGraphic.Geometry = geom;
        var textSymbol = global::OrGisPlugin.Graphics.OrGisSymbols.LineText;
        textSymbol.Text = distance > 1000 ? Math.Round(distance / 1000).ToString() + " km" : Math.Round(distance).ToString() + " m";
        textSymbol.Angle = Math.Round(angle);
        TextGraphic.Symbol = textSymbol;
    }

    /// <summary>
    /// Id spojnice dané incidentem a vehiclem
    /// </summary>
    public static string GetMapLineId(MapIncident incident, MapVehicle vehicle)
    {
        // For example, incident Id 5 and vehicle Id 7 give "MapIncident.Id:5-MapVehicle.Id:7".
        return $"MapIncident.Id:{incident.Id}-MapVehicle.Id:{vehicle.Id}";
    }

    /// <summary>
    /// Id spojnice danou incidentem a sapFeature
    /// </summary>
    public static string GetMapLineId(MapIncident incident, SAPFeature sapFeature)
    {
        // The SAP form keeps the "MapVehicle" prefix but puts CallSign after it, giving for
        // example "MapIncident.Id:5-MapVehicle.CallSign:X1".
        return $"MapIncident.Id:{incident.Id}-MapVehicle.CallSign:{sapFeature.CallSign}";
    }
}
