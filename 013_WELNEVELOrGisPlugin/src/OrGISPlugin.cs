/*
 * Connects a map window to a host application that sends incidents, vehicles, callers, routes and
 * layer settings through the IOrGIS, IVehicles and IPhoneCall members, and turns each call into
 * changes on OrModel, the view models and the MapVisualizer graphics layers. Collaborators are
 * resolved from the service provider in OnImportsSatisfied, events and UI bindings are wired in
 * Initialized, and ContentRendered finishes setup once the window is shown; later steps read
 * fields set by earlier ones, so this order matters. Map clicks, drags and extent changes are
 * routed by OrModel.ActiveMapTool, and results go back to the host through the _ralriroAdapter
 * Invoke methods. Selected incidents, features and vehicles are mirrored as PositionObjects in the
 * info layers, and dynamic-layer visibility is held in a VisibilityObject tree whose starting
 * state is recorded so the user can reset to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using GisPublicContracts.IntegrationDTOs;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json.Serialization;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.JsonExtensions;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Converters;
using WELNEVEL.OrGISPlugin.IncidentOverviewMap;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.MenuItems.ConnectionsStringConfig;
using WELNEVEL.OrGISPlugin.MenuItems.ExportMapComposition;
using WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;
using WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;
using WELNEVEL.OrGISPlugin.MenuItems.OtherTab;
using WELNEVEL.OrGISPlugin.MenuItems.RalriroSearchHelper;
using WELNEVEL.OrGISPlugin.MenuItems.VisibilityExpander;
using WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;
using WELNEVEL.OrGISPlugin.Ppl;
using WELNEVEL.OrGISPlugin.Utils;
using WELNEVEL.OrGISPlugin.ViewModels;
using WELNEVEL.OrGISPlugin.Windows;
using WPFAppCommonClasses.Converters;
using WELNEVEL.OrGisPlugin.Graphics;
using Feature = GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature;
using Geometry = GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using Polygon = GisPublicContracts.IntegrationDTOs.GeometryDTO.Polygon;
using RadExpander = Telerik.Windows.Controls.RadExpander;
using RadRibbonButton = Telerik.Windows.Controls.RadRibbonButton;
using RadRibbonToggleButton = Telerik.Windows.Controls.RadRibbonToggleButton;

namespace WELNEVEL.OrGISPlugin;

/// <summary>
/// Plugin entry point registered under the display name also returned by Title. It holds no map
/// data itself: the host's calls are logged through InterfaceCallLogger and then handed to
/// OrViewModel, IkisViewModel, the routing and Ppl view models or MapVisualizer, while map events
/// raised by IMapPlugin are handled here and turned into model changes or adapter callbacks.
/// </summary>
[Plugin("IS OŘ")]
public class OrGISPlugin : SinglePlugin, IOrGIS, INotifyPropertyChanged, IVehicles, IPhoneCall,
    IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Kept for the plugin's lifetime because only the logging services come through the
    /// constructor; every other collaborator is pulled from it in OnImportsSatisfied.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<OrGISPlugin> Logger;
    /// <summary>
    /// Logs the host's calls into the plugin; by this class's convention '+' marks entry with
    /// arguments, '-' marks exit, and '*' marks calls that log a single line.
    /// </summary>
    private readonly InterfaceCallsLogger InterfaceCallLogger;
    private readonly DiLogger _diLogger;
    public OrGISPlugin(IServiceProvider serviceProvider, ILogger<OrGISPlugin> logger,
        InterfaceCallsLogger interfaceCallLogger, DiLogger diLogger)
    {
        _serviceProvider = serviceProvider;
        Logger = logger;
        InterfaceCallLogger = interfaceCallLogger;
        _diLogger = diLogger;

        // Writes the assembly identity of the concrete plugin type at construction; the
        // null-conditional keeps a missing assembly from throwing here.
        _diLogger.LogInformation("Assembly: " + Assembly.GetAssembly(GetType())?.ToString());
    }

    /// <summary>
    /// Outbound channel to the host: map rendering, drag-and-drop assignment, phone calls, WSDP
    /// results, new-feature and feature-selection events are all reported through its Invoke
    /// methods.
    /// </summary>
    private IRCSGisAdapter _ralriroAdapter;
    /// <summary>
    /// OnImportsSatisfied checks it for null before subscribing, but Initialized, ContentRendered
    /// and most handlers dereference it directly, so those paths need it resolved.
    /// </summary>
    private IMapPlugin _mapWindow;
    private ICommonPropertiesManager _propertiesManager;
    private OrGISPluginProperties _properties;
    private SAPProperties _sapProperties;
    private IIncidentOverview _incidentOverview;
    private OrGisOverviewMap _orGisOverviewMap;
    private IRouting _routing;
    private INotificationManager _notificationManager;
    private ISelectingFeatures _selectingFeatures;
    private IMapBookmark _mapBookmark;
    private IOsosPlugin _ososPlugin;
    private ISpatial _spatial;
    private ICommonPropertiesSaver _commonPropertiesSaver;
    private IInfoLayers _infoLayers;
    private ISecondaryMap _secondaryMap;
    private IShortcutManager _shortcutManager;
    private IMeteoAlarmPlugin _meteoAlarmPlugin;
    private CallerAmlViewModel _callerAmlViewModel;
    private IWsdpPlugin _wsdpPlugin;
    private PplViewModel _pplViewModel;
    private PplRoutesViewModel _pplRoutesViewModel;
    private SharedPplViewModel _sharePplViewModel;
    private ZssVehiclesControl _zzsVehiclesControl;
    private IPhoneCall _phoneCall;
    private IControlManager _controlManager;
    private PlanningRouteViewModel _planningRouteViewModel;
    private OrViewModel _orViewModel;
    private IkisViewModel _ikisViewModel;
    private RoutingViewModel _routingViewModel;
    private SAPViewModel _sapViewModel;
    private MapVisualizer _mapVisualizer;

    /// <summary>
    /// Cursor shown on the map while a vehicle is dragged onto an incident; it is set from outside
    /// and applied in mapWindow_MapMouseDown.
    /// </summary>
    public Cursor VehicleCursor { get; set; }
    /// <summary>
    /// Holds the vehicle whose drag started on mouse down; cleared again when the drop is handled.
    /// </summary>
    private MapFeature _dragAndDropFeature = null;
    /// <summary>
    /// Handle that Dispose closes if it is still open.
    /// </summary>
    private SafeFileHandle _cursorHandler = null;
    /// <summary>
    /// Interval handed to both zoom throttlers created in ZoomToCoordinates and
    /// ZoomToCoordinatesAndScale.
    /// </summary>
    private const int DefaultThrottleTimerValue = 200;
    /// <summary>
    /// Evaluated on every read, so it returns the dispatcher of whichever thread reads it rather
    /// than one stored at construction.
    /// </summary>
    public Dispatcher OrGisDispatcher => Dispatcher.CurrentDispatcher;
    /// <summary>
    /// Stays false until ContentRendered; mapWindow_MapExtentChanged returns early while it is
    /// false, so extent events during startup do no work.
    /// </summary>
    private bool _isContentRendered = false;
    /// <summary>
    /// Snapshot taken in SetDefaultDynamicLayer: keys are CheckBox controls or VisibilityObject
    /// nodes, values are their checked state at that moment. ChildChangeCheck compares against it
    /// and SetDefaultVisibilityDynamicLayer writes it back.
    /// </summary>
    private Dictionary<object, bool> _defaultDynamicLayersVisibilityCheckBox;
    private bool _isChangedDefaultVisibilityDynamicLayers = false;
    /// <summary>
    /// Filled in InitializeControls and read by SetDefaultDynamicLayer;
    /// _dynamicLayerVisibilityExpander below holds the same menu control, fetched in
    /// CreateVisibilityTree.
    /// </summary>
    private DynamicLayersVisibilityExpander _dynamicLayersVisibilityExpander;

    /// <summary>
    /// The throttled zoom reads the X and Y fields when it fires, so each call only overwrites them
    /// and the most recent pair is the one zoomed to.
    /// </summary>
    private ThrottleTimer _zoomToCoordsThrottler = null;
    private double _zoomToCoordsThrX = 0.0;
    private double _zoomToCoordsThrY = 0.0;

    /// <summary>
    /// Same pattern as the plain zoom throttle, with a scale stored alongside the coordinates.
    /// </summary>
    private ThrottleTimer _zoomToCoordsAndScaleThrottler = null;
    private double _zoomToCoordsAndScaleThrX = 0.0;
    private double _zoomToCoordsAndScaleThrY = 0.0;
    private double _zoomToCoordsAndScaleThrScale = 0.0;

    /// <summary>
    /// Raw configuration text last applied; the reload button reapplies it and hides itself while
    /// it is null or whitespace.
    /// </summary>
    private string _lastConfiguration;

    /// <summary>
    /// Captured on the thread that constructs the plugin.
    /// </summary>
    private Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
    /// <summary>
    /// Used by CreateVisibilityTree to set the tree's ItemsSource and by UpdateVisibilityTree to
    /// refresh the tree items.
    /// </summary>
    private DynamicLayersVisibilityExpander _dynamicLayerVisibilityExpander;

    /// <summary>
    /// Bound to the visibility of the expander's FilterBtn, so the reset button appears only while
    /// some layer switch differs from its recorded default.
    /// </summary>
    public bool IsChangedDefaultVisibilityDynamicLayers
    {
        get => _isChangedDefaultVisibilityDynamicLayers;
        set
        {
            _isChangedDefaultVisibilityDynamicLayers = value;
            PropertyChanged.Raise(() => IsChangedDefaultVisibilityDynamicLayers);
        }
    }

    /// <summary>
    /// Raises PropertyChanged so the reload button's visibility binding tracks whether a
    /// configuration has been applied.
    /// </summary>
    public string LastConfiguration
    {
        get => _lastConfiguration;
        set
        {
            _lastConfiguration = value;
            PropertyChanged.Raise(() => LastConfiguration);
        }
    }

    /// <summary>
    /// Resolved from the service provider; most handlers read ActiveMapTool and the Handled
    /// collections from it.
    /// </summary>
    public OrModel OrModel { get; private set; }

    public IkisViewModel IkisViewModel => _ikisViewModel;

    public Dictionary<object, bool> DefaultDynamicLayersVisibilityCheckBox => _defaultDynamicLayersVisibilityCheckBox;

    private IncidentsAdminMapviewerViewModel _incidentsAdminMapviewerViewModel;
    /// <summary>
    /// Set on every map mouse-down; the three copy-position commands act on it and are disabled
    /// while it is null.
    /// </summary>
    private MapPoint _lastClickPosition;
    /// <summary>
    /// True while the pause-tracking question is open, so further extent changes do not raise a
    /// second question.
    /// </summary>
    private bool _pauseTrackingMbVisible;
    private IncidentAdminViewModel _incidentAdminViewModel;
    /// <summary>
    /// The one vehicle entry this plugin keeps in the info layers; AddOrUpdateVehicle moves its
    /// point when that vehicle reports a new position.
    /// </summary>
    private PositionObject _vehiclePositionObject;
    /// <summary>
    /// The one feature entry in the info layers; selecting another feature replaces it.
    /// </summary>
    private PositionObject _featurePositionObject;
    private byte[] _blueCircleBytes;
    private byte[] _redCircleBytes;
    /// <summary>
    /// Created in Initialized with an interval of 500 and poked on every change to
    /// HandledSelectedFeatures, so changes reach ProcessSelectedFeatures through the timer rather
    /// than one direct call per item.
    /// </summary>
    private ThrottleTimer _processSelectedFeaturesThrottleTimer;

    /// <summary>
    /// Resolves every collaborator with GetService, which yields null for anything not registered;
    /// the optional ones (_mapWindow, _spatial, _mapBookmark, _meteoAlarmPlugin, _wsdpPlugin,
    /// _ososPlugin, _incidentOverview, _routing) are null-checked at their use sites, the rest are
    /// used directly. It then hooks render and tool events and registers the zoom shortcuts.
    /// </summary>
    public override void OnImportsSatisfied()
    {
        _ralriroAdapter = _serviceProvider.GetService<IRCSGisAdapter>();
        _mapWindow = _serviceProvider.GetService<IMapPlugin>();
        _propertiesManager = _serviceProvider.GetService<ICommonPropertiesManager>();
        _properties = _serviceProvider.GetService<OrGISPluginProperties>();
        _sapProperties = _serviceProvider.GetService<SAPProperties>();
        _incidentOverview = _serviceProvider.GetService<IIncidentOverview>();
        _orGisOverviewMap = _serviceProvider.GetService<OrGisOverviewMap>();
        _routing = _serviceProvider.GetService<IRouting>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        _selectingFeatures = _serviceProvider.GetService<ISelectingFeatures>();
        _mapBookmark = _serviceProvider.GetService<IMapBookmark>();
        _ososPlugin = _serviceProvider.GetService<IOsosPlugin>();
        _spatial = _serviceProvider.GetService<ISpatial>();
        _commonPropertiesSaver = _serviceProvider.GetService<ICommonPropertiesSaver>();
        _infoLayers = _serviceProvider.GetService<IInfoLayers>();
        _secondaryMap = _serviceProvider.GetService<ISecondaryMap>();
        _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
        _meteoAlarmPlugin = _serviceProvider.GetService<IMeteoAlarmPlugin>();
        _callerAmlViewModel = _serviceProvider.GetService<CallerAmlViewModel>();
        _wsdpPlugin = _serviceProvider.GetService<IWsdpPlugin>();
        _pplViewModel = _serviceProvider.GetService<PplViewModel>();
        _pplRoutesViewModel = _serviceProvider.GetService<PplRoutesViewModel>();
        _sharePplViewModel = _serviceProvider.GetService<SharedPplViewModel>();
        _zzsVehiclesControl = _serviceProvider.GetService<ZssVehiclesControl>();
        _phoneCall = _serviceProvider.GetService<IPhoneCall>();
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _expanderControler = _serviceProvider.GetService<IExpanderManager>();
        _configuration = _serviceProvider.GetService<IConfiguration>();
        OrModel = _serviceProvider.GetService<OrModel>();
        _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
        _orViewModel = _serviceProvider.GetService<OrViewModel>();
        _ikisViewModel = _serviceProvider.GetService<IkisViewModel>();
        _sapViewModel = _serviceProvider.GetService<SAPViewModel>();
        _routingViewModel = _serviceProvider.GetService<RoutingViewModel>();
        _planningRouteViewModel = _serviceProvider.GetService<PlanningRouteViewModel>();
        _exportMap = _serviceProvider.GetService<IExportMap>();


        // Created here, before any handler runs, so consumers can bind to a non-null collection.
        LoadedSapCollection = new System.Collections.ObjectModel.ObservableCollection<SapObject>();
        if (_mapWindow != null)
        {
            // Rendering, rendered and tool-activation events are hooked here rather than in
            // Initialized; the first two only relay to the adapter.
            _mapWindow.MapRendering += _mapWindow_MapRendering;
            _mapWindow.MapRendered += _mapWindow_MapRendered;
            _mapWindow.MapToolActivate += _mapWindow_MapToolActivate;
        }

        // Needs _shortcutManager, _mapWindow, _orViewModel, _mapVisualizer and
        // _planningRouteViewModel assigned above, so it must stay at the end of this method.
        AddHelpToZoomFunctions();
    }

    /// <summary>
    /// Second setup stage: it uses the services from OnImportsSatisfied to build the admin view
    /// models, the filter and proximity circles, the visibility tree and the menu bindings, then
    /// subscribes to map, spatial, property, bookmark, meteo and WSDP events.
    /// </summary>
    public override void Initialized()
    {
        // The vehicle overview control binds against this plugin, not a separate view model.
        _zzsVehiclesControl.DataContext = this;
        _pplRoutesViewModel.Initialized(_mapVisualizer, _ikisViewModel);

        if (_controlManager.ApplicationType is ApplicationType.DispatchOnly or ApplicationType.Combined)
        {
            // Admin view models exist only for dispatch or combined applications, and the incident
            // admin one only when incidents are shown, so _incidentAdminViewModel may stay null;
            // ContentRendered checks it.
            _incidentsAdminMapviewerViewModel = new IncidentsAdminMapviewerViewModel(_orViewModel, _properties, this);
            if (_properties.ShowIncidents)
            {
                _incidentAdminViewModel =
                    new IncidentAdminViewModel(_properties, _orViewModel, OrModel, _controlManager, _mapWindow);
            }
        }


        // The filter circle draws through the visualizer; mapWindow_MapExtentChanging rescales it
        // while it is active.
        OrModel.FilterCircle = new FilterCircle(_mapVisualizer);
        // vytvoření kolečka s dojeď
        OrModel.CreateProximityCircle(_mapWindow.MapResolution);

        // Builds the VisibilityObject nodes that InitializeControls, SetDefaultDynamicLayer and
        // the bookmark handler all read, so it must come before them.
        CreateVisibilityTree();

        InitializeControls();

        _orViewModel.InitializeHandlers();
        _ikisViewModel.InitializeHandlers();

        // dotahnout mapové clicky
        _mapWindow.MapMouseClick += mapWindow_MapMouseClick;
        _mapWindow.MapMouseDown += mapWindow_MapMouseDown;
        _mapWindow.MapMouseMoveThrottled += mapWindow_MapMouseMoveTrottled;
        _mapWindow.DroppedGraphic += _mapWindow_DroppedGraphic;
        _mapWindow.DraggedGraphic += _mapWindow_DraggedGraphic;
        _mapWindow.MapMouseUp += mapWindow_MapMouseUp;
        // Fires on every double click whatever tool is active; the flag is true only for
        // SelectSirenPoly, so DeselectSirenPoly and other tools pass false.
        _mapWindow.MapMouseDoubleClick += (point, position, e) =>
            _ikisViewModel.EndVoxSirenPolygonSelection(OrModel.ActiveMapTool == OrModel.MapToolEnum.SelectSirenPoly);
        _mapWindow.MapExtentChanging += mapWindow_MapExtentChanging;
        _mapWindow.MapExtentChanged += mapWindow_MapExtentChanged;

        if (_spatial != null)
        {
            _spatial.SetCollection += SpatialOnSetCollection;
        }

        _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;

        if (_mapBookmark != null)
            _mapBookmark.ContextLoaded += _mapBookmark_ContextLoaded;
        
        // Any change to the SaP collection redraws the selected lines.
        OrModel.SapCollection.CollectionChanged += (sender, args) => _orViewModel.ShowSelectedLines();
        _processSelectedFeaturesThrottleTimer = new ThrottleTimer(500, async () => { await _orViewModel.ProcessSelectedFeatures(); });

        // The handler only pokes the throttle timer; the async lambda awaits nothing itself.
        OrModel.HandledSelectedFeatures.CollectionChanged += async (sender, args) => _processSelectedFeaturesThrottleTimer.Invoke();

        if (_meteoAlarmPlugin != null)
        {
            // Forwards the ORP id hovered in the meteo alarm plugin straight to the host.
            _meteoAlarmPlugin.MouseOnOrpEvent += id => _ralriroAdapter.InvokeMouseOnOrp(id);
        }

        _callerAmlViewModel.Initialized(OrModel, _mapVisualizer);

        if (_wsdpPlugin != null)
        {
            _wsdpPlugin.GenerationCompleted += WsdpPluginOnGenerationCompleted;
        }
    }

    /// <summary>
    /// A drag starting on the vehicle layer switches the model into VehicleDragAndDrop, which
    /// _mapWindow_DroppedGraphic then uses to pick its branch.
    /// </summary>
    private void _mapWindow_DraggedGraphic(string id, Graphic graphic, MapPoint mappoint)
    {
        if (id == _mapVisualizer.VehicleGraphicsLayer.Id)
        {
            OrModel.ActiveMapTool = OrModel.MapToolEnum.VehicleDragAndDrop;
        }
    }

    /// <summary>
    /// Two uses of a drop: in VehicleDragAndDrop mode the dragged vehicle is assigned to whatever
    /// incident lies under the drop point; otherwise the dropped graphic's layer id decides which
    /// Handled collection owns it, and that feature is moved to the drop point.
    /// </summary>
    private async void _mapWindow_DroppedGraphic(string id, Graphic graphic, MapPoint mapPoint)
    {
        if (OrModel.ActiveMapTool == OrModel.MapToolEnum.VehicleDragAndDrop)
        {
            MapVehicle mapVehicle = OrModel.HandledVehicles.GetByGraphic(graphic);
            if (mapVehicle != null)
            {
                // Incidents on the normal incident layer are tried first with a tolerance of 10;
                // only when none is hit is the selected-incidents layer searched, because a
                // selected incident is drawn on that second layer.
                var graphics = await _mapWindow.IdentifyGraphicsOverlayAsync(_mapVisualizer.IncidentGraphicsLayer, mapPoint, 10);
                if (graphics?.Count > 0)
                {
                    var mapFeature = OrModel.HandledIncidents.GetByGraphic(graphics[0]);
                    _ralriroAdapter.InvokeAssignVehicleToIncident(mapVehicle.Id, mapFeature.Id);
                }
                else
                {
                    graphics = await _mapWindow.IdentifyGraphicsOverlayAsync(_mapVisualizer.SelectedIncidentsGraphicsLayer, mapPoint, 10);
                    if (graphics?.Count > 0)
                    {
                        var mapFeature = OrModel.HandledSelectedIncident.GetByGraphic(graphics[0]);
                        _ralriroAdapter.InvokeAssignVehicleToIncident(mapVehicle.Id, mapFeature.Id);
                    }
                }
            }

            // Runs whether or not an incident was hit, so every drop ends the drag mode and
            // restores the arrow cursor.
            _dragAndDropFeature = null;
            OrModel.ActiveMapTool = OrModel.MapToolEnum.None;
            _mapWindow.SetMapCursor(Cursors.Arrow);
        }
        else
        {
            // Each if compares the layer id separately; when none matches, or the graphic is not
            // in the matching collection, dynamicFeature stays null and nothing moves.
            DynamicFeature dynamicFeature = null;
            if (id == _mapVisualizer.IncidentGraphicsLayer.Id)
            {
                MapIncident mapIncident = OrModel.HandledIncidents.GetByGraphic(graphic);
                if (mapIncident != null)
                    dynamicFeature = mapIncident.DynamicFeature;
            }

            if (id == _mapVisualizer.SelectedIncidentsGraphicsLayer.Id)
            {
                MapIncident mapIncident = OrModel.HandledSelectedIncident.GetByGraphic(graphic);
                if (mapIncident != null)
                    dynamicFeature = mapIncident.DynamicFeature;
            }

            if (id == _mapVisualizer.VehicleGraphicsLayer.Id)
            {
                MapVehicle mapVehicle = OrModel.HandledVehicles.GetByGraphic(graphic);
                if (mapVehicle != null)
                    dynamicFeature = mapVehicle.DynamicFeature;
            }

            if (id == _mapVisualizer.ZpvGraphicsLayer.Id)
            {
                MapFeature mapZpv = OrModel.HandledZpvFeatures.GetByGraphic(graphic);
                if (mapZpv != null)
                    dynamicFeature = mapZpv.DynamicFeature;
            }

            if (id == _mapVisualizer.IkisObjektGraphicsLayer.Id)
            {
                MapFeature mapIkisObj = OrModel.HandledIkisObjektFeatures.GetByGraphic(graphic);
                if (mapIkisObj != null)
                    dynamicFeature = mapIkisObj.DynamicFeature;
            }

            if (id == _mapVisualizer.TermActionGraphicsLayer.Id)
            {
                MapFeature mapTermAction = OrModel.HandedTermActionFeatures.GetByGraphic(graphic);
                if (mapTermAction != null)
                    dynamicFeature = mapTermAction.DynamicFeature;
            }

            if (id == _mapVisualizer.FireUnitGraphicsLayer.Id)
            {
                MapFeature mapFireUnit = OrModel.HandledFireUnitsFeatures.GetByGraphic(graphic);
                if (mapFireUnit != null)
                    dynamicFeature = mapFireUnit.DynamicFeature;
            }

            // Map coordinates are narrowed to float for the DTO Point, e.g. X = -742123.456
            // becomes the nearest float, -742123.4375, before the view model sends the new
            // position.
            if (dynamicFeature != null)
            {
                dynamicFeature.Geometry = new Point { X = (float)mapPoint.X, Y = (float)mapPoint.Y };
                _orViewModel.MoveFeatureToNewPosition(dynamicFeature);
            }
        }
    }

    /// <summary>
    /// Gives each view model the control manager to build its own menus, then binds this plugin's
    /// ribbon, context-menu and expander controls to _properties or to this instance. Each
    /// GetMenuControl result is type-checked before use, except the zoom ribbon group, which has to
    /// exist.
    /// </summary>
    private void InitializeControls()
    {
        _orViewModel.InitializeControls(_controlManager);
        _ikisViewModel.InitializeControls(_controlManager);
        _planningRouteViewModel.InitializeControls(_controlManager);
        _sharePplViewModel.InitializeControls(_controlManager);
        _pplViewModel.InitializeControls(_controlManager);
        _pplRoutesViewModel.InitializeControls(_controlManager);

        // Header text follows _properties.IsZZS through the converter, the reset button runs
        // SetDefaultVisibilityDynamicLayer and is visible only while
        // IsChangedDefaultVisibilityDynamicLayers is true, and the whole expander follows
        // DynamicLayersExpanderVisible.
        _dynamicLayersVisibilityExpander =
            _controlManager.GetMenuControl(typeof(DynamicLayersVisibilityExpander)) as
                DynamicLayersVisibilityExpander;
        if (_dynamicLayersVisibilityExpander != null)
        {
            _dynamicLayersVisibilityExpander.DynamicLayerHeaderTextBlock.SetBinding(TextBlock.TextProperty,
                new Binding("IsZZS")
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new DynamicLayersVisibilityExpanderonverter()
                });
            _dynamicLayersVisibilityExpander.FilterBtn.Command =
                new RelayCommand(o => SetDefaultVisibilityDynamicLayer());
            _dynamicLayersVisibilityExpander.FilterBtn.SetBinding(UIElement.VisibilityProperty,
                new Binding("IsChangedDefaultVisibilityDynamicLayers")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                });

            _dynamicLayersVisibilityExpander.Control.SetBinding(UIElement.VisibilityProperty,
                new Binding("DynamicLayersExpanderVisible")
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                });
        }

        // The proximity check box is two-way bound to the circle's IsActive, and its command then
        // mirrors that state to the overview map's distance circles and the visualizer's target
        // circle.
        var item =
            _controlManager.GetMenuControl(typeof(VisibilityIncidentFeaturesWrapPanel)) as
                VisibilityIncidentFeaturesWrapPanel;
        if (item != null)
        {
            item.ShowProximityCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding("IsActive")
                {
                    Source = OrModel.ProximityCircle,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            // The command reads IsActive after the binding has written the new check state, so
            // both targets get the state the user just chose.
            item.ShowProximityCheckBox.Command = new RelayCommand(o =>
            {
                _orGisOverviewMap.DistanceCirclesVisible = OrModel.ProximityCircle?.IsActive ?? false;
                _mapVisualizer.SetVisibilityTargetCircle(OrModel.ProximityCircle?.IsActive ?? false);
            });
            item.ShowProximityCheckBox.SetBinding(UIElement.VisibilityProperty,
                new Binding("EnabledShowProximityCheckBox")
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                });
        }

        // The separator's visibility is derived from four creation and positioning permissions
        // combined by VisibleMultiBindingConverter.
        if (_controlManager.GetMenuControl(typeof(OrGISSeparatorMenuItem)).Control is Separator orGisSeparatorMenuItem)
        {
            var multiBinding = new MultiBinding()
                { Converter = new VisibleMultiBindingConverter(), NotifyOnSourceUpdated = true };
            multiBinding.Bindings.Add(new Binding("CanCreateObject")
                { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            multiBinding.Bindings.Add(new Binding("CanCreateTermAction")
                { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            multiBinding.Bindings.Add(new Binding("CanCreateIncident")
                { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            multiBinding.Bindings.Add(new Binding("CanPositionClick")
                { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            orGisSeparatorMenuItem.SetBinding(UIElement.VisibilityProperty, multiBinding);
        }

        //export mapy
        if (_controlManager.GetMenuControl(typeof(ExportMapCompositionRibbonButton)).Control is RadRibbonButton
            exportMapCompositionRibbonButton)
        {
            exportMapCompositionRibbonButton.Command = new RelayCommand(p => { ExportMapComposition(); });
        }

        //window pro konfigurační retezec pro mvvm obrazovku
        if (_controlManager.GetMenuControl(typeof(ConnStringAppMenuItem)).Control is RadRibbonButton
            ConnStringAppMenuItem)
        {
            // The connection string dialog is offered only in DispatchOnly applications; in all
            // others the menu item is collapsed.
            if (_controlManager.ApplicationType == ApplicationType.DispatchOnly)
            {
                ConnStringAppMenuItem.Command = new RelayCommand(p =>
                {
                    new ConnectionStringWindow(_properties)
                        {
                            Owner = Application.Current.MainWindow
                        }
                        .ShowDialog();
                });
            }
            else
            {
                ConnStringAppMenuItem.Visibility = Visibility.Collapsed;
            }
        }

        if (_controlManager.GetMenuControl(typeof(ReloadConfigurationRibbonButton)).Control is RadRibbonButton
            ReloadConfigurationRibbonButton)
        {
            // Reloading reapplies LastConfiguration and then restores the extent captured
            // beforehand, so the user stays where they were; the CanExecute predicate disables the
            // command while there is no configuration text.
            ReloadConfigurationRibbonButton.Command = new RelayCommand(async o =>
                {
                    var extent = _mapWindow.GetExtent();

                    _propertiesManager.LoadDisplayedProperties(LastConfiguration,
                        new LayerContractResolver());

                    await _mapWindow.ApplyExtent(extent);
                },
                o => !string.IsNullOrWhiteSpace(LastConfiguration));
            
            ReloadConfigurationRibbonButton.SetBinding(UIElement.VisibilityProperty, new Binding("LastConfiguration" )
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new NullOrWhiteSpaceToVisibility()
            });
       
            
        }

        // filtrace spojů
        if (_controlManager.GetMenuControl(typeof(FilterProVyjezdRibbonButton)).Control is
            RadRibbonToggleButton filterSpojarRibbonButton)
        {
            // The filter toggle drives SetFilterSpojar only for dispatch or combined applications;
            // elsewhere it is hidden but still takes layout space.
            if (_controlManager.ApplicationType == ApplicationType.DispatchOnly ||
                _controlManager.ApplicationType == ApplicationType.Combined)
            {
                filterSpojarRibbonButton.Command =
                    new RelayCommand(o => SetFilterSpojar(filterSpojarRibbonButton.IsChecked.GetValueOrDefault()));
            }
            else
            {
                filterSpojarRibbonButton.Visibility = Visibility.Hidden;
            }
        }

        // All three copy commands read the last mouse-down position and are disabled until one
        // exists.
        if (_controlManager.GetMenuControl(typeof(CopyToGoogleButton)).Control is MenuItem contextMenuCopyGoogleButton)
        {
            contextMenuCopyGoogleButton.Command = new RelayCommand(p => { CopyGooglePosition(); },
                p => _lastClickPosition != null);
        }

        if (_controlManager.GetMenuControl(typeof(CopyToSeznamButton)).Control is MenuItem contextMenuCopySeznamButton)
        {
            contextMenuCopySeznamButton.Command = new RelayCommand(p => { CopySeznamPosition(); },
                p => _lastClickPosition != null);
        }

        if (_controlManager.GetMenuControl(typeof(CopyToSpojarButton)).Control is MenuItem contextMenuCopySpojarButton)
        {
            contextMenuCopySpojarButton.Command = new RelayCommand(p => { CopyPositionForSpojar(); },
                p => _lastClickPosition != null);
        }

        // Cast-free on purpose: this control is accessed without a type check, so the zoom ribbon
        // group must be registered.
        _controlManager.GetMenuControl(typeof(ZoomRibbonGroup)).Control.SetBinding(UIElement.VisibilityProperty,
            new Binding("IsShowZoomRibbonGroup")
            {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });

        if (_controlManager.GetMenuControl(typeof(RalriroSearchHelperRibbonButton)).Control is RadRibbonButton
            ralriroSearchHelperButton)
        {
            ralriroSearchHelperButton.Command = new RelayCommand(o =>
            {
                // Passes the device name of the screen showing the main window so the host can
                // open its search helper on that monitor.
                var winFormsScreen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(Application.Current.MainWindow).Handle);
                _ralriroAdapter.InvokeSearchHelper(winFormsScreen.DeviceName);
            });
            ralriroSearchHelperButton.SetBinding(UIElement.VisibilityProperty, new
                Binding("EnabledRalriroSearchHelperRibbonButton")
            {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        // Registers the vehicle overview as an expander under the incident actions group and shows
        // its toggle button only while IsZZS is true.
        _expanderControler.RegisterExpander(_zzsVehiclesControl, "Přehled vozidel",
                "/WELNEVEL.OrGisPlugin;component/Images/ambulance.png",
                "HomeRibbonTab/IncidentActionsRibbonGroup/", 10, 250, 200)
            .ToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding("IsZZS")
            {
                Source = _properties,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });

    }

    /// <summary>
    /// Builds two groups, incidents-objects-measures and SaP, whose children depend on the
    /// ShowDynamicLayer flags, plus an optional other-vehicles group with one node per configured
    /// layer. Only groups that end up with content go into BaseObjectsVisibility, which becomes the
    /// tree view's ItemsSource.
    /// </summary>
    private void CreateVisibilityTree()
    {
        OrModel.IncAndObjVisibility = new VisibilityObject(_mapVisualizer.ClusteredGraphicsLayer, null,
            _ikisViewModel, _orViewModel, null, "Události-objekty-opatření", _mapVisualizer);
        OrModel.IncidentsVisibility = new VisibilityObject(_mapVisualizer.IncidentGraphicsLayer,
            _mapVisualizer.MergedCollection, _ikisViewModel, _orViewModel, OrModel.IncAndObjVisibility, "Události", _mapVisualizer, _mapVisualizer.SelectedIncidentsGraphicsLayer);
        OrModel.TmosVisibility = new VisibilityObject(_mapVisualizer.TermActionGraphicsLayer,
            OrModel.HandedTermActionFeatures, _ikisViewModel, _orViewModel, OrModel.IncAndObjVisibility, "Terminované opatření", _mapVisualizer);
        OrModel.IkisObjectsVisibility = new VisibilityObject(_mapVisualizer.IkisObjektGraphicsLayer,
            OrModel.HandledIkisObjektFeatures, _ikisViewModel, _orViewModel, OrModel.IncAndObjVisibility, "IKIS objekty", _mapVisualizer);

        // Children are linked to their parent through the constructor argument but only join the
        // parent's Objects list when their flag is on.
        if (_properties.ShowDynamicLayerIncident)
        {
            OrModel.IncAndObjVisibility.Objects.Add(OrModel.IncidentsVisibility);
        }

        if (_properties.ShowDynamicLayerTmi)
        {
            OrModel.IncAndObjVisibility.Objects.Add(OrModel.TmosVisibility);
        }

        if (_properties.ShowDynamicLayerIkisObject)
        {
            OrModel.IncAndObjVisibility.Objects.Add(OrModel.IkisObjectsVisibility);
        }

        // The SaP parent has no layer of its own; its three children are always added, and the
        // group itself is shown only when ShowDynamicLayerSap is set.
        OrModel.AllSapVisibility = new VisibilityObject(null, _ikisViewModel, _orViewModel, null, "SaP", _mapVisualizer);
        OrModel.VehiclesVisibility = new VisibilityObject(_mapVisualizer.VehicleGraphicsLayer, null, _ikisViewModel,
            _orViewModel, OrModel.AllSapVisibility, "Vlastní", _mapVisualizer);
        OrModel.SapVisibility = new VisibilityObject(_mapVisualizer.SapGraphicsLayer, null, _ikisViewModel, _orViewModel,
            OrModel.AllSapVisibility, "Ostatní", _mapVisualizer);
        OrModel.TraceVisbility = new VisibilityObject(_mapVisualizer.TraceGraphicsLayer, null, _ikisViewModel,
            _orViewModel, OrModel.AllSapVisibility, "Trasa", _mapVisualizer);
        OrModel.AllSapVisibility.Objects.Add(OrModel.VehiclesVisibility);
        OrModel.AllSapVisibility.Objects.Add(OrModel.SapVisibility);
        OrModel.AllSapVisibility.Objects.Add(OrModel.TraceVisbility);

        // An incident group with no enabled children is left out of the tree entirely.
        if (OrModel.IncAndObjVisibility.Objects.Any())
        {
            OrModel.BaseObjectsVisibility.Add(OrModel.IncAndObjVisibility);
        }

        if (_properties.ShowDynamicLayerSap)
        {
            OrModel.BaseObjectsVisibility.Add(OrModel.AllSapVisibility);
        }

        // Other vehicle layers appear only when at least one exists and the flag is on; otherwise
        // AllOtherVehiclesVisibility stays null, which SetDefaultDynamicLayer and the bookmark
        // handler check for.
        if (_mapVisualizer.OtherVehicleLayers != null && _mapVisualizer.OtherVehicleLayers.Count > 0 &&
            _properties.ShowDynamicLayerOtherVehicle)
        {
            OrModel.AllOtherVehiclesVisibility = new VisibilityObject(null, _ikisViewModel, _orViewModel, null,
                "Jiná technika", _mapVisualizer);
            foreach (var otherVehicleLayer in _mapVisualizer.OtherVehicleLayers)
            {
                var vis = new VisibilityObject(otherVehicleLayer.Layer, null, _ikisViewModel, _orViewModel,
                    OrModel.AllOtherVehiclesVisibility, otherVehicleLayer.Name, _mapVisualizer);
                OrModel.AllOtherVehiclesVisibility.Objects.Add(vis);
            }

            OrModel.BaseObjectsVisibility.Add(OrModel.AllOtherVehiclesVisibility);
        }


        _dynamicLayerVisibilityExpander =
            _controlManager.GetMenuControl(typeof(DynamicLayersVisibilityExpander)) as
                DynamicLayersVisibilityExpander;
        if (_dynamicLayerVisibilityExpander != null)
            _dynamicLayerVisibilityExpander.VisibilityTreeView.RadTreeView.ItemsSource = OrModel.BaseObjectsVisibility;
    }

    /// <summary>
    /// Marks rendering done before calling the extent handler, which would return early otherwise;
    /// it then records default layer visibility and builds the spatial menu items. It is async
    /// void, so a failure in the awaited admin call is not observed by the caller.
    /// </summary>
    public override async void ContentRendered()
    {
        _isContentRendered = true;
        mapWindow_MapExtentChanged(_mapWindow.GetExtent(), _mapWindow.GetScale(), _mapWindow.MapResolution);
        SetDefaultDynamicLayer();
        _orViewModel.CreateMenuItemsForSpatialPlugin();
        _ikisViewModel.CreateMenuItemsForSpatialPlugin();
        if (_incidentAdminViewModel != null)
        {
            await _incidentAdminViewModel.ContentRendered();
        }
    }

    /// <summary>
    /// Recreates the default-state snapshot: first every check box in the expander content, then
    /// each visibility node with its current IsChecked, subscribing each to change notifications so
    /// ChildChangeCheck re-evaluates on any change.
    /// </summary>
    private void SetDefaultDynamicLayer()
    {
        var dynamicLayersContent =
            _dynamicLayersVisibilityExpander.Control is RadExpander exp ? exp : null;

        _defaultDynamicLayersVisibilityCheckBox = new();
        // The dictionary is replaced before this return, so even without an expander the later
        // lookups see an empty map rather than null.
        if (dynamicLayersContent is null) return;

        var stackPanel = dynamicLayersContent.Content is StackPanel sp ? sp : null;

        CheckAllCheckBoxes(stackPanel);

        // The fixed nodes are always recorded; for the other-vehicles group the method stops early
        // when it does not exist.
        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.IncAndObjVisibility, OrModel.IncAndObjVisibility.IsChecked);
        OrModel.IncAndObjVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.IncidentsVisibility, OrModel.IncidentsVisibility.IsChecked);
        OrModel.IncidentsVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.TmosVisibility, OrModel.TmosVisibility.IsChecked);
        OrModel.TmosVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.IkisObjectsVisibility,
            OrModel.IkisObjectsVisibility.IsChecked);
        OrModel.IkisObjectsVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.AllSapVisibility, OrModel.AllSapVisibility.IsChecked);
        OrModel.AllSapVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.VehiclesVisibility, OrModel.VehiclesVisibility.IsChecked);
        OrModel.VehiclesVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.SapVisibility, OrModel.SapVisibility.IsChecked);
        OrModel.SapVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.TraceVisbility, OrModel.TraceVisbility.IsChecked);
        OrModel.TraceVisbility.PropertyChanged += VisibilityObject_PropertyChanged;

        if (OrModel.AllOtherVehiclesVisibility is null) return;

        _defaultDynamicLayersVisibilityCheckBox.Add(OrModel.AllOtherVehiclesVisibility,
            OrModel.AllOtherVehiclesVisibility.IsChecked);
        OrModel.AllOtherVehiclesVisibility.PropertyChanged += VisibilityObject_PropertyChanged;

        foreach (var otherModel in OrModel.AllOtherVehiclesVisibility.Objects)
        {
            _defaultDynamicLayersVisibilityCheckBox.Add(otherModel, otherModel.IsChecked);
            otherModel.PropertyChanged += VisibilityObject_PropertyChanged;
        }
    }

    /// <summary>
    /// Walks the expander content recursively: plain check boxes are recorded directly, nested
    /// RadExpanders whose content is a StackPanel are descended into, and a CampVisibilityTreeView
    /// contributes its three camp check boxes. Children of any other type are ignored.
    /// </summary>
    private void CheckAllCheckBoxes(StackPanel stackPanel)
    {
        if (stackPanel == null) return;
        foreach (var child in stackPanel.Children)
        {
            if (child is CheckBox)
            {
                var box = child as CheckBox;
                // A null IsChecked is stored as false. Dictionary.Add throws on a key that is
                // already present, so the same check box must not appear twice in the walked tree.
                _defaultDynamicLayersVisibilityCheckBox.Add(box, box.IsChecked.HasValue && box.IsChecked.Value);
                box.Checked += ChildChangeCheck;
                box.Unchecked += ChildChangeCheck;
            }
            else if (child is RadExpander exp)
            {
                var stack = exp.Content is StackPanel stp ? stp : null;
                CheckAllCheckBoxes(stack);
            } else if (child is CampVisibilityTreeView campVisibilityTreeView)
            {
                var cvtw = (child as CampVisibilityTreeView);
                _defaultDynamicLayersVisibilityCheckBox.Add(cvtw.CampCheckBox,
                    cvtw.CampCheckBox.IsChecked.HasValue && cvtw.CampCheckBox.IsChecked.Value);
                cvtw.CampCheckBox.Checked += ChildChangeCheck;
                cvtw.CampCheckBox.Unchecked += ChildChangeCheck;
                _defaultDynamicLayersVisibilityCheckBox.Add(cvtw.ActualCampCheckBox,
                    cvtw.ActualCampCheckBox.IsChecked.HasValue && cvtw.ActualCampCheckBox.IsChecked.Value);
                cvtw.ActualCampCheckBox.Checked += ChildChangeCheck;
                cvtw.ActualCampCheckBox.Unchecked += ChildChangeCheck;
                _defaultDynamicLayersVisibilityCheckBox.Add(cvtw.PlannedCampCheckBox,
                    cvtw.PlannedCampCheckBox.IsChecked.HasValue && cvtw.PlannedCampCheckBox.IsChecked.Value);
                cvtw.PlannedCampCheckBox.Checked += ChildChangeCheck;
                cvtw.PlannedCampCheckBox.Unchecked += ChildChangeCheck;
            }
        }
    }

    /// <summary>
    /// Sets IsChangedDefaultVisibilityDynamicLayers true as soon as one recorded entry differs from
    /// its snapshot, stopping there, and false while entries match. Example: snapshot {A: true, B:
    /// false}, A still checked and B now checked gives false after A, then true at B. Entries whose
    /// keys are neither CheckBox nor VisibilityObject leave the flag alone.
    /// </summary>
    public void ChildChangeCheck(object sender, RoutedEventArgs routedEventArgs)
    {
        foreach (var kv in _defaultDynamicLayersVisibilityCheckBox)
        {
            if (kv.Key is CheckBox)
            {
                if ((kv.Key as CheckBox).IsChecked == kv.Value)
                {
                    IsChangedDefaultVisibilityDynamicLayers = false;
                    continue;
                }
                else
                {
                    IsChangedDefaultVisibilityDynamicLayers = true;
                    break;
                }
            }
            else if (kv.Key is VisibilityObject)
            {
                if ((kv.Key as VisibilityObject).IsChecked == kv.Value)
                {
                    IsChangedDefaultVisibilityDynamicLayers = false;
                    continue;
                }
                else
                {
                    IsChangedDefaultVisibilityDynamicLayers = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Any property change on a visibility node triggers the same full comparison as a check box
    /// toggle.
    /// </summary>
    private void VisibilityObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ChildChangeCheck(null, null);
    }

    /// <summary>
    /// Check boxes get their recorded state back, while every visibility node is switched on
    /// regardless of the state recorded for it; the change flag is then cleared directly.
    /// </summary>
    private void SetDefaultVisibilityDynamicLayer()
    {
        _defaultDynamicLayersVisibilityCheckBox.ForEach(pair =>
        {
            if (pair.Key is CheckBox)
                (pair.Key as CheckBox).IsChecked = pair.Value;
            else if (pair.Key is VisibilityObject)
                (pair.Key as VisibilityObject).IsChecked = true;
        });
        IsChangedDefaultVisibilityDynamicLayers = false;
    }


    /// <summary>
    /// Both layers are filtered together: incidents by PRO_VYJEZD=1 and fire units by SYSDATE &lt;
    /// PLATI_DO when checked; an empty where clause is passed to both when unchecked.
    /// </summary>
    private void SetFilterSpojar(bool isChecked)
    {
        FilterFeatureLayer(IntegrationMapLayers.IncidentsLayer, isChecked ? "PRO_VYJEZD=1" : string.Empty);
        FilterFeatureLayer(IntegrationMapLayers.FireUnitsLayer, isChecked ? "SYSDATE < PLATI_DO" : string.Empty);
    }

    /// <summary>
    /// Modal dialog owned by the main window; it receives this plugin as well as the map.
    /// </summary>
    private void ExportMapComposition()
    {
        new ExportCompositionWindow(_mapWindow, this)
        {
            Owner = Application.Current.MainWindow
        }.ShowDialog();
    }

    /// <summary>
    /// Any exception while closing the cursor handle is caught and dropped, so disposal continues.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_cursorHandler.IsClosed == false)
                _cursorHandler.Close();
        }
        catch (Exception ex)
        {
        }
    }

    public override string Title => "IS OŘ";

    /// <summary>
    /// Pripravenost plugina splnena
    /// </summary>
    /// <returns></returns>
    public bool IsReady()
    {
        // Readiness is delegated entirely to the map window.
        return _mapWindow.IsReady;
    }

    #region Zoom and Pan

    /// <summary>
    /// The EPSG argument is only logged; the coordinates go to the map as given. Each call stores
    /// the coordinates and pokes the throttle created on first use, whose callback zooms the main
    /// map at DefaultZoomScale and the incident overview, if present, to whatever values are stored
    /// when it fires. The method always returns true, without waiting for the zoom.
    /// </summary>
    public bool ZoomToCoordinates(double x, double y, int EPSG)
    {
        InterfaceCallLogger.LogDebug($"* {x};{y};{EPSG}");
        _zoomToCoordsThrX = x;
        _zoomToCoordsThrY = y;
        if (_zoomToCoordsThrottler == null)
        {
            _zoomToCoordsThrottler = new ThrottleTimer(DefaultThrottleTimerValue, () =>
            {
                // fire
                _mapWindow.ZoomToAsync(_zoomToCoordsThrX, _zoomToCoordsThrY, _properties.DefaultZoomScale);

                if (_incidentOverview is not null)
                {
                    _incidentOverview.ZoomTo(_zoomToCoordsThrX, _zoomToCoordsThrY);
                }
            });
        }

        _zoomToCoordsThrottler.Invoke();

        return true;
    }

    /// <summary>
    /// Same throttled pattern as ZoomToCoordinates, but the stored scale is used instead of the
    /// default one; the overview receives only the position.
    /// </summary>
    public bool ZoomToCoordinatesAndScale(double x, double y, double scale, int EPSG)
    {
        InterfaceCallLogger.LogDebug($"* {x};{y};{scale};{EPSG}");
        _zoomToCoordsAndScaleThrX = x;
        _zoomToCoordsAndScaleThrY = y;
        _zoomToCoordsAndScaleThrScale = scale;
        if (_zoomToCoordsAndScaleThrottler == null)
        {
            _zoomToCoordsAndScaleThrottler = new ThrottleTimer(DefaultThrottleTimerValue, () =>
            {
                // fire
                _mapWindow.ZoomToAsync(_zoomToCoordsAndScaleThrX, _zoomToCoordsAndScaleThrY,
                    _zoomToCoordsAndScaleThrScale);

                if (_incidentOverview is not null)
                {
                    _incidentOverview.ZoomTo(_zoomToCoordsAndScaleThrX, _zoomToCoordsAndScaleThrY);
                }
            });
        }

        _zoomToCoordsAndScaleThrottler.Invoke();

        return true;
    }


    /// <summary>
    /// Delegates the lookup by id and type to OrViewModel and returns its result.
    /// </summary>
    public bool ZoomToDynamicFeature(long id, Type type)
    {
        InterfaceCallLogger.LogDebug($"+ {id};{type}");
        var res = _orViewModel.ZoomToDynamicFeature(id, type);
        InterfaceCallLogger.LogDebug($"-");
        return res;
    }

    public void ZoomToSelected()
    {
        InterfaceCallLogger.LogDebug("");
        _orViewModel.ZoomToSelected();
    }

    public bool PanToFeature(long id)
    {
        InterfaceCallLogger.LogDebug($"{id}");
        return _orViewModel.PanToFeature(id);
    }

    public async Task<bool> ZoomToFeatures()
    {
        InterfaceCallLogger.LogDebug($"");
        return await _orViewModel.ZoomToFeatures();
    }

    public void ZoomToIncident(long id, double? scale1, double? scale2)
    {
        InterfaceCallLogger.LogDebug("");
        _orViewModel.ZoomToIncident(id, scale1, scale2);
    }

    #endregion

    /// <summary>
    /// Selects or deselects through OrViewModel and then keeps the info layers, the Osos plugin,
    /// the SaP view model and the map bookmark in line with that choice. The incident is looked up
    /// before the view model call, in the selected collection when deselecting and in the handled
    /// collection when selecting, so it reflects the state before the change.
    /// </summary>
    public bool SetSelect(long id, Type type, bool select)
    {
        InterfaceCallLogger.LogDebug($"* {id};{type};{select}");

        MapIncident inc;
        bool result;
        if (select == false)
        {
            inc = _orViewModel.OrModel.HandledSelectedIncident.FirstOrDefault(x => x.Id == id);
            result = _orViewModel.SetSelect(id, type, select);
        }
        else
        {
            inc = _orViewModel.OrModel.HandledIncidents.FirstOrDefault(x => x.Id == id);
            result = _orViewModel.SetSelect(id, type, select);
        }

        // Fallback for deselection only: when the incident is not in the selected collection it is
        // searched in all handled incidents by DynamicFeature id. It applies only when the type's
        // Name is exactly "Incident"; the mouse-down handler passes typeof(MapIncident), whose
        // Name is "MapIncident".
        if (inc == null && !select && type.Name == "Incident")
        {
            inc = _orViewModel.OrModel.AllHandledIncidents.FirstOrDefault(p => p.DynamicFeature.Id == id);
        }

        if (inc != null)
        {
            SetIncToInfoPlugin(inc, select);
        }

        // Vehicles are matched by type name "Vehicle" and by DynamicFeature id, and are mirrored
        // to the info layers separately from incidents.
        if (type.Name == "Vehicle")
        {
            var vehicle = _orViewModel.OrModel.HandledVehicles.FirstOrDefault(p => p.DynamicFeature.Id == id);
            if (vehicle != null)
            {
                SetVehicleToInfoPlugin(vehicle, select);
            }
        }

        // Context is published only when selecting a found incident; every other case, including
        // selecting an id that was not found, takes the else branch and clears the Osos and SaP
        // context.
        if (select && inc != null)
        {
            if (_ososPlugin is not null)
            {
                Logger.LogInformation($"NisUuid={inc.NisUuid}");
                _ososPlugin.NisIncidentUuid = inc.NisUuid;
                // The SaP view model gets the NIS UUID only when the incident's State is below
                // 500; otherwise, or when the feature is not an Incident, it gets null.
                _sapViewModel.NisIncidentUuid = (inc.DynamicFeature as Incident)?.State < 500 ? inc.NisUuid : null;
                _ososPlugin.IncidentInfo = new Dictionary<string, string>
                {
                    { "Id", inc.Id.ToString() },
                    { "Klasifikace", inc.Classification },
                    { "Stav", inc.StateName },
                    { "Adresa", inc.Address }
                };
            }

            // volání informuje BZP plugin o vybrané události
            // BZP plugin v reakci zapne odpovídající checkbox v detail formuláři

            if (_mapBookmark != null)
            {
                // HZS incidents pass their classification id to the bookmark context; any other
                // incident passes 0.
                if (inc.DynamicFeature is IncidentHZS incidentHzs)
                    _mapBookmark.SetContext(incidentHzs.ClassificationId, inc.Id);
                else
                {
                    _mapBookmark.SetContext(0, inc.Id);
                    Logger.LogDebug($"inc.DynamicFeature as IncidentHZS = null");
                }
            }
        }
        else
        {
            if (_ososPlugin is not null)
            {
                _ososPlugin.IncidentInfo = null;
                _ososPlugin.NisIncidentUuid = null;
            }

            _sapViewModel.NisIncidentUuid = null;
        }

        InterfaceCallLogger.LogInformation($"-");

        return result;
    }

    public void ClearSelect()
    {
        InterfaceCallLogger.LogInformation($"+");
        _orViewModel.ClearSelect();
        ClearInfoPluginSelected();

        InterfaceCallLogger.LogInformation($"-");
    }

    public bool SetTracked(long id, Type type, bool tracked)
    {
        InterfaceCallLogger.LogInformation($"* {id};{type};{tracked}");
        var result = _orViewModel.SetTracked(id, type, tracked);
        InterfaceCallLogger.LogInformation($"-");
        return result;
    }

    public void ClearTracked()
    {
        InterfaceCallLogger.LogInformation($"+");
        _orViewModel.ClearTracked();
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// AED, FR and MR vehicles return straight from their specific overloads, skipping the exit
    /// log. Every other vehicle first updates the info-layer position when it is the one currently
    /// shown there, then goes through the general overload.
    /// </summary>
    public bool AddOrUpdateVehicle(Vehicle updatedVehicle)
    {
        InterfaceCallLogger.LogDebug("+");

        bool ret;
        switch (updatedVehicle)
        {
            case VehicleAED aed:
                return _orViewModel.AddOrUpdateVehicle(aed);
            case VehicleFR fr:
                return _orViewModel.AddOrUpdateVehicle(fr);
            case VehicleMR mr:
                return _orViewModel.AddOrUpdateVehicle(mr);
            default:
                // Only point geometries move the info-layer marker; the point is wrapped with
                // spatial reference 5514.
                if (updatedVehicle.Id == _vehiclePositionObject?.Id)
                {
                    if (updatedVehicle.Geometry is Point point)
                    {
                        _vehiclePositionObject.Point =
                            new MapPoint(point.X, point.Y, SpatialReference.Create(5514));
                    }
                }

                ret = _orViewModel.AddOrUpdateVehicle(updatedVehicle);
                break;
        }


        InterfaceCallLogger.LogDebug("-");
        return ret;
    }

    /// <summary>
    /// Vehicles from the provider configured as CasBoatProviderId go to the boat-specific path; all
    /// other providers use the general other-vehicle path.
    /// </summary>
    public bool AddOrUpdateVehicle(OtherVehicle updatedVehicle)
    {
        InterfaceCallLogger.LogDebug("+");
        bool ret = false;
        if (_properties.CasBoatProviderId == updatedVehicle.ProviderId)
            ret = _orViewModel.AddOrUpdateCasBoat(updatedVehicle);
        else
            ret = _orViewModel.AddOrUpdateVehicle(updatedVehicle);

        InterfaceCallLogger.LogDebug("-");
        return ret;
    }

    public bool RemoveVehicle(Vehicle vehicle)
    {
        InterfaceCallLogger.LogDebug($"+ {vehicle.GetType().Name}-{vehicle.Id}");

        var res = _orViewModel.RemoveVehicle(vehicle);

        InterfaceCallLogger.LogDebug($"-");
        return res;
    }

    /// <summary>
    /// Removal mirrors AddOrUpdateVehicle(OtherVehicle): the boat provider id picks the
    /// boat-specific removal.
    /// </summary>
    public bool RemoveOtherVehicle(OtherVehicle vehicle)
    {
        InterfaceCallLogger.LogDebug($"+ Id:{vehicle} provider:{vehicle.ProviderId}");
        bool ret = false;
        if (_properties.CasBoatProviderId == vehicle.ProviderId)
            ret = _orViewModel.RemoveCasBoat(vehicle);
        else
            ret = _orViewModel.RemoveOtherVehicle(vehicle);

        InterfaceCallLogger.LogDebug("-");
        return ret;
    }

    /// <summary>
    /// After the incident is stored, the SaP view model and the caller view model are both told
    /// about the change, even if the view model reported failure.
    /// </summary>
    public bool AddOrUpdateIncident(Incident incident)
    {
        InterfaceCallLogger.LogDebug($"+ {incident}");
        var result = _orViewModel.AddOrUpdateIncident(incident);

        InterfaceCallLogger.LogDebug($"-");
        _sapViewModel.ChangeIncident();

        _callerAmlViewModel.IncidentChanged(incident.Id);

        return result;
    }

    /// <summary>
    /// Besides removing the incident from the view model, the matching Incident entry is dropped
    /// from the info layers so no stale marker remains.
    /// </summary>
    public bool RemoveIncident(long id)
    {
        InterfaceCallLogger.LogDebug($"* {id}");
        var result = _orViewModel.RemoveIncident(id);
        var positionObject = _infoLayers.PositionObjects.FirstOrDefault(x => x.Id == id && x.Type == PositionObjectType.Incident);
        if (positionObject != null) _infoLayers.PositionObjects.Remove(positionObject);

        _sapViewModel.ChangeIncident();

        InterfaceCallLogger.LogDebug($"-");
        return result;
    }

    public async Task<BitmapSource> ExportMapScreenshot(int width, int height, int dpi)
    {
        InterfaceCallLogger.LogInformation($"+ {width};{height};{dpi}");
        var result = await _mapWindow.ExportMapScreenshot(width, height, dpi);
        InterfaceCallLogger.LogInformation($"-");
        return result;
    }

    /// <summary>
    /// Encodes the screenshot as PNG into memory through CreateStreamFromBitmap.
    /// </summary>
    public async Task<MemoryStream> ExportMapScreenshotToStream(int width, int height, int dpi)
    {
        InterfaceCallLogger.LogInformation($"+ {width};{height};{dpi}");
        var bitmapSource = await ExportMapScreenshot(width, height, dpi);
        var result = CreateStreamFromBitmap(bitmapSource);
        InterfaceCallLogger.LogInformation($"-");
        return result;
    }

    /// <summary>
    /// Translates the flag set into layer identifiers for the export service: most flags add the
    /// name of an enum member, SapLayers adds the SaP graphics layer's actual id and
    /// SelectedIncidents adds a fixed layer name. These strings must match the layer ids the
    /// exporter knows. Center and layer list are not logged.
    /// </summary>
    public async Task<BitmapSource> ExportMapAsync(int width, int height, int dpi, Point center, double scale,
        string title, int compositionId, IntegrationExportMapLayers integrationMapLayers)
    {
        InterfaceCallLogger.LogInformation(
            $"+ {width};{height};{dpi};-;{scale};{title};{compositionId};-;-");
        // A HashSet, so the same identifier added twice, for example by overlapping flags, is sent
        // once.
        HashSet<string> mapLayers = new HashSet<string>();
        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.Vehicles))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.VehicleLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.Incidents))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.IncidentLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.FireUnits))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.FireUnitLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.SapLayers))
        {
            mapLayers.Add(_mapVisualizer.SapGraphicsLayer.Id);
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.SelectedIncidents))
        {
            mapLayers.Add("SelectedIncidentsGraphicsLayer");
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.IkisObjektLayer))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.IkisObjektLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.NoteMapGraphicsLayer))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.NoteMapGraphicsLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.SOSGraphicsLayer))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.SOSGraphicsLayer));
        }

        if (integrationMapLayers.HasFlag(IntegrationExportMapLayers.ZpvLayer))
        {
            mapLayers.Add(nameof(IntegrationExportMapLayers.ZpvLayer));
        }

        // The center is taken to be in S-JTSK coordinates whatever the caller intended.
        var mapPoint = new MapPoint(center.X, center.Y, EsriConstants.SpatialReferenceSjtsk);

        var result = await _exportMap.ExportMapAsync(width, height, dpi, mapPoint, scale, title, compositionId,
            mapLayers);
        InterfaceCallLogger.LogInformation($"-");
        return result;
    }
    
    /// <summary>
    /// Encodes a single PNG frame into a new MemoryStream. After Save the stream position is at its
    /// end, so a reader has to seek back to 0 before reading; the caller owns and disposes the
    /// stream.
    /// </summary>
    private System.IO.MemoryStream CreateStreamFromBitmap(BitmapSource bitmap)
    {
        // Create a PngBitmapEncoder to encode the BitmapSource to PNG format
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));

        // Create a MemoryStream to hold the encoded data
        var stream = new MemoryStream();
        encoder.Save(stream);
        return stream;
    }

    /// <summary>
    /// Stores the feature in the model, draws it as a point graphic on the feature layer with a
    /// symbol chosen by type, selection state and Order, and then registers it as selected if it
    /// arrives selected. Its geometry must be a Point; the method always returns true.
    /// </summary>
    public async Task<bool> AddFeature(Feature feature)
    {
        InterfaceCallLogger.LogDebug($"+ id:{feature.Id} selected:{feature.IsSelected}");

        OrModel.HandledFeatures.Add(feature);

        var point = feature.Geometry as Point;
        // Order is passed both as the MapPoint's third coordinate and to the symbol factory, so
        // the same value reaches the graphic and its symbol.
        var mapPoint = new MapPoint(point.X, point.Y, feature.Order);
        var symbol = await feature.FeatureType.GetFeatureSymbol(feature.IsSelected, feature.Order);
        var graphic = new Graphic()
        {
            Symbol = symbol,
            Geometry = mapPoint
        };
        // The "Id" attribute is the only link between a graphic and its Feature; RemoveFeature,
        // UpdateFeature and SelectFeature cast it back to long, so every graphic on this layer
        // must carry a long Id.
        graphic.Attributes.Add("Id", feature.Id);
        graphic.Attributes.Add("Label", feature.Label);
        _mapVisualizer.FeatureGraphicsLayer.Graphics.Add(graphic);

        // force is false because a new feature cannot yet be in the selected collection; only the
        // selected case does anything.
        ProcessFeatureSelection(feature, false);
        
        InterfaceCallLogger.LogDebug($"-");

        return true;
    }

    /// <summary>
    /// Deselects first so the selected collection and info layers drop the feature, then removes
    /// the model entry and the graphic. An unknown id returns false and changes nothing.
    /// </summary>
    public bool RemoveFeature(long id)
    {
        InterfaceCallLogger.LogDebug($"+ {id}");
        var feature = OrModel.HandledFeatures.FirstOrDefault(f => f.Id == id);
        if (feature == null) return false;

        feature.IsSelected = false;
        ProcessFeatureSelection(feature, true);
        OrModel.HandledFeatures.Remove(feature);

        var graphic = _mapVisualizer.FeatureGraphicsLayer.Graphics.FirstOrDefault(g => (long)g.Attributes["Id"] == id);
        _mapVisualizer.FeatureGraphicsLayer.Graphics.Remove(graphic);
        InterfaceCallLogger.LogDebug($"-");
        return true;
    }

    /// <summary>
    /// Copies every field onto the existing instance rather than replacing it, so references held
    /// in the selected collection stay valid; an unknown id is silently ignored. Selection is
    /// re-evaluated with force, then the symbol and position of the graphic are rebuilt.
    /// </summary>
    public async Task UpdateFeature(Feature feature)
    {
        var fr = OrModel.HandledFeatures.FirstOrDefault(f => f.Id == feature.Id);
        if (fr != null)
        {
            fr.IsSelected = feature.IsSelected;
            fr.Label = feature.Label;
            fr.Geometry = feature.Geometry;
            fr.FeatureType = feature.FeatureType;
            fr.Order = feature.Order;
            fr.RuianId = feature.RuianId;

            ProcessFeatureSelection(fr, true);


            var graphic =
                _mapVisualizer.FeatureGraphicsLayer.Graphics.FirstOrDefault(g => (long)g.Attributes["Id"] == feature.Id);

            if (graphic != null)
            {
                graphic.Symbol = await feature.FeatureType.GetFeatureSymbol(feature.IsSelected, feature.Order);
                graphic.Geometry = new MapPoint((feature.Geometry as Point).X, (feature.Geometry as Point).Y,
                    feature.Order);
            }
        }
    }

    /// <summary>
    /// Updates selection state, selected collection and info layers, then swaps the graphic's
    /// symbol; the geometry is left untouched.
    /// </summary>
    public void SelectFeature(long id, bool isSelected)
    {
        Logger.LogDebug($"id:{id}, selected:{isSelected}");
        var feature = OrModel.HandledFeatures.FirstOrDefault(f => f.Id == id);
        if (feature != null)
        {
            feature.IsSelected = isSelected;
            ProcessFeatureSelection(feature, true);

            var graphic =
                _mapVisualizer.FeatureGraphicsLayer.Graphics.FirstOrDefault(g => (long)g.Attributes["Id"] == id);
            if (graphic != null)
            {
                graphic.Symbol = feature.FeatureType.GetFeatureSymbol(isSelected, feature.Order).Result;
            }
        }
    }

    /// <summary>
    /// Adds a selected feature to HandledSelectedFeatures unless already present and shows it in
    /// the info layers. With force, a deselected feature is removed from both. Without force a
    /// deselected feature is left alone.
    /// </summary>
    private void ProcessFeatureSelection(Feature f, bool force)
    {
        if (f.IsSelected)
        {
            if (!OrModel.HandledSelectedFeatures.Contains(f))
                OrModel.HandledSelectedFeatures.Add(f);

            SetFeatureToInfoPlugin(f, true);
        }

        if (force && !f.IsSelected)
        {
            OrModel.HandledSelectedFeatures.Remove(f);
            SetFeatureToInfoPlugin(f, false);
        }
    }

    /// <summary>
    /// Clears the model lists and the graphics layer together but leaves the feature's info-layer
    /// entry as it is.
    /// </summary>
    public bool RemoveAllFeature()
    {
        InterfaceCallLogger.LogDebug($"+");
        OrModel.HandledFeatures.Clear();
        OrModel.HandledSelectedFeatures.Clear();
        _mapVisualizer.FeatureGraphicsLayer.Graphics.Clear();
        InterfaceCallLogger.LogDebug($"-");
        return true;
    }

    /// <summary>
    /// Removes the points and graphics of one track; both queries are materialised with ToList
    /// before removal so the collections are not modified while being enumerated.
    /// </summary>
    public void ClearVehicleHistoryTrack(long trackId)
    {
        InterfaceCallLogger.LogInformation($"+ {trackId}");
        foreach (var point in OrModel.HistoryTrackPoints.Where((item) => item.TrackId == trackId).ToList())
        {
            OrModel.HistoryTrackPoints.Remove(point);
        }

        foreach (var g in _mapVisualizer.HistoryTrackGraphicsLayer.Graphics.Where((g) =>
                     g.Attributes["Id"].Equals(trackId)).ToList())
        {
            _mapVisualizer.HistoryTrackGraphicsLayer.Graphics.Remove(g);
        }

        InterfaceCallLogger.LogInformation($"-");
    }

    public void ClearVehicleHistoryTracks()
    {
        InterfaceCallLogger.LogInformation($"+");
        OrModel.HistoryTrackPoints.Clear();
        _mapVisualizer.HistoryTrackGraphicsLayer.Graphics.Clear();
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Unless add is true, every existing track is cleared first. Each position becomes a model
    /// TrackPoint and a two-part symbol: a size-10 circle in the track colour, outlined crimson for
    /// beacon positions and blue otherwise, plus a size-6 circle offset by 6,6 and turned by the
    /// position's bearing. The map then zooms to the extent of all track graphics.
    /// </summary>
    public void ShowVehicleHistoryTrack(IEnumerable<VehicleHistoryPosition> track, long trackId,
        SolidColorBrush brush, bool add = false)
    {
        InterfaceCallLogger.LogInformation($"+ {track};{trackId};-;{add}");
        if (!add) ClearVehicleHistoryTracks();
        foreach (var position in track)
        {
            // Every position must carry a Point geometry; the cast throws for any other geometry
            // type.
            var trackPoint = new TrackPoint(trackId, ((Point)position.Geometry).X, ((Point)position.Geometry).Y,
                brush, position);
            OrModel.HistoryTrackPoints.Add(trackPoint);

            Graphic graphic = new Graphic(new MapPoint(trackPoint.X, trackPoint.Y));
            graphic.Symbol = new CompositeSymbol
            {
                Symbols =
                {
                    new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, brush.ToColor(), 10)
                    {
                        Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                            position.Beacon ? System.Drawing.Color.Crimson : System.Drawing.Color.Blue, 1)
                    },
                    new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, brush.ToColor(), 6)
                    {
                        OffsetX = 6,
                        OffsetY = 6,
                        Angle = position.Bearing
                    }
                }
            };
            graphic.Attributes.Add("Id", trackId);
            _mapVisualizer.HistoryTrackGraphicsLayer.Graphics.Add(graphic);
        }


        // Not awaited, so the method returns before the zoom completes.
        _mapWindow.ZoomToAsync(_mapVisualizer.HistoryTrackGraphicsLayer.Extent);
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Meteo alarm layers are refreshed by their own plugin; all others by IkisViewModel, after
    /// which the nearby-feature information of the selected incident is recomputed.
    /// </summary>
    public void RefreshFeatureLayer(IntegrationMapLayers layer)
    {
        InterfaceCallLogger.LogInformation($"+ {layer}");
        if (layer == IntegrationMapLayers.MeteoAlarm)
        {
            _meteoAlarmPlugin?.RefreshMeteoAlarm();
        }
        else
        {
            _ikisViewModel.RefreshFeatureLayer(layer);
            // je jedno co uzivatel upravil tak se vrati informace o dotycich se zasahu s planovanymi uzemimi
            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Refresh limited to one feature; the nearby-feature information is recomputed in the same
    /// way.
    /// </summary>
    public void RefreshFeatureLayer(IntegrationMapLayers layer, long featureId)
    {
        InterfaceCallLogger.LogInformation($"+ {layer};{featureId}");
        _ikisViewModel.RefreshFeatureLayer(layer, featureId);
        _orViewModel.SetNearFeatureInfoToSelectedIncident();
        InterfaceCallLogger.LogInformation($"-");
    }

    public void NotifyEndFeatureEdit(long id)
    {
        InterfaceCallLogger.LogInformation($"+");
        _ikisViewModel.EndFeatureEdit(id);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void NotifyEditFeatureMove(long id, Geometry newGeometry)
    {
        InterfaceCallLogger.LogInformation($"+");
        _ikisViewModel.MoveFeatureEdit(id, newGeometry);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause)
    {
        InterfaceCallLogger.LogInformation($"+ {layer};{whereClause}");
        _ikisViewModel.FilterFeatureLayer(layer, whereClause);
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Center, radius and canUserManipulate are passed through; the center is not logged.
    /// </summary>
    public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause, Point center, double radius,
        bool canUserManipulate)
    {
        InterfaceCallLogger.LogInformation($"+ {layer};{whereClause};;{radius}");
        _ikisViewModel.FilterFeatureLayer(layer, whereClause, center, radius, canUserManipulate);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void RemoveFilterFeatureLayer(IntegrationMapLayers layer)
    {
        InterfaceCallLogger.LogInformation($"+ {layer}");
        _ikisViewModel.RemoveFilterFeatureLayer(layer);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void SetFeatureLayerVisibility(IntegrationMapLayers layer, bool isVisible)
    {
        InterfaceCallLogger.LogInformation($"+ {layer} {isVisible}");
        _ikisViewModel.SetFeatureLayerVisibility(layer, isVisible);
        InterfaceCallLogger.LogInformation($"-");
    }

    public bool GetFeatureLayerVisibility(IntegrationMapLayers layer)
    {
        InterfaceCallLogger.LogDebug($"+ {layer}");
        var result = _ikisViewModel.GetFeatureLayerVisibility(layer);
        InterfaceCallLogger.LogDebug($"-");
        return result;
    }

    /// <summary>
    /// Drawing and clearing of lines and circles is delegated to MapVisualizer, keyed by the given
    /// id.
    /// </summary>
    public void DrawLine(IEnumerable<Point> points, SolidColorBrush lineBrush, string labelText, long id)
    {
        InterfaceCallLogger.LogInformation($"+ {points};-;-;{id}");
        _mapVisualizer.AddLineGraphic(points, lineBrush, labelText, id);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void DrawCircle(Point point, int radius, SolidColorBrush circleBrush, string labelText, long id)
    {
        InterfaceCallLogger.LogInformation($"+ {point};-;-;{radius}");
        _mapVisualizer.AddCircleGraphic(point, radius, circleBrush, labelText, id);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void ClearLine(long id)
    {
        InterfaceCallLogger.LogInformation($"+ {id}");
        _mapVisualizer.ClearLineGraphic(id);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void ClearLine()
    {
        InterfaceCallLogger.LogInformation($"+");
        _mapVisualizer.ClearLineGraphic();
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// O2 localisations log their index in addition to the general caller line before being passed
    /// to OrViewModel.
    /// </summary>
    public void SetCaller(Caller caller, GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace lokalizace)
    {
        InterfaceCallLogger.LogInformation(
            $"* caller name: {caller.FullName}; number:{caller.Number}; lokalizace: {lokalizace.Typ}");
        if (lokalizace.Typ == TypLokalizace.O2)
        {
            InterfaceCallLogger.LogInformation($"* Lokalizace: O2; index:{lokalizace.O2.Z} ");
        }

        _orViewModel.SetCaller(caller, lokalizace);
    }

    /// <summary>
    /// Overload for callers shown with a colour and an optional incident id; handled by the caller
    /// view model, not OrViewModel.
    /// </summary>
    public void SetCaller(Caller caller, SolidColorBrush brush, long? incidentId)
    {
        _callerAmlViewModel.SetCaller(caller, brush, incidentId);
    }

    public void SetCallerPolygon(Caller caller, Polygon lokalizace)
    {
        _orViewModel.SetCallerPolygon(caller, lokalizace);
    }

    public void SetCallerCircle(Caller caller, CircleSection lokalizace)
    {
        _orViewModel.SetCallerCircle(caller, lokalizace);
    }

    /// <summary>
    /// The caller is removed from both view models that can display it.
    /// </summary>
    public void RemoveCaller(long id)
    {
        InterfaceCallLogger.LogInformation($"+ {id}");
        _orViewModel.RemoveCaller(id);
        _callerAmlViewModel.RemoveCaller(id);
        InterfaceCallLogger.LogInformation($"-");
    }


    public int IncidentInsideTelephonyAreaCheck(long incidentId)
    {
        InterfaceCallLogger.LogInformation($"+ {incidentId}");
        return _orViewModel.IncidentInsideTelephonyAreaCheck(incidentId);
    }

    /// <summary>
    /// Forwards all routing parameters, including the API key, to the routing view model; the key
    /// is not logged.
    /// </summary>
    public async Task SetRoutingStartEnd(Point start, Point end, IEnumerable<Point> stopPoints, int type,
        int streetViewWidth, int streetViewHeight, bool returnDirections, string apiKey)
    {
        InterfaceCallLogger.LogInformation($"+");
        await _routingViewModel.SetRoutingStartEnd(start, end, stopPoints, type, streetViewWidth, streetViewHeight,
            returnDirections, apiKey);
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Converts the DTO points to System.Windows.Point for IRouting; the route points become the
    /// stop list, and a null route gives an empty list. Without a routing service nothing is drawn.
    /// </summary>
    public void DrawRoutingStartEnd(Point start, Point end, IEnumerable<Point> route, double routeLength,
        int routeTimeSec)
    {
        InterfaceCallLogger.LogInformation($"+");
        if (_routing != null)
        {
            var startPoint = new System.Windows.Point(start.X, start.Y);
            var endPoint = new System.Windows.Point(end.X, end.Y);

            List<System.Windows.Point> stopPointsCollection = new();
            if (route != null)
                route.ForEach(p => stopPointsCollection.Add(new System.Windows.Point(p.X, p.Y)));
            _routing.DrawRouteStartEnd(startPoint, endPoint, stopPointsCollection, routeLength, routeTimeSec);
        }

        InterfaceCallLogger.LogInformation($"-");
    }

    public void RemoveRouting()
    {
        InterfaceCallLogger.LogInformation($"+");
        _routingViewModel.RemoveRouting();
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// Always passes true as the third argument to the planning view model.
    /// </summary>
    public void ShowPlannedRoute(long id, long type)
    {
        InterfaceCallLogger.LogInformation($"+");
        _planningRouteViewModel.ShowPlannedRoute(id, type, true);
        InterfaceCallLogger.LogInformation($"-");
    }

    public void RemovePlannedRoutes()
    {
        InterfaceCallLogger.LogInformation($"+");
        _planningRouteViewModel.ClearPlannedRoutes();
        InterfaceCallLogger.LogInformation($"-");
    }


    /// <summary>
    /// A fixed local file, when present, overrides the passed configuration entirely: its text is
    /// loaded, an information box tells the user, and the argument is ignored. LastConfiguration is
    /// updated only after a successful load; read or load errors are logged and shown.
    /// </summary>
    public void ApplyConfiguration(string configuration)
    {
        if (System.IO.File.Exists(@"C:/Welnevel/privilegedConfig.izsn"))
        {
            InterfaceCallLogger.LogInformation(
                $"Loading configuration from path C:/Welnevel/privilegedConfig.izsn");
            RadWindowHelper.ShowInfoMB($"Loading configuration from path C:/Welnevel/privilegedConfig.izsn",
                "Načtení konfigurace");

            try
            {
                using StreamReader reader = new StreamReader("C:/Welnevel/privilegedConfig.izsn");
                string text = reader.ReadToEnd();
                _propertiesManager.LoadDisplayedProperties(text, new LayerContractResolver());
                LastConfiguration = text;
            }
            catch (Exception e)
            {
                Logger.LogError(e, $"Error while loading configuration");
                RadWindowHelper.ShowErrorMB(e.Message, "Načtení konfigurace");
            }

            InterfaceCallLogger.LogInformation($"-");
            return;
        }

        InterfaceCallLogger.LogInformation($"+ " + configuration);

        // Without a properties manager or with blank text the call is logged but changes nothing,
        // and LastConfiguration keeps its previous value.
        if (_propertiesManager != null && !string.IsNullOrWhiteSpace(configuration))
        {
            _propertiesManager.LoadDisplayedProperties(configuration, new LayerContractResolver());
            LastConfiguration = configuration;
        }

        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    /// The provider list is not used; this overload behaves exactly like the single-argument one.
    /// </summary>
    public void ApplyConfiguration(string configuration, Tuple<int, string>[] otherVehicleProviders)
    {
        ApplyConfiguration(configuration);
    }

    /// <summary>
    /// Returns the id produced by the visualizer for the crosshair.
    /// </summary>
    public async Task<long> SetCrosshair(double x, double y, long id)
    {
        InterfaceCallLogger.LogInformation($"+ {x};{y};{id}");
        var result = await _mapVisualizer.AddCrosshair(x, y, id);
        InterfaceCallLogger.LogInformation($"-");
        return result;
    }

    public void RemoveCrosshair(long id)
    {
        InterfaceCallLogger.LogInformation($"+ {id}");
        _mapVisualizer.RemoveCrosshair(id);
        InterfaceCallLogger.LogInformation($"-");
    }

    /// <summary>
    ///     Zmena mapy, Porovnava extent s identifikacnimy informacemi a v pripade zmeny zneviditelni dotycene graphicsy
    /// </summary>
    /// <param name="extent"></param>
    /// <param name="scale"></param>
    /// <param name="resolution"></param>
    private void mapWindow_MapExtentChanged(Envelope extent, double scale, double resolution)
    {
        // Reacts to every finished extent change: returns until content is rendered, for a null
        // extent or a NaN scale, then refreshes line display, symbol size, scale-dependent
        // graphics, lazy data loading, the cluster popup and text lines for the new extent.
        // Finally it checks whether any tracked item has left the view.
        if (_isContentRendered == false || extent is null || double.IsNaN(scale))
        {
            return;
        }

        if (_orViewModel == null)
        {
            return;
        }

        Logger.LogDebug($"+");

        _orViewModel.ShowSelectedLines();

        _orViewModel.SetSymbolSize(resolution);

        _mapVisualizer.ScaleChanged(scale);

        _ikisViewModel.LazyReload(extent, scale);
        _mapVisualizer.CloseClusterInfoWindow();
        _mapVisualizer.ReloadTextLineGraphic(extent);
        
        // A tracked item counts as out of view when its point geometry does not intersect the
        // extent; items without a point are ignored. The question is asked only while tracking is
        // not paused and no question is already open.
        if (!OrModel.TrackingPaused && OrModel.GetAllTrackedItems().Any(p =>
            {
                var point = p.DynamicFeature.Geometry as Point;
                if (point is null)
                {
                    return false;
                }

                var mapPoint = new MapPoint(point.X, point.Y, EsriConstants.SpatialReferenceSjtsk);

                return !GeometryEngine.Intersects(extent, mapPoint.Extent);
            }) && !_pauseTrackingMbVisible)
        {
            // Yes pauses tracking; no calls TrackFeatures, which follows the tracked items again.
            _pauseTrackingMbVisible = true;
            if (RadWindowHelper.ShowQuestionMB($"Chcete přerušit sledování vozidla?", "Sledování") == true)
            {
                OrModel.TrackingPaused = true;
            }
            else
            {
                _orViewModel.TrackFeatures();
            }

            _pauseTrackingMbVisible = false;
        }

        Logger.LogDebug($"-");
    }

    /// <summary>
    /// While the extent is still changing, the active filter circle's scale and stroke are set from
    /// the current map resolution; resolutions below 0.1 in magnitude are skipped. Example: a
    /// resolution of 2 gives Scale 0.5 and StrokeThickness 8.
    /// </summary>
    private void mapWindow_MapExtentChanging(Envelope extent, double scale, double resolution)
    {
        var qqq = _mapWindow.MapResolution;
        if (Math.Abs(qqq) < 0.1) return;

        if (OrModel.FilterCircle != null && OrModel.FilterCircle.IsActive)
        {
            OrModel.FilterCircle.Scale = 1 / qqq;
            OrModel.FilterCircle.StrokeThickness = 4 * qqq;
        }
    }

    /// <summary>
    ///     Rezim mapy, zajisteni dat pro rezim a nastaveni mapy do rezimu prichozich dat
    /// </summary>
    /// <param name="mapPoint"></param>
    /// <param name="position"></param>
    /// <param name="e"></param>
    private async void mapWindow_MapMouseClick(MapPoint mapPoint, System.Windows.Point position,
        MouseButtonEventArgs e)
    {
        // Click actions depend on ActiveMapTool: create an incident, IKIS object, terminated
        // measure or ZPV at the point, create a feature from the map, or select and add vertices
        // for sirens. The handler is async void, so awaited failures are not observed; it never
        // resets the tool itself.
        if (OrModel == null) return;
        switch (OrModel.ActiveMapTool)
        {
            case OrModel.MapToolEnum.IncidentAdd:
                _orViewModel?.CreateNewIncident(mapPoint, null);
                break;

            case OrModel.MapToolEnum.ObjektAdd:
                if (_ikisViewModel != null)
                {
                    await _ikisViewModel.CreateNewIkisObjekt(mapPoint, null);
                }

                break;

            case OrModel.MapToolEnum.TermActionAdd:
                if (_ikisViewModel != null)
                {
                    await _ikisViewModel.CreateNewTermAction(mapPoint, null);
                }

                break;

            case OrModel.MapToolEnum.ZpvAdd:
                if (_ikisViewModel != null)
                {
                    await _ikisViewModel.CreateNewZpv(mapPoint, null);
                }

                break;
            
            case OrModel.MapToolEnum.NewFeatureFromMap:
                _orViewModel?.NewFeatureFromMap(mapPoint);
                break;

            // Point and polygon siren tools share one call each; the boolean separates select from
            // deselect.
            case OrModel.MapToolEnum.SelectSirenPnt:
            case OrModel.MapToolEnum.DeselectSirenPnt:
                await _ikisViewModel.SelectVoxSirenAtAsync(mapPoint, OrModel.ActiveMapTool == OrModel.MapToolEnum.SelectSirenPnt);
                break;

            case OrModel.MapToolEnum.SelectSirenPoly:
            case OrModel.MapToolEnum.DeselectSirenPoly:
                _ikisViewModel.AddVoxSirenPolygonVertex(mapPoint);
                break;
        }
    }

    /// <summary>
    /// While one of the move tools is active, the moving feature's point geometry follows the
    /// cursor, narrowed to float, and its fence is redrawn. A selected incident being moved also
    /// notifies OrViewModel. Every move, whatever the tool, is then passed to IkisViewModel.
    /// </summary>
    private void mapWindow_MapMouseMoveTrottled(MapPoint position, System.Windows.Input.MouseEventArgs e)
    {
        switch (OrModel.ActiveMapTool)
        {
            case OrModel.MapToolEnum.IncidentMove:
            case OrModel.MapToolEnum.ObjektMove:
            case OrModel.MapToolEnum.FireUnitMove:
            case OrModel.MapToolEnum.TermActionMove:
            case OrModel.MapToolEnum.ZpvMove:
                if (OrModel.MovingFeature != null && OrModel.MovingFeature.DynamicFeature != null &&
                    OrModel.MovingFeature.DynamicFeature.Geometry is Point)
                {
                    (OrModel.MovingFeature.DynamicFeature.Geometry as Point).X =
                        Convert.ToSingle(position.X);
                    (OrModel.MovingFeature.DynamicFeature.Geometry as Point).Y =
                        Convert.ToSingle(position.Y);

                    _mapVisualizer.MoveFeatureFence(position);

                    // pokud se jedna o udalost a je selected 
                    if (OrModel.MovingFeature is MapIncident && (OrModel.MovingFeature as MapIncident).Selected)
                    {
                        // a aktivuj BZP
                        _orViewModel.InicidentMoved();
                    }
                }

                break;
        }

        _ikisViewModel.OnMapMouseMoved(position);
    }

    /// <summary>
    /// Records the click position for the copy commands, then starts a siren rectangle, starts a
    /// vehicle drag, or identifies an incident depending on ActiveMapTool. Setting e.Handled keeps
    /// the map from panning for these gestures.
    /// </summary>
    private async void mapWindow_MapMouseDown(MapPoint mapPoint, System.Windows.Point position,
        MouseButtonEventArgs e)
    {
        _lastClickPosition = mapPoint;
        switch (OrModel.ActiveMapTool)
        {
            case OrModel.MapToolEnum.SelectSirenRect:
            case OrModel.MapToolEnum.DeselectSirenRect:
                // The rectangle runs from here to where the button is released; the map does not pan.
                _ikisViewModel.StartVoxSirenRectSelection(mapPoint);
                e.Handled = true;
                break;

            // With no tool active, pressing on a hovered vehicle starts the drag mode handled by
            // _mapWindow_DroppedGraphic, with the vehicle cursor.
            case OrModel.MapToolEnum.None:
                if (_orViewModel.HoveredMapFeature is MapVehicle)
                {
                    _dragAndDropFeature = _orViewModel.HoveredMapFeature;
                    OrModel.ActiveMapTool = OrModel.MapToolEnum.VehicleDragAndDrop;
                    _mapWindow.SetMapCursor(VehicleCursor);
                    e.Handled = true;
                }

                break;
            // Identification uses zero tolerance and, as with drops, tries the incident layer
            // before the selected-incidents layer.
            case OrModel.MapToolEnum.IncidentSelect:
                var incGraphics =
                    await _mapWindow.IdentifyGraphicsOverlayAsync(_mapVisualizer.IncidentGraphicsLayer, mapPoint,
                        0.0);
                if (incGraphics.Count > 0)
                {
                    var mapFeature = OrModel.HandledIncidents.GetByGraphic(incGraphics[0]);
                    _orViewModel.IdentifiedMapFeature = mapFeature;
                }
                else
                {
                    incGraphics = await _mapWindow.IdentifyGraphicsOverlayAsync(
                        _mapVisualizer.SelectedIncidentsGraphicsLayer, mapPoint, 0.0);
                    if (incGraphics.Count > 0)
                    {
                        var mapFeature = OrModel.HandledSelectedIncident.GetByGraphic(incGraphics[0]);
                        _orViewModel.IdentifiedMapFeature = mapFeature;
                    }
                }

                // Dispatch and combined applications toggle the incident's selection; other
                // application types run the dynamic-feature menu command for the Incident feature
                // type instead.
                if (_controlManager.ApplicationType == ApplicationType.DispatchOnly ||
                    _controlManager.ApplicationType == ApplicationType.Combined)
                {
                    if (_orViewModel.IdentifiedMapFeature != null)
                    {
                        SetSelect(_orViewModel.IdentifiedMapFeature.Id, typeof(MapIncident),
                            !_orViewModel.IdentifiedMapFeature.Selected);
                    }
                }
                else
                {
                    var param = new CmdParam("", null, (int)GeoFeatureType.Incident);
                    if (_orViewModel.DynamicFeatureMenuItemCmd.CanExecute(param))
                        _orViewModel.DynamicFeatureMenuItemCmd.Execute(param);
                }

                // The select tool is a one-shot tool and is switched off after a single press.
                OrModel.ActiveMapTool = OrModel.MapToolEnum.None;
                e.Handled = true;

                break;
        }

        // Evaluated after the tool switch, so a press on the filter circle marks the event handled
        // whichever tool was active.
        if (_ikisViewModel.MoveFilterCircleStart(mapPoint))
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Ends both IKIS mouse interactions on release and reapplies the model's clustering state to
    /// the visualizer.
    /// </summary>
    private void mapWindow_MapMouseUp(MapPoint position, MouseButtonEventArgs e)
    {
        _ikisViewModel.OnMapMouseUp();
        _ikisViewModel.EndVoxSirenRectSelection(position, OrModel.ActiveMapTool == OrModel.MapToolEnum.SelectSirenRect);

        _mapVisualizer.SetClustererIsActive(OrModel.IncClusteringIsActive);
    }


    /// <summary>
    /// Another tool activated under a different sender name resets this plugin's tool; the model's
    /// ToString value serves as this plugin's sender identity.
    /// </summary>
    private void _mapWindow_MapToolActivate(string sender, bool changeCursor)
    {
        if (!sender.Equals(OrModel.ToString()))
        {
            OrModel.ActiveMapTool = OrModel.MapToolEnum.None;
        }
    }

    /// <summary>
    /// Rendering start and end are relayed unchanged to the host.
    /// </summary>
    private void _mapWindow_MapRendered(object sender, EventArgs e)
    {
        _ralriroAdapter.InvokeMapRendered();
    }

    private void _mapWindow_MapRendering(object sender, EventArgs e)
    {
        _ralriroAdapter.InvokeMapRendering();
    }

    /// <summary>
    /// Keeps the model flag and the visualizer clusterer in the same state.
    /// </summary>
    private void _mapWindow_SetClustering(bool isClustering)
    {
        OrModel.IncClusteringIsActive = isClustering;
        _mapVisualizer.SetClustererIsActive(isClustering);
    }

    /// <summary>
    /// Registers the Ctrl+NumPad zoom shortcuts: whole territory, active incident, incident with
    /// caller, caller, all incidents, filter circle, planned routes and all crews. Several are
    /// guarded so they do nothing when there is nothing to show.
    /// </summary>
    private void AddHelpToZoomFunctions()
    {
        _shortcutManager.RegisterShortcut(Key.NumPad0, ModifierKeys.Control, () =>
        {
            _mapWindow.ZoomToAsync(EsriConstants.FullCrExtent);
        }, "Výřez celé území", 10);

        _shortcutManager.RegisterShortcut(Key.NumPad1, ModifierKeys.Control, () =>
        {
            _orViewModel.ZoomToSelected();
        }, "Výřez na aktivní událost", 11);

        _shortcutManager.RegisterShortcut(Key.NumPad2, ModifierKeys.Control, () =>
        {
            if (_orViewModel.IsCallerActive) _orViewModel.ZoomToIncAndCaller();
        }, "Výřez na aktivní událost a volajícího", 12);

        _shortcutManager.RegisterShortcut(Key.NumPad3, ModifierKeys.Control, () =>
        {
            if (OrModel.CallerGraphic != null) _orViewModel.ZoomToCaller();
        }, "Výřez na volajícího", 13);

        _shortcutManager.RegisterShortcut(Key.NumPad4, ModifierKeys.Control, () =>
        {
            _orViewModel.ZoomToMapFeatures(OrModel.AllHandledIncidents);
        }, "Výřez na všechny událost", 14);

        // The ids of the filter-circle and planned-route shortcuts are kept so
        // _properties_CommonPropertiesUpdated can remove them in ZZS mode.
        _shortcutZoomToFilterCircleID = _shortcutManager.RegisterShortcut(Key.NumPad5, ModifierKeys.Control, () =>
        {
            // The filter circle counts as shown only when some decoration graphic carries a
            // FilterCircle in its DataContext attribute.
            if (_mapVisualizer.DecorationsGraphicsLayer.Graphics.FirstOrDefault(graphic =>
                        graphic.Attributes.ContainsKey("DataContext") &&
                        graphic.Attributes["DataContext"] is FilterCircle) != null)
            {
                _ikisViewModel.ZoomToFilterCircle();
            }
        }, "Výřez na filtrovací kružnici", 15);

        _shortcutZoomToPlannedRoutesID = _shortcutManager.RegisterShortcut(Key.NumPad6, ModifierKeys.Control, () =>
        {
            if (_planningRouteViewModel.IsRouteShown) _mapVisualizer.ZoomToPlannedRoutes();
        }, "Výřez na dojezdové trasy", 16);


        _shortcutManager.RegisterShortcut(Key.NumPad9, ModifierKeys.Control, () =>
        {
            _orViewModel.ZoomToMapFeatures(OrModel.HandledVehicles.Items);
        }, "Výřez na všechny posádky", 19);
    }

    private int _shortcutZoomToFilterCircleID;
    private int _shortcutZoomToPlannedRoutesID;
    private IExpanderManager _expanderControler;
    private IConfiguration _configuration;
    private IExportMap _exportMap;

    /// <summary>
    /// Runs whenever common properties change: rebuilds the visibility tree, reloads the IKIS data
    /// access objects, replays the extent handler, and updates the overview map, siren check box,
    /// siren layer, the dispatch filter and scale-dependent graphics. It is async void, so an
    /// exception after the await is not observed by the raiser.
    /// </summary>
    private async void _properties_CommonPropertiesUpdated()
    {
        UpdateVisibilityTree();

        // Clearing before the awaited initialisation means the data access objects are absent
        // while initialisation runs.
        _ikisViewModel.ClearDAOs();
        await _ikisViewModel.InitializeDAOs();

        mapWindow_MapExtentChanged(_mapWindow.GetExtent(), _mapWindow.GetScale(), _mapWindow.MapResolution);

        _orGisOverviewMap.UpdateVisibilityLayers(_properties.IncidentOverviewIsVisible,
            _properties.IsShowIncidentInOverviewMap,
            _properties.IsShowProximityCircleOverviewMap);

        var sirenExpander =
            _controlManager.GetMenuControl(typeof(DynamicLayersVisibilityExpander)) as
                DynamicLayersVisibilityExpander;
        if (sirenExpander != null)
        {
            // The siren check box is collapsed when no siren URL is configured; with a URL it
            // follows ShowDynamicLayerSiren.
            sirenExpander.ShowSireneCheckBox.Visibility = string.IsNullOrWhiteSpace(_properties.SireneUrl)
                ? Visibility.Collapsed
                : _properties.ShowDynamicLayerSiren
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        _mapVisualizer.ResetSireneLayer();

        // Reapplies the current state of the filter toggle so the layer filters survive a
        // configuration change.
        if (_controlManager.ApplicationType == ApplicationType.DispatchOnly ||
            _controlManager.ApplicationType == ApplicationType.Combined)
        {
            if (_controlManager.GetMenuControl(typeof(FilterProVyjezdRibbonButton)).Control is
                RadRibbonToggleButton filterSpojarRibbonButton)
            {
                SetFilterSpojar(filterSpojarRibbonButton.IsChecked.GetValueOrDefault());
            }
        }

        _mapVisualizer.ScaleChanged(_mapWindow.GetScale());

        // In ZZS mode the filter-circle and planned-route shortcuts are removed.
        if (_properties.IsZZS)
        {
            _shortcutManager.RemoveShortcut(_shortcutZoomToFilterCircleID);
            _shortcutManager.RemoveShortcut(_shortcutZoomToPlannedRoutesID);
        }
    }

    /// <summary>
    /// Rebuilds tree membership from the current properties: groups and children are removed and
    /// re-added according to their flags, then each node's layer visibility is set from its check
    /// state and the tree view is refreshed.
    /// </summary>
    private void UpdateVisibilityTree()
    {
        OrModel.BaseObjectsVisibility.Remove(OrModel.IncAndObjVisibility);
        OrModel.IncAndObjVisibility.Objects.Remove(OrModel.IncidentsVisibility);
        OrModel.IncAndObjVisibility.Objects.Remove(OrModel.TmosVisibility);
        OrModel.IncAndObjVisibility.Objects.Remove(OrModel.IkisObjectsVisibility);
        if (_properties.ShowDynamicLayerIncident)
        {
            OrModel.IncAndObjVisibility.Objects.Add(OrModel.IncidentsVisibility);
        }

        // Unlike CreateVisibilityTree, terminated measures and IKIS objects are offered only when
        // the active connection is HZS.
        if (_properties.ActiveConnection == OrGISPluginProperties.ConnectionType.HZS)
        {
            if (_properties.ShowDynamicLayerTmi)
            {
                OrModel.IncAndObjVisibility.Objects.Add(OrModel.TmosVisibility);
            }

            if (_properties.ShowDynamicLayerIkisObject)
            {
                OrModel.IncAndObjVisibility.Objects.Add(OrModel.IkisObjectsVisibility);
            }
        }

        if (OrModel.IncAndObjVisibility.Objects.Any())
        {
            OrModel.BaseObjectsVisibility.Add(OrModel.IncAndObjVisibility);
        }

        OrModel.BaseObjectsVisibility.Remove(OrModel.AllSapVisibility);
        if (_properties.ShowDynamicLayerSap)
        {
            OrModel.BaseObjectsVisibility.Add(OrModel.AllSapVisibility);
        }

        // AllOtherVehiclesVisibility can be null when no other vehicle layers were set up;
        // SetVisibleToLayer passes over null entries through its null-conditional operators.
        OrModel.BaseObjectsVisibility.Remove(OrModel.AllOtherVehiclesVisibility);
        if (_properties.ShowDynamicLayerOtherVehicle)
        {
            OrModel.BaseObjectsVisibility.Add(OrModel.AllOtherVehiclesVisibility);
        }

        SetVisibleToLayer(OrModel.BaseObjectsVisibility);

        _dynamicLayerVisibilityExpander.VisibilityTreeView.RadTreeView.Items.Refresh();
    }

    /// <summary>
    /// Recursive: each node applies its IsChecked to its layer, then its children do the same; null
    /// lists and null nodes are skipped.
    /// </summary>
    private void SetVisibleToLayer(List<VisibilityObject> visibilityObjects)
    {
        visibilityObjects?.ForEach(o =>
        {
            o?.SetLayerVisibleFromIsChecked();

            SetVisibleToLayer(o?.Objects);
        });
    }

    /// <summary>
    /// After a bookmark context is loaded, layer visibility is the source of truth and every check
    /// state is copied back from it. Parent nodes are checked when any of their child layers is
    /// visible, e.g. vehicles hidden but SaP visible leaves the SaP group checked.
    /// </summary>
    private void _mapBookmark_ContextLoaded()
    {
        if (_mapVisualizer.SireneFeatureLayer != null)
        {
            _mapVisualizer.SireneLayerVisible = _mapVisualizer.SireneFeatureLayer.IsVisible;
        }

        _ikisViewModel.ShowFireUnits = _mapVisualizer.FireUnitGraphicsLayer.IsVisible;
        _ikisViewModel.ShowZpv = _mapVisualizer.ZpvGraphicsLayer.IsVisible;
        _ikisViewModel.ShowVoxSiren = _mapVisualizer.VoxSireneGraphicsLayer.IsVisible;
        _ikisViewModel.ShowPegas = _mapVisualizer.PegasGraphicsLayer.IsVisible;

        OrModel.VehiclesVisibility.IsChecked = _mapVisualizer.VehicleGraphicsLayer.IsVisible;
        OrModel.SapVisibility.IsChecked = _mapVisualizer.SapGraphicsLayer.IsVisible;
        OrModel.TraceVisbility.IsChecked = _mapVisualizer.TraceGraphicsLayer.IsVisible;
        OrModel.AllSapVisibility.IsChecked = _mapVisualizer.VehicleGraphicsLayer.IsVisible ||
                                             _mapVisualizer.SapGraphicsLayer.IsVisible ||
                                             _mapVisualizer.TraceGraphicsLayer.IsVisible;

        OrModel.IncidentsVisibility.IsChecked = _mapVisualizer.IncidentGraphicsLayer.IsVisible;
        OrModel.TmosVisibility.IsChecked = _mapVisualizer.TermActionGraphicsLayer.IsVisible;
        OrModel.IkisObjectsVisibility.IsChecked = _mapVisualizer.IkisObjektGraphicsLayer.IsVisible;
        OrModel.IncAndObjVisibility.IsChecked = _mapVisualizer.IncidentGraphicsLayer.IsVisible ||
                                                _mapVisualizer.TermActionGraphicsLayer.IsVisible ||
                                                _mapVisualizer.IkisObjektGraphicsLayer.IsVisible;

        _ikisViewModel.ShowActualCamp = _mapVisualizer.CampActualFakeGraphicsLayer.IsVisible;
        _ikisViewModel.ShowPlannedCamp = _mapVisualizer.CampPlannedFakeGraphicsLayer.IsVisible;
        _ikisViewModel.ShowCamp = _mapVisualizer.CampGraphicsLayer.IsVisible;
        _ikisViewModel.ShowFeature = _mapVisualizer.FeatureGraphicsLayer.IsVisible;
        _ikisViewModel.ShowCasBoat = _mapVisualizer.CasBoatGraphicsLayer.IsVisible;
        _ikisViewModel.ShowAed = _mapVisualizer.AedGraphicsLayer.IsVisible;
        _ikisViewModel.ShowFr = _mapVisualizer.FrGraphicsLayer.IsVisible;
        _ikisViewModel.ShowMr = _mapVisualizer.MrGraphicsLayer.IsVisible;

        if (OrModel.AllOtherVehiclesVisibility != null)
        {
            foreach (var visibilityObject in OrModel.AllOtherVehiclesVisibility.Objects)
            {
                // Other vehicle nodes are matched to layers by name; a node without a matching
                // layer ends up unchecked.
                visibilityObject.IsChecked = _mapVisualizer.OtherVehicleLayers
                    .FirstOrDefault(layer => layer.Name == visibilityObject.Name)?.Layer?.IsVisible ?? false;
            }

            OrModel.AllOtherVehiclesVisibility.IsChecked =
                OrModel.AllOtherVehiclesVisibility.Objects.Exists(o => o.IsChecked);
        }

        // Lets the visualizer finish its own context handling, then refreshes the map extent.
        _mapVisualizer.ContextLoaded();
        _mapWindow.RefreshExtent();
    }


    private void SpatialOnSetCollection()
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// One id per handled vehicle that has a call sign, taken from the string hash of the trimmed,
    /// lower-cased call sign widened to long; for example " Abc 1 " and "abc 1" give the same
    /// value.
    /// </summary>
    public List<long> VehiclesIds => OrModel.HandledVehicles
        .Where(vehicle => !string.IsNullOrWhiteSpace(vehicle.CallSign))
        .Select(vehicle => Convert.ToInt64(vehicle.CallSign.Trim().ToLower().GetHashCode())).ToList();

    public ObservableCollection<SapObject> LoadedSapCollection { get; private set; }

    /// <summary>
    /// Nastaveni informace o vybrane informaci i infoplugin
    /// </summary>
    /// <param name="inc"></param>
    /// <param name="select"></param>
    public void SetIncToInfoPlugin(MapIncident inc, bool select)
    {
        // Without info layers nothing is recorded. Selecting updates the existing Incident entry
        // with the same id or adds a new one labelled with the id and, for HZS incidents, their
        // classification; deselecting removes that entry. An incident without point geometry is
        // not added.
        if (_infoLayers?.PositionObjects is null)
        {
            return;
        }

        if (select)
        {
            if ((inc?.DynamicFeature?.Geometry as Point) is not { } point)
            {
                return;
            }

            // The point is created without a spatial reference.
            var mapPoint = new MapPoint(point.X, point.Y);

            var pos = _infoLayers.PositionObjects.FirstOrDefault(x =>
                x.Type == PositionObjectType.Incident && x.Id == inc.DynamicFeature.Id);
            if (pos != null)
            {
                pos.Point = mapPoint;
            }
            else
            {
                var positionObject = new PositionObject("Událost: " + inc.DynamicFeature.Id.ToString(),
                    inc.DynamicFeature.Id, mapPoint, PositionObjectType.Incident,
                    (inc.DynamicFeature as IncidentHZS)?.ClassificationId);
                _infoLayers.PositionObjects.Add(positionObject);
            }
        }
        else
        {
            if (inc != null)
            {
                var positionObject = _infoLayers.PositionObjects.FirstOrDefault(x =>
                    x.Id == inc.DynamicFeature.Id && x.Type == PositionObjectType.Incident);
                _infoLayers.PositionObjects.Remove(positionObject);
            }
        }
    }

    /// <summary>
    /// Nastaveni informace o vybrane informaci i infoplugin
    /// </summary>
    /// <param name="f"></param>
    /// <param name="select"></param>
    public void SetFeatureToInfoPlugin(Feature f, bool select)
    {
        // At most one feature is shown in the info layers: selecting replaces any earlier entry
        // with a new one labelled by the feature's label, and deselecting removes it only when it
        // belongs to this feature. The feature's geometry must be a Point.
        if (select)
        {
            if (_featurePositionObject != null)
            {
                _infoLayers?.PositionObjects.Remove(_featurePositionObject);
            }

            var point = f.Geometry as Point;
            var mapPoint = new MapPoint(point.X, point.Y);
            _featurePositionObject = new PositionObject("Místopis: " + f.Label, f.Id,
                mapPoint);
            _infoLayers?.PositionObjects.Add(_featurePositionObject);
        }
        else
        {
            if (_featurePositionObject?.Id == f.Id)
            {
                _infoLayers?.PositionObjects.Remove(_featurePositionObject);
                _featurePositionObject = null;
            }
        }
    }

    /// <summary>
    /// At most one vehicle entry exists; selecting always replaces it, and deselecting removes it
    /// whichever vehicle it belongs to.
    /// </summary>
    private void SetVehicleToInfoPlugin(MapVehicle vehicle, bool select)
    {
        if (select)
        {
            if (_vehiclePositionObject != null)
            {
                _infoLayers?.PositionObjects.Remove(_vehiclePositionObject);
            }

            _vehiclePositionObject = new PositionObject("Vozidlo: " + vehicle.DynamicFeature.Id.ToString(),
                vehicle.DynamicFeature.Id,
                vehicle.MapPoint);
            _infoLayers?.PositionObjects.Add(_vehiclePositionObject);
        }
        else
        {
            if (_vehiclePositionObject != null)
            {
                _infoLayers?.PositionObjects.Remove(_vehiclePositionObject);
                _vehiclePositionObject = null;
            }
        }
    }

    /// <summary>
    /// Removes every Incident entry plus the single feature and vehicle entries; the incident list
    /// is copied first so it can be removed from while iterating.
    /// </summary>
    private void ClearInfoPluginSelected()
    {
        var feature = _infoLayers?.PositionObjects.Where(x => x.Type == PositionObjectType.Incident).ToList();
        if (feature != null)
        {
            foreach (var positionObject in feature)
            {
                _infoLayers?.PositionObjects.Remove(positionObject);
            }
        }

        if (_featurePositionObject != null)
        {
            _infoLayers?.PositionObjects.Remove(_featurePositionObject);
            _featurePositionObject = null;
        }

        if (_vehiclePositionObject != null)
        {
            _infoLayers?.PositionObjects.Remove(_vehiclePositionObject);
            _vehiclePositionObject = null;
        }
    }

    /// <summary>
    /// Converts the last mouse-down position to WGS84 and copies a web-map search link to the
    /// clipboard, with converted element 1 before element 0. Invariant culture gives a dot decimal
    /// separator; the Replace keeps any comma out of the text. A failed conversion copies nothing.
    /// </summary>
    private void CopySeznamPosition()
    {
        if (_lastClickPosition == null) return;

        var latLon = CoordinateConverter.Convert(new double[] { _lastClickPosition.X, _lastClickPosition.Y },
            CoordinateConverter.EPSGCodes.Krovak_East_North_102067, CoordinateConverter.EPSGCodes.WGS84_4326);

        if (latLon == null || latLon.Length < 2) return;

        Clipboard.SetText("http://mapy.cz/zakladni?q=" +
                          latLon[1].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.') + "," +
                          latLon[0].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.'));
    }

    /// <summary>
    /// Same conversion, copied as the two values separated by a space with no link prefix.
    /// </summary>
    private void CopyPositionForSpojar()
    {
        if (_lastClickPosition == null) return;

        var latLon = CoordinateConverter.Convert(new double[] { _lastClickPosition.X, _lastClickPosition.Y },
            CoordinateConverter.EPSGCodes.Krovak_East_North_102067, CoordinateConverter.EPSGCodes.WGS84_4326);

        if (latLon == null || latLon.Length < 2) return;
        Clipboard.SetText(
            latLon[1].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.') + " " +
            latLon[0].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.'));
    }

    /// <summary>
    /// Same conversion and element order as CopySeznamPosition, only with a different link prefix.
    /// </summary>
    private void CopyGooglePosition()
    {
        if (_lastClickPosition == null) return;

        var latLon = CoordinateConverter.Convert(new double[] { _lastClickPosition.X, _lastClickPosition.Y },
            CoordinateConverter.EPSGCodes.Krovak_East_North_102067, CoordinateConverter.EPSGCodes.WGS84_4326);

        if (latLon == null || latLon.Length < 2) return;
        Clipboard.SetText("http://maps.google.com/maps?q=" +
                          latLon[1].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.') + "," +
                          latLon[0].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.'));
    }

    /// <summary>
    /// Formats decimal degrees as degrees, minutes and seconds; the sign stays only on the degrees.
    /// Example: 14.5 gives 14°30'00.00"; -14.5 gives -14°30'00.00". The seconds use the current
    /// culture's decimal separator.
    /// </summary>
    private static string WgsToString(double v)
    {
        var str = "";
        var trunc = Math.Truncate(v);
        str += $"{trunc}°";
        var f = Math.Abs((v - trunc) * 60);
        var f2 = Math.Abs(Math.Truncate(f));
        str += $"{f2:00}'";
        var f3 = (f - f2) * 60;
        str += $"{f3:00.00}\"";
        return str;
    }

    /// <summary>
    /// The number is normalised before the host places the call.
    /// </summary>
    public void MakeCall(string number, string description)
    {
        var normalized = CallUtils.NormalizeNumber(number);
        _ralriroAdapter.InvokePhoneCall(normalized, description);
    }

    /// <summary>
    /// Metoda pro propojeni rozhrani s inetrnim rozhranim pluginu
    /// </summary>
    public void GenerateWsdpPdf(WsdpType wsdpType, long id)
    {
        // The public type is mapped to the internal enum by member name; names without a match are
        // answered at once with a "bad wsdp type" completion and no data. Without a WSDP plugin a
        // valid type produces no call and no completion.
        if (System.Enum.TryParse(wsdpType.ToString(), out WsdpTypeEnum result))
        {
            _wsdpPlugin?.GenerateWsdpPdf(result, id);
        }
        else
        {
            _ralriroAdapter.InvokeWsdpGenerationCompleted(id, $"bad wsdp type", null, null);
        }
    }

    /// <summary>
    /// The Ppl drawing calls are forwarded unchanged to their view models.
    /// </summary>
    public async Task DrawPplAsync(long idJpo)
    {
        await _pplViewModel.DrawPplAsync(idJpo);
    }

    public void ClearDrawPpl()
    {
        _pplViewModel.ClearDrawPpl();
    }

    public async Task DrawPplRoutesAsync(long idPpl, IEnumerable<int> stupne)
    {
        await _pplRoutesViewModel.DrawPplRoutesAsync(idPpl, stupne);
    }
    public void ClearDrawPplRoutes()
    {
        _pplRoutesViewModel.ClearDrawPplRoutes();
    }

    /// <summary>
    /// Completion results from the WSDP plugin are relayed to the host unchanged, including the
    /// data and the file path.
    /// </summary>
    private void WsdpPluginOnGenerationCompleted(long id, string res, byte[] data, string filePath)
    {
        _ralriroAdapter.InvokeWsdpGenerationCompleted(id, res, data, filePath);
    }

    /// <summary>
    /// Reports a point chosen on the map to the host as plain X and Y values.
    /// </summary>
    public void NewFeatureFromMapEventInvoke(MapPoint mapPoint)
    {
        _ralriroAdapter.InvokeNewFeatureFromMapEvent(mapPoint.X, mapPoint.Y);
    }

    public void FeaturedSelected(long featureId)
    {
        _ralriroAdapter.InvokeFeatureSelected(featureId);
    }
}
