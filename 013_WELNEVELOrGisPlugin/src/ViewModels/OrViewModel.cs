/*
 * A WPF view model that turns map clicks, hovers and menu choices into work for the map, the model
 * and the external adapter. The constructor registers the instance in OrGISProxy and resolves
 * settings and routing. Init then hooks map, settings and routing events and creates the hover
 * timer. Commands are built lazily on first read and share state through _orModel (active tool,
 * moving feature, handled incidents), IdentifiedMapFeature and HoveredMapFeature. They hand their
 * results to ZoomToDynamicFeature, _orGISPlugin.SetSelect, _ralriroAdapter, _mapWindow or
 * _routing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Threading;
using AutoMapper;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using GisPublicContracts.IntegrationDTOs;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using TelerikUtils;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.OrGISPlugin.IncidentOverviewMap;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using MapVehicle = WELNEVEL.OrGISPlugin.Model.OrFeatures.MapVehicle;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class OrViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Used by the constructor to resolve OrGISPluginProperties and IRouting.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        private const int DefaultThrottleTimerValue = 50;
        private const int MaxSymbolSize = 3;
        /// <summary>
        /// WPF pack-URI component paths to images inside the plugin assembly; each tool (add, move,
        /// select) has an hzs and a zzs variant.
        /// </summary>
        private const string hzsAddIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/newIncident32.png";
        private const string zzsAddIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/newIncidentZZS32.png";
        private const string hzsMoveIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/moveIncident32.png";
        private const string zzsMoveIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/moveIncidentZZS32.png";
        private const string hzsSelectIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/selectIncident32.png";
        private const string zzsSelectIncidentIcon = "/WELNEVEL.OrGisPlugin;component/Images/selectIncidentZZS32.png";
        /// <summary>
        /// Button captions, paired the same way as the icons above: one hzs and one zzs text per
        /// tool.
        /// </summary>
        private const string hzsAddIncidentText = "Nová událost";
        private const string zzsAddIncidentText = "Nový případ";
        private const string hzsMoveIncidentText = "Přesunout událost";
        private const string zzsMoveIncidentText = "Přesunout případ";
        private const string hzsSelectIncidentText = "Vybrat událost";
        private const string zzsSelectIncidentText = "Vybrat případ";

        private OrGISPluginProperties _properties;
        private OrModel _orModel;
        private MapVisualizer _mapVisualizer;
        private MapLines.MapLinesManager _mapLinesManager;
        private IMapPlugin _mapWindow;
        private IRCSGisAdapter _ralriroAdapter;
        private OrGisOverviewMap _orGisOverviewMap;
        private IIncidentOverview _incidentOverview;
        private ThrottleTimer _zoomToSelectedThrottler;
        private ThrottleTimer _setCallerThrottler;
        private ThrottleTimer _zoomToFeaturesThrottler;
        private ThrottleTimer _panToFeatureThrottler;
        private long _panToFeatureThrId;
        private ThrottleTimer _zoomToIncidentThrottler;
        private long _zoomToIncidentThrId;
        private double? _zoomToIncidentThrScale1;
        private double? _zoomToIncidentThrScale2;
        private GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller _setCallerThrCaller;
        private GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry _setCallerThrGeometry;
        private bool _isCallerActive;
        private ICommand _zoomToUdalostCmd;
        private ICommand _zoomToGraphicListCmd;
        private ICommand _dynamicFeatureMenuItemCmd;
        private ICommand _moveDynamicFeatureCmd;
        /// <summary>
        /// Backing field of InvokeSirenCmd, but public. The getter builds a command only while the
        /// field is null, so anything assigned here from outside is what the property returns.
        /// </summary>
        public ICommand _invokeSirenCmd;
        private bool _isPositionClick;
        private ISelectingFeatures _selectingFeatures;
        private IRouting _routing;
        private ICommand _findNearestJPOCommand;
        private ICommand _findNearestIncidentCommand;
        private ICommand _findNearestIncidentFromStackCommand;
        private ICommand _findNearestVehicleCommand;
        private RadRibbonToggleButton _moveIncidentBtn;
        private RadRibbonToggleButton _newIncidentBtn;
        private RadRibbonToggleButton _selectIncidentBtn;
        private MSSQLO2CallerSectorDAO _mssqlO2CallerSectorDAO;
        private GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace _setCallerThrLokalizace;
        private ISpatial _spatial;
        private IOsosPlugin _ososPlugin;
        private RoutingViewModel _routingViewModel;
        private ICommand _routeVehicleToIncidentCmd;
        private IMapBookmark _mapBookmark;
        private bool _otherChangeCursor;
        private RadRibbonButton _zoomToCallerButton;
        private RadRibbonButton _zoomToIncCallerButton;
        private ICommand _zoomToZpvCmd;
        private OrGISPlugin _orGISPlugin;
        private ICommand _selectIncidentCmd;
        private IInfoLayers _infoLayers;
        private ICommand _assignVehicleToIncidentCmd;
        private ICommand _zoomToFireUnitsCmd;
        private ICommand _selectFireUnitCmd;
        private ICommand _moveFireUnitCmd;
        private ICommand _zoomToAedCmd;
        private ICommand _zoomToFrCmd;
        private ICommand _zoomToMrCmd;
        private ICommand _callToMrCmd;
        private IPhoneCall _phoneCall;
        private ICommand _zoomToFeatureCmd;
        private ICommand _selectFeatureCmd;

        /// <summary>
        /// Logger for this class. The two loggers below use fixed category names instead, so
        /// operator actions and interface calls can be routed to separate outputs by logging
        /// configuration.
        /// </summary>
        private readonly ILogger<OrViewModel> Logger = ApplicationLogging.CreateLogger<OrViewModel>();

        private readonly Microsoft.Extensions.Logging.ILogger OperatorLogger = ApplicationLogging.CreateLogger("OperatorLogger");
        /// <summary>
        /// InvokeSirenCmd writes the siren address and type here before calling the adapter, so the
        /// request is logged even if the adapter call then throws.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger InterfaceCallLogger = ApplicationLogging.CreateLogger("InterfaceCallsLogger");

        private GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature _identifiedFeature;
        private MapFeature _identifiedMapFeature;

        public OrViewModel(
            IServiceProvider serviceProvider)
        {
            // Publishes this instance through a static field. Constructing a second OrViewModel
            // replaces the reference that OrGISProxy holds.
            OrGISProxy.OrGISStaticInstance = this;
            _serviceProvider = serviceProvider;

            // Properties and routing are resolved here, but _mapVisualizer, _mapWindow and
            // _ralriroAdapter are not, so they must be assigned before Init or any command runs, or
            // those calls throw NullReferenceException.
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();

            // GetService returns null when IRouting is not registered; Init checks for that before
            // subscribing, and the routing commands then do nothing.
            _routing = _serviceProvider.GetService<IRouting>();
        }

        #region Click

        /// <summary>
        /// Expects a CmdParam and zooms to its Graphic. No CanExecute is given, so the command is
        /// always enabled, and the parameter must be a CmdParam for cmdParam.Graphic to be read.
        /// </summary>
        public ICommand ZoomToUdalostCmd
        {
            get
            {
                if (_zoomToUdalostCmd == null)
                {
                    _zoomToUdalostCmd = new RelayCommand((param) =>
                                                         {
                                                             var cmdParam = param as CmdParam;
                                                             ZoomToDynamicFeature(cmdParam.Graphic);
                                                         });
                }

                return _zoomToUdalostCmd;
            }
        }
        /// <summary>
        /// Zooms the map to a set of graphics. CanExecute enables it only for a non-null sequence
        /// with at least one element; for example, an empty List&lt;Graphic&gt; leaves it disabled.
        /// </summary>
        public ICommand ZoomToGraphicListCmd
        {
            get
            {
                if (_zoomToGraphicListCmd == null)
                {
                    _zoomToGraphicListCmd = new RelayCommand(
                        (param) =>
                        {
                            ZoomToGraphics(param as IEnumerable<Graphic>);
                        },
                        (param) =>
                        {
                            return param != null && (param as IEnumerable<Graphic>).Any();
                        });
                }

                return _zoomToGraphicListCmd;
            }
        }
        /// <summary>
        /// Ignores the command parameter and uses IdentifiedMapFeature instead. It is enabled only
        /// while that feature is a MapZpvFeature. The id and the runtime type are passed so that
        /// ZoomToDynamicFeature can look the feature up among features of that type.
        /// </summary>
        public ICommand ZoomToZpvCmd
        {
            get
            {
                if (_zoomToZpvCmd == null)
                {
                    _zoomToZpvCmd = new RelayCommand((param =>
                    {
                        ZoomToDynamicFeature(IdentifiedMapFeature.DynamicFeature.Id, IdentifiedMapFeature.GetType());
                    }),
                    ((param) => IdentifiedMapFeature is MapZpvFeature));
                }

                return _zoomToZpvCmd;
            }
        }
        /// <summary>
        /// Zooms to the MapFeature given as the parameter, using its DynamicFeature.Id and its
        /// concrete runtime type from param.GetType(). CanExecute rejects any parameter that is not
        /// a MapFeature. ZoomToFrCmd and ZoomToMrCmd below are built the same way.
        /// </summary>
        public ICommand ZoomToAedCmd
        {
            get
            {
                if (_zoomToAedCmd == null)
                {
                    _zoomToAedCmd = new RelayCommand((param =>
                    {
                        ZoomToDynamicFeature((param as MapFeature).DynamicFeature.Id, param.GetType());
                    }),
                    ((param) => param is MapFeature));
                }

                return _zoomToAedCmd;
            }
        }
        /// <summary>
        /// Same shape as ZoomToAedCmd: a MapFeature parameter is zoomed by its id and its runtime
        /// type.
        /// </summary>
        public ICommand ZoomToFrCmd
        {
            get
            {
                if (_zoomToFrCmd == null)
                {
                    _zoomToFrCmd = new RelayCommand((param =>
                    {
                        ZoomToDynamicFeature((param as MapFeature).DynamicFeature.Id, param.GetType());
                    }),
                    ((param) => param is MapFeature));
                }

                return _zoomToFrCmd;
            }
        }
        /// <summary>
        /// Same shape as ZoomToAedCmd. It is bound separately, so its enablement can differ per UI
        /// element.
        /// </summary>
        public ICommand ZoomToMrCmd
        {
            get
            {
                if (_zoomToMrCmd == null)
                {
                    _zoomToMrCmd = new RelayCommand(param =>
                    {
                        ZoomToDynamicFeature((param as MapFeature).DynamicFeature.Id, param.GetType());
                    }, param =>  param is MapFeature);
                }
                
                return _zoomToMrCmd;
            }
        }
        /// <summary>
        /// Calls the phone number of the feature's VehicleMR and passes a label built from its
        /// OpisName. CanExecute only checks for a MapFeature, so the feature's DynamicFeature must
        /// also be a VehicleMR. _phoneCall is not set in the constructor and must be assigned
        /// before this runs.
        /// </summary>
        public ICommand CallToMrCmd
        {
            get
            {
                if (_callToMrCmd == null)
                {
                    _callToMrCmd = new RelayCommand(param =>
                    {
                        _phoneCall.MakeCall(((param as MapFeature).DynamicFeature as VehicleMR).PhoneNumber, $"Horská služba: {((param as MapFeature).DynamicFeature as VehicleMR).OpisName}");
                    }, param =>  param is MapFeature);
                }
                
                return _callToMrCmd;
            }
        }
        
        /// <summary>
        /// Handles context-menu items for the identified feature. Every item id goes to the adapter
        /// first, and ids 3 and 400 also get local handling. For example, a CmdParam whose
        /// CommandParameter is "3" gives 3L, so the adapter is notified and the map then zooms to
        /// the feature. A non-numeric string makes Convert.ToInt64 throw FormatException.
        /// </summary>
        public ICommand DynamicFeatureMenuItemCmd
        {
            get
            {
                if (_dynamicFeatureMenuItemCmd == null)
                {
                    // Declared outside the lambda, so the closure shares one variable that each
                    // execution overwrites before using it.
                    long menuItemId = 0;
                    _dynamicFeatureMenuItemCmd = new RelayCommand(
                                                                 (param) =>
                                                                 {
                                                                     var cmdParam = param as CmdParam;
                                                                     // The id comes from CmdParam.CommandParameter when
                                                                     // the parameter is a CmdParam, otherwise from the
                                                                     // raw parameter, and is 0 when the parameter is
                                                                     // null.
                                                                     menuItemId = cmdParam != null
                                                                                      ? Convert.ToInt64(cmdParam.CommandParameter)
                                                                                      : param != null ? Convert.ToInt64(param) : 0;
                                                                     // The adapter is notified before the local switch,
                                                                     // so the external side sees every id, including ones
                                                                     // with no local case.
                                                                     _ralriroAdapter.InvokeMenuCommandEvent(IdentifiedMapFeature.DynamicFeature, menuItemId);
                                                                     // Priblizit polohu
                                                                     switch (menuItemId)
                                                                     {
                                                                         case 3:
                                                                             ZoomToDynamicFeature(IdentifiedMapFeature.DynamicFeature);
                                                                             break;
                                                                         // Vyvolat VOX siren
                                                                         case 400:
                                                                             SelectVoxSiren(IdentifiedMapFeature);
                                                                             break;
                                                                     }
                                                                 },
                            (_) => IdentifiedMapFeature != null);
                }

                return _dynamicFeatureMenuItemCmd;
            }
        }

        /// <summary>
        /// Starts moving a dynamic feature. The number in CmdParam.CommandParameter picks the kind:
        /// 1 incident, 2 object, 3 fire unit, 4 term action, 5 zpv. Unlike CanExecute, Execute
        /// reads CommandParameter directly and needs a CmdParam.
        /// </summary>
        public ICommand MoveDynamicFeatureCmd
        {
            get
            {
                if (_moveDynamicFeatureCmd == null)
                {
                    _moveDynamicFeatureCmd = new RelayCommand(
                    (param) =>
                    {
                        var cmdParam = param as CmdParam;
                        int movingNumber;
                        // Each case checks its CanMove flag again, so a direct Execute call with a
                        // disallowed or unknown number changes nothing. For example, "2" with
                        // CanMoveObject true sets ObjektMove with the clicked feature as
                        // MovingFeature.
                        if (int.TryParse(cmdParam.CommandParameter.ToString(), out movingNumber))
                        {
                            switch (movingNumber)
                            {
                                case 1: // udalost
                                    if (_properties.CanMoveIncident)
                                    {
                                        // Only the incident case looks the feature up by graphic
                                        // and calls _mapWindow.StartMoving. The other cases take
                                        // _orModel.ClickedFeature as the moving feature.
                                        MapIncident mapIncident = OrModel.HandledIncidents.GetByGraphic(cmdParam.Graphic);
                                        _orModel.ActiveMapTool = OrModel.MapToolEnum.IncidentMove;
                                        // Clustering is switched off before a move starts for
                                        // incidents, objects and term actions. Cases 3 and 5 leave
                                        // the clusterer as it is.
                                        _mapVisualizer.SetClustererIsActive(false);
                                        _orModel.MovingFeature = mapIncident;
                                        _mapWindow.StartMoving(cmdParam.Graphic);
                                    }
                                    break;
                                case 2: // objekt
                                    if (_properties.CanMoveObject)
                                    {
                                        _orModel.ActiveMapTool = OrModel.MapToolEnum.ObjektMove;
                                        _mapVisualizer.SetClustererIsActive(false);
                                        _orModel.MovingFeature = _orModel.ClickedFeature;
                                    }
                                
                                    break;
                                case 3: // jednotka
                                    if (_properties.CanMoveFireUnit)
                                    {
                                        _orModel.ActiveMapTool = OrModel.MapToolEnum.FireUnitMove;
                                        _orModel.MovingFeature = _orModel.ClickedFeature;
                                    }
                                    break;
                                case 4: // akce
                                    if (_properties.CanMoveTermAction)
                                    {
                                        _orModel.ActiveMapTool = OrModel.MapToolEnum.TermActionMove;
                                        _mapVisualizer.SetClustererIsActive(false);
                                        _orModel.MovingFeature = _orModel.ClickedFeature;
                                    }
                                    break;
                                case 5: // zpv
                                    if (_properties.CanMoveZpv)
                                    {
                                        _orModel.ActiveMapTool = OrModel.MapToolEnum.ZpvMove;
                                        _orModel.MovingFeature = _orModel.ClickedFeature;
                                    }
                                    break;
                            }
                        }
                    }, 
                    (param) =>
                    {
                        return param != null && CanMoveForMoveDynamicFeatureParam(param);
                    });
                }

                return _moveDynamicFeatureCmd;
            }
        }

        /// <summary>
        /// CanExecute logic for MoveDynamicFeatureCmd. It accepts either a CmdParam or the raw
        /// number, and returns false for null, for text that is not an integer and for numbers
        /// outside 1–5. For example, the integer 4 gives the CanMoveTermAction setting, and "x"
        /// gives false.
        /// </summary>
        private bool CanMoveForMoveDynamicFeatureParam(object param)
        {
            object cmdParameter;

            var cmdParam = param as CmdParam;
            if (cmdParam != null)
            {
                cmdParameter = cmdParam.CommandParameter;
            }
            else
            {
                cmdParameter = param;
            }

            if (cmdParameter == null)
            {
                return false;
            }

            int movingNumber;
            if (int.TryParse(cmdParameter.ToString(), out movingNumber))
            {
                switch (movingNumber)
                {
                    case 1: // udalost
                        return _properties.CanMoveIncident;
                    case 2: // objekt
                        return _properties.CanMoveObject;
                    case 3: // jednotka
                        return _properties.CanMoveFireUnit;
                    case 4: // akce
                        return _properties.CanMoveTermAction;
                    case 5: // zpv
                        return _properties.CanMoveZpv;
                    default: return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Toggles selection of the incident behind the clicked graphic. The incident is searched
        /// in HandledIncidents first, then in HandledSelectedIncident, and an unknown graphic does
        /// nothing. Selecting first deselects the first selected incident in
        /// HandledSelectedIncident, so that collection keeps at most one selection through this
        /// command.
        /// </summary>
        public ICommand SelectIncidentCmd
        {
            get
            {
                return _selectIncidentCmd ?? (_selectIncidentCmd = new RelayCommand(o =>
                {
                    var cmdParam = o as CmdParam;
                    Graphic graphic = cmdParam.Graphic;
                    MapIncident mapIncident = OrModel.HandledIncidents.GetByGraphic(graphic) ?? OrModel.HandledSelectedIncident.GetByGraphic(graphic);

                    if (mapIncident == null)
                        return;

                    if (mapIncident.Selected)
                    {
                        _orGISPlugin.SetSelect(mapIncident.Id, typeof(MapIncident), false);
                    }
                    else
                    {
                        MapIncident selecteMapIncident =
                            OrModel.HandledSelectedIncident.FirstOrDefault(mapIncident => mapIncident.Selected);
                        if (selecteMapIncident != null)
                        {
                            _orGISPlugin.SetSelect(selecteMapIncident.Id, typeof(MapIncident), false);
                        }

                        _orGISPlugin.SetSelect(mapIncident.Id, typeof(MapIncident), true);
                    }
                }));
            }
        }

        /// <summary>
        /// Triggers a siren from a graphic in the sirens layer. CanExecute needs both attribute
        /// names to be configured. Execute needs a Graphic that holds both attributes; otherwise it
        /// does nothing. Values are trimmed, and a null attribute value becomes a null string.
        /// </summary>
        public ICommand InvokeSirenCmd
        {
            get
            {
                if (_invokeSirenCmd == null)
                {
                    _invokeSirenCmd = new RelayCommand((p) =>
                        {
                            Graphic graphic = p as Graphic;
                            if (graphic != null && graphic.Attributes.ContainsKey(_properties.AttributeAddressSirensLayer) && graphic.Attributes.ContainsKey(_properties.AttributeTypeSirensLayer))
                            {
                                string address = graphic.Attributes[_properties.AttributeAddressSirensLayer]?.ToString().Trim();
                                string type = graphic.Attributes[_properties.AttributeTypeSirensLayer]?.ToString().Trim();
                                InterfaceCallLogger.LogInformation("* addr:{0};type:{1}", address, type);
                                _ralriroAdapter.InvokeSiren(address, type);
                            }
                        },
                        (p) =>
                        {
                            return !string.IsNullOrWhiteSpace(_properties.AttributeTypeSirensLayer)
                                    && !string.IsNullOrWhiteSpace(_properties.AttributeAddressSirensLayer);
                        });
                }

                return _invokeSirenCmd;
            }
        }

        #endregion
        #region Hover
        /// <summary>
        /// Init must run once, after _mapVisualizer, _mapWindow and _ralriroAdapter are set; calling it
        /// again adds each event handler a second time.
        /// </summary>
        public void Init()
        {
            // Receives this view model and _mapVisualizer, so _mapVisualizer must already be
            // assigned.
            _mapLinesManager = new MapLines.MapLinesManager(this, _mapVisualizer);

            _mssqlO2CallerSectorDAO = new MSSQLO2CallerSectorDAO();

            // Hover-line timer with a 500 ms interval. Overlay mouse-enter starts it, and leaving
            // the vehicle layer stops it. Its Tick handler is attached once here.
            HoveredLinesTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(500)
            };
            HoveredLinesTimer.Tick += _hoveredLinesTimer_Tick;


            _mapWindow.MapMouseDown += MapWindowOnMapMouseDown;
            _mapWindow.MapToolActivate += _mapWindow_MapToolActivate;

            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;

            // Spojeni s Routingem
            if (_routing != null)
            {
                _routing.FindNearestCompleted += RoutingOnFindNearestCompleted;
                _routing.RemovedRoute += RoutingOnRemovedRoute;
            }

            _mapWindow.OverlayMouseEnter += _mapWindow_OverlayMouseEnter;
            _mapWindow.OverlayMouseLeave += _mapWindow_OverlayMouseLeave;
        }

        /// <summary>
        /// Only leaving the vehicle layer clears HoveredMapFeature, stops the timer and removes the
        /// hover lines. Other layer ids fall through with no effect.
        /// </summary>
        private void _mapWindow_OverlayMouseLeave(string id)
        {
            if (id == _mapVisualizer.VehicleGraphicsLayer.Id)
            {
                HoveredMapFeature = null;
                HoveredLinesTimer.Stop();
                _mapVisualizer.ClearHoveredLinesGraphicsLayer();
            }
        }

        /// <summary>
        /// Tracks the feature under the mouse and starts the line timer. For vehicles the timer
        /// starts only when the vehicle is not selected and no selected incident is the one the
        /// vehicle is attached to. For example, a vehicle whose IncidentId is 42 while incident 42
        /// is selected shows no lines. For incidents the timer always starts.
        /// </summary>
        private void _mapWindow_OverlayMouseEnter(string id, Graphic graphic)
        {
            if (id == _mapVisualizer.VehicleGraphicsLayer.Id)
            {
                HoveredMapFeature = _orModel.HandledVehicles.GetByGraphic(graphic);

                // Pokud se označí jednotka a k ní její připojená událost, nechtějí se jim zobrazovat linie k ostatním událostem
                List<MapFeature> selctedItems = GetAllSelectedItems();
                if (!selctedItems.Contains(HoveredMapFeature))
                {
                    if (HoveredMapFeature is MapVehicle &&
                        selctedItems
                           .FirstOrDefault(item => item is MapIncident && ((item as MapIncident).DynamicFeature.Id == ((HoveredMapFeature as MapVehicle).DynamicFeature as Vehicle).IncidentId)) == null)
                    {
                        HoveredLinesTimer.Start();
                    }
                }
            }
            if (id == _mapVisualizer.IncidentGraphicsLayer.Id)
            {

                HoveredMapFeature = _orModel.HandledIncidents.GetByGraphic(graphic);
                HoveredLinesTimer.Start();
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsCallerActive
        {
            get { return _isCallerActive; }
            set
            {
                _isCallerActive = value;
                PropertyChanged.Raise(() => IsCallerActive);
            }
        }

        #endregion

        #region PositionClick ???

        public event PropertyChangedEventHandler PropertyChanged;


        public DispatcherTimer HoveredLinesTimer { get; private set; }

        public MapFeature HoveredMapFeature { get; set; }

        public OrModel OrModel
        {
            get { return _orModel; }
        }

        /// <summary>
        /// True shows the Help cursor and false shows Arrow, unless _otherChangeCursor is set. The
        /// flag is cleared after every set, so it suppresses exactly one cursor change.
        /// PropertyChanged is always raised.
        /// </summary>
        public bool IsPositionClick
        {
            get { return _isPositionClick; }
            set
            {
                _isPositionClick = value;
                if (!_otherChangeCursor)
                {
                    _mapVisualizer.ChangeCursor(_isPositionClick
                        ? Cursors.Help
                        : Cursors.Arrow);
                }

                _otherChangeCursor = false;

                PropertyChanged.Raise(() => IsPositionClick);
            }
        }




        /// <summary>
        /// Read from the Telerik Windows8 palette on each get. No change notification is raised for
        /// it.
        /// </summary>
        public double FontSize
        {
            get
            {
                return Windows8Palette.Palette.FontSize;
            }
        }
        #endregion

        #region Routing

        /// <summary>
        /// Origin point passed to FindNearest by both routing commands.
        /// </summary>
        private MapPoint _currenPosition;
        
        /// <summary>
        /// Awaits the fire-unit points, then asks routing for the nearest one to _currenPosition
        /// and forwards the command parameter unchanged. The points are fetched even when _routing
        /// is null; the call then does nothing.
        /// </summary>
        public ICommand FindNearestJPOCommand
        {
            get
            {
                if (_findNearestJPOCommand == null)
                {
                    _findNearestJPOCommand = new RelayCommand(async(p) =>
                    {
                        List<MapPoint> points = await GetPointsFromFireUnits();
                        _routing?.FindNearest(_currenPosition, points, p);
                    });
                }

                return _findNearestJPOCommand;
            }
        }
        /// <summary>
        /// Builds a candidate list from every handled incident whose geometry is a point, using X,
        /// Y and its EPSG code as the spatial reference. Incidents with other geometry or none drop
        /// out. For example, three incidents where one has a polygon give two candidate points.
        /// </summary>
        public ICommand FindNearestIncidentCommand
        {
            get
            {
                if (_findNearestIncidentCommand == null)
                {
                    _findNearestIncidentCommand = new RelayCommand((p) =>
                    {
                        //It is necessary to create new Point instance (it is a link to existing point and you change it inside method)
                        List<MapPoint> points = OrModel.AllHandledIncidents.Select(incident => new
                        {
                            incident,
                            point = incident.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                        }).Select(b => new
                        {
                            b.point,
                            mapPoint = b.point != null ? new MapPoint(b.point.X, b.point.Y, SpatialReference.Create(b.point.EPSG)) : null
                        }).Select(b => b.mapPoint).Where(point => point != null).ToList();
                        // The parameter p is passed through unchanged to routing, as in the
                        // fire-unit command.
                        _routing?.FindNearest(_currenPosition, points, p);
                    });
                }

                return _findNearestIncidentCommand;
            }
        }

        #endregion

    }
}
