/*
 * Runs the OSOS drawing tab of a map plugin. It binds ribbon controls to the SOS drawing model,
 * the measure tool and the map visualizer, fills the palette of drawable symbols, and reacts to
 * map mouse events to select, draw, measure and label graphics. A timer fetches over HTTP either
 * the graphics of the incident named by NisIncidentUuid or, in version mode, its list of versions.
 * It parses the XML into map graphics and drops "nis" graphics that the service no longer returns.
 * Drawn geometry is cut down to MaxPointCount vertices and rounded, and SaveOsos sends the overlay
 * as a SOAP message. The constructor, OnImportsSatisfied and Initialized must run in that order;
 * switching incidents backs up local drawings per incident and offers to restore them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.EsriUtils;
using WELNEVEL.EsriUtils.WKTUtils;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OSOSPlugin.Convertors;
using WELNEVEL.OSOSPlugin.Graphics;
using WELNEVEL.OSOSPlugin.Model;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditGeometryRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.EditRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.IncidentRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ModeRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.MesureRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.SaveRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.ToolsRibbonGroup;
using WELNEVEL.OSOSPlugin.MenuItems.SOSRibbonTab.VersionHistoryRibbonGroup;
using WELNEVEL.OSOSPlugin.Windows;
using Polygon = Esri.ArcGISRuntime.Geometry.Polygon;
using Polyline = Esri.ArcGISRuntime.Geometry.Polyline;
using Telerik.Windows.Controls;
using CheckBox = System.Windows.Controls.CheckBox;
using Orientation = System.Windows.Controls.Orientation;
using RadComboBox = Telerik.Windows.Controls.RadComboBox;
using RadExpander = Telerik.Windows.Controls.RadExpander;
using RadRibbonButton = Telerik.Windows.Controls.RadRibbonButton;
using RadRibbonToggleButton = Telerik.Windows.Controls.RadRibbonToggleButton;
using MessageBox = System.Windows.MessageBox;
using PictureMarkerSymbol = Esri.ArcGISRuntime.Symbology.PictureMarkerSymbol;
using WebException = System.Net.WebException;
using RadRibbonGroup = Telerik.Windows.Controls.RadRibbonGroup;
using TelerikUtils.PredefinedDialogs;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using ResourceDictionary = System.Windows.ResourceDictionary;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace WELNEVEL.OSOSPlugin
{
    /// <summary>
    /// Registered as a singleton service. The current incident, selected version, error count and
    /// backups are shared by the timer callbacks, the map event handlers, the bound ribbon controls
    /// and the property-change handler, so each of these paths sees the others' changes.
    /// </summary>
    public class OSOSViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs IsOSOSActive. Every map mouse handler returns early while this is false, and
        /// switching it off makes OSOSPlugin_PropertyChanged save the shape being drawn.
        /// </summary>
        private bool _isOSOSActive;

        /// <summary>
        /// Bound two-way to the OSOS ribbon tab's IsSelected, so selecting or leaving the tab flips
        /// this flag.
        /// </summary>
        public bool IsOSOSActive
        {
            get => _isOSOSActive;
            set
            {
                _isOSOSActive = value;
                // The setter has no equality check, so assigning the current value again still
                // raises PropertyChanged and reaches OSOSPlugin_PropertyChanged.
                PropertyChanged.Raise(() => IsOSOSActive);
            }
        }

        private ILogger<OSOSPlugin> _logger;
        private IServiceProvider _serviceProvider;
        private Esri.ArcGISRuntime.UI.Graphic _selectedGraphic;

        public Esri.ArcGISRuntime.UI.Graphic SelectedGraphic
        {
            get => _selectedGraphic;
            set
            {
                _selectedGraphic = value;
                PropertyChanged.Raise(() => SelectedGraphic);
            }
        }

        /// <summary>
        /// Created in OnImportsSatisfied. It holds the palette, the selected drawing object and the
        /// drawing, selection and measure mode flags that many ribbon controls bind to, and it
        /// raises GraphicCreated and GraphicCanceled.
        /// </summary>
        private SOSModel _sosModel;

        private IMapPlugin _mapPlugin;

        /// <summary>
        /// Resolved from the service provider and may be null. Every read goes through ?. or a
        /// default such as the 500-second timer interval.
        /// </summary>
        private OSOSPluginProperties _properties;

        private INotificationManager _notificationManager;

        /// <summary>
        /// Modal dialog that AddLabel opens, passing this view model, so the user can enter the
        /// label text.
        /// </summary>
        private SetTextWindow _setTextWindow;

        private MeasureTool _measureTool;

        private IControlManager _controlManager;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the tick handler reads
        /// and changes UI objects only through _currentDispatcher. Each tick stops the timer first
        /// and restarts it at the end, so a slow fetch never overlaps the next tick.
        /// </summary>
        private System.Timers.Timer _sosTimer;

        /// <summary>
        /// Captured in Initialized from the calling thread. Initialized must therefore run on the
        /// UI thread, or the Invoke calls in the timer path would target the wrong dispatcher.
        /// </summary>
        private Dispatcher _currentDispatcher;

        private DataTemplate _itemDataTemplate;

        private ResourceDictionary _resourceDictionary;

        /// <summary>
        /// Owns SosGraphicsOverlay, where all OSOS graphics, labels and measures are kept. Most map
        /// work here goes through its methods.
        /// </summary>
        private MapVisualizer _mapVisualizer;

        /// <summary>
        /// Null until LoadSOSVersions first succeeds, and reset to null when version mode is
        /// switched off. The next load then builds a fresh DTO and selects the latest date, instead
        /// of merging into the old one.
        /// </summary>
        private SosVersionDTO _sosVersions;

        public SosVersionDTO SOSVersions
        {
            get => _sosVersions;
            set
            {
                _sosVersions = value;
                PropertyChanged.Raise(() => SOSVersions);
            }
        }

        /// <summary>
        /// Label text passed between LoadOsosGraphics, SetTextWindow and AddLabel. AddLabel opens
        /// the dialog only when this is empty, writes it into the graphic's "description", and then
        /// clears it.
        /// </summary>
        private string _anotherPurposeSpaceText;

        public string AnotherPurposeSpaceText
        {
            get => _anotherPurposeSpaceText;
            set
            {
                _anotherPurposeSpaceText = value;
                PropertyChanged.Raise(() => AnotherPurposeSpaceText);
            }
        }

        private OSOSVersionControl _ososVersionControl;

        /// <summary>
        /// Version chosen in the version tree. Its Original text is what GetData sends as the time
        /// parameter.
        /// </summary>
        private OsosDateTime _selectedVersion;

        public OsosDateTime SelectedVersion
        {
            get => _selectedVersion;
            set
            {
                _selectedVersion = value;
                PropertyChanged.Raise(() => SelectedVersion);
                // Clears the whole overlay, drawn graphics included, every time a version is
                // assigned. Only the graphics loaded for the chosen version then stay on the map.
                _mapVisualizer?.SosGraphicsOverlay.Graphics.Clear();
            }
        }

        private CancellationTokenSource _versionToken;

        /// <summary>
        /// Current incident identifier. It is sent as the "mu" query parameter, activates the
        /// contextual ribbon group and keys _backupOsosGraphics.
        /// </summary>
        private string _nisIncidentUuid;

        public string NisIncidentUuid
        {
            get => _nisIncidentUuid;
            set
            {
                // Remembers the incident being left before it is overwritten, so
                // OSOSPlugin_PropertyChanged can back up that incident's graphics. The result is
                // null when no incident was set before.
                _lastNisIncidentUuid = _nisIncidentUuid?.ToString();
                _nisIncidentUuid = value;
                PropertyChanged.Raise(() => NisIncidentUuid);
            }
        }

        /// <summary>
        /// Counts failed fetches and failed XML parses. A successful read in GetData and a
        /// properties update both reset it to zero, and SosTimerOnTick stops rescheduling once it
        /// reaches 10.
        /// </summary>
        private int _errorCount;

        /// <summary>
        /// Found at the end of InitializeControls. It stays null if that lookup is never reached,
        /// and both IncidentInfo paths then do nothing.
        /// </summary>
        private RadWrapPanel _incidentWrapPanel;

        private Dictionary<string, string> _incidentInfo;

        /// <summary>
        /// Assigning a dictionary rebuilds the incident panel from it, and assigning null empties
        /// the panel. Either way, subscribers are notified afterwards.
        /// </summary>
        public Dictionary<string, string> IncidentInfo
        {
            get => _incidentInfo;
            set
            {
                _incidentInfo = value;
                if (value != null)
                {
                    SetIncidetInfoToWrapPanel();
                }
                else
                {
                    _incidentWrapPanel?.Children.Clear();
                }
                PropertyChanged.Raise(() => IncidentInfo);
            }
        }

        private bool _isVersionMode;

        /// <summary>
        /// Bound two-way to the version toggle button. While it is true, timer ticks load the
        /// version list instead of graphics.
        /// </summary>
        public bool IsVersionMode
        {
            get => _isVersionMode;
            set
            {
                _isVersionMode = value;
                PropertyChanged.Raise(() => IsVersionMode);
            }
        }

        /// <summary>
        /// Per-incident snapshot of the overlay's graphic list, keyed by incident uuid. It is taken
        /// when leaving an incident that has local changes, restored or dropped by
        /// LoadLocalGraphisCmd, and removed when SaveOsos runs for that incident.
        /// </summary>
        private Dictionary<string, List<Esri.ArcGISRuntime.UI.Graphic>> _backupOsosGraphics;
        private string _lastNisIncidentUuid;
        /// <summary>
        /// Created on first need and reused. Its DataContext is this view model, so its answer
        /// buttons run LoadLocalGraphisCmd.
        /// </summary>
        private LoadLocalGraphicsWindow _loadLocalGraphicsWindow;
        private ICommand _loadLocalGraphisCmd;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Generalize tolerance for polygons. OptimalizeGeometry sets it to MaxPointCount whenever
        /// a polygon is over the limit and raises it by 10 on each pass, so in practice every
        /// simplification starts from 100.
        /// </summary>
        private int _tolerance = 100;

        //Tolerance pro linie, postupně se zvyšuje dokud nejsou v hranici maximálního bodu v linii
        private int _toleranceLine = 1;

        /// <summary>
        /// Compared with the srid text of each graphic from the service. Only an exact match makes
        /// LoadOsosGraphics convert the geometry to S-JTSK; any other value leaves the geometry as
        /// parsed.
        /// </summary>
        private const string SridWgs = "4326";
        /// <summary>
        /// Vertex limit for one geometry, counted over all its parts. It is also the first polygon
        /// tolerance.
        /// </summary>
        private const int MaxPointCount = 100;
        /// <summary>
        /// Only stores the provider and logger. Services are resolved later in OnImportsSatisfied,
        /// so no other member works before that call.
        /// </summary>
        public OSOSViewModel(IServiceProvider serviceProvider, ILogger<OSOSPlugin> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        //Instance jsou zde již inicializované -> Poté až se volá metoda Initialized -> IPartImportsSatisfiedNotification
        public void OnImportsSatisfied()
        {
            // GetService returns null for a service that is not registered; the null-conditional
            // calls elsewhere tolerate that for these fields. _sosModel and _measureTool are
            // always created, but they are given whatever the lookups returned.
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _properties = _serviceProvider.GetService<OSOSPluginProperties>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _sosModel = new SOSModel(_mapPlugin, _mapVisualizer);
            _measureTool = new MeasureTool(_mapVisualizer);

            // ConfigureDrawingTools is async void. This call returns at its first await, and the
            // palette keeps filling later on the continuing thread.
            ConfigureDrawingTools();
        }

        //Je volaná po připojení pluginu do mapy
        public void Initialized()
        {
            // Subscribes to its own PropertyChanged, so that setting NisIncidentUuid,
            // SelectedVersion, IsVersionMode or IsOSOSActive triggers loading and saving in
            // OSOSPlugin_PropertyChanged.
            PropertyChanged += OSOSPlugin_PropertyChanged;
            // The version tree control gets this view model as its DataContext, and
            // InitializeControls later places it inside the version expander.
            _ososVersionControl = new OSOSVersionControl { DataContext = this };
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            
            // Relative pack URI into this assembly. The "ToolsItemTemplate" entry becomes the
            // gallery item template, and the `as` cast leaves null if the entry is missing or of
            // another type.
            _resourceDictionary = new ResourceDictionary
            {
                Source = new Uri("/WELNEVEL.OSOSPlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative)
            };
            _itemDataTemplate = _resourceDictionary["ToolsItemTemplate"] as DataTemplate;

            // This token source is created here and is not read anywhere in this class.
            _versionToken = new CancellationTokenSource();
            _backupOsosGraphics = new Dictionary<string, List<Esri.ArcGISRuntime.UI.Graphic>>();
            // SosTimerInterval is in seconds and falls back to 500 when properties are missing;
            // for example, 5 gives an Interval of 5000 ms. The timer is not started here. Start is
            // called by the version panel's close button, by PropertiesOnCommonPropertiesUpdated
            // and by the tick handler itself.
            _sosTimer = new System.Timers.Timer { Interval = TimeSpan.FromSeconds(_properties?.SosTimerInterval ?? 500).TotalMilliseconds };
            _sosTimer.Elapsed += SosTimerOnTick;
            // The model raises these when a shape is finished or cancelled. The handlers simplify
            // the geometry, label it and measure it.
            _sosModel.GraphicCreated += OnGraphicCreated;
            _sosModel.GraphicCanceled += OnGraphicCanceled;

            // Without a map plugin, no mouse, refresh or tool events arrive, and the view model
            // only reacts to ribbon commands and the timer.
            if (_mapPlugin != null)
            {
                _mapPlugin.MapPreviewMouseMove += OnMapPreviewMouseMove;
                _mapPlugin.MapMouseLeftButtonDown += OnMapMouseLeftButtonDown;
                _mapPlugin.MapMouseUp += OnMapMouseUp;
                _mapPlugin.MapRefresh += MapPluginOnMapRefresh;
                _mapPlugin.MapToolActivate += MapPluginOnMapToolActivate;
            }

            if (_properties != null)
            {
                // A properties update restarts polling with the new interval and clears the error
                // count.
                _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
            }

            // Must come after _itemDataTemplate and _ososVersionControl are set, because
            // InitializeControls puts both into ribbon controls.
            InitializeControls();
        }

        private void InitializeControls()
        {
            // Each control is looked up by its menu-item type. A failed `as` cast or a missing
            // control gives null, and that control's wiring is skipped.
            var ososContextualGroup = _controlManager?.GetMenuControl(typeof(OSOSContextualGroup)).Control;
            // The contextual group's IsActive follows NisIncidentUuid through the
            // NullOrWhiteSpaceToBool converter.
            ososContextualGroup?.SetBinding(RadRibbonContextualGroup.IsActiveProperty,
                new System.Windows.Data.Binding
                {
                    Path = new PropertyPath("NisIncidentUuid"),
                    Source = this,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Converter = new NullOrWhiteSpaceToBool()
                });

            var ososRibbonTab =
                _controlManager?.GetMenuControl(typeof(OSOSRibbonTab)).Control as RadRibbonTab;
            if (ososRibbonTab != null)
            {
                // The whole OSOS tab is shown or collapsed by the IsEnabledOsos flag of the plugin
                // properties.
                ososRibbonTab.SetBinding(UIElement.VisibilityProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsEnabledOsos"),
                        Source = _properties,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                    });

                // Tab selection and IsOSOSActive mirror each other two-way. Leaving the tab
                // therefore sets IsOSOSActive to false, which saves the shape in progress.
                ososRibbonTab.SetBinding(RadRibbonTab.IsSelectedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsOSOSActive"),
                        Source = this,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    });
            }

            var showGraphicLayerCheckBox =
                _controlManager?.GetMenuControl(typeof(MenuItems.ShowGraphicLayerCheckBox)).Control as
                    System.Windows.Controls.CheckBox;
            if (showGraphicLayerCheckBox != null)
            {
                // The check box toggles the overlay's IsVisible. Timer ticks and map refreshes
                // fetch graphics only while the overlay is visible, so unchecking it also pauses
                // loading.
                showGraphicLayerCheckBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsVisible"),
                        Source = _mapVisualizer?.SosGraphicsOverlay,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                    });

                showGraphicLayerCheckBox.SetBinding(UIElement.VisibilityProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsEnabledOsos"),
                        Source = _properties,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
                    });
            }

            var toolsRibbonGallery =
                _controlManager?.GetMenuControl(typeof(ToolsRibbonGallery)).Control as RadRibbonGallery;
            if (toolsRibbonGallery != null)
            {
                // The gallery lists DrawingObjectCollection and writes the chosen tool back to
                // SelectedDrawingObject two-way.
                toolsRibbonGallery.ItemTemplate = _itemDataTemplate;
                toolsRibbonGallery.SetBinding(ItemsControl.ItemsSourceProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("DrawingObjectCollection"),
                        Source = _sosModel,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Mode = System.Windows.Data.BindingMode.OneWay
                    });

                toolsRibbonGallery.SetBinding(Telerik.Windows.Controls.Primitives.ItemsControlSelector.SelectedItemProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("SelectedDrawingObject"),
                        Source = _sosModel,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                    });
                // Choosing a tool in the gallery makes this view model the active map tool. See
                // toolsRibbonGallery_SelectionChanged.
                toolsRibbonGallery.SelectionChanged += toolsRibbonGallery_SelectionChanged;
            }

            var modeRibbonGroup =
                _controlManager?.GetMenuControl(typeof(ModeRibbonGroup)).Control;
            // The mode group is visible only while the model reports IsDrawing.
            modeRibbonGroup?.SetBinding(UIElement.VisibilityProperty,
                new System.Windows.Data.Binding
                {
                    Path = new PropertyPath("IsDrawing"),
                    Source = _sosModel,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                });

            var selectRibbonToggleButton =
                _controlManager?.GetMenuControl(typeof(SelectRibbonToggleButton)).Control as ToggleButton;
            if (selectRibbonToggleButton != null)
            {
                // Checking the select button claims the active map tool for OSOS.
                selectRibbonToggleButton.Checked += ToggleButton_Checked;
                // Select and edit are bound to the same IsSelectionMode flag, the edit button
                // through InvertBooleanConverter. Exactly one of the two appears checked, and
                // clicking one unchecks the other through the model.
                selectRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsSelectionMode"),
                        Source = _sosModel,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                    });
            }

            var editRibbonToggleButton =
                _controlManager?.GetMenuControl(typeof(EditRibbonToggleButton)).Control as ToggleButton;
            if (editRibbonToggleButton != null)
            {
                editRibbonToggleButton.Checked += ToggleButton_Checked;
                editRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsSelectionMode"),
                        Source = _sosModel,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        Converter = new InvertBooleanConverter()
                    });
            }

            var removeSelectedRibbonButton =
                _controlManager?.GetMenuControl(typeof(RemoveSelectedRibbonButton)).Control as RadRibbonButton;
            if (removeSelectedRibbonButton != null)
            {
                // Removes the selected graphics, clears the helper measure, then cancels drawing
                // with true. The button is enabled only while the overlay has a selected graphic.
                removeSelectedRibbonButton.Command = new RelayCommand(o =>
                {
                    _mapVisualizer?.RemoveSelectedGraphics();
                    _measureTool.ClearHelpMeasure();
                    _sosModel.Cancel(true);
                }, o => _mapVisualizer?.SosGraphicsOverlay?.SelectedGraphics.Any() == true);
            }

            var removeAllRibbonButton =
                _controlManager?.GetMenuControl(typeof(RemoveAllRibbonButton)).Control as RadRibbonButton;
            if (removeAllRibbonButton != null)
            {
                // Asks for confirmation before clearing everything. The button is enabled only
                // while the overlay holds at least one graphic.
                removeAllRibbonButton.Command = new RelayCommand(o =>
                {
                    if (RadWindowHelper.ShowQuestionMB("Opravdu chcete odstranit všechny nakreslené grafiky?", "Odstranit vše"))
                    {
                        _measureTool.ClearHelpMeasure();
                        _mapVisualizer?.RemoveAllGraphic();
                        _sosModel.Cancel(false);
                    }
                }, o => _mapVisualizer?.SosGraphicsOverlay.Graphics.Count > 0);
            }

            var editGeometryRibbonGroup =
                _controlManager?.GetMenuControl(typeof(EditGeometryRibbonGroup)).Control as RadRibbonGroup;
            // The edit-geometry group (cancel, save, undo, redo) is visible only while drawing.
            editGeometryRibbonGroup?.SetBinding(UIElement.VisibilityProperty,
                new System.Windows.Data.Binding
                {
                    Path = new PropertyPath("IsDrawing"),
                    Source = _sosModel,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                });

            var cancelEditGeometryRibbonButton =
                _controlManager?.GetMenuControl(typeof(CancelEditGeometryRibbonButton)).Control as RadRibbonButton;
            var saveEditGeometryRibbonButton =
                _controlManager?.GetMenuControl(typeof(SaveEditGeometryRibbonButton)).Control as RadRibbonButton;
            var redoEditGeometryRibbonButton =
                _controlManager?.GetMenuControl(typeof(RedoEditGeometryRibbonButton)).Control as RadRibbonButton;
            var undoEditGeometryRibbonButton =
                _controlManager?.GetMenuControl(typeof(UndoEditGeometryRibbonButton)).Control as RadRibbonButton;

            if (cancelEditGeometryRibbonButton != null)
            {
                // Each edit action is followed by RefreshHelpMeasure, so the helper measure
                // matches the sketch after cancel, save, redo or undo.
                cancelEditGeometryRibbonButton.Command = new RelayCommand(o =>
                {
                    _sosModel.Cancel(false);
                    RefreshHelpMeasure();
                });
            }

            if (saveEditGeometryRibbonButton != null)
            {
                saveEditGeometryRibbonButton.Command = new RelayCommand(o =>
                {
                    _sosModel.Save();
                    RefreshHelpMeasure();
                });
            }

            if (redoEditGeometryRibbonButton != null)
            {
                redoEditGeometryRibbonButton.Command = new RelayCommand(o =>
                {
                    _sosModel.Redo();
                    RefreshHelpMeasure();
                });
            }

            if (undoEditGeometryRibbonButton != null)
            {
                undoEditGeometryRibbonButton.Command = new RelayCommand(o =>
                {
                    _sosModel.Undo();
                    RefreshHelpMeasure();
                });
            }

            var measureRibbonGroup =
                _controlManager?.GetMenuControl(typeof(MeasureRibbonGroup)).Control;
            // The measure group, like the other drawing groups, is visible only while IsDrawing is
            // true.
            measureRibbonGroup?.SetBinding(UIElement.VisibilityProperty,
                new System.Windows.Data.Binding
                {
                    Path = new PropertyPath("IsDrawing"),
                    Source = _sosModel,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                });

            var measureRibbonToggleButton =
                _controlManager?.GetMenuControl(typeof(MeasureRibbonToggleButton)).Control as
                    ToggleButton;
            if (measureRibbonToggleButton != null)
            {
                // The toggle and IsMeasureMode mirror each other two-way.
                measureRibbonToggleButton.SetBinding(ToggleButton.IsCheckedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsMeasureMode"),
                        Source = _sosModel,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        Mode = System.Windows.Data.BindingMode.TwoWay
                    });

                // A ToggleButton runs its Command after IsChecked has toggled. The check below
                // therefore sees the new state: it clears the helper measure on uncheck and
                // redraws it from the current sketch on check.
                measureRibbonToggleButton.Command = new RelayCommand(o =>
                {
                    _measureTool.ClearHelpMeasure();
                    if (measureRibbonToggleButton.IsChecked == true)
                    {
                        var tempGeom = _sosModel.GetTempGeometry();
                        if (tempGeom != null)
                        {
                            _measureTool.CreateTemporaryMeasure(tempGeom);
                        }
                    }
                });

                // Everything from here to the incident panel lookup runs only when the measure
                // toggle button was found. That includes the measure units, the version controls,
                // the save button and the incident panel.
                var measureWrapPanel =
                    _controlManager?.GetMenuControl(typeof(MeasureWrapPanel)) as MeasureWrapPanel;
                if (measureWrapPanel != null)
                {
                    if (measureWrapPanel.DistanceComboBox != null)
                    {
                        // The list of length units comes straight from the DistanceEnum values,
                        // and the selected unit is bound to the measure tool.
                        measureWrapPanel.DistanceComboBox.ItemsSource =
                            Enum.GetValues(typeof(DistanceEnum)).Cast<DistanceEnum>();
                        measureWrapPanel.DistanceComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                            new System.Windows.Data.Binding
                            {
                                Path = new PropertyPath("SelectedDistanceType"),
                                Source = _measureTool,
                                Mode = System.Windows.Data.BindingMode.TwoWay,
                                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                            });

                        // After a unit change, the helper measure is rebuilt from the temporary
                        // geometry so it shows the new unit.
                        measureWrapPanel.DistanceComboBox.Command = new RelayCommand(o =>
                        {
                            _measureTool.ClearHelpMeasure();
                            var tempGeom = _sosModel.GetTempGeometry();
                            if (tempGeom != null)
                            {
                                _measureTool.CreateTemporaryMeasure(tempGeom);
                            }
                        });
                    }

                    if (measureWrapPanel.SquareDistanceComboBox != null)
                    {
                        // Area units are handled the same way as the length units above, from
                        // SquareDistanceEnum and SelectedSquareDistanceType.
                        measureWrapPanel.SquareDistanceComboBox.ItemsSource =
                            Enum.GetValues(typeof(SquareDistanceEnum)).Cast<SquareDistanceEnum>();
                        measureWrapPanel.SquareDistanceComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                            new System.Windows.Data.Binding
                            {
                                Path = new PropertyPath("SelectedSquareDistanceType"),
                                Source = _measureTool,
                                Mode = System.Windows.Data.BindingMode.TwoWay,
                                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                            });
                        measureWrapPanel.SquareDistanceComboBox.Command = new RelayCommand(o =>
                        {
                            _measureTool.ClearHelpMeasure();
                            var tempGeom = _sosModel.GetTempGeometry();
                            if (tempGeom != null)
                            {
                                _measureTool.CreateTemporaryMeasure(tempGeom);
                            }
                        });
                    }
                }

                var versionRibbonToggleButton =
                    _controlManager?.GetMenuControl(typeof(VersionRibbonToggleButton)).Control as
                        RadRibbonToggleButton;
                // The version toggle and IsVersionMode mirror each other. Turning it on makes
                // OSOSPlugin_PropertyChanged load the version list.
                versionRibbonToggleButton?.SetBinding(ToggleButton.IsCheckedProperty,
                    new System.Windows.Data.Binding
                    {
                        Path = new PropertyPath("IsVersionMode"),
                        Source = this,
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    });

                var versionSOSExpander =
                    _controlManager?.GetMenuControl(typeof(VersionSOSExpander)) as VersionSOSExpander;
                if (versionSOSExpander != null)
                {
                    var radExpander = versionSOSExpander.Control as RadExpander;

                    if (versionSOSExpander.CloseButton != null)
                    {
                        // Closing the panel unchecks the toggle, which sets IsVersionMode to false
                        // through the binding, and then starts the timer. This close button is one
                        // of the places that first start polling.
                        versionSOSExpander.CloseButton.Command = new RelayCommand(p =>
                        {
                            if (versionRibbonToggleButton != null)
                                versionRibbonToggleButton.IsChecked = false;
                            _sosTimer.Start();
                        });
                    }

                    if (radExpander != null)
                    {
                        // The expander hosts the version tree and is visible while the version
                        // toggle is checked.
                        radExpander.Content = _ososVersionControl;

                        radExpander?.SetBinding(UIElement.VisibilityProperty,
                            new System.Windows.Data.Binding
                            {
                                Path = new PropertyPath("IsChecked"),
                                Source = versionRibbonToggleButton,
                                Mode = System.Windows.Data.BindingMode.TwoWay,
                                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                                Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                            });
                    }
                }

                var saveButton =
                    _controlManager?.GetMenuControl(typeof(SaveButton)).Control as RadRibbonButton;
                if (saveButton != null)
                {
                    // Save is enabled only when NisDvUrl is set, because SaveOsos sends to that
                    // endpoint.
                    saveButton.Command = new RelayCommand(o =>
                        {
                            SaveOsos();
                        },
                        p => !string.IsNullOrEmpty(_properties?.NisDvUrl));
                }


                // The connection test button is wired only when the application type is WPF.
                if (_controlManager?.ApplicationType == ApplicationType.WPF)
                {
                    var testSaveButton =
                        _controlManager?.GetMenuControl(typeof(TestAliveButton)).Control as
                            RadRibbonButton;
                    if (testSaveButton != null)
                    {
                        testSaveButton.Command = new RelayCommand(o =>
                            {
                                TestIplSoap();
                            });
                    }
                }

                _incidentWrapPanel = _controlManager?.GetMenuControl(typeof(IncidentWrapPanel)).Control as RadWrapPanel;
            }
        }

        /// <summary>
        /// Loads a marker image from the assembly's embedded resources by manifest name, which uses
        /// dots, not a pack path. It returns null when no resource has that name. The offsets shift
        /// the drawn image relative to the map point.
        /// </summary>
        public static async Task<PictureMarkerSymbol> CreatePictureMarkerSymbol(string path, int offsetX, int offsetY)
        {
            Stream stream = Assembly.GetAssembly(typeof(OSOSViewModel))?.GetManifestResourceStream(path);
            if (stream != null)
            {
                PictureMarkerSymbol pictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(stream);
                pictureMarkerSymbol.OffsetX = offsetX;
                pictureMarkerSymbol.OffsetY = offsetY;
                return pictureMarkerSymbol;
            }

            return null;
        }

        /// <summary>
        /// Fills the drawing palette in a fixed order. Each point tool pairs an embedded-resource
        /// marker for the map with a pack-URI bitmap for the gallery. A point tool is added only
        /// when its embedded resource was found, so a missing image drops that tool without error.
        /// Area and line tools reuse shared line and fill symbols and are always added. Because
        /// each marker load is awaited, entries appear one at a time after OnImportsSatisfied has
        /// already returned.
        /// </summary>
        private async void ConfigureDrawingTools()
        {
            #region Roli SOS

            //Dekontaminační stanoviště
            var dekontaminaceUri =
                new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Dekontaminacni_stanoviste.png",
                    UriKind.Relative);
            var pictureMarkerSymbol = await CreatePictureMarkerSymbol(
                "WELNEVEL.OSOSPlugin.Images.Symbols.Dekontaminacni_stanoviste.png",
                16, 16);
            if (pictureMarkerSymbol != null)
            {
                // LoadOsosGraphics finds a tool for a service graphic by comparing its typ with
                // Type and then its symbolId with Id. The codes given here are what that lookup
                // matches against.
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P01", "DEK",
                    "Dekontaminační stanoviště (osob a technik)",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(dekontaminaceUri), false));
            }

            //Místo pro oběti
            var exitusUrl = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Exitus.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.Exitus.png", 16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P02", "DET",
                    "Místo pro oběti",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(exitusUrl), false));
            }

            //Obvaziste
            var obvazUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Obvaziste.png",
                UriKind.Relative);
            pictureMarkerSymbol = await CreatePictureMarkerSymbol(
                "WELNEVEL.OSOSPlugin.Images.Symbols.Obvaziste.png",
                16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P04", "OBV",
                    "Obvaziště",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(obvazUri), false));
            }

            //Soustředné SaP HZS
            var sapHzsUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/SaP_HZS.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.SaP_HZS.png",
                    16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P05", "SPH",
                    "Soustředěné SaP HZS",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(sapHzsUri), false));
            }

            //Soustředné SaP PČR
            var sapPcrUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/SaP_PCR.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.SaP_PCR.png",
                    16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P06", "SPP",
                    "Soustředěné SaP PČR",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(sapPcrUri), false));
            }

            // Soustředné SaP ZZS
            var sapZzsUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/SaP_ZZS.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.SaP_ZZS.png",
                    16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P07", "SPZ",
                    "Soustředěné SaP ZZS",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(sapZzsUri), false));
            }

            // Shromaždiště evakuovaných osob
            var saUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Shromazdiste_osob.png",
                UriKind.Relative);
            pictureMarkerSymbol = await CreatePictureMarkerSymbol(
                "WELNEVEL.OSOSPlugin.Images.Symbols.Shromazdiste_osob.png",
                16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P08", "SHR",
                    "Shromaždiště evakuovaných osob",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(saUri), false));
            }

            // Překladové místo
            var prkUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Prekladove_misto.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.Prekladove_misto.png",
                    16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P15", "PRE",
                    "Překladové místo",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(prkUri), false));
            }

            //Jiné informace
            var jisUri = new Uri("/WELNEVEL.OSOSPlugin;component/Images/Icons/Jine_informace.png",
                UriKind.Relative);
            pictureMarkerSymbol =
                await CreatePictureMarkerSymbol("WELNEVEL.OSOSPlugin.Images.Symbols.Jine_informace.png",
                    16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P16", "JIN",
                    "Jiné informace",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(jisUri), false));
            }

            //Vstupní místo pro uzvřené oblasti
            var vstUri = new Uri(
                "/WELNEVEL.OSOSPlugin;component/Images/Icons/Vstupni_stanoviste.png",
                UriKind.Relative);
            pictureMarkerSymbol = await CreatePictureMarkerSymbol(
                "WELNEVEL.OSOSPlugin.Images.Symbols.Vstupni_stanoviste.png",
                16, 16);
            if (pictureMarkerSymbol != null)
            {
                _sosModel.DrawingObjectCollection.Add(new DrawingObject("P17", "VST",
                    "Vstupní stanoviště pro uzavřené oblasti",
                    GeometryMode.Point,
                    pictureMarkerSymbol,
                    new BitmapImage(vstUri), false));
            }
            #endregion

            #region Symbologie prostoru
            // Kontaminovaná oblast
            var fireColor = System.Drawing.Color.FromArgb(255, 0, 38, 115);

            // This red solid line is the outline of the contaminated-area fill and also the symbol
            // of both line tools.
            var sls = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                System.Drawing.Color.Red, 4);
            var sfs = new SimpleFillSymbol(SimpleFillSymbolStyle.BackwardDiagonal, System.Drawing.Color.Red,
                sls);

            // Uzavřená oblast
            var sls2 = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, fireColor, 4);
            var sfs2 = new SimpleFillSymbol(SimpleFillSymbolStyle.BackwardDiagonal, fireColor, sls2);

            // Jiný účelový prostor
            var sls3 = new SimpleLineSymbol(SimpleLineSymbolStyle.Dot,
                System.Drawing.Color.Black, 4);
            // A Null fill style draws no interior, so this area shows only its dotted black
            // outline.
            var sfs3 = new SimpleFillSymbol(SimpleFillSymbolStyle.Null,
                System.Drawing.Color.Black, sls3);


            // The polygon and circle variants share one code and one symbol. A type lookup with
            // FirstOrDefault returns the polygon entry, because it was added first, and the symbol
            // is the same either way.
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A01", "KON",
                "Kontaminovaná oblast (polygon)",
                GeometryMode.Polygon,
                sfs,
                new BitmapImage(new Uri(
                    "/WELNEVEL.OSOSPlugin;component/Images/Icons/Kontaminovana_oblast.png",
                    UriKind.Relative)), false));
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A01", "KON",
                "Kontaminovaná oblast (kružnice). [V mapě kliknout - držet stisknuté - posouvat]",
                GeometryMode.Circle,
                sfs,
                new BitmapImage(new Uri(
                    "/WELNEVEL.OSOSPlugin;component/Images/Icons/Kontaminovana_oblast_circle.png",
                    UriKind.Relative)), false));

            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A02", "UZA",
                "Uzavřená oblast (polygon)",
                GeometryMode.Polygon,
                sfs2,
                new BitmapImage(new Uri(
                    "/WELNEVEL.OSOSPlugin;component/Images/Icons/Uzavrena_oblast.png",
                    UriKind.Relative)), false));
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A02", "UZA",
                "Uzavřená oblast (kružnice). [V mapě kliknout - držet stisknuté - posouvat]",
                GeometryMode.Circle,
                sfs2,
                new BitmapImage(new Uri(
                    "/WELNEVEL.OSOSPlugin;component/Images/Icons/Uzavrena_oblast_circle.png",
                    UriKind.Relative)), false));

            // The two A03 entries are the only ones with true as the last argument. A03 is also
            // the symbolId for which LoadOsosGraphics adds labels.
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A03", "JIP",
                "Jiný účelový prostor (polygon). Nutno upřesnit v poznámce",
                GeometryMode.Polygon,
                sfs3,
                new BitmapImage(new Uri(
                        "/WELNEVEL.OSOSPlugin;component/Images/Icons/ucelovy_prostor.png",
                        UriKind.Relative)), true));
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("A03", "JIP",
                "Jiný účelový prostor (kružnice). Nutno upřesnit v poznámce. [V mapě kliknout - držet stisknuté - posouvat]",
                GeometryMode.Circle,
                sfs3,
                new BitmapImage(new Uri(
                        "/WELNEVEL.OSOSPlugin;component/Images/Icons/ucelovy_prostor_circle.png",
                        UriKind.Relative)), true));

            //LineString
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("", "JIP-line",
                "Jiný účelový prostor (linie). Nutno upřesnit v poznámce.",
                GeometryMode.Polyline,
                sls,
                new BitmapImage(new Uri(
                        "/WELNEVEL.OSOSPlugin;component/Images/Icons/polyline.png",
                        UriKind.Relative)), false));
            // The freehand variant shares "JIP-line" with the polyline tool added just before it.
            // Service lines therefore resolve to that earlier polyline entry.
            _sosModel.DrawingObjectCollection.Add(new DrawingObject("", "JIP-line",
                "Jiný účelový prostor (linie). Nutno upřesnit v poznámce.",
                GeometryMode.FreehandPolyline,
                sls,
                new BitmapImage(new Uri(
                        "/WELNEVEL.OSOSPlugin;component/Images/Icons/freehand.png",
                        UriKind.Relative)), false));

            #endregion
        }

        //Přidání popisků k ploše
        private void AddLabel(Esri.ArcGISRuntime.UI.Graphic graphic)
        {
            // Only polygons get a map label; other geometries still have their "description"
            // attribute overwritten below. When no text is pending, the current description is
            // offered first and the modal text dialog is shown, and whatever text is then set
            // becomes the label. For example, a polygon whose description is "X" opens the dialog
            // prefilled with "X". If confirmed, the old label with the same uuid is removed, and a
            // new one is placed at the start point of the first ring.
            var polygon = graphic.Geometry as Polygon;

            if (string.IsNullOrEmpty(AnotherPurposeSpaceText))
            {
                if (graphic.Attributes.TryGetValue("description", out object s))
                {
                    if (s != null)
                    {
                        var tx = s as string;
                        if (!string.IsNullOrEmpty(tx))
                            AnotherPurposeSpaceText = tx;
                    }
                }

                _setTextWindow = new SetTextWindow(this)
                {
                    Owner = Application.Current.MainWindow
                };
                _setTextWindow.ShowDialog();
            }

            if (polygon != null && !string.IsNullOrEmpty(AnotherPurposeSpaceText))
            {
                if (graphic.Attributes.TryGetValue("uuid", out object uuidObj))
                {
                    if (uuidObj != null)
                    {
                        // The "uuid" attribute must hold a boxed Guid; the direct cast throws for
                        // any other type.
                        var uuid = (Guid)uuidObj;
                        _mapVisualizer?.RemoveTextLabel(uuid);

                        var pnt = polygon.Parts.First().StartPoint;

                        if (pnt != null)
                        {
                            // Labels get the type "polygonLabel", which OnMapMouseLeftButtonDown
                            // skips, so clicking a label never selects it. Removing by uuid first
                            // keeps one label per graphic when it is relabelled.
                            _mapVisualizer?.LabelGraphic(pnt, AnotherPurposeSpaceText,
                                0, uuid, 0, "polygonLabel", 20);
                        }
                    }
                }
            }

            // Written even when empty. The pending text is then cleared, so the next AddLabel call
            // asks again rather than reusing it.
            graphic.Attributes["description"] = AnotherPurposeSpaceText;
            AnotherPurposeSpaceText = string.Empty;
        }

        /// <summary>
        /// Rebuilds the helper measure after any sketch change. It is only cleared when measure
        /// mode is off or there is no temporary geometry.
        /// </summary>
        private void RefreshHelpMeasure()
        {
            _measureTool.ClearHelpMeasure();
            if (_sosModel.IsMeasureMode)
            {
                var tempGeom = _sosModel.GetTempGeometry();
                if (tempGeom != null)
                {
                    _measureTool.CreateTemporaryMeasure(tempGeom);
                }
            }
        }

        /// <summary>
        /// Fetches the incident's graphics and syncs them into the overlay. It runs from the timer
        /// thread and from UI handlers, so all overlay and model work goes through
        /// _currentDispatcher. Passing isTime true asks for the selected version instead of the
        /// live state. It does nothing without a SosUrl or a non-blank incident uuid, and a null
        /// response from GetData ends it quietly.
        /// </summary>
        private async Task LoadOsosGraphics(bool? isTime = null)
        {
            if (string.IsNullOrWhiteSpace(_properties?.SosUrl)) { return; }

            if (string.IsNullOrWhiteSpace(NisIncidentUuid)) { return; }

            var data = await GetData(_properties.SosUrl, isTime);
            if (data == null) return;

            try
            {
                var xDoc = new XmlDocument();
                xDoc.LoadXml(data);
                // Each grafikaList element is expected to hold idGr, poznamka, typ and a graphic
                // element with symbolId and geometry/wkt and geometry/srid. GetElementsByTagName
                // matches at any depth, so the name check below always passes.
                var o = xDoc.GetElementsByTagName("grafikaList");
                var existUuids = new List<string>();
                if (o.Count > 0)
                {
                    foreach (XmlNode node in o)
                    {
                        if (node.Name == "grafikaList")
                        {
                            string type = null;
                            string symbolId = null;
                            string wkbStr = null;
                            string srid = null;
                            string idGraphic = null;
                            string description = null;
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                if (childNode.Name == "idGr")
                                {
                                    idGraphic = childNode.InnerText;
                                }

                                if (childNode.Name == "poznamka")
                                {
                                    description = childNode.InnerText;
                                }

                                if (childNode.Name == "time")
                                {
                                    var innerText = childNode.InnerText;
                                }

                                if (childNode.Name == "typ")
                                {
                                    type = childNode.InnerText;
                                }

                                if (childNode.Name == "graphic")
                                {
                                    foreach (XmlNode gNode in childNode.ChildNodes)
                                    {
                                        if (gNode.Name == "symbolId")
                                        {
                                            symbolId = gNode.InnerText;
                                        }

                                        if (gNode.Name == "geometry")
                                        {
                                            foreach (XmlNode geometryNode in gNode.ChildNodes)
                                            {
                                                if (geometryNode.Name == "wkt")
                                                {
                                                    wkbStr = geometryNode.InnerText;
                                                }

                                                if (geometryNode.Name == "srid")
                                                {
                                                    srid = geometryNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Entries without a wkt element are skipped. They are also not added
                            // to existUuids, so an older copy of that graphic is removed in the
                            // cleanup below.
                            if (wkbStr != null)
                            {
                                var geom = GeometryFromWKT.Parse(wkbStr);
                                if (srid == SridWgs)
                                {
                                    geom = ConvertGeometryFromWGSToSJTSK(geom);
                                }

                                // Geometry types that the WGS conversion does not handle come back
                                // null and are skipped here.
                                if (geom != null)
                                {
                                    // Invoke blocks until the UI thread has added the graphic.
                                    // This keeps the order of entries and fills existUuids before
                                    // the cleanup runs.
                                    _currentDispatcher.Invoke(() =>
                                    {
                                        // An idGr that is not a GUID skips the entry entirely, and
                                        // such an entry is not kept by the cleanup.
                                        if (Guid.TryParse(idGraphic, out Guid guid))
                                        {
                                            // Service JIP lines are mapped to the line tool, whose
                                            // type is "JIP-line". Otherwise they would match the
                                            // polygon JIP entry and get a fill symbol.
                                            if (type == "JIP" && geom is Polyline)
                                            {
                                                type = "JIP-line";
                                            }

                                            // The type match is tried first, then a match of
                                            // symbolId with Id. If neither matches, the graphic is
                                            // created with a null symbol.
                                            var drawingObject = _sosModel.DrawingObjectCollection
                                                .FirstOrDefault(o => o.Type == type);

                                            if (drawingObject == null)
                                                drawingObject = _sosModel.DrawingObjectCollection
                                                    .FirstOrDefault(o => o.Id == symbolId);

                                            // Passes "nis", the state value that the cleanup below
                                            // and BackupOsosGraphics use to tell service graphics
                                            // from local ones.
                                            var graphic = _mapVisualizer?.CreateOrUpdateGraphic(guid, geom,
                                                drawingObject?.Symbol,
                                                "nis", description ?? string.Empty);
                                            // Kept as on a drawn graphic: its drawing object, and "other" when it takes a label.
                                            if (graphic != null)
                                            {
                                                graphic.Attributes["drawingObject"] = drawingObject;
                                                graphic.Attributes["type"] = drawingObject?.IsLabelable == true ? "other" : string.Empty;
                                            }
                                            // The cleanup compares these strings with the
                                            // graphic's uuid attribute through ToString(). A
                                            // graphic is kept only when idGr has the same text
                                            // form.
                                            existUuids.Add(idGraphic);
                                            // Putting the service description into the pending
                                            // text lets AddLabel find text and skip its dialog.
                                            // Labels are added only for JIP or A03 graphics with a
                                            // non-blank description.
                                            AnotherPurposeSpaceText = description ?? string.Empty;
                                            if (type == "JIP" || symbolId == "A03")
                                            {
                                                if (graphic != null && !string.IsNullOrEmpty(description) &&
                                                    !string.IsNullOrWhiteSpace(description))
                                                {
                                                    AddLabel(graphic);
                                                }
                                            }
                                        }
                                    });
                                }
                            }
                        }
                    }

                    // Runs only when at least one grafikaList element came back. A response with
                    // none leaves the existing graphics as they are.
                    _currentDispatcher.Invoke(() =>
                    {
                        if (_mapVisualizer == null)
                        {
                            return;
                        }

                        // ToList takes a snapshot, because graphics are removed from the same
                        // collection inside ForEach. Only "nis" graphics are removed, so local
                        // drawings survive a refresh.
                        _mapVisualizer.SosGraphicsOverlay.Graphics
                            .Where(graphic =>
                                graphic.Attributes.ContainsKey("state") &&
                                graphic.Attributes["state"].ToString() == "nis")
                            .ToList()
                            .ForEach(graphic =>
                            {
                                if (!existUuids.Contains(graphic.Attributes["uuid"].ToString()))
                                {
                                    _mapVisualizer.SosGraphicsOverlay.Graphics.Remove(graphic);
                                }
                            });
                    });
                }
            }
            catch (Exception e)
            {
                // The raw XML is logged, and the failure counts toward the limit of 10 in
                // SosTimerOnTick.
                _logger.LogError(e, "xml: " + data);
                _errorCount++;
            }
        }

        /// <summary>
        /// Puts the smaller coordinate first before converting. Inputs (10, 20) and (20, 10) both
        /// become {10, 20}, so the result does not depend on the axis order of the source pair.
        /// </summary>
        private MapPoint ConvertPointFromWGSToSJTSK(double x, double y)
        {
            var max = Math.Max(x, y);
            var min = Math.Min(x, y);

            // Converts from EPSG 4326 to the S-JTSK code named in CoordinateConverter. The result
            // array is read as X then Y.
            var converted = CoordinateConverter.Convert(new[] { min, max }, CoordinateConverter.EPSGCodes.WGS_1984_EPSG_4326,
                CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067);

            return new MapPoint(converted[0], converted[1]);
        }

        /// <summary>
        /// Converts points, polygons and polylines vertex by vertex and keeps their part structure.
        /// Any other geometry type returns null, as does a null input.
        /// </summary>
        public Esri.ArcGISRuntime.Geometry.Geometry ConvertGeometryFromWGSToSJTSK(Esri.ArcGISRuntime.Geometry.Geometry geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            var point = geometry as MapPoint;
            if (point != null)
            {
                return ConvertPointFromWGSToSJTSK(point.X, point.Y);
            }

            var polygon = geometry as Polygon;
            if (polygon != null)
            {
                List<List<MapPoint>> convertParts = new List<List<MapPoint>>();
                foreach (var part in polygon.Parts)
                {
                    List<MapPoint> convertedPoints = new List<MapPoint>();
                    foreach (var pnt in part.Points)
                    {
                        MapPoint convertedPoint = ConvertPointFromWGSToSJTSK(pnt.X, pnt.Y);
                        convertedPoints.Add(convertedPoint);
                    }

                    convertParts.Add(convertedPoints);
                }

                // The rebuilt polygon is created from the converted points alone, without a
                // spatial reference argument.
                return new Polygon(convertParts);
            }

            var pLine = geometry as Polyline;
            if (pLine != null)
            {
                List<List<MapPoint>> convertParts = new List<List<MapPoint>>();
                foreach (var part in pLine.Parts)
                {
                    List<MapPoint> convertedPoints = new List<MapPoint>();
                    foreach (var pnt in part.Points)
                    {
                        MapPoint convertedPoint = ConvertPointFromWGSToSJTSK(pnt.X, pnt.Y);
                        convertedPoints.Add(convertedPoint);
                    }

                    convertParts.Add(convertedPoints);
                }

                return new Polyline(convertParts);
            }

            return null;
        }

        /// <summary>
        /// Sends a GET to url?mu=&lt;incident&gt;, plus &amp;time=&lt;selected version text&gt;
        /// when isTime is true. It returns the body text, or null on a blank incident or on
        /// failure. Each call creates its own HttpClient with Windows default credentials. A
        /// successful read resets _errorCount, and most failures increment it.
        /// </summary>
        async Task<string> GetData(string url, bool? isTime = null)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(NisIncidentUuid))
                {
                    string req = url + "?mu=" + NisIncidentUuid;
                    if (isTime == true)
                    {
                        // The version's Original text is appended as is, without URL encoding.
                        req += $"&time={SelectedVersion.Original}";
                    }

                    var httpClient = new HttpClient(new HttpClientHandler()
                    {
                        UseDefaultCredentials = true
                    });
                    if (_properties?.WebRequestTimeout > 0)
                    {
                        // WebRequestTimeout is in milliseconds; for example, 30000 gives a
                        // 30-second timeout. When it is zero or unset, HttpClient keeps its
                        // default timeout.
                        httpClient.Timeout = new TimeSpan(0, 0, 0, 0, _properties.WebRequestTimeout);
                    }

                    // GetAsync does not throw for an HTTP error status, so such a response body is
                    // returned like any other. It is then handled by the caller's parsing.
                    var response = await httpClient.GetAsync(req);
                    var responseStream = await response.Content.ReadAsStreamAsync();

                    if (responseStream != null)
                    {
                        //Get the HTTP response stream.
                        using (StreamReader sr = new StreamReader(responseStream))
                        {
                            var resp = sr.ReadToEnd();
                            _errorCount = 0;
                            return resp;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // A WebException without an HTTP response is logged and counted.
                var httpWebResponse = ex.Response as HttpWebResponse;
                if (httpWebResponse == null)
                {
                    _logger.LogError(ex.Message);
                    _errorCount++;
                    return null;
                }

                // 404 and 400 return null without being counted, so they never stop polling; other
                // status codes are logged and counted.
                if (httpWebResponse.StatusCode != HttpStatusCode.NotFound && httpWebResponse.StatusCode != HttpStatusCode.BadRequest)
                {
                    _logger.LogError(ex.Message);
                    _errorCount++;
                }

                return null;
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                _errorCount++;
                return null;
            }
            
            return null;
        }

        /// <summary>
        /// Fetches the version list as JSON with popis, udalost, datumVytvoreniOs and
        /// datumAktulizace. The first load builds SOSVersions and selects the newest date, and
        /// later loads merge in only date strings not seen before. Returns true when at least one
        /// version exists. JSON errors are logged but not counted in _errorCount.
        /// </summary>
        private async Task<bool> LoadSOSVersions()
        {
            if (string.IsNullOrWhiteSpace(_properties?.SosVersionUrl))
            {
                return false;
            }

            string data = await GetData(_properties.SosVersionUrl);
            if (data == null)
            {
                return false;
            }

            // An anonymous template object, used only to give DeserializeAnonymousType the
            // expected field names and types.
            var def = new
            {
                popis = "",
                udalost = "",
                datumVytvoreniOs = "",
                datumAktulizace = new List<string>()
            };

            try
            {
                var items = JsonConvert.DeserializeAnonymousType(data, def);
                if (items == null)
                {
                    return false;
                }

                if (SOSVersions == null)
                {
                    SOSVersions =
                        new SosVersionDTO()
                        {
                            Description = items.popis,
                            IncidentId = items.udalost,
                            DateUpdates = items.datumAktulizace,
                            DateTimes = new List<OsosDateTime>()
                        };

                    SOSVersions.DateUpdates.ForEach(s =>
                    {
                        var ososDateTime = GetOsosDateTime(s);
                        if (ososDateTime != null)
                        {
                            SOSVersions.DateTimes.Add(ososDateTime);
                        }
                    });

                    // Selecting the last date runs the SelectedVersion setter. That clears the
                    // overlay and makes OSOSPlugin_PropertyChanged load that version's graphics.
                    // With no dates, an empty OsosDateTime is selected instead.
                    SelectedVersion = SOSVersions?.DateTimes?.LastOrDefault() ?? new OsosDateTime();
                }
                else
                {
                    SOSVersions.CreationDate = items.datumVytvoreniOs;
                    SOSVersions.Description = items.popis;
                    SOSVersions.IncidentId = items.udalost;
                    // New dates are found by exact string match against DateUpdates and are
                    // appended in the order received. SelectedVersion is left unchanged in this
                    // branch.
                    items.datumAktulizace.Where(s => !SOSVersions.DateUpdates.Contains(s)).ForEach(s =>
                    {
                        SOSVersions.DateUpdates.Add(s);

                        var ososDateTime = GetOsosDateTime(s);
                        if (ososDateTime != null)
                        {
                            SOSVersions.DateTimes.Add(ososDateTime);
                        }
                    });
                }
                // Notifies bindings of every property of the DTO, because the lists were changed
                // in place and raise nothing on their own.
                SOSVersions?.PropertyChangedAll();
                return SOSVersions?.DateTimes.Count > 0;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "json: " + data);
            }

            return false;
        }

        /// <summary>
        /// Keeps the service text in Original for the time query parameter. A parsable string is
        /// shown as day, month name, year and time in the current culture, with DateTime set. An
        /// unparsable string is shown as is, with DateTime null.
        /// </summary>
        private OsosDateTime GetOsosDateTime(string s)
        {
            OsosDateTime ososTime = new OsosDateTime()
            {
                Original = s
            };
            
            if (DateTime.TryParse(s, out DateTime resultTime))
            {
                ososTime.Displayed = $"{resultTime:dd. MMMM yyyy HH:mm:ss}";
                ososTime.DateTime = resultTime;
            }
            else
            {
                ososTime.Displayed = s;
                ososTime.DateTime = null;
            }

            return ososTime;
        }

        /// <summary>
        /// Opens the connection test window modally over the main window. It is only reachable from
        /// the WPF-only test button.
        /// </summary>
        private void TestIplSoap()
        {
            new TestOsosWindow(_properties)
            {
                Owner = Application.Current.MainWindow
            }.ShowDialog();
        }

        /// <summary>
        /// Sends the overlay to the NISIZS service as a SOAP message. The current incident's local
        /// backup is dropped first, since saving makes it unnecessary, and the shape in progress is
        /// committed before the graphics are collected. Errors from the call show an error box and
        /// are logged. The method is async void, so callers neither wait for it nor see its
        /// exceptions.
        /// </summary>
        private async void SaveOsos()
        {
            _logger.LogInformation("+ uuid=" + NisIncidentUuid);

            if (NisIncidentUuid != null && _backupOsosGraphics.ContainsKey(NisIncidentUuid))
            {
                _backupOsosGraphics.Remove(NisIncidentUuid);
            }
            _sosModel.Save();
            // The endpoint comes from NisDvUrl, which the save button's CanExecute requires to be
            // set.
            NisDatovaVetaClient datovaVeta =
                new NisDatovaVetaClient(new BasicHttpBinding(), new EndpointAddress(_properties?.NisDvUrl));

            NisMessageOperacniSituace nisMessageOperacniSituace =
                new NisMessageOperacniSituace();

            //tvorba hlavičky zprávy - podle schématu
            nisMessageOperacniSituace.hlavicka = new HlavickaIn();
            nisMessageOperacniSituace.hlavicka.datumVytvoreni = DateTime.Now;
            // Each message gets a new GUID as its identifier, and the header and body both carry
            // the current local time.
            nisMessageOperacniSituace.hlavicka.idDatovaVeta = Guid.NewGuid().ToString();
            nisMessageOperacniSituace.hlavicka.odesilatel = new OrganizacniJednotka() { id = _properties?.IdOdesilatel };
            // The sender code is set only when configured; the sender id is always set, possibly
            // to null.
            if (!string.IsNullOrEmpty(_properties?.KodOdesilatel))
            {
                nisMessageOperacniSituace.hlavicka.odesilatel.kod = _properties.KodOdesilatel;
            }

            //tvorba těla zprávy - podle schématu
            nisMessageOperacniSituace.teloDatovaVeta = new TeloOperacniSituace();
            nisMessageOperacniSituace.teloDatovaVeta.obrazSpolecneOperacniSituace =
                new ObrazSpolecneOperacniSituace();
            nisMessageOperacniSituace.teloDatovaVeta.obrazSpolecneOperacniSituace.datumVytvoreni =
                DateTime.Now;
            nisMessageOperacniSituace.teloDatovaVeta.obrazSpolecneOperacniSituace.idUdalost =
                NisIncidentUuid;

            // Without a visualizer, an empty list is sent, so the message still goes out with zero
            // graphics.
            List<GrafickyPrvekT> grafickyPrvekTs = _mapVisualizer?.MakeGrafikaList() ?? new List<GrafickyPrvekT>();

            nisMessageOperacniSituace.teloDatovaVeta.obrazSpolecneOperacniSituace.grafikaList =
                grafickyPrvekTs.ToArray();

            _logger.LogInformation(
                $"+ grafik cnt={nisMessageOperacniSituace.teloDatovaVeta.obrazSpolecneOperacniSituace.grafikaList.Length}");

            try
            {
                //Volání služby
                var response = await datovaVeta.prijmoutOperacniSituaceAsync(nisMessageOperacniSituace);

                // okResponse decides only what is logged. OSOSSaved fires whenever the call
                // returns, whether or not okResponse is set.
                _logger.LogInformation(response?.okResponse != null ? "zapis OK" : "chyba při zápisu");
                OSOSSaved?.Invoke(grafickyPrvekTs.Cast<object>().ToList());
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB("Chyba při uložení na službu NISIZS", "Obraz společné operační situace");
                _logger.LogError(e, "Chyba při uložení na službu NISIZS");
            }
        }

        /// <summary>
        /// Subscribers receive the graphic elements that were just sent, as a list of objects.
        /// </summary>
        public event OSOSSavedHandler OSOSSaved;

        /// <summary>
        /// Rebuilds the incident panel from scratch, one horizontal "key: value" pair per
        /// dictionary entry, with the value in bold. A key equal to "id" in any letter case also
        /// updates the restore window's title, if that window exists.
        /// </summary>
        private void SetIncidetInfoToWrapPanel()
        {
            _incidentWrapPanel?.Children.Clear();
            if (_incidentWrapPanel != null && IncidentInfo != null)
            {
                IncidentInfo.ForEach(pair =>
                {
                    var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
                    stackPanel.Margin = new Thickness(0, 0, 5, 0);

                    stackPanel.Children.Add(new TextBlock() { Text = $"{pair.Key}: ", Width = 70 });
                    stackPanel.Children.Add(new TextBlock()
                    {
                        Text = pair.Value,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        FontWeight = FontWeights.DemiBold
                    });
                    if (pair.Key.ToLower() == "id" && _loadLocalGraphicsWindow != null)
                    {
                        _loadLocalGraphicsWindow.Header = "OSOS - událost " + pair.Value;
                    }

                    _incidentWrapPanel.Children.Add(stackPanel);
                });
            }
        }

        /// <summary>
        /// Snaps a point to one decimal place by moving it by the rounding difference. For example,
        /// X = 123.456 rounds to 123.5, so dx = 0.044. Math.Round rounds halves to the even
        /// neighbor by default.
        /// </summary>
        private MapPoint RoundPoint(MapPoint point)
        {
            double x = Math.Round(point.X, 1);
            double y = Math.Round(point.Y, 1);

            double dx = x - point.X;
            double dy = y - point.Y;
            // GeometryEngine.Move returns a new geometry; the point passed in is not changed.
            return (MapPoint)GeometryEngine.Move(point, dx, dy);
        }

        /// <summary>
        /// Prepares a new graphic's geometry for the service. Polygons and polylines with more than
        /// MaxPointCount vertices (all parts together) are generalized step by step, with a notice
        /// to the user, and every vertex is then rounded to 0.1. Points are only rounded. Other
        /// types return null, and OnGraphicCreated then keeps the geometry as drawn.
        /// </summary>
        private Esri.ArcGISRuntime.Geometry.Geometry OptimalizeGeometry(Esri.ArcGISRuntime.Geometry.Geometry geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            var polygon = geometry as Polygon;
            if (polygon != null)
            {
                var pointCount = 0;

                foreach (var part in polygon.Parts)
                {
                    pointCount += part.PointCount;
                }

                if (pointCount > MaxPointCount)
                {
                    // Uses the notification manager when one exists, and a modal warning
                    // otherwise.
                    if (_notificationManager != null)
                    {
                        _notificationManager.AddNotification("Omezení osos",
                            "V důsledku omezení služby NIS bude polygon zjednodušen.", NotificationTypeEnum.Information, _properties?.NotificationOsos ?? NotificationTargetEnum.Default);
                    }
                    else
                    {
                        RadWindowHelper.ShowWarningMB("V důsledku omezení služby NIS bude polygon zjednodušen.", "Omezení osos");
                    }
                    
                    _tolerance = MaxPointCount;
                }

                // Tolerance rises by 10 per pass until the count fits. For example, a 250-vertex
                // polygon is generalized at 100, and if it still has more than 100 vertices, again
                // from the result at 110, then 120, and so on. Each pass works on the previous
                // result, not on the original.
                while (pointCount > MaxPointCount)
                {
                    polygon = GeometryEngine.Generalize(polygon, _tolerance, true) as Polygon;

                    // Zajistit dostatečnou generalizaci
                    _tolerance += 10;
                    
                    pointCount = 0;
                    foreach (var part in polygon.Parts)
                    {
                        pointCount += part.PointCount;
                    }
                }

                var roundedParts = new List<List<MapPoint>>();
                foreach (var part in polygon.Parts)
                {
                    roundedParts.Add(new List<MapPoint>());
                    foreach (var point in part.Points)
                    {
                        // Index from the end: adds to the part list created just above.
                        roundedParts[^1].Add(RoundPoint(point));
                    }
                }

                // Keeps the spatial reference of the generalized polygon.
                return new Polygon(roundedParts, polygon.SpatialReference);
            }

            var mapPoint = geometry as MapPoint;
            if (mapPoint != null)
            {
                return RoundPoint(mapPoint);
            }

            var polyline = geometry as Polyline;

            if (polyline != null)
            {
                var pointCount = 0;

                foreach (var part in polyline.Parts)
                {
                    pointCount += part.PointCount;
                }

                if (pointCount > MaxPointCount)
                {
                    if (_notificationManager != null)
                    {
                        _notificationManager.AddNotification("Omezení osos",
                            "V důsledku omezení služby NIS bude linie zjednodušena.", NotificationTypeEnum.Information, _properties?.NotificationOsos ?? NotificationTargetEnum.Default);
                    }
                    else
                    {
                        RadWindowHelper.ShowWarningMB("V důsledku omezení služby NIS bude linie zjednodušena.", "Omezení osos");
                    }
                    // Lines start from tolerance 1 and rise by 1 per pass, in much finer steps
                    // than polygons.
                    _toleranceLine = 1;
                }

                while (pointCount > MaxPointCount)
                {
                    polyline = GeometryEngine.Generalize(polyline, _toleranceLine, true) as Polyline;
                    _toleranceLine++;
                    // Zajistit dostatečnou generalizaci
                    pointCount = 0;
                    foreach (var part in polyline.Parts)
                    {
                        pointCount += part.PointCount;
                    }
                }

                var roundedParts = new List<List<MapPoint>>();
                foreach (var part in polyline.Parts)
                {
                    roundedParts.Add(new List<MapPoint>());
                    foreach (var point in part.Points)
                    {
                        roundedParts[^1].Add(RoundPoint(point));
                    }
                }

                // Same rounding and spatial reference handling as the polygon branch.
                return new Polyline(roundedParts, polyline.SpatialReference);
            }

            return null;
        }

        /// <summary>
        /// Shows the restore prompt when the current incident has a non-empty backup, and closes it
        /// otherwise. The window is created once and reused, and Show is skipped if it is already
        /// open.
        /// </summary>
        private void LoadBackupOsosGraphics()
        {
            if (NisIncidentUuid != null && _backupOsosGraphics.ContainsKey(NisIncidentUuid) && _backupOsosGraphics[NisIncidentUuid].Any())
            {
                _loadLocalGraphicsWindow ??= new LoadLocalGraphicsWindow()
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                if (!_loadLocalGraphicsWindow.IsOpen)
                {
                    _loadLocalGraphicsWindow.Show();
                }
            }
            else
            {
                if (_loadLocalGraphicsWindow != null && _loadLocalGraphicsWindow.IsOpen)
                {
                    _loadLocalGraphicsWindow.Close();
                }
            }
        }

        /// <summary>
        /// Keeps a copy of the overlay's graphic list under the given incident. This happens only
        /// when some graphic has a "state" attribute other than "nis", such as the "new" state set
        /// by OnGraphicCreated. The copy holds all graphics, service ones included, and replaces
        /// any earlier copy for that incident. Graphics without a "state" attribute do not trigger
        /// it.
        /// </summary>
        private void BackupOsosGraphics(string nisIncidentUuid)
        {
            if (nisIncidentUuid != null && _mapVisualizer != null)
            {
                if (_mapVisualizer.SosGraphicsOverlay.Graphics.Any(graphic => graphic.Attributes.ContainsKey("state") && graphic.Attributes["state"]?.ToString() != "nis"))
                {
                    if (_backupOsosGraphics.ContainsKey(nisIncidentUuid))
                    {
                        _backupOsosGraphics[nisIncidentUuid] = _mapVisualizer.SosGraphicsOverlay.Graphics.ToList();
                    }
                    else
                    {
                        _backupOsosGraphics.Add(nisIncidentUuid, _mapVisualizer.SosGraphicsOverlay.Graphics.ToList());
                    }
                }
            }
        }
        
        public ICommand LoadLocalGraphisCmd
        {
            get
            {
                // Created on first access and reused. "yes" restores the backup into a cleared
                // overlay and keeps it in the dictionary. "no" deletes the backup and clears the
                // overlay. Any other parameter only closes the window.
                return _loadLocalGraphisCmd ??= new RelayCommand(param =>
                {
                    if (param?.ToString() == "yes")
                    { 
                        _mapVisualizer?.SosGraphicsOverlay.Graphics.Clear();
                        
                        if (NisIncidentUuid != null && _backupOsosGraphics.ContainsKey(NisIncidentUuid) &&
                            _backupOsosGraphics[NisIncidentUuid].Any())
                        {
                            _mapVisualizer?.SosGraphicsOverlay.Graphics.AddRange(_backupOsosGraphics[NisIncidentUuid]);
                        }
                    }
                    else if (param?.ToString() == "no")
                    {
                        if (NisIncidentUuid != null)
                        {
                            _backupOsosGraphics.Remove(NisIncidentUuid);
                        }

                        _mapVisualizer?.SosGraphicsOverlay.Graphics.Clear();
                    }

                    if (_loadLocalGraphicsWindow.IsOpen)
                    {
                        _loadLocalGraphicsWindow?.Close();
                    }
                });
            }
        }

        #region Event reactions

        //Uvolnění myši -> Konce vykreslování jakákoliv grafiky
        private void OnMapMouseUp(MapPoint position, MouseButtonEventArgs e)
        {
            // Ignored unless OSOS is active. The helper measure is cleared on every release. A
            // left release while drawing in measure mode redraws it from the sketch, and a right
            // release while drawing finishes and saves the shape.
            if (!IsOSOSActive)
            {
                return;
            }

            _measureTool.ClearHelpMeasure();

            //Modifikace polygonu poslední ečkou
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_sosModel.IsDrawing && _sosModel.IsMeasureMode)
                {
                    var tempGeom = _sosModel.GetTempGeometry();
                    if (tempGeom != null)
                    {
                        _measureTool.CreateTemporaryMeasure(tempGeom);
                    }
                }
            }

            //Konce vykreslování polygonu pomocí prav.myši
            if (_sosModel.IsDrawing && e.ChangedButton == MouseButton.Right)
            {
                // Marking the event handled keeps the map from acting on the same right-click, for
                // example with a context menu.
                e.Handled = true; //Disable right mouse button
                _sosModel.Save();
            }
        }

        //Zvolení (Selecion) grafiky
        private async void OnMapMouseLeftButtonDown(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
        {
            // Hit-tests the OSOS overlay with a tolerance of 5 and selects the topmost graphic
            // found. Label and measure graphics are ignored, so clicking them neither selects nor
            // starts a measure. A click on empty map clears the helper measure in drawing and
            // measure mode and lets the model try to start a measure helper at that point.
            if (!IsOSOSActive || _mapPlugin == null)
            {
                return;
            }

            var identifyResult = await _mapPlugin.IdentifyGraphicsOverlayAsync(_mapVisualizer?.SosGraphicsOverlay, mapPoint, 5d);
            var graphic = identifyResult?.FirstOrDefault();
            if (graphic != null)
            {
                if (graphic.Attributes.TryGetValue("type", out object s))
                {
                    if (s != null)
                    {
                        // The "type" attribute must be a string when it is set; the direct cast
                        // throws otherwise.
                        var g = (string)s;
                        if (g == "polygonLabel" || g == "measure")
                        {
                            return;
                        }
                    }
                }
                _sosModel.Select(graphic);
            }
            else
            {
                //Kliknul někam jinam, vymazat popisek
                if (_sosModel.IsDrawing && _sosModel.IsMeasureMode)
                {
                    _measureTool.ClearHelpMeasure();
                }
                _sosModel.TryStartMeasureHelper(mapPoint);
            }
        }

        //Některý Polygon/Geometry je v editačním módu -> zobrází poslední ečku
        private void OnMapPreviewMouseMove(MapPoint position, MouseEventArgs e)
        {
            // Only circle drawing reacts to mouse movement, by stretching the helper radius line
            // to the cursor.
            if (!IsOSOSActive)
            {
                return;
            }

            if (_sosModel.IsDrawing)
            {
                //Circle
                if (_sosModel.SelectedDrawingObject?.GeometryMode == GeometryMode.Circle)
                {
                    _measureTool.UpdateHelpMeasureLine(position);
                }

            }
        }

        /// <summary>
        /// Replaces the finished graphic's geometry with the simplified and rounded one, under the
        /// same id and with state "new". That state is what BackupOsosGraphics treats as a local
        /// change. Graphics of type "other" then get a label, and in measure mode a measure.
        /// </summary>
        private void OnGraphicCreated(Esri.ArcGISRuntime.UI.Graphic graphic)
        {
            _measureTool.ClearHelpMeasure();
            var geometry = OptimalizeGeometry(graphic?.Geometry);
            if (geometry != null && _mapVisualizer != null)
            {
                if (_mapVisualizer.TryGetGraphicId(graphic, out Guid guid))
                {
                    _mapVisualizer.CreateOrUpdateGraphic(guid, geometry, graphic?.Symbol, "new");
                }
            }

            // The label step runs even when the geometry could not be simplified, because it does
            // not depend on the result above.
            if (graphic.Attributes["type"] as string == "other")
            {
                AddLabel(graphic);
            }

            if (_sosModel.IsMeasureMode)
            {
                _measureTool.CreateMeasure(graphic);
            }
        }

        private void OnGraphicCanceled(Esri.ArcGISRuntime.UI.Graphic graphic)
        {
            // Handles a cancelled shape in the same way but skips simplification, so its geometry
            // stays as drawn.
            _measureTool.ClearHelpMeasure();
            if (graphic.Attributes["type"] as string == "other")
            {
                AddLabel(graphic);
            }

            if (_sosModel.IsMeasureMode)
            {
                _measureTool.CreateMeasure(graphic);
            }
        }

        //Snímání ze služby a viditelnosti překryvné vrstvy
        private async void SosTimerOnTick(object sender, EventArgs eventArgs)
        {
            // In version mode, the tick refreshes the version list on the UI thread and always
            // reschedules, without using the error limit. Otherwise it reads the overlay's
            // visibility on the UI thread, loads graphics only when visible, and reschedules until
            // _errorCount reaches 10. For example, after ten failures in a row the timer stays
            // stopped and a notice is shown, until a properties update resets the count and
            // restarts it.
            if (IsVersionMode)
            {
                _sosTimer.Stop();
                // InvokeAsync with an async lambda gives an operation whose Task wraps the load's
                // Task. Unwrap waits for the load itself, not just for the lambda to start.
                await _currentDispatcher.InvokeAsync(() => LoadSOSVersions()).Task.Unwrap();
                await _currentDispatcher.BeginInvoke(() => { _ososVersionControl.OsosVersionTreeView.Items.Refresh(); });
                _sosTimer.Start();
                return;
            }

            _sosTimer.Stop();
            bool ososVisible = false;
            // Invoke blocks until the UI thread has read IsVisible, so the flag is set before the
            // check below.
            _currentDispatcher.Invoke(() => { ososVisible = _mapVisualizer?.SosGraphicsOverlay.IsVisible ?? false; });

            if (ososVisible)
            {
                await LoadOsosGraphics();
            }

            if (_errorCount < 10)
            {
                _sosTimer.Start();
            }
            else
            {
                if (_notificationManager != null)
                {
                    _notificationManager.AddNotification("Načítání osos", "Načítání osos bylo zastaveno kvůli velkému množství neuspěšných pokusů.", NotificationTypeEnum.Information, _properties?.NotificationOsos ?? NotificationTargetEnum.Default);
                }
                else
                {
                    RadWindowHelper.ShowWarningMB("Načítání osos", "Načítání osos bylo zastaveno kvůli velkému množství neuspěšných pokusů.");
                }
            }
        }

        #endregion

        #region properties change

        private void PropertiesOnCommonPropertiesUpdated()
        {
            // Resets the error count and restarts polling with the new interval. The fallback here
            // is 1 second when properties are missing.
            _sosTimer.Stop();
            _errorCount = 0;
            _sosTimer.Interval = TimeSpan.FromSeconds(_properties?.SosTimerInterval ?? 1).TotalMilliseconds;
            _sosTimer.Start();
        }

        #endregion

        #region toolWindowEvents -> wi pict and stuff

        private void MapPluginOnMapToolActivate(string sender, bool changeCursor)
        {
            // A tool activation from anyone other than this view model cancels the shape in
            // progress. The identity is ToString(), which for this class is its full type name.
            if (!sender.Equals(this.ToString()))
            {
                _sosModel.Cancel(false);
            }
        }

        private async void MapPluginOnMapRefresh(object sender, EventArgs eventArgs)
        {
            // A map refresh reloads the live incident graphics when the overlay is visible, as a
            // timer tick would.
            bool ososVisible = false;
            _currentDispatcher.Invoke(() => { ososVisible = _mapVisualizer?.SosGraphicsOverlay.IsVisible ?? false; });

            if (ososVisible)
            {
                await LoadOsosGraphics();
            }
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Claims the active map tool under this view model's identity.
            // MapPluginOnMapToolActivate then ignores its own activation and does not cancel
            // drawing.
            _mapPlugin?.SetToolActive(this.ToString(), false);
        }

        private void toolsRibbonGallery_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only a real selection claims the tool; clearing the gallery selection does not.
            if (_sosModel.SelectedDrawingObject != null)
            {
                _mapPlugin?.SetToolActive(this.ToString(), false);
            }
        }

        #endregion

        private async void OSOSPlugin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handles every property change in sequence; the checks are independent. Example: a
            // new NisIncidentUuid first resets the restore window title. Next it backs up the
            // incident being left, clears the overlay and offers any backup of the new incident.
            // With a blank uuid it sets IsVersionMode false, which re-enters this handler at once
            // and clears SOSVersions. Finally it loads the new incident's live graphics.
            if (e.PropertyName == "IsOSOSActive")
            {
                if (!IsOSOSActive)
                {
                    // Leaving the OSOS tab commits the shape in progress.
                    _sosModel.Save();
                }
            }

            if ((e.PropertyName?.Equals("NisIncidentUuid") ?? false))
            {
                if (_loadLocalGraphicsWindow != null)
                {
                    _loadLocalGraphicsWindow.Header = "OSOS";
                }

                BackupOsosGraphics(_lastNisIncidentUuid);
                // Clearing comes after the backup, because the backup copies the overlay's list
                // before it is emptied.
                _mapVisualizer?.SosGraphicsOverlay.Graphics.Clear();
                LoadBackupOsosGraphics();

                if (string.IsNullOrWhiteSpace(NisIncidentUuid))
                {
                    IsVersionMode = false;
                }
            }

            // A new version refreshes the tree's selection display and loads that version's
            // graphics with the time parameter.
            if (SelectedVersion != null && (e.PropertyName?.Equals("SelectedVersion") ?? false))
            {
                _ososVersionControl.OsosVersionTreeView.Items.Refresh();
                await LoadOsosGraphics(true);
            }

            // A blank but non-null uuid passes this check, but LoadOsosGraphics then returns at
            // once.
            if (NisIncidentUuid != null && (e.PropertyName?.Equals("NisIncidentUuid") ?? false))
            {
                await LoadOsosGraphics();
            }

            // Entering version mode with an incident loads the version list and refreshes the tree
            // on the UI thread.
            if (NisIncidentUuid != null && IsVersionMode && (e.PropertyName?.Equals("IsVersionMode") ?? false))
            {
                await LoadSOSVersions();
                await _currentDispatcher.BeginInvoke(() => { _ososVersionControl.OsosVersionTreeView.Items.Refresh(); });
            }

            // Leaving version mode goes back to the live graphics of the incident.
            if (NisIncidentUuid != null && !IsVersionMode && (e.PropertyName?.Equals("IsVersionMode") ?? false))
            {
                await LoadOsosGraphics();
            }

            if (!IsVersionMode)
            {
                if ((e.PropertyName?.Equals("IsVersionMode") ?? false))
                {
                    // Dropping the version DTO makes the next entry into version mode rebuild it
                    // and reselect the newest date.
                    SOSVersions = null;
                }
            }

        }
    }
}
