/*
 * Connects this WPF process to a peer over two local named pipes. One loop reads batches of
 * commands and replays them as calls on the IRCSAdapter. The other loop sends queued replies and
 * adapter events back. Each pipe line holds one Base64 string wrapping a UTF-8 JSON array of
 * GisMessage objects, each a method name plus string parameters. OnImportsSatisfied must run first
 * to resolve the adapter and the application dispatcher; Initialize then sets the pipe names,
 * subscribes adapter events that call SendGisMessage, and starts both loops. A linked cancellation
 * token ties the loops together, so a failure in either closes both and, while _keepAlive is true,
 * reconnects them after five seconds.
 */
using GisPublicContracts;
using GisPublicContracts.IntegrationDTOs;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Text.Json;
using System.Windows.Threading;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Threading;
using Action = System.Action;


namespace WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;

/// <summary>
/// Klient propojený s GIS přes Named Pipe
/// </summary>
public class RemoteGisClient : IPartImportsSatisfiedNotification
{
    #region Constructor
    private readonly ILogger<RemoteGisClient> _logger;
    private readonly IServiceProvider _serviceProvider;
    #endregion Constructor
/// <summary>
/// Je-li true, je RemoteGis zcela hotový a inicializovaný
/// </summary>
    public bool Inicialized
    {
        get => _inicialized;
        // The setter writes only when the value changes. Inicialize assigns the backing field
        // directly, so this setter is not what marks the client ready.
        private set
        {
            if (_inicialized != value)
            {
                _inicialized = value;
            }
        }
    }

    /// <summary>
    /// Name of the local pipe that the receiving loop connects to.
    /// </summary>
    public string PipeSenderName { get; set; }
    /// <summary>
    /// Name of the local pipe that the sending loop connects to. Initialize takes the two names in
    /// the opposite order to these properties.
    /// </summary>
    public string PipeReceiverName { get; set; }
    public long ApplicationCid;
    /// <summary>
    /// Outgoing messages. SendGisMessage is the only place that adds to it, and the sender loop is
    /// the only reader, draining it in batches. Producers may run on any thread, which is why a
    /// concurrent queue is used.
    /// </summary>
    private readonly ConcurrentQueue<GisMessage> _gisMessageList = new();
    /// <summary>
    /// Linked source of the current connection round. Each Start call replaces it with a new one.
    /// </summary>
    private CancellationTokenSource _cancellationSource;
    /// <summary>
    /// UI dispatcher on which ProcessMessage runs the adapter calls.
    /// </summary>
    private Dispatcher _dispatcher;
    private bool _inicialized;
    /// <summary>
    /// While true, both loops keep running and a cancelled round is restarted after five seconds.
    /// </summary>
    private bool _keepAlive;
    /// <summary>
    /// Target of incoming commands and source of the events forwarded to the peer. It stays null
    /// when the service provider has no IRCSAdapter, and then the client never counts as
    /// initialised.
    /// </summary>
    private IRCSAdapter _ralriroAdapter;

