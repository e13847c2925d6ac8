/*
 * Declares the contract a map component offers its host: zooming and panning, adding, updating and
 * removing vehicles, incidents, features, callers, lines and circles, selection and tracking,
 * layer filtering and visibility, map export, routing and configuration. Most map objects are
 * identified by long ids, and some methods also take a Type naming the kind of object. The exposed
 * WPF Dispatcher is the standard way to run work on the thread that owns WPF objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;

namespace GisPublicContracts.IntegrationInterfaces;

/// <summary>
/// Callback signature that carries a vehicle id and an incident id, in that order.
/// </summary>
public delegate void AssignVehicleToIncidentHandler(long vehicleId, long incidentId);

/// <summary>
/// Callback signature that carries the id of a selected feature.
/// </summary>
public delegate void FeatureSelectedHandler(long id);

[SuppressMessage("Design", "CA1068:CancellationToken parameters must come last", Justification = "<Pending>")]
public interface IOrGIS
{
    Dispatcher OrGisDispatcher { get; }
    bool IsReady();

    /// <summary>
    /// EPSG is the code of the coordinate reference system in which x and y are given.
    /// </summary>
    bool ZoomToCoordinates(double x, double y, int EPSG);
    bool ZoomToCoordinatesAndScale(double x, double y, double scale, int EPSG);
    bool AddOrUpdateVehicle(Vehicle vehicle);
    bool AddOrUpdateVehicle(OtherVehicle vehicle);
    /// <summary>
    /// Takes a whole Vehicle despite the parameter name, while RemoveIncident and RemoveFeature
    /// take a long id.
    /// </summary>
    bool RemoveVehicle(Vehicle id);
    bool RemoveOtherVehicle(OtherVehicle vehicle);
    bool AddOrUpdateIncident(Incident incident);
    bool RemoveIncident(long id);
    /// <summary>
    /// The Type argument names the kind of map object the id refers to; SetTracked and
    /// ZoomToDynamicFeature use the same pairing.
    /// </summary>
    bool SetSelect(long id, Type type, bool select);
    void ClearSelect();
    bool SetTracked(long id, Type type, bool tracked);
    void ClearTracked();
    bool ZoomToDynamicFeature(long id, Type type);
    void ZoomToSelected();
    void ZoomToIncident(long id, double? scale1, double? scale2);
    /// <summary>
    /// The screenshot and export methods have nullable results, so they may yield null.
    /// </summary>
    Task<BitmapSource?> ExportMapScreenshot(int width, int height, int dpi);
    Task<MemoryStream?> ExportMapScreenshotToStream(int width, int height, int dpi);
    Task<BitmapSource?> ExportMapAsync(int width, int height, int dpi, Point center,
        double scale, string title, int compositionId, IntegrationExportMapLayers integrationMapLayers);
    Task<bool> AddFeature(Feature feature);
    bool RemoveFeature(long id);
    Task UpdateFeature(Feature feature);
    void SelectFeature(long id, bool isSelected);

    bool RemoveAllFeature();
    bool PanToFeature(long id);
    Task<bool> ZoomToFeatures();
    void ClearVehicleHistoryTrack(long trackId);
    void ClearVehicleHistoryTracks();
    /// <summary>
    /// trackId names the track, so ClearVehicleHistoryTrack can remove it by the same id;
    /// ClearVehicleHistoryTracks takes no argument.
    /// </summary>
    void ShowVehicleHistoryTrack(IEnumerable<VehicleHistoryPosition> track, long trackId, SolidColorBrush brush, bool add);
    void RefreshFeatureLayer(IntegrationMapLayers layer);
    void RefreshFeatureLayer(IntegrationMapLayers layer, long featureId);
    void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause);
    /// <summary>
    /// This overload adds a center, a radius and a canUserManipulate flag; RemoveFilterFeatureLayer
    /// takes only the layer.
    /// </summary>
    void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause, Point center, double radius, bool canUserManipulate);
    void RemoveFilterFeatureLayer(IntegrationMapLayers layer);
    void SetFeatureLayerVisibility(IntegrationMapLayers layer, bool isVisible);
    bool GetFeatureLayerVisibility(IntegrationMapLayers layer);
    
    void NotifyEndFeatureEdit(long id);
	void NotifyEditFeatureMove(long id, IntegrationDTOs.GeometryDTO.Geometry newGeometry);

    /// <summary>
    /// Lines and circles are given a long id; ClearLine takes that id or no argument.
    /// </summary>
    void DrawLine(IEnumerable<Point> points, SolidColorBrush lineBrush, string labelText, long id);
    void DrawCircle(Point point, int radius, SolidColorBrush circleBrush, string labelText, long id);
    void ClearLine(long id);
    void ClearLine();
    void ApplyConfiguration(string configuration);
    /// <summary>
    /// The second overload also passes other-vehicle providers as int and string pairs.
    /// </summary>
    void ApplyConfiguration(string configuration, Tuple<int, string>[] otherVehicleProviders);
    void SetCaller(Caller caller, Lokalizace lokalizace);

    /// <summary>
    /// The caller overloads take the location as Lokalizace, as a brush with an optional incident
    /// id, as a Polygon or as a CircleSection; RemoveCaller takes a long id.
    /// </summary>
    void SetCaller(Caller caller, SolidColorBrush brush, long? incidentId);
    void SetCallerPolygon(Caller caller, Polygon lokalizace);
    void SetCallerCircle(Caller caller, CircleSection lokalizace);
    void RemoveCaller(long id);

    int IncidentInsideTelephonyAreaCheck(long incidentId);
    Task SetRoutingStartEnd(Point start, Point end, IEnumerable<Point> stopPoints, int type, int streetViewWidth,
        int streetViewHeight, bool returnDirections, string apiKey);
    /// <summary>
    /// route may be null; the length is a double and the time an int whose name says seconds.
    /// </summary>
    void DrawRoutingStartEnd(Point start, Point end, IEnumerable<Point>? route, double routeLength, int routeTimeSec);
    void RemoveRouting();
    void ShowPlannedRoute(long id, long type);
    void RemovePlannedRoutes();
    /// <summary>
    /// Asynchronously returns a long; RemoveCrosshair takes a long id.
    /// </summary>
    Task<long> SetCrosshair(double x, double y, long id);
    void RemoveCrosshair(long id);
    void GenerateWsdpPdf(WsdpType wsdpType, long id);
    Task DrawPplAsync(long idJpo);
    void ClearDrawPpl();
    Task DrawPplRoutesAsync(long idPpl, IEnumerable<int> stupne);
    void ClearDrawPplRoutes();
    
}
