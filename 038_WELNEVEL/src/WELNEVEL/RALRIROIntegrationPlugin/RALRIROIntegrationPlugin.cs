using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.GisCfgDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using GisPublicContracts.IntegrationDTOs.RalriroGisCfgService;
using GisPublicContracts.IntegrationDTOs.RalriroGisDataService;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationDTOs.Vyjimka;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.GisCore.PluginComponents;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using Geometry = GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry;
using NewRouteHandler = GisPublicContracts.IntegrationInterfaces.NewRouteHandler;
using MouseOnOrpHandler = GisPublicContracts.IntegrationInterfaces.MouseOnOrpHandler;

namespace WELNEVEL.RALRIROIntegrationPlugin;

/// <summary>
/// Implements three host-facing contracts: map control (IRCSAdapter), GIS extras (IRCSGisAdapter)
/// and stored configuration management (IConfigurationManager).
/// </summary>
public class RALRIROIntegrationPlugin
  : SinglePlugin, IRCSAdapter, IRCSGisAdapter, IConfigurationManager
{
  private readonly IServiceProvider _serviceProvider;
  private readonly ILogger<RALRIROIntegrationPlugin> _logger;
  private readonly InterfaceCallsLogger _interfaceCallLogger;

  /// <summary>
  /// Map component that receives every forwarded call; it is resolved in OnImportsSatisfied, so it
  /// is null until then.
  /// </summary>
  private IOrGIS _orGIS;

  /// <summary>
  /// Retry step in seconds; each failed load lengthens the next wait by this amount, capped at 60
  /// seconds.
  /// </summary>
  private const int LoadIincidetInterval = 10;
  private const int LoadVehicleInterval = 10;

  private IControlManager _controlManager;
  private IOsosPlugin _ososPlugin;
  /// <summary>
  /// Created lazily on the first failed load and reused for later retries; each stays null if its
  /// load never fails.
  /// </summary>
  private System.Timers.Timer _loadIncidentsTimer;
  private System.Timers.Timer _loadVehiclesTimer;
  private bool _mapRendering;
  /// <summary>
  /// Stays null until CreateConfigurationClient accepts an endpoint; until then the configuration
  /// methods return null or false without calling the service.
  /// </summary>
  private RalriroGisCfgPortClient _configurationClient;
  private RALRIROIntegrationPluginProperties _properties;

  public RALRIROIntegrationPlugin(
    IServiceProvider serviceProvider,
    ILogger<RALRIROIntegrationPlugin> logger,
    InterfaceCallsLogger interfaceCallLogger)
  {
    _serviceProvider = serviceProvider;
    _logger = logger;
    _interfaceCallLogger = interfaceCallLogger;
    _logger.LogDebug($"Assembly: {Assembly.GetAssembly(GetType())}");
  }

  #region IRCSAdapter Implementation

  /// <summary>
  /// The lambda writes into the captured local, so the value is only meaningful once Invoke has
  /// returned on the calling thread; the same pattern is used by every bool-returning map call
  /// below.
  /// </summary>
  public bool AddToSelect(long id, Type type)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.SetSelect(id, type, true); });
    return result;
  }

  public bool RemoveFromSelect(long id, Type type)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.SetSelect(id, type, false); });
    return result;
  }

  public void ClearSelect()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearSelect(); });
  }


  /// <summary>
  /// Add and update both go through AddOrUpdateIncident, so adding an existing incident replaces it
  /// rather than failing.
  /// </summary>
  public bool AddIncident(Incident incident)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateIncident(incident); });
    return result;
  }

  public bool RemoveIncident(long id)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.RemoveIncident(id); });
    return result;
  }


  public bool UpdateIncident(Incident incident)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateIncident(incident); });
    return result;
  }


  public event AssignVehicleToIncidentHandler AssignVehicleToIncident;

  /// <summary>
  /// The Vehicle and OtherVehicle overloads share the AddOrUpdateVehicle name on IOrGIS; the
  /// argument's static type picks the target overload.
  /// </summary>
  public bool AddVehicle(Vehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateVehicle(vehicle); });
    return result;
  }

  public bool AddVehicle(OtherVehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateVehicle(vehicle); });
    return result;
  }

  /// <summary>
  /// Removal, unlike adding, uses separate IOrGIS methods for the two vehicle kinds.
  /// </summary>
  public bool RemoveVehicle(Vehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.RemoveVehicle(vehicle); });
    return result;
  }

  public bool RemoveOtherVehicle(OtherVehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.RemoveOtherVehicle(vehicle); });
    return result;
  }

  public bool UpdateVehicle(Vehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateVehicle(vehicle); });
    return result;
  }

  public bool UpdateVehicle(OtherVehicle vehicle)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.AddOrUpdateVehicle(vehicle); });
    return result;
  }

  public event MoveSymbolHandler MoveSymbol;

  public event MenuCommandHandler MenuCommand;

  public bool ZoomToMapPoint(long id, Type type)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.ZoomToDynamicFeature(id, type); });
    return result;
  }

  /// <summary>
  /// The coordinates are passed through with their EPSG code, and IOrGIS handles any conversion
  /// between coordinate systems.
  /// </summary>
  public bool ZoomToCoordinates(double lon, double lat, int epsg)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.ZoomToCoordinates(lon, lat, epsg); });
    return result;
  }

  public bool ZoomToCoordinatesAndScale(double lon, double lat, double scale, int epsg)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.ZoomToCoordinatesAndScale(lon, lat, scale, epsg); });
    return result;
  }

  public void ZoomToSelectedItems()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ZoomToSelected(); });
  }

  public event NewIncidentHandler NewIncident;

  public event NewObjectHandler NewObject;

  public event NewTmiHandler NewTmi;

  public event NewZpvHandler NewZpv;

  /// <summary>
  /// Tracking mirrors selection: the same IOrGIS method is used with true to add and false to
  /// remove.
  /// </summary>
  public bool AddToTrack(long id, Type type)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.SetTracked(id, type, true); });
    return result;
  }

  public bool RemoveFromTrack(long id, Type type)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.SetTracked(id, type, false); });
    return result;
  }


  public void ClearTracked()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearTracked(); });
  }

  #endregion

  #region IRCSGisAdapter Implementation

  public event FeatureSelectedHandler FeatureSelected;

  public event EventHandler MapRendered;


  public event EventHandler MapRendering;

  public event NewRouteHandler NewRouteEvent;

  public event EventHandler GisStartedEvent;

  public event PositionClick PositionClick;

  public event SirenEvent SirenEvent;

  public event VoxSelectedEvent VoxSelectedEvent;

  public event ObjectsLoadedHandler ObjectsLoaded;

  /// <summary>
  /// The brush and the add flag go straight to IOrGIS; trackId is the key that
  /// ClearVehicleHistoryTrack later uses to remove this track alone.
  /// </summary>
  public void ShowVehicleHistoryTrack(IEnumerable<VehicleHistoryPosition> track, long trackId,
    SolidColorBrush brush,
    bool add)
  {
    _orGIS.OrGisDispatcher.Invoke(() => {
      _orGIS.ShowVehicleHistoryTrack(track, trackId, brush, add);
    });
  }

  public void ClearVehicleHistoryTrack(long trackId)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearVehicleHistoryTrack(trackId); });
  }

  public void ClearAllVehicleHistoryTrack()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearVehicleHistoryTracks(); });
  }

  public event GisPublicContracts.IntegrationInterfaces.OSOSSavedHandler OSOSSaved;

  public event MouseOnOrpHandler MouseOnOrpEvent;

  public event PhoneCallHandler PhoneCallEvent;

  public event WsdpGenerationCompletedHandler WsdpGenerationCompleted;

  public event NewFeatureFromMapHandler NewFeatureFromMapEvent;

  public event SearchHelperHandler SearchHelperEvent;


  public void RefreshFeatureLayer(IntegrationMapLayers layer)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RefreshFeatureLayer(layer); });
  }

  public void RefreshFeatureLayer(IntegrationMapLayers layer, long featureId)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RefreshFeatureLayer(layer, featureId); });
  }

  public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.FilterFeatureLayer(layer, whereClause); });
  }

  public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause, Point center, double radius,
    bool canUserManipulate)
  {
    _orGIS.OrGisDispatcher.Invoke(() => {
      _orGIS.FilterFeatureLayer(layer, whereClause, center, radius, canUserManipulate);
    });
  }

  public void RemoveFilterFeatureLayer(IntegrationMapLayers layer)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemoveFilterFeatureLayer(layer); });
  }

  public void SetFeatureLayerVisibility(IntegrationMapLayers layer, bool isVisible)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SetFeatureLayerVisibility(layer, isVisible); });
  }

  public bool GetFeatureLayerVisibility(IntegrationMapLayers layer)
  {
    var result = false;
    _orGIS.OrGisDispatcher.Invoke(() => { result = _orGIS.GetFeatureLayerVisibility(layer); });
    return result;
  }

  public void DrawLine(IEnumerable<Point> points, SolidColorBrush lineBrush, string labelText, long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.DrawLine(points, lineBrush, labelText, id); });
  }

  public void DrawCircle(Point point, int radius, SolidColorBrush circleBrush, string labelText, long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.DrawCircle(point, radius, circleBrush, labelText, id); });
  }

  public void ClearLine(long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearLine(id); });
  }

  public void ClearLine()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ClearLine(); });
  }

  public void ApplyConfiguration(string configuration)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ApplyConfiguration(configuration); });
  }

  public void ApplyConfiguration(string configuration, Tuple<int, string>[] otherVehicleProviders)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ApplyConfiguration(configuration, otherVehicleProviders); });
  }

  public void RemoveCaller(long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemoveCaller(id); });
  }

  public void SetCaller(Caller caller, SolidColorBrush brush, long? incidentId)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SetCaller(caller, brush, incidentId); });
  }

  public void SetCallerPolygon(Caller caller, Polygon lokalizace)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SetCallerPolygon(caller, lokalizace); });
  }

  public void SetCallerCircle(Caller caller, CircleSection lokalizace)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SetCallerCircle(caller, lokalizace); });
  }

  /// <summary>
  /// The call is awaited directly instead of going through the dispatcher, so it runs on the
  /// caller's thread and context until IOrGIS switches them.
  /// </summary>
  public async Task SetRoutingStartEnd(Point start, Point end, IEnumerable<Point> stopPoints, int type,
    int streetViewWidth, int streetViewHeight, bool returnDirections, string apiKey)
  {
    await _orGIS.SetRoutingStartEnd(start, end, stopPoints, type, streetViewWidth, streetViewHeight, returnDirections,
      apiKey);
  }

  public void DrawRoutingStartEnd(Point start, Point end, IEnumerable<Point> route, double routeLength, int routeTimeSec)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.DrawRoutingStartEnd(start, end, route, routeLength, routeTimeSec); });
  }

  public void RemoveRouting()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemoveRouting(); });
  }

  public void SetCaller(Caller caller, Lokalizace lokalizace)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SetCaller(caller, lokalizace); });
  }

  public void NotifyEndFeatureEdit(long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.NotifyEndFeatureEdit(id); });
  }

  public void NotifyEditFeatureMove(long id, Geometry newGeometry)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.NotifyEditFeatureMove(id, newGeometry); });
  }

  public void ShowPlannedRoute(long id, long type)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ShowPlannedRoute(id, type); });
  }

  public void RemovePlannedRoutes()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemovePlannedRoutes(); });
  }

  /// <summary>
  /// The value returned by IOrGIS is passed back to the caller, and RemoveCrosshair takes a
  /// crosshair id.
  /// </summary>
  public async Task<long> SetCrosshairAsync(double x, double y, long id)
  {
    return await _orGIS.SetCrosshair(x, y, id);
  }

  /// <summary>
  /// From here through IncidentInsideTelephonyAreaCheck, calls go to IOrGIS directly without
  /// OrGisDispatcher, so they run on whatever thread the host calls from.
  /// </summary>
  public void RemoveCrosshair(long id)
  {
    _orGIS.RemoveCrosshair(id);
  }

  public void GenerateWsdpPdf(WsdpType wsdpType, long id)
  {
    _orGIS.GenerateWsdpPdf(wsdpType, id);
  }

  public async Task DrawPplAsync(long idJpo)
  {
    await _orGIS.DrawPplAsync(idJpo);
  }

  public void ClearDrawPpl()
  {
    _orGIS.ClearDrawPpl();
  }

  public async Task DrawPplRoutesAsync(long idPpl, IEnumerable<int> stupne)
  {
    await _orGIS.DrawPplRoutesAsync(idPpl, stupne);
  }

  public void ClearDrawPplRoutes()
  {
    _orGIS.ClearDrawPplRoutes();
  }

  public int IncidentInsideTelephonyAreaCheck(long incidentId)
  {
    return _orGIS.IncidentInsideTelephonyAreaCheck(incidentId);
  }

  public async Task AddFeature(Feature feature)
  {
    await _orGIS.AddFeature(feature);
  }

  public async Task UpdateFeature(Feature feature)
  {
    await _orGIS.UpdateFeature(feature);
  }

  public void SelectFeature(long id, bool isSelected)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.SelectFeature(id, isSelected); });
  }


  /// <summary>
  /// Features are added one at a time in list order, and each add finishes before the next begins.
  /// An empty list does nothing, and a null list throws when enumerated.
  /// </summary>
  public async Task AddFeatures(List<Feature> features)
  {
    foreach (var f in features)
    {
      await _orGIS.AddFeature(f);
    }
  }

  public void PanToFeature(long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.PanToFeature(id); });
  }

  public async Task ZoomToFeatures()
  {
    await _orGIS.ZoomToFeatures();
  }

  public void ZoomToIncident(long id, double? scale1, double? scale2)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.ZoomToIncident(id, scale1, scale2); });
  }

  /// <summary>
  /// The screenshot is produced by IOrGIS at the requested pixel size and dpi. The stream variant
  /// returns the same export as a MemoryStream that the caller then owns.
  /// </summary>
  public async Task<BitmapSource> ExportMapScreenshotAsync(int width, int height, int dpi)
  {
    return await _orGIS.ExportMapScreenshot(width, height, dpi);
  }

  public async Task<MemoryStream> ExportMapScreenshotToStreamAsync(int width, int height, int dpi)
  {
    return await _orGIS.ExportMapScreenshotToStream(width, height, dpi);
  }

  public async Task<BitmapSource> ExportMapAsync(int width, int height, int dpi, Point center, double scale,
    string title, int compositionId, IntegrationExportMapLayers integrationMapLayers)
  {
    return await _orGIS.ExportMapAsync(width, height, dpi, center, scale, title, compositionId, integrationMapLayers);
  }

  public void RemoveFeature(long id)
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemoveFeature(id); });
  }

  public void RemoveAllFeatures()
  {
    _orGIS.OrGisDispatcher.Invoke(() => { _orGIS.RemoveAllFeature(); });
  }

  #endregion

  #region Events Definition

  /// <summary>
  /// Each raiser below returns early when the event has no subscribers, and it logs to the
  /// interface-call log only after the handlers have run. If a handler throws, the log line is
  /// skipped.
  /// </summary>
  public void NewIcidentCreated(Geometry position, Dictionary<string, string> locationInfo)
  {
    if (NewIncident == null)
      return;
    NewIncident(position, locationInfo);
    _interfaceCallLogger.LogInformation("NewIncident", "NewIcidentCreated");
  }

  public void NewIkisObjektCreated(Geometry position, long id, Dictionary<string, string> locationInfo)
  {
    if (NewObject == null)
      return;
    NewObject(position, id, locationInfo);
    _interfaceCallLogger.LogInformation("NewObject", "NewIkisObjektCreated");
  }

  public void NewTmiCreated(Geometry position, long id, Dictionary<string, string> locationInfo)
  {
    if (NewTmi == null)
      return;
    NewTmi(position, id, locationInfo);
    _interfaceCallLogger.LogInformation("NewTmi", "NewTmiCreated");
  }

  public void NewZpvCreated(Point position, long id, Dictionary<string, string> locationInfo)
  {
    if (NewZpv == null)
      return;
    NewZpv(position, id, locationInfo);
    _interfaceCallLogger.LogInformation("NewZpv", "NewZpvCreated");
  }

  /// <summary>
  /// The third MoveSymbol argument is always passed as null from here; only the feature, the new
  /// geometry and the location info are passed on.
  /// </summary>
  public void MoveFeature(DynamicFeature feature, Geometry geometry, Dictionary<string, string> locationInfo)
  {
    if (MoveSymbol == null)
      return;
    MoveSymbol(feature, geometry, null, locationInfo);
    _interfaceCallLogger.LogInformation("MoveSymbol", "MoveFeature");
  }

  /// <summary>
  /// The log message includes the feature's string form and the command id, so the log can match a
  /// call to its menu item.
  /// </summary>
  public void InvokeMenuCommandEvent(DynamicFeature dynamicFeature, long cmdId)
  {
    if (MenuCommand == null)
      return;
    MenuCommand(dynamicFeature, cmdId);
    _interfaceCallLogger.LogInformation(
      $"MenuCommand dynamicFeature: {dynamicFeature}, cmdId: {cmdId}", "InvokeMenuCommandEvent");
  }

  public void InvokeAssignVehicleToIncident(long vehicleId, long incidentId)
  {
    if (AssignVehicleToIncident == null)
      return;
    AssignVehicleToIncident(vehicleId, incidentId);
    _interfaceCallLogger.LogInformation(
      $"AssignVehicleToIncident vehicleId: {vehicleId}, incidentId: {incidentId}", "InvokeAssignVehicleToIncident");
  }

  /// <summary>
  /// A null feature is ignored as well as a missing subscriber, and only the feature's Id is passed
  /// to FeatureSelected.
  /// </summary>
  public void SelectFeature(Feature feature)
  {
    if (FeatureSelected == null || feature == null)
      return;
    FeatureSelected(feature.Id);
    _interfaceCallLogger.LogInformation(
      $"FeatureSelected feature.Id: {feature.Id}", "SelectFeature");
  }

  public void NewRoute(IEnumerable<Point> stopPoints, IEnumerable<Point> routeVertexes, double routeLength,
    double routeTime, string url, List<Dictionary<string, object>> routeDirections)
  {
    if (NewRouteEvent == null)
      return;
    NewRouteEvent(stopPoints, routeVertexes, routeLength, routeTime, url, routeDirections);
    _interfaceCallLogger.LogInformation("NewRouteEvent", "NewRoute");
  }


  /// <summary>
  /// Host-facing GIS-started signal; it is raised with a null sender and null EventArgs.
  /// </summary>
  public void InvokeGisStarted()
  {
    if (GisStartedEvent != null)
    {
      GisStartedEvent(null, null);
      _interfaceCallLogger.LogInformation("InvokeGisStarted", "InvokeGisStarted");
    }
  }

  public void InvokePositionClick(double x, double y)
  {
    if (PositionClick != null)
    {
      PositionClick(x, y);
      _interfaceCallLogger.LogInformation($"PositionClick x: {x} y: {y}", "InvokePositionClick");
    }
  }

  public void InvokeSiren(string address, string type)
  {
    if (SirenEvent != null)
    {
      SirenEvent(address, type);
      _interfaceCallLogger.LogInformation($"SirenEvent address: {address}, type {type}", "InvokeSiren");
    }
  }

  public void InvokeVoxSelectedEvent(List<long> vox_device)
  {
    if (VoxSelectedEvent != null)
    {
      VoxSelectedEvent(vox_device);
      // vox_device.Count is read only after the handlers have run, so a null list throws at this
      // point rather than before raising the event.
      _interfaceCallLogger.LogInformation($"VoxSelectedEvent cnt:{vox_device.Count}", "InvokeVoxSelectedEvent");
    }
  }

  /// <summary>
  /// A null exception means the objects loaded successfully; otherwise it is passed to subscribers
  /// and its message and stack trace are logged.
  /// </summary>
  public void InvokeObjectsLoaded(Exception exception)
  {
    if (ObjectsLoaded != null)
    {
      ObjectsLoaded(exception);
      // The ?. operators are redundant here, since the non-null branch is the only one that
      // reaches them.
      _interfaceCallLogger.LogInformation(
        exception == null
          ? "ObjectsLoaded"
          : $"ObjectsLoaded message {exception?.Message}, stackTrace: {exception?.StackTrace}", "InvokeObjectsLoaded");
    }
  }

  /// <summary>
  /// From here to the end of the region, raisers use ?.Invoke and write nothing to the
  /// interface-call log.
  /// </summary>
  public void InvokeMouseOnOrp(int id)
  {
    MouseOnOrpEvent?.Invoke(id);
  }

  public void InvokePhoneCall(string number, string description)
  {
    PhoneCallEvent?.Invoke(number, description);
  }

  public void InvokeWsdpGenerationCompleted(long id, string res, byte[] data, string filePath)
  {
    WsdpGenerationCompleted?.Invoke(id, res, data, filePath);
  }

  public void InvokeNewFeatureFromMapEvent(double x, double y)
  {
    NewFeatureFromMapEvent?.Invoke(x, y);
  }

  public void InvokeSearchHelper(string screenDeviceName)
  {
    SearchHelperEvent?.Invoke(screenDeviceName);
  }

  /// <summary>
  /// Like the other raisers, these three skip the invocation when nobody has subscribed.
  /// </summary>
  public void InvokeMapRendering()
  {
    // Raised with a null sender and null EventArgs, as the other EventHandler events in this class
    // are.
    MapRendering?.Invoke(null, null);
  }

  public void InvokeMapRendered()
  {
    MapRendered?.Invoke(null, null);
  }

  public void InvokeFeatureSelected(long id)
  {
    FeatureSelected?.Invoke(id);
  }

  #endregion

  #region IConfigurationManager Implementation

  /// <summary>
  /// Builds the SOAP client used by the configuration methods. An input that is rejected leaves any
  /// existing client in place.
  /// </summary>
  public void CreateConfigurationClient(string endpointAddress)
  {
    _logger.LogInformation($"+ {endpointAddress}");

    if (string.IsNullOrEmpty(endpointAddress) || !Uri.TryCreate(endpointAddress, UriKind.Absolute, out var uri) ||
        uri.Scheme != Uri.UriSchemeHttp)
      return;

    // The largest accepted response is 1073741824 bytes (2^30), which the GisData client also
    // uses, so large configuration lists are not cut off by the binding's small default limit.
    BasicHttpBinding binding = new BasicHttpBinding
    {
      MaxReceivedMessageSize = 1073741824
    };
    EndpointAddress address = new EndpointAddress(endpointAddress);
    _configurationClient = new RalriroGisCfgPortClient(binding, address);
    _logger.LogInformation("-");
  }

  /// <summary>
  /// Returns null in three cases: no client exists, the service returns a typed fault, or any other
  /// error occurs. Callers cannot tell these apart from the return value.
  /// </summary>
  public async Task<List<GisCfg>> GetConfigurationListAsync()
  {
    if (_configurationClient == null)
      return null;

    _logger.LogInformation("+");

    try
    {
      // response.GisCfgResponse is read for the log count before it is returned, so a null list
      // throws here and is caught by the general handler, which returns null.
      GetListGisCfgResponse response = await _configurationClient.GetListGisCfgAsync();
      _logger.LogInformation($"- cnt={response.GisCfgResponse.Count}");
      return response.GisCfgResponse;
    }
    catch (FaultException<Vyjimka> ex)
    {
      _logger.LogError(ex, ex.Message);
      // Only typed service faults show a message box to the user, built from the fault detail's
      // Informace text; transport and other errors are logged only.
      MessageBox.Show($"Nelze načíst konfigurace\n({ex.Detail.Informace})");
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, ex.Message);
    }

    return null;
  }

  /// <summary>
  /// The service's response object is returned, not the argument. A null result means there was no
  /// client, the configuration was empty, or the call failed.
  /// </summary>
  public async Task<GisCfg> SaveConfigurationAsync(GisCfg gisCfg)
  {
    if (_configurationClient == null)
      return null;

    _logger.LogInformation($"+ name={gisCfg.Name}");

    // A null, empty or whitespace configuration is rejected with a message box before any service
    // call is made; the name has already been logged at this point.
    if (string.IsNullOrWhiteSpace(gisCfg.Configuration))
    {
      MessageBox.Show("Prázdou konfiguraci nelze uložit");
      return null;
    }

    try
    {
      UpdateGisCfgResponse response = await _configurationClient.UpdateGisCfgAsync(gisCfg);
      _logger.LogInformation("-");
      return response.GisCfgResponse;
    }
    catch (FaultException<Vyjimka> ex)
    {
      _logger.LogError(ex, ex.Message);
      MessageBox.Show($"Konfiguraci nelze uložit\n({ex.Detail.Informace})");
    }
    catch (Exception ex)
    {
      _logger.LogError(ex, ex.Message);
    }

    return null;
  }

  /// <summary>
  /// Returns true only when the delete call completes without an exception. Any fault or error
  /// yields false.
  /// </summary>
  public async Task<bool> DeleteConfigurationAsync(long id)
  {
    if (_configurationClient == null)
      return false;

    _logger.LogInformation($"+ id={id}");

    try
    {
      await _configurationClient.DeleteGisCfgAsync(id);
      _logger.LogInformation("-");
      return true;
    }
    catch (FaultException<Vyjimka> ex)
    {
      _logger.LogError(ex, ex.Message);
      // The TypVyjimky value chooses the message: the ExistujiIkisObjektyNavazaneNaKonfiguraci
      // case gets its own text, and every other fault type gets the general delete message. Both
      // append Informace.
      MessageBox.Show(
        ex.Detail.TypVyjimky == TypVyjimky.ExistujiIkisObjektyNavazaneNaKonfiguraci
          ? $"Nelze smazat konfiguraci, která je používána moduly IS OŘ\n({ex.Detail.Informace})"
          : $"Nelze smazat konfiguraci\n({ex.Detail.Informace})");
    }

    catch (Exception ex)
    {
      _logger.LogError(ex, ex.Message);
    }

    return false;
  }

  #endregion

  /// <summary>
  /// Resolves the collaborators from the service provider, and GetService returns null for any that
  /// are not registered. Every adapter call assumes _orGIS was found here.
  /// </summary>
  public override void OnImportsSatisfied()
  {
    _orGIS = _serviceProvider.GetService<IOrGIS>();
    _controlManager = _serviceProvider.GetService<IControlManager>();
    _ososPlugin = _serviceProvider.GetService<IOsosPlugin>();
    _properties = _serviceProvider.GetService<RALRIROIntegrationPluginProperties>();

    // The OSOS plugin is optional; when it is present, its saves are forwarded through OSOSSaved
    // by _ososPlugin_OSOSSaved.
    if (_ososPlugin != null)
    {
      _ososPlugin.OSOSSaved += _ososPlugin_OSOSSaved;
    }
  }

  public override void Initialized()
  {
  }

  /// <summary>
  /// Relays the OSOS plugin's save list unchanged to subscribers of this adapter's OSOSSaved event.
  /// </summary>
  private void _ososPlugin_OSOSSaved(List<object> grafikaLists)
  {
    OSOSSaved?.Invoke(grafikaLists);
  }

  /// <summary>
  /// Inicializace proběhla - je běžně používáno pro úvodní načtení incidentů a vozidel
  /// </summary>
  public override void ContentRendered()
  {
    // Both loads are async void, so this returns at once. The two loads run and retry
    // independently, and their errors are never seen here.
    LoadAllIncidents();
    LoadAllVehicles();
  }

  /// <summary>
  /// The GisData client for the endpoint in the settings, with the same message size limit as the
  /// configuration client; an empty endpoint throws, so the load fails into its retry timer.
  /// </summary>
  private RalriroGisDataPortClient CreateGisDataClient() =>
    new(new BasicHttpBinding { MaxReceivedMessageSize = 1073741824 }, new EndpointAddress(_properties.GisDataEndPoint));

  /// <summary>
  /// Stops the timer before reloading, so only one attempt runs at a time. A new failure then
  /// restarts the timer with a longer interval.
  /// </summary>
  private void loadIncidentsTimer_Elapsed(object sender, EventArgs e)
  {
    _loadIncidentsTimer.Stop();
    LoadAllIncidents();
  }

  /// <summary>
  /// async void, so exceptions cannot reach a caller. The catch block below turns any failure into
  /// a scheduled retry.
  /// </summary>
  private async void LoadAllIncidents()
  {
    // Viewer instances never load incidents, and the same check makes a retry stop quietly if the
    // type changes.
    if (_controlManager.ApplicationType == ApplicationType.VIEWER)
      return;

    try
    {
      RalriroGisDataPortClient client = CreateGisDataClient();
      GetIncidentListResponse incidents = await client.GetIncidentListAsync(new GetIncidentList());
      // When the response list is null, control leaves the try without an exception, so no retry
      // is scheduled and nothing is added.
      if (incidents.GetIncidentListResponse1 is not null)
      {
        foreach (Incident incident in incidents.GetIncidentListResponse1)
        {
          Incident incidentLocal = incident;
          // The loop variable is copied to a local before it goes into the lambda. AddIncident
          // itself calls Invoke on the same dispatcher, so this call nests inside the outer
          // Invoke.
          _orGIS.OrGisDispatcher.Invoke(() => { AddIncident(incidentLocal); });
        }

        // A successful load returns here, so the retry timer keeps whatever interval it had
        // reached.
        return;
      }
    }
    catch
    {
      // Backoff: the first failure waits 10000 ms, and each later failure adds 10000 ms up to
      // 60000. Failures one to six wait 10, 20, 30, 40, 50 and 60 s; the seventh and later
      // failures wait 60 s.
      if (_loadIncidentsTimer == null)
      {
        _loadIncidentsTimer = new System.Timers.Timer { Interval = TimeSpan.FromSeconds(LoadIincidetInterval).TotalMilliseconds };
        _loadIncidentsTimer.Elapsed += loadIncidentsTimer_Elapsed;
      }
      else
      {
        // The interval is never reset, so after a success a later failure continues from the last
        // value reached.
        _loadIncidentsTimer.Interval = _loadIncidentsTimer.Interval + TimeSpan.FromSeconds(LoadIincidetInterval).TotalMilliseconds;
        if (_loadIncidentsTimer.Interval > 60000)
          _loadIncidentsTimer.Interval = 60000;
      }

      _loadIncidentsTimer.Start();
    }
  }

  private void loadVehiclesTimer_Elapsed(object sender, EventArgs e)
  {
    _loadVehiclesTimer.Stop();
    LoadAllVehicles();
  }

  /// <summary>
  /// Mirrors LoadAllIncidents for vehicles, with its own timer and interval, so one list failing
  /// does not delay the other's retries.
  /// </summary>
  private async void LoadAllVehicles()
  {
    if (_controlManager.ApplicationType == ApplicationType.VIEWER)
      return;

    try
    {
      RalriroGisDataPortClient client = CreateGisDataClient();
      GetVehicleListResponse vehicles = await client.GetVehicleListAsync(new GetVehicleList());
      if (vehicles.GetVehicleListResponse1 is not null)
      {
        foreach (Vehicle vehicle in vehicles.GetVehicleListResponse1)
        {
          Vehicle vehicleLocal = vehicle;
          // Each vehicle is added through AddVehicle(Vehicle), so vehicles already on the map are
          // updated in place.
          _orGIS.OrGisDispatcher.Invoke(() => { AddVehicle(vehicleLocal); });
        }

        return;
      }
    }
    catch
    {
      if (_loadVehiclesTimer == null)
      {
        _loadVehiclesTimer = new System.Timers.Timer { Interval = TimeSpan.FromSeconds(LoadVehicleInterval).TotalMilliseconds };
        _loadVehiclesTimer.Elapsed += loadVehiclesTimer_Elapsed;
      }
      else
      {
        _loadVehiclesTimer.Interval = _loadVehiclesTimer.Interval + TimeSpan.FromSeconds(LoadVehicleInterval).TotalMilliseconds;
        if (_loadVehiclesTimer.Interval > 60000)
          _loadVehiclesTimer.Interval = 60000;
      }

      _loadVehiclesTimer.Start();
    }
  }

  /// <summary>
  /// Only stops the retry timers that exist, which prevents later scheduled reloads. A load already
  /// in progress still completes, and nothing else is released here.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (_loadIncidentsTimer is not null)
    {
      _loadIncidentsTimer.Stop();
    }

    if (_loadVehiclesTimer is not null)
    {
      _loadVehiclesTimer.Stop();
    }
  }
  #region Title

  /// <summary>
  /// Display name the host shows for this plugin.
  /// </summary>
  public override string Title => "RALRIRO integrace";
}

#endregion