    /// <summary>
    /// Only stores the services. The adapter and dispatcher are resolved later, in
    /// OnImportsSatisfied.
    /// </summary>
    public RemoteGisClient(IServiceProvider serviceProvider, ILogger<RemoteGisClient> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    /// <summary>
    /// Resolves the adapter and the WPF application's dispatcher and stores them for Initialize to
    /// pass on. It needs a running WPF Application: if Application.Current is null, reading
    /// Dispatcher on it throws.
    /// </summary>
    public void OnImportsSatisfied()
    {
        // GetService returns null when IRCSAdapter is not registered. ProcessMessage then drops
        // every batch, because _inicialized stays false.
        _ralriroAdapter = _serviceProvider.GetService<IRCSAdapter>();

        _dispatcher = ((DispatcherObject)System.Windows.Application.Current).Dispatcher;
    }

    /// <summary>
    /// - Metoda, která zprostředkovává zpracování zpráv a předává je na vlákno dispečera.
    /// - Volá metody, které vystavuje adaptér IRCSAdapter.
    /// </summary>
    /// <param name="gisMessageList">Seznam všech zpráv, které přišly přes třídu MessageReceiver, a které nebyly dosud zpracovány.</param>
    private void ProcessMessage(List<GisMessage> gisMessageList)
    {
        // Until Inicialize has set _inicialized, or when no adapter was resolved, the whole batch
        // is dropped without logging. Messages are not kept for later.
        if (Inicialized)
        {
            // Invoke moves the batch onto the UI thread, where the adapter calls run. The lambda
            // is async, so Invoke returns when it reaches an await that does not complete at once.
            // The rest of the batch then continues on the dispatcher, and a following batch can
            // start before this one finishes.
            _dispatcher.Invoke(new Action(async () =>
            {
                // Messages run in list order. Each has its own try block, so a parse failure or
                // adapter exception in one is logged and the loop moves on to the next.
                foreach (var gisMessage in gisMessageList)
                {
                    try
                    {
                        // Only the number of parameters is logged, not their values. A null
                        // ParamList logs a null count.
                        _logger.LogInformation("Invoke Method:{message}, params:{params}", gisMessage.MethodName, gisMessage.ParamList?.Count);
                        // MethodName must match a MethodEnum member name exactly, because this
                        // Enum.Parse call is case-sensitive. An unknown name throws
                        // ArgumentException, which the catch logs.
                        var methodEnum = (MethodEnum)Enum.Parse(typeof(MethodEnum), gisMessage.MethodName);

                        switch (methodEnum)
                        {
                            case MethodEnum.Stop:
                                // This code already runs on the application dispatcher, so the
                                // nested Invoke runs Shutdown synchronously. The foreach then goes
                                // on with any remaining messages of the batch.
                                System.Windows.Application.Current.Dispatcher.Invoke(() => { System.Windows.Application.Current.Shutdown(); });

                                break;

                            case MethodEnum.AddToSelect:
                                // Selection commands carry two parameters: an Int64 id and a type
                                // name converted by SerializeUtils.ToType. A list with fewer than
                                // two items throws when indexed, and the catch logs it.
                                var addToSelectId = SerializeUtils.ToInt64(gisMessage.ParamList[0]);
                                var addToSelectType = SerializeUtils.ToType(gisMessage.ParamList[1]);
                                _ralriroAdapter.AddToSelect(addToSelectId, addToSelectType);

                                break;
                            case MethodEnum.RemoveFromSelect:
                                var removeFromSelectId = SerializeUtils.ToInt64(gisMessage.ParamList[0]);
                                var removeFromSelectType = SerializeUtils.ToType(gisMessage.ParamList[1]);
                                _ralriroAdapter.RemoveFromSelect(removeFromSelectId, removeFromSelectType);

                                break;

                            case MethodEnum.ClearSelect:
                                _ralriroAdapter.ClearSelect();

                                break;

                            //Adapter
                            case MethodEnum.AddIncident:

                                // The incident subtype is chosen by searching the XML text for a
                                // tag name. The specific tags come first because '<Incident' is
                                // also a substring of '<IncidentHZS' and '<IncidentZZS'. For
                                // example, text holding '<IncidentZZS' fails the first test,
                                // passes the second and is read as IncidentZZS. Text matching none
                                // of the three tests is ignored without error.
                                if (gisMessage.ParamList[0].Contains("<IncidentHZS"))
                                {
                                    var inc = SerializeUtils.FromXml<IncidentHZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddIncident(inc);
                                }
                                else if (gisMessage.ParamList[0].Contains("<IncidentZZS"))
                                {
                                    var inc = SerializeUtils.FromXml<IncidentZZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddIncident(inc);
                                }
                                else if (gisMessage.ParamList[0].Contains("<Incident"))
                                {
                                    var inc = SerializeUtils.FromXml<Incident>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddIncident(inc);
                                }


                                break;

                            case MethodEnum.RemoveIncident:
                                // Removal needs only the Int64 id, while add and update send the
                                // whole incident as XML.
                                _ralriroAdapter.RemoveIncident(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.UpdateIncident:
                                // Uses the same tag order as AddIncident, so the bare '<Incident'
                                // test must stay last.
                                if (gisMessage.ParamList[0].Contains("<IncidentHZS"))
                                {
                                    var inc = SerializeUtils.FromXml<IncidentHZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateIncident(inc);
                                }
                                else if (gisMessage.ParamList[0].Contains("<IncidentZZS"))
                                {
                                    var inc = SerializeUtils.FromXml<IncidentZZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateIncident(inc);
                                }
                                else if (gisMessage.ParamList[0].Contains("<Incident"))
                                {
                                    var inc = SerializeUtils.FromXml<Incident>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateIncident(inc);
                                }

                                break;

                            case MethodEnum.AddVehicle:

                                // Vehicle subtypes are matched the same way. The bare '<Vehicle'
                                // test comes last because it also matches every tag that starts
                                // with it. '<OtherVehicle' does not contain '<Vehicle', since its
                                // '<' is followed by 'Other', so its position before the bare test
                                // does not change the result.
                                if (gisMessage.ParamList[0].Contains("<VehicleHZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleHZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleZZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleZZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleMR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleMR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleFR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleFR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleAED"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleAED>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<OtherVehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<OtherVehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<Vehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<Vehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.AddVehicle(veh);
                                }

                                break;

                            case MethodEnum.RemoveVehicle:
                                // This chain has no '<OtherVehicle' branch, so such text matches
                                // no test and nothing is removed. The separate RemoveOtherVehicle
                                // command handles that type.
                                if (gisMessage.ParamList[0].Contains("<VehicleHZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleHZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleZZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleZZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleMR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleMR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleFR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleFR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleAED"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleAED>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<Vehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<Vehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveVehicle(veh);
                                }


                                break;

                            case MethodEnum.RemoveOtherVehicle:
                                // Only an OtherVehicle payload is acted on; any other text falls
                                // through without a call.
                                if (gisMessage.ParamList[0].Contains("<OtherVehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<OtherVehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.RemoveOtherVehicle(veh);
                                }

                                break;

                            case MethodEnum.UpdateVehicle:

                                // Same branch order as AddVehicle. Any reordering must keep the
                                // bare '<Vehicle' test last.
                                if (gisMessage.ParamList[0].Contains("<VehicleHZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleHZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleZZS"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleZZS>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleMR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleMR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleFR"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleFR>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<VehicleAED"))
                                {
                                    var veh = SerializeUtils.FromXml<VehicleAED>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<OtherVehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<OtherVehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }
                                else if (gisMessage.ParamList[0].Contains("<Vehicle"))
                                {
                                    var veh = SerializeUtils.FromXml<Vehicle>(gisMessage.ParamList[0]);
                                    _ralriroAdapter.UpdateVehicle(veh);
                                }


                                break;

                            case MethodEnum.ZoomToMapPoint:
                                // The id is Int64 and the second parameter a type name, as in the
                                // selection commands.
                                var zoomToMapPointId = SerializeUtils.ToInt64(gisMessage.ParamList[0]);
                                var zoomToMapPointType = SerializeUtils.ToType(gisMessage.ParamList[1]);
                                _ralriroAdapter.ZoomToMapPoint(zoomToMapPointId, zoomToMapPointType);

                                break;

                            case MethodEnum.ZoomToCoordinates:
                                // Parameters are X, then Y, then an Int32 SRID, passed to the
                                // adapter unchanged.
                                var zoomToCoordX = SerializeUtils.ToDouble(gisMessage.ParamList[0]);
                                var zoomToCoordY = SerializeUtils.ToDouble(gisMessage.ParamList[1]);
                                var zoomToCoordSrid = SerializeUtils.ToInt32(gisMessage.ParamList[2]);
                                _ralriroAdapter.ZoomToCoordinates(zoomToCoordX, zoomToCoordY, zoomToCoordSrid);

                                break;

                            case MethodEnum.ZoomToCoordinatesAndScale:
                                // Four parameters here, in this order: X, Y, scale and SRID.
                                var zoomCoordScaleX = SerializeUtils.ToDouble(gisMessage.ParamList[0]);
                                var zoomCoordScaleY = SerializeUtils.ToDouble(gisMessage.ParamList[1]);
                                var zoomCoordScale = SerializeUtils.ToDouble(gisMessage.ParamList[2]);
                                var zoomCoordScaleSrid = SerializeUtils.ToInt32(gisMessage.ParamList[3]);
                                _ralriroAdapter.ZoomToCoordinatesAndScale(zoomCoordScaleX, zoomCoordScaleY, zoomCoordScale, zoomCoordScaleSrid);

                                break;

                            case MethodEnum.ZoomToSelectedItems:
                                _ralriroAdapter.ZoomToSelectedItems();

                                break;

                            case MethodEnum.AddFeature:
                                var addFeature = SerializeUtils.FromXml<Feature>(gisMessage.ParamList[0]);
                                // Awaited, so the next message of the batch starts only after the
                                // feature has been added. The dispatcher can handle other work
                                // during the wait.
                                await _ralriroAdapter.AddFeature(addFeature);

                                break;

                            case MethodEnum.AddFeatures:
                                var addFeatures = SerializeUtils.FromXml<List<Feature>>(gisMessage.ParamList[0]);
                                await _ralriroAdapter.AddFeatures(addFeatures);

                                break;

                            case MethodEnum.PanToFeature:
                                _ralriroAdapter.PanToFeature(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.ZoomToFeatures:
                                await _ralriroAdapter.ZoomToFeatures();

                                break;

                            case MethodEnum.ZoomToIncident:
                                // The parameter count chooses the overload. Three or more items
                                // pass the id plus two nullable doubles, two items pass one
                                // nullable double, and one item passes only the id. For example, a
                                // two-item list takes the middle branch and ignores nothing. An
                                // empty list throws when the id is read.
                                if (gisMessage.ParamList.Count > 2)
                                {
                                    _ralriroAdapter.ZoomToIncident(SerializeUtils.ToInt64(gisMessage.ParamList[0]),
                                        SerializeUtils.ToNullableDouble(gisMessage.ParamList[1]),
                                        SerializeUtils.ToNullableDouble(gisMessage.ParamList[2]));
                                }
                                else if (gisMessage.ParamList.Count > 1)
                                {
                                    _ralriroAdapter.ZoomToIncident(SerializeUtils.ToInt64(gisMessage.ParamList[0]),
                                        SerializeUtils.ToNullableDouble(gisMessage.ParamList[1]));
                                }
                                else
                                {
                                    _ralriroAdapter.ZoomToIncident(SerializeUtils.ToInt64(gisMessage.ParamList[0]));
                                }

                                break;

                            case MethodEnum.ExportMapScreenshot:
                                // Width, height and dpi are Int32 parameters 0 to 2.
                                var screenshotwidth = SerializeUtils.ToInt32(gisMessage.ParamList[0]);
                                var screenshotheight = SerializeUtils.ToInt32(gisMessage.ParamList[1]);
                                var screenshotdpi = SerializeUtils.ToInt32(gisMessage.ParamList[2]);
                                var screenshot = await _ralriroAdapter.ExportMapScreenshotAsync(screenshotwidth, screenshotheight, screenshotdpi);
                                // The image is encoded by SerializeUtils.ToBase64 with the 'PNG'
                                // label. The reply is named after
                                // EventMethodEnum.ExportMapScreenshot, not after the MethodEnum
                                // request name.
                                var screenshotParam = SerializeUtils.ToBase64(screenshot, "PNG");
                                SendGisMessage(new GisMessage
                                {
                                    MethodName = EventMethodEnum.ExportMapScreenshot.ToString(),
                                    ParamList = new List<string>
                                            {
                                                screenshotParam
                                            }
                                });
                                break;

                            case MethodEnum.ExportMapScreenshotToStream:
                                var screenshotwidth1 = SerializeUtils.ToInt32(gisMessage.ParamList[0]);
                                var screenshotheight1 = SerializeUtils.ToInt32(gisMessage.ParamList[1]);
                                var screenshotdpi1 = SerializeUtils.ToInt32(gisMessage.ParamList[2]);
                                // The reply goes back under the request's own MethodEnum name.
                                // Like every reply, it is only queued and leaves with the sender
                                // loop's next batch.
                                var screenshotStream = await _ralriroAdapter.ExportMapScreenshotToStreamAsync(screenshotwidth1, screenshotheight1, screenshotdpi1);

                                // The PNG bytes of the stream go back to the caller as a Base64
                                // string, as for ExportMapScreenshot.
                                SendGisMessage(new GisMessage
                                {
                                    MethodName = MethodEnum.ExportMapScreenshotToStream.ToString(),
                                    ParamList = new List<string>
                                                {
                                                Convert.ToBase64String(screenshotStream.ToArray())
                                                }
                                });
                                break;

                            case MethodEnum.ExportMapAsync:
                                var webserverexportmapwidth = SerializeUtils.ToInt32(gisMessage.ParamList[0]);
                                var webserverexportmapheight = SerializeUtils.ToInt32(gisMessage.ParamList[1]);
                                var webserverexportmapdpi = SerializeUtils.ToInt32(gisMessage.ParamList[2]);
                                // ExportMapAsync takes eight parameters in fixed order: width,
                                // height, dpi, centre point XML, scale, a geometry string passed
                                // on unparsed, SRID, and a layer enum name. A missing item throws
                                // and the export does not run.
                                var webserverexportmapcenterpoint = SerializeUtils.FromXml<Point>(gisMessage.ParamList[3]);
                                var webserverexportmapscale = SerializeUtils.ToDouble(gisMessage.ParamList[4]);
                                var webserverexportmapgeometry = gisMessage.ParamList[5];
                                var webserverexportmapsrid = SerializeUtils.ToInt32(gisMessage.ParamList[6]);
                                // Enum.Parse<IntegrationExportMapLayers> is case-sensitive, so the
                                // layer name must match a member exactly.
                                var webserverexportmaplayers = Enum.Parse<IntegrationExportMapLayers>(gisMessage.ParamList[7]);

                                var export = await _ralriroAdapter.ExportMapAsync(
                                                                webserverexportmapwidth,
                                                                webserverexportmapheight,
                                                                webserverexportmapdpi, webserverexportmapcenterpoint,
                                                                webserverexportmapscale,
                                                                webserverexportmapgeometry,
                                                                webserverexportmapsrid,
                                                                webserverexportmaplayers);

                                // The result is sent back under the request's name,
                                // MethodEnum.ExportMapAsync, so the peer receives it as the answer
                                // to that command.
                                var exportParam = SerializeUtils.ToBase64(export, "PNG");
                                SendGisMessage(new GisMessage
                                {
                                    MethodName = MethodEnum.ExportMapAsync.ToString(),
                                    ParamList = new List<string>
                                            {
                                                exportParam
                                            }
                                });
                                break;

                            case MethodEnum.RemoveFeature:
                                _ralriroAdapter.RemoveFeature(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.RemoveAllFeatures:
                                _ralriroAdapter.RemoveAllFeatures();

                                break;

                            case MethodEnum.AddToTrack:
                                _ralriroAdapter.AddToTrack(SerializeUtils.ToInt64(gisMessage.ParamList[0]), SerializeUtils.ToType(gisMessage.ParamList[1]));

                                break;

                            case MethodEnum.RemoveFromTrack:
                                _ralriroAdapter.RemoveFromTrack(SerializeUtils.ToInt64(gisMessage.ParamList[0]), SerializeUtils.ToType(gisMessage.ParamList[1]));

                                break;

                            case MethodEnum.ClearTracked:
                                _ralriroAdapter.ClearTracked();

                                break;

                            case MethodEnum.ShowVehicleHistoryTrack:
                                _ralriroAdapter.ShowVehicleHistoryTrack(SerializeUtils.FromXml<List<VehicleHistoryPosition>>(gisMessage.ParamList[0]),
                                    SerializeUtils.ToInt64(gisMessage.ParamList[1]),
                                    SerializeUtils.GetBrush(gisMessage.ParamList[2]),
                                    SerializeUtils.ToBool(gisMessage.ParamList[3]));

                                break;

                            case MethodEnum.ClearVehicleHistoryTrack:
                                _ralriroAdapter.ClearVehicleHistoryTrack(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.ClearAllVehicleHistoryTrack:
                                _ralriroAdapter.ClearAllVehicleHistoryTrack();

                                break;

                            case MethodEnum.RefreshFeatureLayer:
                                // Exactly two parameters add an Int64 id to the layer refresh. Any
                                // other count, including three, uses only the layer. A null
                                // ParamList also lands in the else branch and then throws on
                                // indexing, which the catch logs.
                                if (gisMessage.ParamList?.Count == 2)
                                {
                                    _ralriroAdapter.RefreshFeatureLayer(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]), SerializeUtils.ToInt64(gisMessage.ParamList[1]));
                                }
                                else
                                {
                                    _ralriroAdapter.RefreshFeatureLayer(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]));
                                }

                                break;

                            case MethodEnum.FilterFeatureLayer:
                                // The second parameter is the filter text, passed on exactly as
                                // received.
                                _ralriroAdapter.FilterFeatureLayer(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]), gisMessage.ParamList[1]);

                                break;

                            case MethodEnum.FilterFeatureLayer2:

                                // The five-parameter form adds a point, a double and a bool to the
                                // same adapter method. It is a separate command so that each
                                // command has a fixed parameter count.
                                _ralriroAdapter.FilterFeatureLayer(
                                                            Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]),
                                                            gisMessage.ParamList[1],
                                                            SerializeUtils.FromXml<Point>(gisMessage.ParamList[2]),
                                                            SerializeUtils.ToDouble(gisMessage.ParamList[3]),
                                                            SerializeUtils.ToBool(gisMessage.ParamList[4])
                                                            );
                                break;

                            case MethodEnum.RemoveFilterFeatureLayer:
                                _ralriroAdapter.RemoveFilterFeatureLayer(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.SetFeatureLayerVisibility:
                                _ralriroAdapter.SetFeatureLayerVisibility(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]),
                                    SerializeUtils.ToBool(gisMessage.ParamList[1]));

                                break;

                            case MethodEnum.GetFeatureLayerVisibility:
                                // The adapter is queried, but nothing is queued back to the peer.
                                _ralriroAdapter.GetFeatureLayerVisibility(Enum.Parse<IntegrationMapLayers>(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.NotifyEndFeatureEdit:

                                // Only the Int64 feature id is sent; NotifyEditFeatureMove below
                                // adds the moved geometry as XML.
                                _ralriroAdapter.NotifyEndFeatureEdit(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.NotifyEditFeatureMove:

                                _ralriroAdapter.NotifyEditFeatureMove(SerializeUtils.ToInt64(gisMessage.ParamList[0]),
                                    SerializeUtils.FromXml<Geometry>(gisMessage.ParamList[1])
                                  );
                                break;

                            //LineAdapter
                            case MethodEnum.DrawLine:
                                // Parameter 1 goes through ToBrush, while other commands use
                                // GetBrush. Parameter 2 is passed on as plain text and parameter 3
                                // is the Int64 line id.
                                _ralriroAdapter.DrawLine(SerializeUtils.FromXml<List<Point>>(gisMessage.ParamList[0]),
                                    SerializeUtils.ToBrush(gisMessage.ParamList[1]),
                                    gisMessage.ParamList[2],
                                    SerializeUtils.ToInt64(gisMessage.ParamList[3]));

                                break;
                            case MethodEnum.ClearLine:
                                // With no parameters, or a null list, the parameterless overload
                                // runs. Otherwise only the first item is read, as the id of the
                                // line to clear.
                                if (gisMessage.ParamList?.Count > 0)
                                {
                                    _ralriroAdapter.ClearLine(SerializeUtils.ToInt64(gisMessage.ParamList[0]));
                                }
                                else
                                {
                                    _ralriroAdapter.ClearLine();
                                }

                                break;

                            case MethodEnum.ApplyConfiguration:
                                _ralriroAdapter.ApplyConfiguration(gisMessage.ParamList[0]);

                                break;

                            //CallerAdapter
                            case MethodEnum.SetCaller:
                                // A two-item list is split by content. A second item containing
                                // '<Lokalizace' is read as Lokalizace XML; anything else is read
                                // as a brush, with no point id. Any other count reads three items
                                // (caller, brush, point id), so a one-item list throws on the
                                // missing index and is logged.
                                if (gisMessage.ParamList.Count == 2)
                                {
                                    if (gisMessage.ParamList[1].Contains("<Lokalizace"))
                                    {
                                        var call = SerializeUtils.FromXml<Caller>(gisMessage.ParamList[0]);
                                        var lokal = SerializeUtils.FromXml<Lokalizace>(gisMessage.ParamList[1]);
                                        _ralriroAdapter.SetCaller(call, lokal);
                                    }
                                    else
                                    {
                                        var setCaller = SerializeUtils.FromXml<Caller>(gisMessage.ParamList[0]);
                                        var setCallerBrush = SerializeUtils.GetBrush(gisMessage.ParamList[1]);
                                        _ralriroAdapter.SetCaller(setCaller, setCallerBrush, null);
                                    }
                                }
                                else
                                {
                                    var setCaller = SerializeUtils.FromXml<Caller>(gisMessage.ParamList[0]);
                                    var setCallerBrush = SerializeUtils.GetBrush(gisMessage.ParamList[1]);
                                    var callerPointId = SerializeUtils.ToInt64(gisMessage.ParamList[2]);
                                    _ralriroAdapter.SetCaller(setCaller, setCallerBrush, callerPointId);
                                }

                                break;

                            case MethodEnum.RemoveCaller:
                                _ralriroAdapter.RemoveCaller(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;
                            //RoutingAdapter
                            case MethodEnum.SetRoutingStartEnd:
                                // SetRoutingStartEnd needs eight parameters: start, end and via
                                // points as XML; from and to hours; a traffic level; a bool; and a
                                // plain code string.
                                var routestart = SerializeUtils.FromXml<Point>(gisMessage.ParamList[0]);
                                var routeenda = SerializeUtils.FromXml<Point>(gisMessage.ParamList[1]);
                                var routepoints = SerializeUtils.FromXml<List<Point>>(gisMessage.ParamList[2]);
                                var routeFromHour = SerializeUtils.ToInt32(gisMessage.ParamList[3]);
                                var routeToHour = SerializeUtils.ToInt32(gisMessage.ParamList[4]);
                                var trafficDensityLevel = SerializeUtils.ToInt32(gisMessage.ParamList[5]);
                                var routePPL = SerializeUtils.ToBool(gisMessage.ParamList[6]);
                                var routeResPlaceCode = gisMessage.ParamList[7];
                                // Awaited, so the route is set before later messages of the batch
                                // run.
                                await _ralriroAdapter.SetRoutingStartEnd(routestart, routeenda, routepoints, routeFromHour, routeToHour, trafficDensityLevel, routePPL, routeResPlaceCode);

                                break;

                            case MethodEnum.RemoveRouting:
                                _ralriroAdapter.RemoveRouting();

                                break;

                            case MethodEnum.DrawRoutingStartEnd:
                                var draStart = SerializeUtils.FromXml<Point>(gisMessage.ParamList[0]);
                                var draEnd = SerializeUtils.FromXml<Point>(gisMessage.ParamList[1]);
                                var draPoints = SerializeUtils.FromXml<List<Point>>(gisMessage.ParamList[2]);
                                // The buffer radius is a double, while the distance tolerance is
                                // parsed as Int32.
                                var routeBufferRadius = SerializeUtils.ToDouble(gisMessage.ParamList[3]);
                                var distanceTolerance = SerializeUtils.ToInt32(gisMessage.ParamList[4]);

                                _ralriroAdapter.DrawRoutingStartEnd(draStart, draEnd, draPoints, routeBufferRadius, distanceTolerance);

                                break;

                            case MethodEnum.ShowPlannedRoute:
                                _ralriroAdapter.ShowPlannedRoute(SerializeUtils.ToInt64(gisMessage.ParamList[0]),
                                    SerializeUtils.ToInt64(gisMessage.ParamList[1]));

                                break;

                            case MethodEnum.RemovePlannedRoutes:
                                _ralriroAdapter.RemovePlannedRoutes();

                                break;

                            case MethodEnum.SetCrosshair:
                                var crosshairx = SerializeUtils.ToDouble(gisMessage.ParamList[0]);
                                var crosshairy = SerializeUtils.ToDouble(gisMessage.ParamList[1]);
                                var crosshairId = SerializeUtils.ToInt64(gisMessage.ParamList[2]);
                                // Awaited like the other async adapter calls, so later messages of
                                // the batch wait for the crosshair.
                                await _ralriroAdapter.SetCrosshairAsync(crosshairx, crosshairy, crosshairId);
                                break;

                            case MethodEnum.RemoveCrosshair:
                                _ralriroAdapter.RemoveCrosshair(SerializeUtils.ToInt64(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.UpdateFeature:
                                _ralriroAdapter.UpdateFeature(SerializeUtils.FromXml<Feature>(gisMessage.ParamList[0]));

                                break;

                            case MethodEnum.SelectFeature:
                                _ralriroAdapter.SelectFeature(SerializeUtils.ToInt64(gisMessage.ParamList[0]), SerializeUtils.ToBool(gisMessage.ParamList[1]));

                                break;

                            case MethodEnum.DrawCircle:
                                var drawCircleA = SerializeUtils.FromXml<Point>(gisMessage.ParamList[0]);
                                // The radius is parsed as Int32, the centre comes from point XML,
                                // and parameter 3 is a label passed as text.
                                var drawCircleRadius = SerializeUtils.ToInt32(gisMessage.ParamList[1]);
                                var drawCircleBrush = SerializeUtils.GetBrush(gisMessage.ParamList[2]);
                                var drawCircleLabel = gisMessage.ParamList[3];
                                var drawCircleId = SerializeUtils.ToInt64(gisMessage.ParamList[4]);
                                _ralriroAdapter.DrawCircle(drawCircleA, drawCircleRadius, drawCircleBrush, drawCircleLabel, drawCircleId);

                                break;

                            case MethodEnum.SetCallerPolygon:
                                var poligonCaller = SerializeUtils.FromXml<Caller>(gisMessage.ParamList[0]);
                                var poligonPolygon = SerializeUtils.FromXml<Polygon>(gisMessage.ParamList[1]);
                                _ralriroAdapter.SetCallerPolygon(poligonCaller, poligonPolygon);
                                break;

                            case MethodEnum.SetCallerCircle:
                                var poligonCaller2 = SerializeUtils.FromXml<Caller>(gisMessage.ParamList[0]);
                                var poligonPolygon2 = SerializeUtils.FromXml<CircleSection>(gisMessage.ParamList[1]);
                                _ralriroAdapter.SetCallerCircle(poligonCaller2, poligonPolygon2);
                                break;

                            case MethodEnum.DrawPpl:
                                long drawPplId = SerializeUtils.ToInt64(gisMessage.ParamList[0]);
                                // Awaited, so the batch continues only after the drawing call
                                // completes.
                                await _ralriroAdapter.DrawPplAsync(drawPplId);
                                break;

                            case MethodEnum.ClearDrawPpl:
                                _ralriroAdapter.ClearDrawPpl();
                                break;

                            case MethodEnum.DrawPplRoutes:
                                long drawPpl = SerializeUtils.ToInt64(gisMessage.ParamList[0]);
                                // Vehicle category ids arrive as an XML list of Int32 values.
                                List<int> vehCatIds = SerializeUtils.FromXml<List<int>>(gisMessage.ParamList[1]);
                                await _ralriroAdapter.DrawPplRoutesAsync(drawPpl, vehCatIds);
                                break;

                            case MethodEnum.ClearDrawPplRoutes:
                                _ralriroAdapter.ClearDrawPplRoutes();
                                break;

                            default:
                                // Reached only for MethodEnum values that parsed but have no case
                                // here. MessageBox.Show is modal, so this batch waits until the
                                // user closes the box.
                                System.Windows.MessageBox.Show("Neni implementovana metoda: " + gisMessage.MethodName);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is logged with its exception. It is not retried, and no
                        // error reply goes to the peer.
                        _logger.LogError(ex, "Invoke Method:{message} failed", gisMessage.MethodName);
                    }
                }
            }));
        }
    }

    /// <summary>
    /// Starts one connection round: a sender loop and a receiver loop, each with its own token
    /// source, joined through a linked source so that a failure in either ends both. Each round
    /// makes fresh sources. The reconnect callback calls Start again, so this method runs once per
    /// connection attempt for as long as _keepAlive holds.
    /// </summary>
    private void Start()
    {
        var senderToken = new CancellationTokenSource();
        var recieverToken = new CancellationTokenSource();

        // The linked token is cancelled as soon as either source is. For example, the receiver
        // cancelling recieverToken after a broken read cancels this token and runs the callback
        // below.
        _cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(senderToken.Token, recieverToken.Token);
        // Cancelling the other source fires that loop's own Register callback, which disposes its
        // pipe and ends it. The IsCancellationRequested checks skip the source that started the
        // chain.
        _cancellationSource.Token.Register(() =>
        {
            if (!senderToken.IsCancellationRequested)
            {
                senderToken.Cancel();
            }

            if (!recieverToken.IsCancellationRequested)
            {
                recieverToken.Cancel();
            }

            // After five seconds a new round starts on a thread pool thread, but only if
            // _keepAlive is still true at that moment.
            Task.Delay(5000).ContinueWith(_ =>
            {
                if (_keepAlive)
                {
                    Start();
                }
            });
        });
        // The sender starts first. Both calls return at once, because each loop runs in its own
        // task.
        StartMessageSender(senderToken);
        StartMessageReceiver(recieverToken);
    }

    /// <summary>
    /// Reads command batches from the pipe named by PipeSenderName and hands each batch to
    /// ProcessMessage. Any failure, or a clean close by the peer, cancels the given source, which
    /// ends the round and leads to a reconnect.
    /// </summary>
    private void StartMessageReceiver(CancellationTokenSource cancelTokenSource)
    {
        // Declared outside the task so that the Register callback can dispose the pipe the task
        // creates later. Until the task assigns it, the ?. in the callback skips the Dispose.
        NamedPipeClientStream gisPipeClient = null;
        cancelTokenSource.Token.Register(() =>
        {
            gisPipeClient?.Dispose();
        });

        // StartNew with an async lambda returns a task that wraps the inner task, and neither is
        // kept. LongRunning only affects the thread the lambda starts on; after the first await it
        // continues on pool threads. If the token is already cancelled, the lambda does not run at
        // all.
        Task.Factory.StartNew(async () =>
        {
            try
            {
                // CurrentDispatcher creates a Dispatcher for this worker thread if it has none.
                // Only its Thread is used here, to give the thread a name.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.Name = "RemoteGis_MessageReciever";
                // "." means the local machine. This loop connects to PipeSenderName and the sender
                // loop to PipeReceiverName, so the names cross over relative to the loop names.
                gisPipeClient = new NamedPipeClientStream(".", PipeSenderName, PipeDirection.InOut, PipeOptions.WriteThrough);

                // ConnectAsync without a timeout waits until the peer's pipe server accepts the
                // connection.
                await gisPipeClient.ConnectAsync();
                // Deserialising uses SerializeUtils.JsonObjectConverter, while the sender loop
                // serialises with default options.
                var jsonOptions = new JsonSerializerOptions();
                jsonOptions.Converters.Add(new SerializeUtils.JsonObjectConverter());

                // The outer loop goes on only while the pipe is connected and _keepAlive is true.
                while (_keepAlive && gisPipeClient.IsConnected)
                {
                    try
                    {
                        // Each outer pass wraps the same pipe in a new StreamReader. Reading is
                        // line based: one line per batch.
                        var ioMessages = new StreamReader(gisPipeClient);

                        string receivedBase64GisMessages;
                        // ReadLineAsync returns null when the other end closes the pipe. The outer
                        // loop then rechecks IsConnected and _keepAlive, and once it ends the
                        // token is cancelled, which reconnects as after an error.
                        while ((receivedBase64GisMessages = await ioMessages.ReadLineAsync()) != null)
                        {
                            // Each line is Base64 text of UTF-8 JSON. For example, a line that
                            // decodes to a JSON array of two messages yields a two-item list.
                            // Invalid Base64 or JSON throws, and the catch below cancels the
                            // round.
                            var receivedGisMessages = JsonSerializer.Deserialize<List<GisMessage>>(Convert.FromBase64String(receivedBase64GisMessages), jsonOptions);
                            // ProcessMessage returns when the dispatched lambda first yields or
                            // finishes, so the next line may be read before this batch has been
                            // fully handled.
                            ProcessMessage(receivedGisMessages);
                        }

                        ioMessages = null;
                    }
                    catch (Exception)
                    {
                        // A failed read or parse cancels the round. Through the Register callback
                        // this also disposes this loop's pipe.
                        cancelTokenSource.Cancel();
                    }
                }

                // Reached when the loop ends without an exception, for example after the peer
                // closes the pipe. Cancelling here makes a clean close reconnect just like an
                // error does.
                cancelTokenSource.Cancel();
                jsonOptions = null;
            }
            catch (Exception)
            {
                // Covers failures while connecting or naming the thread; they also end the round.
                cancelTokenSource.Cancel();
            }
            finally
            {
                if (gisPipeClient != null)
                {
                    // The pipe may already have been disposed by the Register callback; disposing
                    // a stream a second time has no further effect.
                    await gisPipeClient.DisposeAsync();
                }
            }
        }, cancelTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    /// <summary>
    /// Sends queued GisMessages over the pipe named by PipeReceiverName. It polls the shared queue
    /// and writes everything it finds as one line.
    /// </summary>
    private void StartMessageSender(CancellationTokenSource cancelTokenSource)
    {
        NamedPipeClientStream gisPipeClient = null;
        // Cancellation disposes this loop's pipe, so a round ended by the receiver also closes the
        // sending side.
        cancelTokenSource.Token.Register(() =>
        {
            gisPipeClient?.Dispose();
        });
        Task.Factory.StartNew(async () =>
        {
            try
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.Name = "RemoteGis_MessageSender";
                gisPipeClient = new NamedPipeClientStream(".", PipeReceiverName, PipeDirection.InOut, PipeOptions.WriteThrough);

                await gisPipeClient.ConnectAsync();

                // Everything queued before this connection is dequeued and dropped, including
                // messages queued while a previous round was down. The peer sees only messages
                // queued after connecting.
                GisMessage gisRequest = null;
                while (_gisMessageList.TryDequeue(out gisRequest))
                {
                }

                while (_keepAlive && gisPipeClient.IsConnected)
                {
                    // IsEmpty checks without dequeuing. The drain below then runs until TryDequeue
                    // fails, so messages enqueued meanwhile by other threads join this batch.
                    if (!_gisMessageList.IsEmpty)
                    {
                        var requestContextList = new List<GisMessage>();
                        while (_gisMessageList.TryDequeue(out gisRequest))
                        {
                            requestContextList.Add(gisRequest);
                        }

                        try
                        {
                            //Převod z JSON do Base64String, aby neobsahovaly znaky nevhodné pro serializaci
                            var serializedGisString = Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(requestContextList));
                            // A new writer wraps the same pipe for each batch, and AutoFlush sends
                            // the line as soon as it is written. The writer is never disposed;
                            // disposing it would also close the pipe.
                            StreamWriter ioRequests = new(gisPipeClient) { AutoFlush = true };
                            // WriteLineAsync appends the newline that the receiver's ReadLineAsync
                            // splits on. Base64 text contains no newlines, so one batch is exactly
                            // one line.
                            await ioRequests.WriteLineAsync(serializedGisString);
                        }
                        catch (Exception)
                        {
                            // After a failed write the dequeued batch is not put back. The round
                            // is cancelled, and messages queued later are dropped when the next
                            // round connects.
                            cancelTokenSource.Cancel();
                        }
                    }

                    // Polls every 50 ms, and Thread.Sleep blocks the thread the task is on. A
                    // message waits up to about 50 ms, and messages enqueued within one interval
                    // go out together; for example, three events raised within 50 ms become one
                    // line.
                    Thread.Sleep(50);
                }
            }
            catch (Exception)
            {
                cancelTokenSource.Cancel();
            }
            finally
            {
                if (gisPipeClient != null)
                {
                    await gisPipeClient.DisposeAsync();
                }
            }
        }, cancelTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    /// <summary>
    /// Metoda, která inicializuje GIS klienta a navadí ho na metody adaptéru
    /// </summary>
    private void Inicialize(IRCSAdapter ralriroAdapter, Dispatcher dispatcher)
    {
        // The arguments are the fields filled by OnImportsSatisfied, passed through by Initialize.
        _ralriroAdapter = ralriroAdapter;
        _dispatcher = dispatcher;

        // With no adapter, no events are wired and _inicialized stays false, yet the pipes are
        // still started below. Outgoing messages can be sent, but incoming commands are dropped.
        if (_ralriroAdapter != null)
        {
            // Each handler turns one adapter event into a GisMessage named after an
            // EventMethodEnum member, with string parameters in a fixed order, and queues it.
            // Handlers may run on any thread because they only touch the concurrent queue. Calling
            // Initialize again adds a second set of handlers, so each event would then be queued
            // twice.
            _ralriroAdapter.AssignVehicleToIncident += delegate (long vehicleId, long incidentId)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.AssignVehicleToIncident.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(vehicleId.ToString());
                gisMessage.ParamList.Add(incidentId.ToString());
                SendGisMessage(gisMessage);
            };

            _ralriroAdapter.MoveSymbol += delegate (DynamicFeature mapSymbol, Geometry geometry, DynamicFeature dropSymbol, Dictionary<string, string> locationInfo)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.MoveSymbol.ToString(),
                    ParamList = new List<string>()
                };
                // The symbol, geometry and location info go as three XML strings. The dictionary
                // is first turned into a list by ToInfoList, and that list is what gets
                // serialised.
                gisMessage.ParamList.Add(SerializeUtils.ToXml(mapSymbol));
                gisMessage.ParamList.Add(SerializeUtils.ToXml(geometry));
                gisMessage.ParamList.Add(SerializeUtils.ToXml(SerializeUtils.ToInfoList(locationInfo)));
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.MenuCommand += delegate (DynamicFeature mapSymbol, long id)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.MenuCommand.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(SerializeUtils.ToXml(mapSymbol));
                // The menu command id follows the symbol XML as plain text.
                gisMessage.ParamList.Add(id.ToString());
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.NewIncident += delegate (Geometry geometry, Dictionary<string, string> locationInfo)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewIncident.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(SerializeUtils.ToXml(geometry));
                gisMessage.ParamList.Add(SerializeUtils.ToXml(SerializeUtils.ToInfoList(locationInfo)));
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.NewObject += delegate (Geometry geometry, long id, Dictionary<string, string> locationInfo)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewObject.ToString(),
                    ParamList = new List<string>()
                };
                // NewObject and NewTmi send the same three items in the same order: geometry XML,
                // id, location info XML.
                gisMessage.ParamList.Add(SerializeUtils.ToXml(geometry));
                gisMessage.ParamList.Add(id.ToString());
                gisMessage.ParamList.Add(SerializeUtils.ToXml(SerializeUtils.ToInfoList(locationInfo)));
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.NewTmi += delegate (Geometry geometry, long id, Dictionary<string, string> locationInfo)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewTmi.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(SerializeUtils.ToXml(geometry));
                gisMessage.ParamList.Add(id.ToString());
                gisMessage.ParamList.Add(SerializeUtils.ToXml(SerializeUtils.ToInfoList(locationInfo)));
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.FeatureSelected += delegate (long id)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.FeatureSelected.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(id.ToString());
                SendGisMessage(gisMessage);
            };
            // The render start and end events carry no parameters; only the name is sent.
            _ralriroAdapter.MapRendering += delegate (object sender, EventArgs e)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.MapRendering.ToString(),
                    ParamList = new List<string>()
                };
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.MapRendered += delegate (object sender, EventArgs e)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.MapRendered.ToString(),
                    ParamList = new List<string>()
                };
                SendGisMessage(gisMessage);
            };
            // Six parameters go out: stop points XML, vertex XML, length, time, street view URL,
            // and directions XML.
            _ralriroAdapter.NewRouteEvent += delegate (IEnumerable<Point> stopPoints, IEnumerable<Point> routeVertexes, double routeLength, double routeTime, string streetViewUrl, List<Dictionary<string, object>> routeDirections)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewRouteEvent.ToString(),
                    ParamList = new List<string>()
                };

                gisMessage.ParamList.Add(SerializeUtils.ToXml(stopPoints));
                gisMessage.ParamList.Add(SerializeUtils.ToXml(routeVertexes));
                // double.ToString uses the current culture. For example, 12.5 becomes "12,5" under
                // a culture with a decimal comma, so the peer must parse with a matching culture.
                gisMessage.ParamList.Add(routeLength.ToString());
                gisMessage.ParamList.Add(routeTime.ToString());
                gisMessage.ParamList.Add(streetViewUrl);

                if (routeDirections != null)
                {
                    gisMessage.ParamList.Add(SerializeUtils.ToXml(routeDirections.Select(x => SerializeUtils.ToInfoList(x)).ToList()));
                }
                else
                {
                    // A null entry keeps the directions at index 5, so the parameter positions
                    // stay fixed for the peer.
                    gisMessage.ParamList.Add(null);
                }

                SendGisMessage(gisMessage);

            };
            _ralriroAdapter.GisStartedEvent += delegate (object sender, EventArgs e)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.GisStartedEvent.ToString(),
                    ParamList = new List<string>()
                };
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.PositionClick += delegate (double x, double y)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.PositionClick.ToString(),
                    ParamList = new List<string>()
                };
                // The coordinates are formatted with the current culture, as for the route length
                // and time.
                gisMessage.ParamList.Add(x.ToString());
                gisMessage.ParamList.Add(y.ToString());
                SendGisMessage(gisMessage);
            };
            _ralriroAdapter.SirenEvent += delegate (string address, string type)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.SirenEvent.ToString(),
                    ParamList = new List<string>()
                };
                gisMessage.ParamList.Add(address);
                gisMessage.ParamList.Add(type);
                SendGisMessage(gisMessage);
            };
            // The exception argument is not forwarded; the peer only learns that loading ended.
            _ralriroAdapter.ObjectsLoaded += delegate (Exception exception)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.ObjectsLoaded.ToString(),
                    ParamList = new List<string>()
                };
                SendGisMessage(gisMessage);
            };
            // One XML string per object in grafikaLists, in list order. An empty list sends an
            // empty ParamList.
            _ralriroAdapter.OSOSSaved += delegate (List<object> grafikaLists)
            {
                SendGisMessage(new GisMessage
                {
                    MethodName = EventMethodEnum.OSOSSaved.ToString(),
                    ParamList = grafikaLists.Select(SerializeUtils.ToXml).ToList()
                });
            };
            _ralriroAdapter.NewZpv += delegate (Geometry geometry, long id, Dictionary<string, string> info)
            {
                // The caller's info dictionary gains an "id" entry before it is serialised.
                // Dictionary.Add throws ArgumentException if "id" is already present; the
                // exception then goes to the code raising the event and nothing is queued.
                info.Add("id", id.ToString());
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewZpv.ToString(),
                    ParamList = new List<string>
                    {
                        SerializeUtils.ToXml(geometry),
                        id.ToString(),
                        SerializeUtils.ToXml(SerializeUtils.ToInfoList(info))
                    }
                };
                SendGisMessage(gisMessage);

            };
            _ralriroAdapter.MouseOnOrpEvent += delegate (int id)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.MouseOnOrpEvent.ToString(),
                    ParamList = new List<string>
                    {
                        id.ToString()
                    }
                };
                SendGisMessage(gisMessage);

            };
            _ralriroAdapter.PhoneCallEvent += delegate (string number, string description)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.PhoneCallEvent.ToString(),
                    ParamList = new List<string>
                    {
                        number,
                        description
                    }
                };
                SendGisMessage(gisMessage);

            };
            // The byte array is sent as XML through ToXml, between the result text and the path.
            _ralriroAdapter.WsdpGenerationCompleted += delegate (long id, string res, byte[] data, string path)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.WsdpGenerationCompleted.ToString(),
                    ParamList = new List<string>
                    {
                        id.ToString(),
                        res,
                        SerializeUtils.ToXml(data),
                        path
                    }
                };
                SendGisMessage(gisMessage);

            };

            _ralriroAdapter.NewFeatureFromMapEvent += delegate (double d, double d1)
            {
                // The two doubles are formatted with the current culture, in the order they
                // arrive.
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.NewFeatureFromMapEvent.ToString(),
                    ParamList = new List<string>
                    {
                        d.ToString(),
                        d1.ToString()
                    }
                };
                SendGisMessage(gisMessage);

            };
            _ralriroAdapter.SearchHelperEvent += delegate (string name)
            {
                GisMessage gisMessage = new()
                {
                    MethodName = EventMethodEnum.SearchHelperEvent.ToString(),
                    ParamList = new List<string>
                    {
                        name
                    }
                };
                SendGisMessage(gisMessage);

            };
        }

        // Set through the field, not through the Inicialized setter. ProcessMessage checks it
        // before running any command.
        _inicialized = _ralriroAdapter != null;

        // _keepAlive must be true before Start: both loops check it in their conditions, and the
        // reconnect callback only restarts while it holds.
        _keepAlive = true;
        // Each call starts another connection round with its own pair of loops.
        Start();

    }

/// <summary>
/// Metoda, která ukládá zprávy do Queue, které je poté možné odeslat na druhou stranu.
/// </summary>
    public void SendGisMessage(GisMessage gisMessage)
    {
        // Only enqueues, and can be called from any thread. The sender loop picks the message up
        // within about 50 ms. A message enqueued while no connection is up is discarded when the
        // sender next connects.
        _gisMessageList.Enqueue(gisMessage);
    }
    
    /// <summary>
    /// Nastaví názvy komunikačních pipes a spustí komunikaci
    /// </summary>
    /// <param name="pipeReceiverName"></param>
    /// <param name="pipeSenderName"></param>
    public void Initialize(string pipeReceiverName, string pipeSenderName)
    {
        // Mind the parameter order: the receiver name comes first and the sender name second. The
        // receiving loop later connects to PipeSenderName.
        PipeSenderName = pipeSenderName;
        PipeReceiverName = pipeReceiverName;
        // Relies on OnImportsSatisfied having filled _ralriroAdapter and _dispatcher. If it is
        // called before that, both are null, no events are wired and incoming commands are
        // dropped.
        Inicialize(_ralriroAdapter, _dispatcher);
    }
}
