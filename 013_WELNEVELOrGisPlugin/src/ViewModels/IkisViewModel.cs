/*
 * Keeps the show/hide state of the plugin's dynamic map layers and keeps the model's feature
 * collections in step with it, reloading each collection from its data-access object for the
 * current map extent and scale, or clearing it when its layer is hidden or zoomed too far out.
 * Collaborators are resolved from the service provider in OnImportsSatisfied, which then runs
 * Init. InitializeHandlers, InitializeControls and InitializeDAOs all read those resolved fields,
 * so they must run after it. InitializeControls binds ribbon buttons, context-menu items and
 * expander checkboxes to this class, to OrModel and to the plugin properties, so checking a box
 * runs a setter and then OnPropertyChanged. The class also tracks dragging of the filter circle,
 * creates temporary features at a clicked point and reports them to the adapter, and keeps the vox
 * siren selection, all through state shared in OrModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System;
using System.Collections.Generic;
using Esri.ArcGISRuntime.UI;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Oracle.ManagedDataAccess.Client;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;
using TelerikUtils;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.MenuItems;
using WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;
using WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;
using WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;
using WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;
using WELNEVEL.OrGISPlugin.MenuItems.VisibilityExpander;
using WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;
using WELNEVEL.OrGISPlugin.Utils;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;
using Envelope = Esri.ArcGISRuntime.Geometry.Envelope;
using Geometry = GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry;
using DrawMode = System.Windows.Forms.DrawMode;
using Graphic = Esri.ArcGISRuntime.UI.Graphic;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using BooleanToVisibilityConverter = System.Windows.Controls.BooleanToVisibilityConverter;
using ConnectionTypeEnum = WELNEVEL.OrGISPlugin.OrGISPluginProperties.ConnectionType;


namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class IkisViewModel: INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Source for every collaborator field below. Those fields stay null until
        /// OnImportsSatisfied resolves them, so no other member may be used before that call.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Besides outside bindings, Init subscribes this class's own OnPropertyChanged to this
        /// event, so raising a Show* property both updates the UI and starts the matching erase or
        /// reload.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private static readonly ILogger<IkisViewModel> Logger = ApplicationLogging.CreateLogger<IkisViewModel>();
        /// <summary>
        /// Logger created under the fixed category name "OperatorLogger"; the Create* methods write
        /// their records of newly placed features to it, apart from the debug output of Logger.
        /// </summary>
        private static readonly ILogger OperatorLogger = ApplicationLogging.CreateLogger("OperatorLogger");
        /// <summary>
        /// Used by InitializeDAOs as the notification title, or as the message box caption, when
        /// setting up the database connection throws.
        /// </summary>
        private const string ChybaPriInicializaciPripojeniNaIsOr = "Chyba při inicializaci připojení na databázi IS OŘ";

        #region Properties 
        /// <summary>
        /// Each of these setters raises PropertyChanged even when the new value equals the old one,
        /// so OnPropertyChanged reruns its erase or full reload every time a setter is hit,
        /// including by a TwoWay binding.
        /// </summary>
        public bool ShowFireUnits { get { return _showFireUnits; } set { _showFireUnits = value; PropertyChanged.Raise(() => ShowFireUnits); } }
        public bool ShowZpv { get { return _showZpv; } set { _showZpv = value; PropertyChanged.Raise(() => ShowZpv); } }
        public bool ShowVoxSiren { get { return _showVoxSiren; } set { _showVoxSiren = value; PropertyChanged.Raise(() => ShowVoxSiren); } }
        public bool ShowCamp { get { return _showCamp; } set { _showCamp = value; PropertyChanged.Raise(() => ShowCamp); } }
        public bool ShowActualCamp { get { return _showActualCamp; } set { _showActualCamp = value; PropertyChanged.Raise(() => ShowActualCamp); } }
        public bool ShowPlannedCamp { get { return _showPlannedCamp; } set { _showPlannedCamp = value; PropertyChanged.Raise(() => ShowPlannedCamp); } }
        public bool ShowPegas { get { return _showPegas; } set { _showPegas = value; PropertyChanged.Raise(() => ShowPegas); } }
        /// <summary>
        /// ShowFeature has no data-access object behind it; OnPropertyChanged only flips
        /// FeatureGraphicsLayer.IsVisible for it, with no reload.
        /// </summary>
        public bool ShowFeature { get { return _showFeature; } set { _showFeature = value; PropertyChanged.Raise(() => ShowFeature); } }

        /// <summary>
        /// Every layer starts shown. OnPropertyChanged does not run for these initial values, so
        /// layer visibility at start comes from the graphics layers themselves.
        /// </summary>
        private bool _showFireUnits = true;
        private bool _showZpv = true;
        private bool _showPegas = true;
        private bool _showCamp = true;
        private bool _showActualCamp = true;
        private bool _showPlannedCamp = true;
        private bool _showVoxSiren = true;
        private bool _showFeature = true;

        private bool _incidentLayerVisible = true;

        /// <summary>
        /// Computed on every read, with no change notification raised for it, so ReloadAsync and
        /// FilterFeatureLayer read it at the moment they decide. It is true only when both model
        /// checkboxes are checked and the map scale is a number below ObjectsScaleThreshold.
        /// Example: threshold 10000, scale 5000 gives true, scale 10000 or 20000 gives false.
        /// </summary>
        public bool IkisObjectsVisible
        {
            get
            {
                // GetScale is queried on each read. A NaN scale makes the property false before it
                // is compared with the threshold.
                var scale = _mapWindow.GetScale();

                return _orModel.IkisObjectsVisibility.IsChecked
                       && _orModel.IncAndObjVisibility.IsChecked
                       && !double.IsNaN(scale) && scale < _properties.ObjectsScaleThreshold;
            }
        }

        /// <summary>
        /// Same rule as IkisObjectsVisible, but it uses the TmosVisibility checkbox and
        /// TermActionScaleThreshold. ReloadAsync and RaloadTermActionFeaturesAsync erase the term
        /// actions when this is false.
        /// </summary>
        public bool TermActionsVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return _orModel.TmosVisibility.IsChecked
                       && _orModel.IncAndObjVisibility.IsChecked
                       && !double.IsNaN(scale) && scale < _properties.TermActionScaleThreshold;
            }
        }
        /// <summary>
        /// Unlike the two properties above, this depends on this class's own ShowCamp flag and not
        /// on OrModel checkboxes. The comparison is strict, so at a scale exactly equal to
        /// CampScaleThreshold the camps are erased.
        /// </summary>
        public bool CampVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return ShowCamp
                       && !double.IsNaN(scale) && scale < _properties.CampScaleThreshold;
            }
        }

        /// <summary>
        /// ZPV features load only while ShowZpv is set and the scale is a number below
        /// ZpvScaleThreshold; otherwise ReloadAsync clears HandledZpvFeatures.
        /// </summary>
        public bool ZpvVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return ShowZpv
                       && !double.IsNaN(scale) && scale < _properties.ZpvScaleThreshold;
            }
        }

        /// <summary>
        /// Gate for the vox siren reload. It combines the ShowVoxSiren checkbox with
        /// VoxSirenScaleThreshold in the same strict below-threshold way.
        /// </summary>
        public bool VoxSirenVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return ShowVoxSiren
                       && !double.IsNaN(scale) && scale < _properties.VoxSirenScaleThreshold;
            }
        }

        /// <summary>
        /// Gate for the Pegas reload. Pegas is reloaded without an extent, yet this scale test
        /// still decides whether it is loaded or erased.
        /// </summary>
        public bool PegasVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return ShowPegas
                       && !double.IsNaN(scale) && scale < _properties.PegasScaleThreshold;
            }
        }

        /// <summary>
        /// Gate for the full fire-unit reload. When it is false, ReloadAsync may still keep the
        /// embedded fire units instead of clearing everything.
        /// </summary>
        public bool FireUnitsVisible
        {
            get
            {
                var scale = _mapWindow.GetScale();

                return ShowFireUnits
                       && !double.IsNaN(scale) && scale < _properties.FireUnitScaleThreshold;
            }
        }

        /// <summary>
        /// Depends only on the two model checkboxes; there is no scale threshold for incidents.
        /// </summary>
        public bool IncidentLayerVisible
        {
            get { return _orModel.IncAndObjVisibility.IsChecked && _orModel.IncidentsVisibility.IsChecked; }
        }

        /// <summary>
        /// These five flags are recomputed in _properties_CommonPropertiesUpdated and are bound to
        /// the Visibility of the matching expander checkboxes and the camp tree view.
        /// </summary>
        private bool _enabledFeatureLayerZpv;
        public bool EnabledFeatureLayerZpv { get { return _enabledFeatureLayerZpv; } set { _enabledFeatureLayerZpv = value; PropertyChanged.Raise(() => EnabledFeatureLayerZpv); } }
        private bool _enabledFeatureLayerPegas;
        public bool EnabledFeatureLayerPegas { get { return _enabledFeatureLayerPegas; } set { _enabledFeatureLayerPegas = value; PropertyChanged.Raise(() => EnabledFeatureLayerPegas); } }
        private bool _enabledFeatureLayerVoxSirene;
        public bool EnabledFeatureLayerVoxSirene { get { return _enabledFeatureLayerVoxSirene; } set { _enabledFeatureLayerVoxSirene = value; PropertyChanged.Raise(() => EnabledFeatureLayerVoxSirene); } }
        private bool _enabledFeatureLayerJpo;
        public bool EnabledFeatureLayerJpo { get { return _enabledFeatureLayerJpo; } set { _enabledFeatureLayerJpo = value; PropertyChanged.Raise(() => EnabledFeatureLayerJpo); } }
        private bool _enabledFeatureLayerCamp;
        public bool EnabledFeatureLayerCamp { get { return _enabledFeatureLayerCamp; } set { _enabledFeatureLayerCamp = value; PropertyChanged.Raise(() => EnabledFeatureLayerCamp); } }

        /// <summary>
        /// Unlike the Show* flags handled in OnPropertyChanged, this setter sets the graphics
        /// layer's visibility directly and neither erases nor reloads anything; the same holds for
        /// ShowAed, ShowFr and ShowMr.
        /// </summary>
        public bool ShowCasBoat
        {
            get { return _showCasBoat; }
            set
            {
                _showCasBoat = value;
                _mapVisualizer.CasBoatGraphicsLayer.IsVisible = value;
                PropertyChanged.Raise(() => ShowCasBoat);
            }
        }

        /// <summary>
        /// Hides or shows AedGraphicsLayer straight away. SetFeatureLayerVisibility changes the
        /// same layer for IntegrationMapLayers.JPO without updating this flag.
        /// </summary>
        public bool ShowAed
        {
            get { return _showAed; }
            set
            {
                _showAed = value;
                _mapVisualizer.AedGraphicsLayer.IsVisible = value;
                PropertyChanged.Raise(() => ShowAed);
            }
        }

        /// <summary>
        /// Drives FrGraphicsLayer, which SetFeatureLayerVisibility also changes for the JSDHZS
        /// layer value.
        /// </summary>
        public bool ShowFr
        {
            get { return _showFr; }
            set
            {
                _showFr = value;
                _mapVisualizer.FrGraphicsLayer.IsVisible = value;
                PropertyChanged.Raise(() => ShowFr);
            }
        }

        /// <summary>
        /// Drives MrGraphicsLayer, which SetFeatureLayerVisibility also changes for the JRES layer
        /// value.
        /// </summary>
        public bool ShowMr
        {
            get { return _showMr; }
            set
            {
                _showMr = value;
                _mapVisualizer.MrGraphicsLayer.IsVisible = value;
                PropertyChanged.Raise(() => ShowMr);
            }
        }
        #endregion properties
        /// <summary>
        /// Ids of fire units that LoadEmbedded adds to the fire-unit collection. When the fire-unit
        /// layer is hidden, ReloadAsync keeps exactly these ids instead of clearing the collection.
        /// It may be null; ReloadAsync tests it with ?.Any(), but RefreshFeatureLayer passes it to
        /// LoadEmbedded as it is.
        /// </summary>
        public List<long> EmbeddedFireUnits { get; set; }

        private bool _showCasBoat = true;
        private bool _showAed = true;
        private bool _showFr = true;
        private bool _showMr = true;
        private OrGISPluginProperties _properties;
        private OrModel _orModel;
        private MapVisualizer _mapVisualizer;
        private IMapPlugin _mapWindow;
        private IRCSGisAdapter _ralriroAdapter;
        private INotificationManager _notificationManager;
        /// <summary>
        /// One data-access object per layer, all created together by InitializeDAOs for an Oracle
        /// connection. Every reload and filter path checks its DAO for null and skips or erases
        /// when it is missing.
        /// </summary>
        private IIkisDao _ikisObjDao;
        private IIkisDao _fireUnitsDao;
        private IIkisDao _termActDao;
        private IIkisDao _campDao;
        private IIkisDao _zpvDao;
        private IIkisDao _pegasDao;
        private IIkisDao _voxSireneDao;
        /// <summary>
        /// Filter circle found under the pointer. MoveFilterCircleStart promotes it to
        /// _movedFilterCircle, and MoveFilterCircle resets both fields to null.
        /// </summary>
        private FilterCircle _hoveredFilterCircle;
        private FilterCircle _movedFilterCircle;
        /// <summary>
        /// Pointer position at drag start and circle centre at drag start. OnMapMouseMoved adds the
        /// pointer's offset from the first to the second.
        /// </summary>
        private MapPoint _movedFilterCircleStartPoint;
        private double _movedFilterCircleMapPointOldX;
        private double _movedFilterCircleMapPointOldY;
        /// <summary>
        /// Counter shared by CreateNewIkisObjekt, CreateNewTermAction and CreateNewZpv. Each call
        /// pre-increments it, so the first temporary id is 1 and no two new features from this
        /// instance share an id, whatever their kind.
        /// </summary>
        private long _newObjectId;
        /// <summary>
        /// Last map point under a mouse press, set by MapWindowOnMapMouseDown. The context-menu
        /// create commands place the new feature here.
        /// </summary>
        private MapPoint _currenPosition;
        /// <summary>
        /// Latest extent and scale handed to LazyReload. The throttler's callback reads them when
        /// it fires, so the values stored by the newest call are the ones reloaded.
        /// </summary>
        private Envelope _lazyReloadExtent;
        private double _lazyReloadScale;
        private ThrottleTimer _lazyReloadThrottler;
        /// <summary>
        /// Interval passed to the ThrottleTimer constructor in LazyReload.
        /// </summary>
        private const int DefaultThrottleTimerValue = 500;
        private ISpatial _spatial;
        private OrViewModel _orViewModel;
        /// <summary>
        /// Registers this instance as the static OrGISProxy.IkisStaticInstance before anything is
        /// resolved, so code reaching it through that static must not use it before
        /// OnImportsSatisfied has run.
        /// </summary>
        public IkisViewModel(IServiceProvider serviceProvider)
        {
            GisPublicContracts.Graphic.OrGISProxy.IkisStaticInstance = this;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Needs _properties, so it is called from OnImportsSatisfied only after the services are
        /// resolved. Subscribing to its own PropertyChanged makes every Show* setter go through
        /// OnPropertyChanged.
        /// </summary>
        public void Init()
        {
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// async void handler chosen by property name. Camp goes first: it switches the layer,
        /// erases or fully reloads, and then raises ShowActualCamp and ShowPlannedCamp. That raise
        /// re-enters this handler at once, and those branches apply the sub-filters to the camp
        /// features just loaded. The fire-unit, ZPV, Pegas and vox branches form an else-if chain,
        /// so one event runs at most one of them.
        /// </summary>
        private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ShowCamp))
            {
                _mapVisualizer.CampGraphicsLayer.IsVisible = ShowCamp;

                if (ShowCamp == false)
                {
                    EraseCamp();
                }
                else
                {
                    // ReloadObjects reloads every layer for the current extent, not just camps,
                    // and it is awaited, so the two raises below run only after the new camp
                    // features are in the collection.
                    await ReloadObjects();
                }
                PropertyChanged.Raise(() => ShowActualCamp);
                PropertyChanged.Raise(() => ShowPlannedCamp);
            }

            if (e.PropertyName == nameof(ShowActualCamp))
            {
                // Actual camps are those with IsPlanned false. Every item in HandledCampFeatures
                // is cast to CampMapTermActionFeature, so any other type there would throw
                // InvalidCastException.
                var campActualFeatures =
                    _orModel.HandledCampFeatures.Items.Where(c => ((CampMapTermActionFeature)c).IsPlanned == false)
                        .ToList();

                // The flag is applied three ways: on each feature's Visible property, through the
                // collection's SetVisible, and on the separate actual-camp graphics layer.
                campActualFeatures.ForEach((c) => { ((CampMapTermActionFeature)c).Visible = ShowActualCamp; });
                _orModel.HandledCampFeatures.SetVisible(campActualFeatures, ShowActualCamp);
                _mapVisualizer.CampActualFakeGraphicsLayer.IsVisible = ShowActualCamp;
            }
            if (e.PropertyName == nameof(ShowPlannedCamp))
            {
                // Mirror of the actual-camp branch, selecting IsPlanned features and driving
                // CampPlannedFakeGraphicsLayer.
                var campPlannedFeatures =
                    _orModel.HandledCampFeatures.Items.Where(c => ((CampMapTermActionFeature)c).IsPlanned)
                        .ToList();

                campPlannedFeatures.ForEach((c) => { ((CampMapTermActionFeature)c).Visible = ShowPlannedCamp; });
                _orModel.HandledCampFeatures.SetVisible(campPlannedFeatures, ShowPlannedCamp);
                _mapVisualizer.CampPlannedFakeGraphicsLayer.IsVisible = ShowPlannedCamp;
            }



            // When switched off, the features are removed before the layer is hidden. When
            // switched on, the layer becomes visible only after the awaited reload has finished.
            if (e.PropertyName == nameof(ShowFireUnits))
            {
                if (ShowFireUnits == false)
                {
                    EraseFireUnits();
                }
                else
                {
                    await ReloadObjects();
                }
                _mapVisualizer.FireUnitGraphicsLayer.IsVisible = ShowFireUnits;
            }

            else if (e.PropertyName == nameof(ShowZpv))
            {
                if (ShowZpv == false)
                {
                    EraseZpv();
                }
                else
                {
                    await ReloadObjects();
                }
                _mapVisualizer.ZpvGraphicsLayer.IsVisible = ShowZpv;
            }

            else if (e.PropertyName == nameof(ShowPegas))
            {
                if (ShowPegas == false)
                {
                    ErasePegas();
                }
                else
                {
                    await ReloadObjects();
                }
                _mapVisualizer.PegasGraphicsLayer.IsVisible = ShowPegas;
            }

            else if (e.PropertyName == nameof(ShowVoxSiren))
            {
                if (ShowVoxSiren == false)
                {
                    EraseVoxSirene();
                }
                else
                {
                    await ReloadObjects();
                }
                _mapVisualizer.VoxSireneGraphicsLayer.IsVisible = ShowVoxSiren;
            }



            if (e.PropertyName == nameof(ShowFeature))
            {
                _mapVisualizer.FeatureGraphicsLayer.IsVisible = ShowFeature;
            }
        }


        /// <summary>
        /// Runs whenever the plugin properties report a common update. Each flag needs an Oracle
        /// connection and its own switch in the properties, with VoxSirenEnabled used for sirens.
        /// Example: any non-Oracle ActiveConnection sets all five to false, which collapses the
        /// bound checkboxes and the camp tree.
        /// </summary>
        private void _properties_CommonPropertiesUpdated()
        {
            EnabledFeatureLayerZpv = _properties.ActiveConnection == ConnectionTypeEnum.Oracle && _properties.ShowDynamicLayerZpv;
            EnabledFeatureLayerPegas =
                _properties.ActiveConnection == ConnectionTypeEnum.Oracle && _properties.ShowDynamicLayerPegas;
            EnabledFeatureLayerVoxSirene =
                _properties.ActiveConnection == ConnectionTypeEnum.Oracle && _properties.VoxSirenEnabled;
            EnabledFeatureLayerJpo =
                _properties.ActiveConnection == ConnectionTypeEnum.Oracle && _properties.ShowDynamicLayerJpo;
            EnabledFeatureLayerCamp =
                _properties.ActiveConnection == ConnectionTypeEnum.Oracle && _properties.ShowDynamicLayerCamp;
        }

        /// <summary>
        /// The discard only evaluates the DecorationsGraphicsLayer getter, so whatever that getter
        /// does on first access happens here, before any mouse event arrives. The mouse-down
        /// handler then keeps _currenPosition current for the context-menu commands.
        /// </summary>
        public void InitializeHandlers()
        {
            _ = _mapVisualizer.DecorationsGraphicsLayer;


            _mapWindow.MapMouseDown += MapWindowOnMapMouseDown;
        }
        /// <summary>
        /// Looks up each menu control by its type and wires it only when its Control has the
        /// expected WPF type, so a missing or different control is skipped without error. Tool
        /// toggles get their IsChecked from the single OrModel.ActiveMapTool value through a
        /// converter per tool, and their Visibility from a permission flag in the properties.
        /// </summary>
        public void InitializeControls(IControlManager controlManager)
        {
            var superEditor = controlManager.GetMenuControl(typeof(NewObjektRibbonButton));
            if (superEditor.Control is RadRibbonToggleButton tb)
            {
                // Checking this toggle first runs mapToolButton_Checked, and the TwoWay binding
                // then writes the new-object tool back into ActiveMapTool through the converter.
                tb.Checked += mapToolButton_Checked;
                tb.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsNewIkisObjektBoolConverter(),
                    });
                tb.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanCreateObject))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // The move toggle does not call mapToolButton_Checked. Its Checked and Unchecked
            // handlers turn drag and drop on and off for the object layer id, and IsEnabled
            // follows OrModel.CanMoveAll.
            var itemMove = controlManager.GetMenuControl(typeof(MoveObjektRibbonButton));
            if (itemMove.Control is RadRibbonToggleButton tb1)
            {
                tb1.Checked += (sender, args) =>
                {
                    _mapWindow.EnableDragDrop(_mapVisualizer.IkisObjektLayerID, true, null);
                };

                tb1.Unchecked += (sender, args) =>
                {
                    _mapWindow.DisableDragDrop(_mapVisualizer.IkisObjektLayerID);
                };
                tb1.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsMoveIkisObjektBoolConverter(),
                    });
                tb1.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanMoveObject))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
                tb1.SetBinding(UIElement.IsEnabledProperty,
                    new Binding(nameof(OrModel.CanMoveAll))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
            }


            // Same wiring as the new-object toggle, for creating term actions, with visibility
            // bound to CanCreateTermAction.
            var termAction = controlManager.GetMenuControl(typeof(NewTermActRibbonButton));
            if (termAction.Control is RadRibbonToggleButton tb2)
            {
                tb2.Checked += mapToolButton_Checked;
                tb2.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsNewTermActionBoolConverter(),
                    });
                tb2.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanCreateTermAction))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // Drag and drop here works on TermActionGraphicsLayer.Id and not on the object layer
            // id used above.
            var itemTmio = controlManager.GetMenuControl(typeof(MoveTermActRibbonButton));
            if (itemTmio.Control is RadRibbonToggleButton tb3)
            {
                tb3.Checked += (sender, args) =>
                {
                    _mapWindow.EnableDragDrop((_mapVisualizer.TermActionGraphicsLayer.Id), true, null);
                };

                tb3.Unchecked += (sender, args) =>
                {
                    _mapWindow.DisableDragDrop(_mapVisualizer.TermActionGraphicsLayer.Id);
                };
                tb3.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsMoveTermActionBoolConverter(),
                    });
                tb3.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanMoveTermAction))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
                tb3.SetBinding(UIElement.IsEnabledProperty,
                    new Binding(nameof(OrModel.CanMoveAll))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
            }

            // Fire-unit move toggle. Its Visibility binding is OneWay, while the matching bindings
            // of the other toggles are TwoWay.
            var moveFireUnit = controlManager.GetMenuControl(typeof(MoveFireUnitRibbonButton));
            if (moveFireUnit.Control is RadRibbonToggleButton tb4)
            {
                tb4.Checked += (sender, args) =>
                {
                    _mapWindow.EnableDragDrop((_mapVisualizer.FireUnitGraphicsLayer.Id), true, null);
                };

                tb4.Unchecked += (sender, args) =>
                {
                    _mapWindow.DisableDragDrop(_mapVisualizer.FireUnitGraphicsLayer.Id);
                };
                tb4.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsMoveFireUnitBoolConverter(),
                    });
                tb4.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanMoveFireUnit))
                    {
                        Source = _properties,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
                tb4.SetBinding(UIElement.IsEnabledProperty,
                    new Binding(nameof(OrModel.CanMoveAll))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
            }



            // New-ZPV toggle, shown when CanAddZpv is set; its checked state maps to the ZPV
            // creation tool.
            var superZpvEditor = controlManager.GetMenuControl(typeof(NewZpvRibbonButton));
            if (superZpvEditor.Control is RadRibbonToggleButton ztb)
            {
                ztb.Checked += mapToolButton_Checked;
                ztb.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsNewZpvBoolConverter(),
                    });
                ztb.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanAddZpv))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // ZPV move toggle. Unlike the other move toggles, it has no IsEnabled binding to
            // CanMoveAll.
            var itemZpvMove = controlManager.GetMenuControl(typeof(MoveZpvRibbonButton));
            if (itemZpvMove.Control is RadRibbonToggleButton ztb1)
            {
                ztb1.Checked += (sender, args) =>
                {
                    _mapWindow.EnableDragDrop((_mapVisualizer.ZpvGraphicsLayer.Id), true, null);
                };

                ztb1.Unchecked += (sender, args) =>
                {
                    _mapWindow.DisableDragDrop(_mapVisualizer.ZpvGraphicsLayer.Id);
                };
                ztb1.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToIsMoveZpvBoolConverter(),
                    });
                ztb1.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanMoveZpv))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            

            // The expander is taken with an as cast, so when it is absent all checkbox bindings
            // are skipped. The camp tree's binding has no Source and therefore relies on the
            // DataContext set to this just before it.
            var dynamicLayersVisibilityExpander =
                controlManager.GetMenuControl(typeof(DynamicLayersVisibilityExpander)) as DynamicLayersVisibilityExpander;

            if (dynamicLayersVisibilityExpander != null)
            {
                dynamicLayersVisibilityExpander.CampVisibilityTreeView.DataContext = this;
                dynamicLayersVisibilityExpander.CampVisibilityTreeView.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(EnabledFeatureLayerCamp))
                    {
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter(),
                    });

                // ShowJPOCheckBox is bound to ShowFireUnits and shown by EnabledFeatureLayerJpo.
                // Being TwoWay, a click runs the ShowFireUnits setter and the fire-unit branch of
                // OnPropertyChanged.
                dynamicLayersVisibilityExpander.ShowJPOCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowFireUnits))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });

                dynamicLayersVisibilityExpander.ShowJPOCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(EnabledFeatureLayerJpo))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter(),
                    });

                // Each Show* checkbox pairs a TwoWay IsChecked binding with a Visibility binding
                // to the Oracle-dependent enabled flag, so a layer whose switch is off cannot be
                // toggled from here.
                dynamicLayersVisibilityExpander.ShowZpvCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowZpv))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });

                dynamicLayersVisibilityExpander.ShowZpvCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(EnabledFeatureLayerZpv))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
                dynamicLayersVisibilityExpander.ShowVoxSirenCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowVoxSiren))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });

                dynamicLayersVisibilityExpander.ShowVoxSirenCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(EnabledFeatureLayerVoxSirene))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });

                dynamicLayersVisibilityExpander.ShowPegasCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowPegas))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });

                dynamicLayersVisibilityExpander.ShowPegasCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(EnabledFeatureLayerPegas))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });


                // Unlike the others, the feature checkbox's visibility comes straight from the
                // properties' EnableShowFeatureCheckBox, not from a flag computed in this class.
                dynamicLayersVisibilityExpander.ShowFeatureCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowFeature))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });

                dynamicLayersVisibilityExpander.ShowFeatureCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(OrGISPluginProperties.EnableShowFeatureCheckBox))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });

                // The boat, AED, Fr and Mr checkboxes bind to the setters that switch their
                // graphics layers directly, and each is shown according to its ShowDynamicLayer*
                // property.
                dynamicLayersVisibilityExpander.ShowCasBoatCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowCasBoat))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                dynamicLayersVisibilityExpander.ShowCasBoatCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(OrGISPluginProperties.ShowDynamicLayerCasBoat))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });

                dynamicLayersVisibilityExpander.ShowAedCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowAed))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                dynamicLayersVisibilityExpander.ShowAedCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(OrGISPluginProperties.ShowDynamicLayerAed))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });

                dynamicLayersVisibilityExpander.ShowFrCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowFr))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                dynamicLayersVisibilityExpander.ShowFrCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(OrGISPluginProperties.ShowDynamicLayerFr))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });

                dynamicLayersVisibilityExpander.ShowMrCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(ShowMr))
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                dynamicLayersVisibilityExpander.ShowMrCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(OrGISPluginProperties.ShowDynamicLayerMr))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // The command can execute only while DecorationsGraphicsLayer holds a graphic whose
            // "DataContext" attribute is a FilterCircle, the same test ZoomToFilterCircle uses.
            // The inverted converter hides the button while IsZZS is true.
            var zoomToFilterCircleButton = controlManager.GetMenuControl(typeof(ZoomToFilterCircleButton));
            if (zoomToFilterCircleButton.Control is RadRibbonButton tb8)
            {
                tb8.Command = new RelayCommand(p => { ZoomToFilterCircle(); },
                    p => _mapVisualizer.DecorationsGraphicsLayer.Graphics.FirstOrDefault(graphic =>
                             graphic.Attributes.ContainsKey("DataContext") &&
                             graphic.Attributes["DataContext"] is FilterCircle) !=
                         null
                );
                tb8.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.IsZZS))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new InvertedBooleanToVisibilityConverter(),
                    });
            }

            // The context-menu commands create the feature at _currenPosition, the point of the
            // last mouse press. The Task returned by the create method is not awaited by the
            // command.
            var newObjectEditor = controlManager.GetMenuControl(typeof(NewObjectActMenuItem));
            if (newObjectEditor.Control is MenuItem mic)
            {
                mic.Command = new RelayCommand(o => { CreateNewIkisObjekt(_currenPosition); });
                mic.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanCreateObject))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            var newTermActionEditor = controlManager.GetMenuControl(typeof(NewTermActMenuItem));
            if (newTermActionEditor.Control is MenuItem mitm)
            {
                mitm.Command = new RelayCommand(o => { CreateNewTermAction(_currenPosition); });
                mitm.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanCreateTermAction))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            var newZpvEditor = controlManager.GetMenuControl(typeof(NewZpvMenuItem));
            if (newZpvEditor.Control is MenuItem mizpv)
            {
                mizpv.Command = new RelayCommand(o => { CreateNewZpv(_currenPosition); });
                mizpv.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.CanAddZpv))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // The main siren button uses the same converter parameter as the rectangle button,
            // SelectSirenRect, so both show checked while that tool is active. It is visible only
            // while VoxSirenEnabled is set.
            var selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(SelectSirenRibbonButtonMain));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srb)
            {
                srb.Checked += mapToolButton_Checked;
                srb.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.SelectSirenRect
                    });
                srb.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.VoxSirenEnabled))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter(),
                    });
            }

            // The rectangle, point and polygon select buttons and the two deselect buttons differ
            // only in the MapToolEnum value given as ConverterParameter, which picks the tool each
            // button represents.
            selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(SelectSirenByRectRibButton));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srbr)
            {
                srbr.Checked += mapToolButton_Checked;
                srbr.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.SelectSirenRect
                    });
            }
            selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(SelectSirenByPntRibButton));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srbp)
            {
                srbp.Checked += mapToolButton_Checked;
                srbp.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.SelectSirenPnt
                    });
            }
            selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(SelectSirenByPolyRibButton));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srbpoly)
            {
                srbpoly.Checked += mapToolButton_Checked;
                // Besides the tool binding, the polygon button's command calls
                // VoxSirenDrawPolygonSelection(true), which starts a new vertex list.
                srbpoly.Command = new RelayCommand(o => VoxSirenDrawPolygonSelection(true));

                srbpoly.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.SelectSirenPoly
                    });
            }

            selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(DeselectSirenByRectRibButton));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srbxr)
            {
                srbxr.Checked += mapToolButton_Checked;
                srbxr.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.DeselectSirenRect
                    });
            }
            selectSirenRibbonBtn = controlManager.GetMenuControl(typeof(DeselectSirenByPntRibButton));
            if (selectSirenRibbonBtn.Control is RadRibbonToggleButton srbpx)
            {
                srbpx.Checked += mapToolButton_Checked;
                srbpx.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.ActiveMapTool))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new MapToolToSelectSirenBoolConverter(),
                        ConverterParameter = OrModel.MapToolEnum.DeselectSirenPnt
                    });
            }
            // Plain buttons, not toggles: one clears the siren selection, the other sends the
            // selected siren ids to the adapter.
            var clearSirenSelection = controlManager.GetMenuControl(typeof(ClearSelectSirenRibButton));
            if (clearSirenSelection.Control is RadRibbonButton csbr)
                csbr.Command =
                    new RelayCommand(_ => ClearVoxSirenSelection());

            var sendSirenSelection = controlManager.GetMenuControl(typeof(ActivateSirenButton));
            if (sendSirenSelection.Control is RadRibbonButton ssbr)
                ssbr.Command =
                    new RelayCommand(_ => SendVoxSirenSelection());

            // The vehicle move toggle binds IsChecked to OrModel.CanMoveVehicle instead of
            // ActiveMapTool, so it does not take part in the tool switching of the other toggles
            // and has no mapToolButton_Checked handler.
            var superVehicleEditor = controlManager.GetMenuControl(typeof(MoveVehicleRibbonButton));
            if (superVehicleEditor.Control is RadRibbonToggleButton Vtb)
            {
                Vtb.Checked += (sender, args) =>
                {
                    _mapWindow.EnableDragDrop(_mapVisualizer.VehicleGraphicsLayer.Id, true, null);
                };

                Vtb.Unchecked += (sender, args) =>
                {
                    _mapWindow.DisableDragDrop(_mapVisualizer.VehicleGraphicsLayer.Id);
                };
                Vtb.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(OrModel.CanMoveVehicle))
                    {
                        Source = _orModel,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                Vtb.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.EnabledMoveVehicle))
                    {
                        Source = _properties,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter(),
                    });
                
            }
        }


       

        /// <summary>
        /// Cancels any DAO work and empties the object, fire-unit, term-action, ZPV, camp and vox
        /// siren collections. The DAO references are kept, so later reloads go on using the same
        /// objects.
        /// </summary>
        public void ClearDAOs()
        {
            _ikisObjDao?.Cancel();
            _fireUnitsDao?.Cancel();
            _termActDao?.Cancel();
            _campDao?.Cancel();
            _zpvDao?.Cancel();
            _pegasDao?.Cancel();
            _voxSireneDao?.Cancel();

            // Smazat vsechny existujici objekty                  
            _orModel.HandledIkisObjektFeatures.Clear();
            _orModel.HandledFireUnitsFeatures.Clear();
            _orModel.HandedTermActionFeatures.Clear();
            _orModel.HandledZpvFeatures.Clear();
            _orModel.HandledCampFeatures.Clear();
            _orModel.HandledVoxSirenFeatures.Clear();
            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// Only the Oracle connection type creates DAOs; for any other type the fields keep their
        /// previous values, null on first use, and the reload paths then skip or erase. Exceptions
        /// do not propagate: the adapter is told through InvokeObjectsLoaded with the exception,
        /// otherwise with null.
        /// </summary>
        public async Task InitializeDAOs()
        {
            try
            {
                switch (_properties.ActiveConnection)
                {
                    case ConnectionTypeEnum.Oracle:
                    {
                        // InitDb is awaited before any DAO is built. Its second argument becomes
                        // true when LogLevel is 3 or higher.
                        await DaoHelper.Instance.InitDb(_properties.ConnectionString, _properties.LogLevel >= 3);
                        _ikisObjDao = new IkisObjektOracleDao(_orModel, _properties);
                        _fireUnitsDao = new FireUnitOracleDao(_orModel, _properties);
                        _termActDao = new TermActionOracleDao(_orModel, _properties);
                        // The camp DAO is the only one given this view model as well as the model
                        // and properties.
                        _campDao = new CampOracleDao(_orModel, _properties, this);
                        _zpvDao = new ZpvOracleDao(_orModel, _properties);
                        _pegasDao = new PegasOracleDao(_orModel, _properties);
                        _voxSireneDao = new VoxOracleDao(_orModel, _properties);
                        break;
                    }
                }
                _ralriroAdapter.InvokeObjectsLoaded(null);
            }
            catch (Exception e)
            {
                _ralriroAdapter.InvokeObjectsLoaded(e);
                // Errors go to the notification manager's message window when one was resolved,
                // otherwise to a modal error box.
                if (_notificationManager != null)
                    _notificationManager.AddNotification(ChybaPriInicializaciPripojeniNaIsOr, e.Message,
                        NotificationTypeEnum.Error, NotificationTargetEnum.MessageWindow);
                else
                    RadWindowHelper.ShowErrorMB(e.Message, ChybaPriInicializaciPripojeniNaIsOr);
            }
            
        }

        /// <summary>
        /// The Erase* helpers clear one model collection each. EraseTermActions also recomputes the
        /// road filter, which then becomes "1!=1" because no term actions are left.
        /// </summary>
        private void EraseIkisObjects()
        {
            _orModel.HandledIkisObjektFeatures.Clear();
        }

        private void EraseTermActions()
        {
            _orModel.HandedTermActionFeatures.Clear();

            RefreshStelRoad();
        }

        private void EraseCamp()
        {
            _orModel.HandledCampFeatures.Clear();
        }

        private void EraseZpv()
        {
            _orModel.HandledZpvFeatures.Clear();
        }

        private void EraseVoxSirene()
        {
            _orModel.HandledVoxSirenFeatures.Clear();
        }

        private void ErasePegas()
        {
            _orModel.HandledPegasFeatures.Clear();
        }

        private void EraseFireUnits()
        {
            _orModel.HandledFireUnitsFeatures.Clear();
        }

        /// <summary>
        /// Runs after a drag ends. It clears all drag state, lets the circle recompute its filter,
        /// and refreshes the object, fire-unit, term-action and ZPV layers for the new position.
        /// </summary>
        private void MoveFilterCircle()
        {
            _movedFilterCircle = null;
            _hoveredFilterCircle = null;
            _movedFilterCircleStartPoint = null;
            _orModel.FilterCircle.UpdateFilter();
            RefreshFeatureLayer(IntegrationMapLayers.IkisObjektLayer);
            RefreshFeatureLayer(IntegrationMapLayers.IkisFireUnitLayer);
            RefreshFeatureLayer(IntegrationMapLayers.IkisTermActionLayer);
            RefreshFeatureLayer(IntegrationMapLayers.IkisZpvLayer);
            _orViewModel.SetNearFeatureInfoToSelectedIncident();

        }

        /// <summary>
        /// Reloads one layer for the current map extent and scale when its DAO exists. The reload
        /// calls here are not awaited, so the method returns as soon as they are started. Layers
        /// without a case return at default.
        /// </summary>
        public void RefreshFeatureLayer(IntegrationMapLayers layer)
        {
            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:
                    if (_ikisObjDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _ikisObjDao.ReloadAsync(_orModel.HandledIkisObjektFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());
                    }

                    break;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    if (_fireUnitsDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _fireUnitsDao.ReloadAsync(_orModel.HandledFireUnitsFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());
                        // After the extent reload is started, the embedded fire units are loaded
                        // into the same collection and the visualizer re-sorts the fire units.
                        _fireUnitsDao.LoadEmbedded(_orModel.HandledFireUnitsFeatures, EmbeddedFireUnits);
                        _mapVisualizer.SortFireUnits();
                    }

                    break;
                case IntegrationMapLayers.IkisTermActionLayer:
                    if (_termActDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _termActDao.ReloadAsync(_orModel.HandedTermActionFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());

                        RefreshStelRoad();
                    }

                    break;
                case IntegrationMapLayers.IkisCampLayer:
                    if (_campDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _campDao.ReloadAsync(_orModel.HandledCampFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());
                    }

                    break;
                case IntegrationMapLayers.IkisZpvLayer:
                    if (_zpvDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _zpvDao.ReloadAsync(_orModel.HandledZpvFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());
                    }

                    break;
                case IntegrationMapLayers.IkisVoxSireneLayer:
                    if (_voxSireneDao != null)
                    {
                        var extent = _mapWindow.GetExtent();
                        _voxSireneDao.ReloadAsync(_orModel.HandledVoxSirenFeatures,
                            extent.XMin, extent.YMin, extent.XMax,
                            extent.YMax, _mapWindow.GetScale());
                        // Selection lives in SelectedVoxSirenIds, not in the features, so after a
                        // reload each feature whose Id is in that set is marked Selected again.
                        if (_orModel.SelectedVoxSirenIds.Count > 0)
                            foreach (var dateFeature in _orModel.HandledVoxSirenFeatures.Items)
                            {
                                if (_orModel.SelectedVoxSirenIds.Contains(dateFeature.Id))
                                    dateFeature.Selected = true;
                            }
                    }

                    break;
                case IntegrationMapLayers.IkisPegasLayer:
                    if (_pegasDao != null)
                    {
                        // Pegas reload takes only the collection; extent and scale do not apply to
                        // it.
                        _pegasDao.ReloadAsync(_orModel.HandledPegasFeatures);
                    }

                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Builds the where clause for the road layer from the Stel values of the loaded term
        /// actions, skipping null and blank ones. Example: Stel values "12" and "40" give "road_id
        /// in (12,40)". With none, "1!=1" selects no roads. The values are joined exactly as
        /// stored.
        /// </summary>
        public void RefreshStelRoad()
        {
            string where = "1!=1";
            List<string> stelRoadSet = _orModel.HandedTermActionFeatures.Where(x => !string
                    .IsNullOrWhiteSpace((x.DynamicFeature as TermActionFeature)?.Stel))
                .Select(x => (x.DynamicFeature as TermActionFeature)?.Stel).ToList();

            if (stelRoadSet.Any())
            {
                string roadIds = string.Join(",", stelRoadSet);
                where = $@"road_id in ({(roadIds)})";
            }
            _mapVisualizer.SetWhereConditionToStelRoadLayer(where);
        }

        /// <summary>
        /// Refreshes one feature by id rather than the whole extent; a null DAO makes the call a
        /// no-op through ?., except for fire units, which also re-sort.
        /// </summary>
        public void RefreshFeatureLayer(IntegrationMapLayers layer, long featureId)
        {
            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:                    
                     _ikisObjDao?.ReloadAsync(_orModel.HandledIkisObjektFeatures, featureId);
                    break;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    if (_fireUnitsDao != null)
                    {
                        _fireUnitsDao.ReloadAsync(_orModel.HandledFireUnitsFeatures, featureId);
                        _mapVisualizer.SortFireUnits();
                    }
                    break;
                case IntegrationMapLayers.IkisTermActionLayer:
                    _termActDao?.ReloadAsync(_orModel.HandedTermActionFeatures, featureId);
                    // The road filter is rebuilt whether or not a term-action DAO exists.
                    RefreshStelRoad();
                    break;
                case IntegrationMapLayers.IkisCampLayer:
                    _campDao?.ReloadAsync(_orModel.HandledCampFeatures, featureId);
                    break;
                case IntegrationMapLayers.IkisZpvLayer:
                    _zpvDao?.ReloadAsync(_orModel.HandledZpvFeatures, featureId);
                    break;
                case IntegrationMapLayers.IkisPegasLayer:
                    _pegasDao?.ReloadAsync(_orModel.HandledPegasFeatures, featureId);
                    break;
                case IntegrationMapLayers.IkisVoxSireneLayer:
                    _voxSireneDao?.ReloadAsync(_orModel.HandledVoxSirenFeatures, featureId);
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Changes a layer only when its visibility differs from the request, and reloads only when
        /// switching on. Example: a hidden fire-unit layer with isVisible true is shown and
        /// refreshed; an already visible one is left alone. Objects, zasah and term actions share
        /// ClusteredGraphicsLayer; for IkisZasahLayer the refresh reaches the default branch and
        /// loads nothing.
        /// </summary>
        public void SetFeatureLayerVisibility(IntegrationMapLayers layer, bool isVisible)
        {
            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:
                case IntegrationMapLayers.IkisZasahLayer:
                case IntegrationMapLayers.IkisTermActionLayer:
                    if (_mapVisualizer.ClusteredGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.ClusteredGraphicsLayer.IsVisible = isVisible;
                        if (isVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    if (_mapVisualizer.FireUnitGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.FireUnitGraphicsLayer.IsVisible = isVisible;
                        if (isVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisZpvLayer:
                    if (_mapVisualizer.ZpvGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.ZpvGraphicsLayer.IsVisible = isVisible;
                        if (isVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisVoxSireneLayer:
                    if (_mapVisualizer.VoxSireneGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.VoxSireneGraphicsLayer.IsVisible = isVisible;
                        if (isVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                // From here on, the layers only change visibility and are not reloaded. JPO,
                // JSDHZS and JRES map to the AED, Fr and Mr graphics layers.
                case IntegrationMapLayers.IkisVehicleLayer:
                    if (_mapVisualizer.VehicleGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.VehicleGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.Directions:
                    if (_mapVisualizer.DirectionsGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.DirectionsGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.Feature:
                    if (_mapVisualizer.FeatureGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.FeatureGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.Trace:
                    if (_mapVisualizer.TraceGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.TraceGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.History:
                    if (_mapVisualizer.HistoryTrackGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.HistoryTrackGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.JPO:
                    if (_mapVisualizer.AedGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.AedGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.JSDHZS:
                    if (_mapVisualizer.FrGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.FrGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
                case IntegrationMapLayers.JRES:
                    if (_mapVisualizer.MrGraphicsLayer.IsVisible != isVisible)
                    {
                        _mapVisualizer.MrGraphicsLayer.IsVisible = isVisible;
                    }

                    break;
            }
            // Runs for every call, including an unmatched layer or an unchanged visibility.
            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// Reads the visibility back from the graphics layers. Layers without a case here, such as
        /// IkisVoxSireneLayer or JPO, report false whatever their layer's state.
        /// </summary>
        public bool GetFeatureLayerVisibility(IntegrationMapLayers layer)
        {
            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:
                case IntegrationMapLayers.IkisZasahLayer:
                case IntegrationMapLayers.IkisTermActionLayer:
                    return _mapVisualizer.ClusteredGraphicsLayer.IsVisible;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    return _mapVisualizer.FireUnitGraphicsLayer.IsVisible;
                case IntegrationMapLayers.IkisZpvLayer:
                    return _mapVisualizer.ZpvGraphicsLayer.IsVisible;
                case IntegrationMapLayers.IkisVehicleLayer:
                    return _mapVisualizer.VehicleGraphicsLayer.IsVisible;
                case IntegrationMapLayers.Directions:
                    return _mapVisualizer.DirectionsGraphicsLayer.IsVisible;
                case IntegrationMapLayers.Feature:
                    return _mapVisualizer.FeatureGraphicsLayer.IsVisible;
                case IntegrationMapLayers.Trace:
                    return _mapVisualizer.TraceGraphicsLayer.IsVisible;
                case IntegrationMapLayers.History:
                    return _mapVisualizer.HistoryTrackGraphicsLayer.IsVisible;

            }

            return false;
        }

        /// <summary>
        /// Stores the where clause on the layer's DAO and reloads at once only when that layer's
        /// computed visibility is true; otherwise the filter is used on the next reload. A null
        /// whereClause is what RemoveFilterFeatureLayer uses to drop the filter.
        /// </summary>
        public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause)
        {
            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:
                    if (_ikisObjDao != null)
                    {
                        _ikisObjDao.Filter = whereClause;
                        if (IkisObjectsVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    if (_fireUnitsDao != null)
                    {
                        _fireUnitsDao.Filter = whereClause;
                        if (FireUnitsVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisTermActionLayer:
                    if (_termActDao != null)
                    {
                        _termActDao.Filter = whereClause;
                        if (TermActionsVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisCampLayer:
                    if (_campDao != null)
                    {
                        _campDao.Filter = whereClause;
                        if (CampVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisZpvLayer:
                    if (_zpvDao != null)
                    {
                        _zpvDao.Filter = whereClause;
                        if (ZpvVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisVoxSireneLayer:
                    if (_voxSireneDao != null)
                    {
                        _voxSireneDao.Filter = whereClause;
                        if (VoxSirenVisible) RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisPegasLayer:
                    if (_pegasDao != null)
                    {
                        _pegasDao.Filter = whereClause;
                        if (PegasVisible) RefreshFeatureLayer(layer);
                    }

                    break;
            }
            _orViewModel.SetNearFeatureInfoToSelectedIncident();

        }

        /// <summary>
        /// Sets and draws the filter circle before the switch, then reloads the chosen layer
        /// whatever its visibility. Camp and vox siren layers have no case here, though the circle
        /// is still set. RefreshExtent runs last.
        /// </summary>
        public void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause,
            GisPublicContracts.IntegrationDTOs.GeometryDTO.Point center, double radius, bool canUserManipulate)
        {
            _orModel.SetFilterCircle(center, radius, canUserManipulate);
            _mapVisualizer.ShowFilterCircle(center, radius);

            switch (layer)
            {
                case IntegrationMapLayers.IkisObjektLayer:
                    if (_ikisObjDao != null)
                    {
                        _ikisObjDao.Filter = whereClause;
                        RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisFireUnitLayer:
                    if (_fireUnitsDao != null)
                    {
                        _fireUnitsDao.Filter = whereClause;
                        RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisTermActionLayer:
                    if (_termActDao != null)
                    {
                        _termActDao.Filter = whereClause;
                        RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisZpvLayer:
                    if (_zpvDao != null)
                    {
                        _zpvDao.Filter = whereClause;
                        RefreshFeatureLayer(layer);
                    }

                    break;
                case IntegrationMapLayers.IkisPegasLayer:
                    if (_pegasDao != null)
                    {
                        _pegasDao.Filter = whereClause;
                        RefreshFeatureLayer(layer);
                    }

                    break;
            }
            _orViewModel.SetNearFeatureInfoToSelectedIncident();
            _mapWindow.RefreshExtent();
        }

        /// <summary>
        /// While a filter circle exists, the layer argument is ignored: the circle filter is
        /// cleared and the object, fire-unit, term-action and ZPV layers are reloaded, with the DAO
        /// Filter strings left unchanged. Only without a circle is the chosen layer's DAO filter
        /// set to null.
        /// </summary>
        public void RemoveFilterFeatureLayer(IntegrationMapLayers layer)
        {
            if (_orModel.FilterCircle != null)
            {
                _orModel.FilterCircle.ClearFilter();
                RefreshFeatureLayer(IntegrationMapLayers.IkisObjektLayer);
                RefreshFeatureLayer(IntegrationMapLayers.IkisFireUnitLayer);
                RefreshFeatureLayer(IntegrationMapLayers.IkisTermActionLayer);
                RefreshFeatureLayer(IntegrationMapLayers.IkisZpvLayer);
            }
            else
            {
                switch (layer)
                {
                    case IntegrationMapLayers.IkisObjektLayer:
                        if (_ikisObjDao != null)
                        {
                            _ikisObjDao.Filter = null;
                            RefreshFeatureLayer(layer);
                        }

                        break;
                    case IntegrationMapLayers.IkisFireUnitLayer:
                        if (_fireUnitsDao != null)
                        {
                            _fireUnitsDao.Filter = null;
                            RefreshFeatureLayer(layer);
                        }

                        break;
                    case IntegrationMapLayers.IkisTermActionLayer:
                        if (_termActDao != null)
                        {
                            _termActDao.Filter = null;
                            RefreshFeatureLayer(layer);
                        }

                        break;
                    case IntegrationMapLayers.IkisZpvLayer:
                        if (_zpvDao != null)
                        {
                            _zpvDao.Filter = null;
                            RefreshFeatureLayer(layer);
                        }

                        break;
                    case IntegrationMapLayers.IkisPegasLayer:
                        if (_pegasDao != null)
                        {
                            _pegasDao.Filter = null;
                            RefreshFeatureLayer(layer);
                        }

                        break;
                }
            }
            _orViewModel.SetNearFeatureInfoToSelectedIncident();
            _mapWindow.RefreshExtent();
        }

        /// <summary>
        /// Looks the circle up by its graphic in the decorations layer, not through OrModel. The
        /// zoom Task is discarded.
        /// </summary>
        public void ZoomToFilterCircle()
        {
            var filterCircleGraphic = _mapVisualizer.DecorationsGraphicsLayer.Graphics.FirstOrDefault(graphic =>
                graphic.Attributes.ContainsKey("DataContext") &&
                graphic.Attributes["DataContext"] is FilterCircle);


            if (filterCircleGraphic != null)
            {
                var point = filterCircleGraphic.Geometry as Esri.ArcGISRuntime.Geometry.MapPoint;
                var filterCircle = filterCircleGraphic.Attributes["DataContext"] as FilterCircle;
                if (filterCircle != null)
                    if (point != null)
                    {
                        // Half side is the radius times 0.6, rounded to whole map units. Example:
                        // radius 1000 gives 600, so the requested extent is 1200 units square
                        // around the centre, narrower than the circle's 2000 diameter.
                        double halfSide = Math.Round(filterCircle.Radius * 0.6, 0);
                        var extent = new Envelope(point.X + halfSide, point.Y + halfSide, point.X - halfSide, point.Y - halfSide);
                        _ = _mapWindow.ZoomToAsync(extent);
                    }
            }
        }

        /// <summary>
        /// Starts a drag only when a circle is currently hovered, and reports through the return
        /// value whether it did. It stores the pointer position and the circle's centre at that
        /// moment for OnMapMouseMoved.
        /// </summary>
        public bool MoveFilterCircleStart(MapPoint position)
        {
            if (_hoveredFilterCircle != null)
            {
                _movedFilterCircle = _hoveredFilterCircle;
                _movedFilterCircleStartPoint = position;
                _movedFilterCircleMapPointOldX = _hoveredFilterCircle.CenterMapPoint.X;
                _movedFilterCircleMapPointOldY = _hoveredFilterCircle.CenterMapPoint.Y;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Awaitable full reload for the map's current extent and scale; OnPropertyChanged awaits
        /// it.
        /// </summary>
        public async Task ReloadObjects()
        {
            await ReloadAsync(_mapWindow.GetExtent(), _mapWindow.GetScale());
        }

        /// <summary>
        /// These three wrappers call async void methods, so they return at once and callers cannot
        /// tell when the reload finishes or whether it failed.
        /// </summary>
        public void ReloadIkisObjects()
        {
            RaloadIkisObjectsAsync(_mapWindow.GetExtent(), _mapWindow.GetScale());

        }

        public void ReloadTermActionFeatures()
        {
            RaloadTermActionFeaturesAsync(_mapWindow.GetExtent(), _mapWindow.GetScale());

        }
        public void ReloadFireUnitsFeatures()
        {
            RaloadFireUnitsFeaturesAsync(_mapWindow.GetExtent(), _mapWindow.GetScale());
        }


        /// <summary>
        /// Stores a clone of the extent, so the stored copy does not depend on the caller's
        /// instance. The throttler is built on the first call only; its callback reads the two
        /// fields when it runs, so the extent and scale from the most recent call are the ones
        /// reloaded.
        /// </summary>
        public void LazyReload(Envelope extent, double scale)
        {
            Logger.LogDebug($@"scale={scale}");
            _lazyReloadExtent = extent.Clone();
            _lazyReloadScale = scale;
            if (_lazyReloadThrottler == null)
                _lazyReloadThrottler = new ThrottleTimer(DefaultThrottleTimerValue,
                    () => ReloadAsync(_lazyReloadExtent, _lazyReloadScale));
            _lazyReloadThrottler.Invoke();
        }

        /// <summary>
        /// Goes through the layers one after another, each awaited: objects, fire units, term
        /// actions, ZPV, vox sirens, camps and Pegas. Each is reloaded for the extent when its DAO
        /// exists and its visibility property is true, and cleared otherwise. The near-feature info
        /// is refreshed only after all of them.
        /// </summary>
        private async Task ReloadAsync(Envelope extent, double scale)
        {
            Logger.LogDebug($@"scale={scale}");
            // ikis objeky
            if (_ikisObjDao != null && IkisObjectsVisible)
            {
                await _ikisObjDao.ReloadAsync(_orModel.HandledIkisObjektFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
            }
            else
            {
                EraseIkisObjects();
            }            

            if (_fireUnitsDao != null && FireUnitsVisible)
            {
                // Visible fire units are reloaded for the extent, embedded units are added to the
                // same collection, and the collection is sorted.
                await _fireUnitsDao.ReloadAsync(_orModel.HandledFireUnitsFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
                await _fireUnitsDao.LoadEmbedded(_orModel.HandledFireUnitsFeatures, EmbeddedFireUnits);
                await _fireUnitsDao.LoadEmbedded(_orModel.HandledFireUnitsFeatures, EmbeddedFireUnits);
                _mapVisualizer.SortFireUnits();
            }
            else
            {
                // With the layer hidden but a DAO present and at least one embedded id, only
                // embedded units are kept. Example: EmbeddedFireUnits {5,7} and loaded ids
                // {3,5,9}: 3 and 9 are removed, then the embedded units are loaded. ToList takes a
                // snapshot before the removal loop, so the collection is not changed while it is
                // being enumerated.
                if (_fireUnitsDao != null && EmbeddedFireUnits?.Any() == true)//pokud neodebiram a mam aspon neco

                {
                    foreach (var graphic in _orModel.HandledFireUnitsFeatures.Where(x =>
                                 !EmbeddedFireUnits.Contains(x.Id)).ToList())

                    {
                        _orModel.HandledFireUnitsFeatures.Remove(graphic);
                    }

                    await _fireUnitsDao.LoadEmbedded(_orModel.HandledFireUnitsFeatures, EmbeddedFireUnits);
                    _mapVisualizer.SortFireUnits();
                }

                else //pokud odstranuju jednotky nebo nemam zadne
                {
                    // A missing DAO, a null EmbeddedFireUnits or an empty one clears every fire
                    // unit.
                    EraseFireUnits();
                }
            }


            if (_termActDao != null && TermActionsVisible)
            {
                await _termActDao.ReloadAsync(_orModel.HandedTermActionFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
                RefreshStelRoad();
            }
            else
            {
                EraseTermActions();
            }

            if (_zpvDao != null && ZpvVisible)
            {
                await _zpvDao.ReloadAsync(_orModel.HandledZpvFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
            }
            else
            {
                EraseZpv();
            }

            if (_voxSireneDao != null && VoxSirenVisible)
            {
                await _voxSireneDao.ReloadAsync(_orModel.HandledVoxSirenFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
                // Selected sirens are re-marked after their reload, in the same way
                // RefreshFeatureLayer does it.
                if (_orModel.SelectedVoxSirenIds.Count > 0)
                    foreach (var dateFeature in _orModel.HandledVoxSirenFeatures.Items)
                    {
                        if (_orModel.SelectedVoxSirenIds.Contains(dateFeature.Id))
                            dateFeature.Selected = true;
                    }
            }
            else
            {
                EraseVoxSirene();
            }

            if (_campDao != null && CampVisible)
            {
                await _campDao.ReloadAsync(_orModel.HandledCampFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
            }
            else
            {
                EraseCamp();
            }

            if (_pegasDao != null && PegasVisible)
            {
                // Pegas reload takes no extent, though PegasVisible still decides between loading
                // and erasing.
                await _pegasDao.ReloadAsync(_orModel.HandledPegasFeatures);
            }
            else
            {
                ErasePegas();
            }


            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// async void, so an exception thrown after the first await goes to the synchronization
        /// context instead of the caller. It reloads or erases only the object layer, then
        /// refreshes the near-feature info.
        /// </summary>
        public async void RaloadIkisObjectsAsync(Envelope extent, double scale)
        {
            Logger.LogDebug($@"scale={scale}");

            if (_ikisObjDao != null && IkisObjectsVisible)
            {
                await _ikisObjDao.ReloadAsync(_orModel.HandledIkisObjektFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
            }
            else
            {
                EraseIkisObjects();
            }

            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// Reloads fire units for the given extent, then rebuilds the road filter from the term
        /// actions. Unlike ReloadAsync, it loads no embedded units and does not sort.
        /// </summary>
        public async void RaloadFireUnitsFeaturesAsync(Envelope extent, double scale)
        {
            Logger.LogDebug($@"scale={scale}");

            if (_fireUnitsDao != null && FireUnitsVisible)
            {
                await _fireUnitsDao.ReloadAsync(_orModel.HandledFireUnitsFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
                RefreshStelRoad();
            }
            else
            {
                EraseFireUnits();
            }

            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// Reloads term actions and then camps for the same extent; each is erased when its DAO is
        /// missing or its visibility is false.
        /// </summary>
        public async void RaloadTermActionFeaturesAsync(Envelope extent, double scale)
        {
            Logger.LogDebug($@"scale={scale}");

            if (_termActDao != null && TermActionsVisible)
            {
                await _termActDao.ReloadAsync(_orModel.HandedTermActionFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
                RefreshStelRoad();
            }
            else
            {
                EraseTermActions();
            }

            if (_campDao != null && CampVisible)
            {
                await _campDao.ReloadAsync(_orModel.HandledCampFeatures,
                    extent.XMin, extent.YMin, extent.XMax,
                    extent.YMax, scale);
            }
            else
            {
                EraseCamp();
            }

            _orViewModel.SetNearFeatureInfoToSelectedIncident();
        }

        /// <summary>
        /// Places a temporary object at a map point and returns it as a DTO, or returns null when
        /// the point has no spatial reference. The id is taken from the shared counter before that
        /// check, so a null result still uses up one id. A successful call leaves ActiveMapTool at
        /// None and DrawTempFeatures set.
        /// </summary>
        public async Task<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> CreateNewIkisObjekt(MapPoint mapPoint, Dictionary<string, string> locationInfo = null)
        {

            var id = ++_newObjectId;
            Logger.LogDebug($@"id={id}");

            if (mapPoint.SpatialReference != null)
            {
                // Coordinates are narrowed to float, so large map values lose precision. Example:
                // -742123.456 becomes about -742123.44. The spatial reference's Wkid is stored as
                // EPSG.
                var pnt = new Point
                {
                    X = Convert.ToSingle(mapPoint.X),
                    Y = Convert.ToSingle(mapPoint.Y),
                    EPSG = mapPoint.SpatialReference.Wkid
                };

                if (_ikisObjDao != null)
                    _ikisObjDao.CreateNew(pnt, id);

                // Turning DrawTempFeatures on lets MoveFeatureEdit move this temporary feature
                // until EndFeatureEdit turns it off again.
                _orModel.DrawTempFeatures = true;

                _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

                // Location info is looked up through OrModel only when none or an empty dictionary
                // was passed, and it can still be null afterwards.
                if (locationInfo == null || !locationInfo.Any())
                {
                    locationInfo = await _orModel.GetLocationInfoAsync(mapPoint);
                }

                _ralriroAdapter.NewIkisObjektCreated(pnt, id, locationInfo);

                var message = string.Empty;
                if (locationInfo != null)
                {
                    // Each entry becomes "key: value" and the entries are joined with "; ".
                    // Example: {a:1, b:2} gives "a: 1; b: 2". A null dictionary leaves the message
                    // empty.
                    var items = locationInfo.Select(item => new { item, id = $@"{item.Key}: {item.Value}" })
                        .Select(x => x.id);
                    message = string.Join("; ", items);
                }

                OperatorLogger.LogInformation(@"Vytvořena nový objekt: x:{0}; y:{1}; lokalní informace: {2}",
                    mapPoint.X, mapPoint.Y, message);


                return pnt;
            }
            _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

            return null;
        }
        /// <summary>
        /// Same steps as CreateNewIkisObjekt for a term action: the temporary feature goes through
        /// the term-action DAO and the adapter is told through NewTmiCreated.
        /// </summary>
        public async Task<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> CreateNewTermAction(MapPoint mapPoint, Dictionary<string, string> locationInfo = null)
        {
            var id = ++_newObjectId;
            Logger.LogDebug($@"id={id}");

            if (mapPoint.SpatialReference != null)
            {
                var pnt = new Point
                {
                    X = Convert.ToSingle(mapPoint.X),
                    Y = Convert.ToSingle(mapPoint.Y),
                    EPSG = mapPoint.SpatialReference.Wkid
                };

                if (_termActDao != null)
                    _termActDao.CreateNew(pnt, id);

                _orModel.DrawTempFeatures = true;

                _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

                if (locationInfo == null || !locationInfo.Any())
                {
                    locationInfo = await _orModel.GetLocationInfoAsync(mapPoint);
                }

                _ralriroAdapter.NewTmiCreated(pnt, id, locationInfo);
                var message = string.Empty;
                if (locationInfo != null)
                {
                    var items = locationInfo.Select(item => new { item, id = $@"{item.Key}: {item.Value}" })
                                            .Select(x => x.id);
                    message = string.Join("; ", items);
                }
                OperatorLogger.LogInformation(@"Vytvořena nové opatření: x:{0}; y:{1}; lokalní informace: {2}",
                   mapPoint.X, mapPoint.Y, message);

                return pnt;
            }
            _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

            return null;
        }
        /// <summary>
        /// Same steps for a ZPV: temporary feature through the ZPV DAO, adapter told through
        /// NewZpvCreated, and the same shared id counter.
        /// </summary>
        public async Task<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> CreateNewZpv(MapPoint mapPoint, Dictionary<string, string> locationInfo = null)
        {
            var id = ++_newObjectId;
            Logger.LogDebug($@"id={id}");

            if (mapPoint.SpatialReference != null)
            {
                var pnt = new Point
                {
                    X = Convert.ToSingle(mapPoint.X),
                    Y = Convert.ToSingle(mapPoint.Y),
                    EPSG = mapPoint.SpatialReference.Wkid
                };

                if (_zpvDao != null)
                    _zpvDao.CreateNew(pnt, id);

                _orModel.DrawTempFeatures = true;

                _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

                if (locationInfo == null || !locationInfo.Any())
                {
                    locationInfo = await _orModel.GetLocationInfoAsync(mapPoint);
                }

                _ralriroAdapter.NewZpvCreated(pnt, id, locationInfo);

                var message = string.Empty;
                if (locationInfo != null)
                {
                    var items = locationInfo.Select(item => new { item, id = $@"{item.Key}: {item.Value}" })
                                            .Select(x => x.id);
                    message = string.Join("; ", items);
                }
                OperatorLogger.LogInformation(@"Vytvořena nová ZPV: x:{0}; y:{1}; lokalní informace: {2}",
                   mapPoint.X, mapPoint.Y, message);

                return pnt;
            }
            _orModel.ActiveMapTool = OrModel.MapToolEnum.None;

            return null;
        }


        /// <summary>
        /// Turns off temporary-feature drawing and removes the temporary feature with this id from
        /// the object, fire-unit, term-action and camp collections; each DAO works on its own
        /// collection.
        /// </summary>
        public void EndFeatureEdit(long id)
        {
            Logger.LogDebug($@"id={id}");

            _orModel.DrawTempFeatures = false;

            if (_ikisObjDao != null)
                _ikisObjDao.RemoveTemp(_orModel.HandledIkisObjektFeatures, id);

            if (_fireUnitsDao != null)
                _fireUnitsDao.RemoveTemp(_orModel.HandledFireUnitsFeatures, id);

            if (_termActDao != null)
                _termActDao.RemoveTemp(_orModel.HandedTermActionFeatures, id);

            if (_campDao != null)
                _campDao.RemoveTemp(_orModel.HandledCampFeatures, id);
        }

        /// <summary>
        /// Does nothing unless DrawTempFeatures is set, that is, between a Create* call and
        /// EndFeatureEdit. Otherwise the same id and geometry are passed to the object, fire-unit,
        /// term-action and camp DAOs.
        /// </summary>
        public void MoveFeatureEdit(long id, Geometry newGeometry)
        {
            Logger.LogDebug($@"id={id}");

            if (_orModel.DrawTempFeatures == false) return;

            if (_ikisObjDao != null)
                _ikisObjDao.MoveTemp(_orModel.HandledIkisObjektFeatures, id, newGeometry);

            if (_fireUnitsDao != null)
                _fireUnitsDao.MoveTemp(_orModel.HandledFireUnitsFeatures, id, newGeometry);

            if (_termActDao != null)
                _termActDao.MoveTemp(_orModel.HandedTermActionFeatures, id, newGeometry);

            if (_campDao != null)
                _campDao.MoveTemp(_orModel.HandledCampFeatures, id, newGeometry);

        }

        /// <summary>
        /// Builds two menu items for spatial-info results. The command parameter must be a
        /// Dictionary&lt;string, object&gt; holding a MapPoint under "point", and optionally a
        /// Dictionary&lt;string, string&gt; under "localInfo"; any other parameter does nothing.
        /// With _spatial null the items are built but not registered.
        /// </summary>
        public void CreateMenuItemsForSpatialPlugin()
        {
            var newObjEditor = new RadMenuItem
            {
                Header = "Nový objekt",
                Command = new RelayCommand(o =>
                 {
                     if (o is Dictionary<string, object> didic && didic.ContainsKey("point") &&
                         didic["point"] is MapPoint mapPoint)
                     {
                         if (didic.ContainsKey("localInfo") &&
                             didic["localInfo"] is Dictionary<string, string> locationInfo)
                         {
                             // The returned Task is discarded, so the command returns before the
                             // location lookup and the adapter notification finish.
                             CreateNewIkisObjekt(mapPoint, locationInfo);
                         }
                         else
                         {
                             CreateNewIkisObjekt(mapPoint);
                         }
                     }
                 })
            };
            newObjEditor.SetBinding(UIElement.VisibilityProperty,
                new Binding(nameof(_properties.CanCreateObject))
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter(),
                });
            _spatial?.RegisterContextMenuToSpatialInfoResults(newObjEditor);

            var newTermActEditor = new RadMenuItem
            {
                Header = "Nové opatření",
                Command = new RelayCommand(o =>
                {
                    if (o is Dictionary<string, object> didic && didic.ContainsKey("point") &&
                        didic["point"] is MapPoint mapPoint)
                    {
                        if (didic.ContainsKey("localInfo") &&
                            didic["localInfo"] is Dictionary<string, string> locationInfo)
                        {
                            CreateNewTermAction(mapPoint, locationInfo);
                        }
                        else
                        {
                            CreateNewTermAction(mapPoint);
                        }
                    }
                })
            };

            newTermActEditor.SetBinding(UIElement.VisibilityProperty,
                new Binding(nameof(_properties.CanCreateTermAction))
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter(),
                });
            _spatial?.RegisterContextMenuToSpatialInfoResults(newTermActEditor);
        }

        /// <summary>
        /// Loads into a throwaway EmptyMapCollection, so the model's fire-unit collection stays
        /// untouched. It uses _fireUnitsDao without a null check, so it needs InitializeDAOs to
        /// have created the Oracle DAOs.
        /// </summary>
        public async Task<List<MapFeature>> GetFireUnitsInExtent()
        {
            var result = new EmptyMapCollection<MapFeature>();
            var extent = _mapWindow.GetExtent();
            await _fireUnitsDao.ReloadAsync(result, extent.XMin, extent.YMin, extent.XMax, extent.YMax, _mapWindow.GetScale());
            return result.Items;
        }

        /// <summary>
        /// Clears the selection in all three places it is kept: the id set, the model flag and each
        /// loaded feature's Selected flag.
        /// </summary>
        public void ClearVoxSirenSelection()
        {
            _orModel.SelectedVoxSirenIds.Clear();
            _orModel.IsSireneSelected = false;
            _orModel.HandledVoxSirenFeatures.Items.ForEach(s => s.Selected = false);
        }

        /// <summary>
        /// Hands the model's current set of selected siren ids to the adapter's vox event.
        /// </summary>
        public void SendVoxSirenSelection()
        {
            _ralriroAdapter.InvokeVoxSelectedEvent(_orModel.SelectedVoxSirenIds);
        }

        public void VoxSirenDrawPolygonSelection(bool selectMode)
        {
            // Starts a new polygon; map clicks add its vertices and a double-click closes it.
            _voxSirenPolygon = new List<Esri.ArcGISRuntime.Geometry.MapPoint>();
        }

        public void VoxSirenDrawSelection(DrawMode drawMode, bool selectMode)
        {
        }

        /// <summary>
        /// Acts only while a drag is in progress. MoveFilterCircle then resets all drag fields and
        /// applies the circle's new filter to the layers.
        /// </summary>
        public void OnMapMouseUp()
        {
            if (_movedFilterCircle != null)
            {
                _movedFilterCircle = null;
                MoveFilterCircle();
            }
        }

        /// <summary>
        /// Moves the circle by the pointer's offset from where the drag started. Example: start
        /// (100,100), pointer (130,90), old centre (500,500): deltas -30 and 10 give a new centre
        /// of (530,490).
        /// </summary>
        public void OnMapMouseMoved(MapPoint position)
        {
            if (_movedFilterCircle != null)
            {
                var deltaX = _movedFilterCircleStartPoint.X - position.X;
                var deltaY = _movedFilterCircleStartPoint.Y - position.Y;
                _orModel.FilterCircle.MoveTo(_movedFilterCircleMapPointOldX - deltaX,
                    _movedFilterCircleMapPointOldY - deltaY);
            }
        }

        /// <summary>
        /// Records the clicked map point only; the screen point and event arguments are not used.
        /// </summary>
        private void MapWindowOnMapMouseDown(MapPoint mapPoint, System.Windows.Point point, MouseButtonEventArgs e)
        {
            _currenPosition = mapPoint;
        }

        /// <summary>
        /// Shared Checked handler for the tool toggles: the map window gets the model's ToString()
        /// text and false through SetToolActive.
        /// </summary>
        private void mapToolButton_Checked(object sender, RoutedEventArgs e)
        {
            _mapWindow.SetToolActive(_orModel.ToString(), false);
        }

        /// <summary>
        /// Resolves every collaborator with GetService, which returns null for a service that is
        /// not registered, and then runs Init. This must happen before InitializeHandlers,
        /// InitializeControls or InitializeDAOs, since all of them read these fields.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();
            _orModel = _serviceProvider.GetService<OrModel>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _mapWindow = _serviceProvider.GetService<IMapPlugin>();
            _ralriroAdapter = _serviceProvider.GetService<IRCSGisAdapter>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _spatial = _serviceProvider.GetService<ISpatial>();
            _orViewModel = _serviceProvider.GetService<OrViewModel>();
            Init();
        }
    }
}
