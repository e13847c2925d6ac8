/*
 * Drives note drawing on the map. It keeps the current drawing settings (geometry mode, point,
 * line, fill and text types, colours and sizes) as change-notifying properties bound two-way to
 * ribbon controls, and it owns one GeometryEditor with its tools. Setup runs in two steps:
 * OnImportsSatisfied resolves services and creates the export/import and graphic-operation view
 * models, then Initialized creates the editor, tools and symbols, hooks the map mouse events and
 * binds the ribbon. Every property change passes through OnPropertyChanged, which restarts
 * drawing, swaps the editor tool or writes the value into shared mutable symbols. EndMode stops
 * the editor and adds a graphic with id and description attributes to the note overlay, while
 * CancelMode drops the session and shows the original graphic again.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using Esri.ArcGISRuntime.UI.Editing;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.NoteMapPlugin;
using WELNEVEL.NoteMapPlugin.Convectors;
using WELNEVEL.NoteMapPlugin.MenuItems;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.AdvancedGeometry;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditGeometry;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.EditTools;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ModePanel;
using WELNEVEL.NoteMapPlugin.Model;
using WELNEVEL.NoteMapPlugin.Windows;
using WELNEVEL.TestPlugin.MapTip;
using TelerikUtils.PredefinedDialogs;
using Color = System.Drawing.Color;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;
using Point = System.Windows.Point;
using VerticalAlignment = Esri.ArcGISRuntime.Symbology.VerticalAlignment;
using HorizontalAlignment = Esri.ArcGISRuntime.Symbology.HorizontalAlignment;
using BooleanToVisibilityConverter = WELNEVEL.NoteMapPlugin.Convectors.BooleanToVisibilityConverter;

namespace WELNEVEL.NoteMapPlugin
{
    /// <summary>
    /// Registered as a singleton. Construction is finished only after OnImportsSatisfied and then
    /// Initialized have run, because Initialized uses the map plugin, visualizer and helper view
    /// models that OnImportsSatisfied resolves or creates. The class also handles its own
    /// PropertyChanged event, so setting a public property is what actually reconfigures the editor
    /// and symbols.
    /// </summary>
    public class NoteMapViewModel: ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        #region private fields

        private ILogger<NoteMapPlugin> _logger;
        /// <summary>
        /// Kept so that OnImportsSatisfied can resolve the other dependencies later instead of
        /// having them injected through the constructor.
        /// </summary>
        private IServiceProvider _serviceProvider;
        /// <summary>
        /// This field and the ones below are filled by GetService in OnImportsSatisfied, which
        /// returns null for an unregistered service. That is why most uses are null-conditional.
        /// </summary>
        private ICommonPropertiesManager _commonPropertiesManager;
        private IMapPlugin _mapPlugin;
        /// <summary>
        /// Owns the note GraphicsOverlay and the selection state; every graphic this class adds,
        /// removes, selects or unselects goes through it.
        /// </summary>
        private MapVisualizer _mapVisualizer;
        private INotificationManager _notificationManager;
        /// <summary>
        /// Must be registered: OnImportsSatisfied subscribes to its CommonPropertiesUpdated event
        /// directly, and the ribbon tab and overlay toggle bind their visibility to its
        /// IsEnabledNote.
        /// </summary>
        private NoteMapPluginProperties _properties;
        /// <summary>
        /// Starts at -1 so the first pre-increment in EndMode yields id 0, then 1, 2 and so on.
        /// Exposed through GraphicsId so other code holding this view model can read or move it.
        /// </summary>
        private int _graphicsId = -1; // Id pro grafiky

        #endregion

        #region ItemControls

        /// <summary>
        /// Looks up ribbon controls by their type; each lookup returns a wrapper whose Control
        /// property is the actual WPF element.
        /// </summary>
        private IControlManager _controlManager;
        /// <summary>
        /// The single editor shared by drawing and editing; its IsStarted flag is what
        /// ChangeSelectionMode, EndMode, CancelMode and the mouse handlers check to know whether a
        /// session is active.
        /// </summary>
        private GeometryEditor _geometryEditor;

        /// <summary>
        /// The three ribbon groups below are collapsed in InitializeControls and always shown or
        /// hidden together by SetGroupVisibility.
        /// </summary>
        private GeometryOptionsRibbonGroup _geometryOptionsRibbonGroup;
        private EditedEnabledGeometryRibbonGroup _editGeometryRibbonGroup;
        private ModeRibbonGroup _editModeRibbonGroup;
        /// <summary>
        /// A new window is created on each OpenAddEditDescriptionWindow call; SaveDescriptionCmd
        /// closes whichever instance was created last.
        /// </summary>
        private AddEditDescriptionWindow _addEditDescriptionWindow;
        /// <summary>
        /// Both helper view models are created in OnImportsSatisfied with this instance passed in,
        /// and they bind their own ribbon controls in InitializeControls.
        /// </summary>
        private ExportImportViewModel _exportImportViewModel;
        private GraphicOperationViewModel _graphicOperationViewModel;

        #region Panely

        /// <summary>
        /// At most one of the four panels is made visible at a time, because
        /// SetOptionsPanelVisibility receives flags derived from a single geometry mode or geometry
        /// type.
        /// </summary>
        private PointOptionsPanel _pointOptionsPanel;       // Panel s nastaveními pro bod/vrchol lomené čáry
        private LineOptionsPanel _lineOptionsPanel;         // Panel s nastaveními pro Polyline
        private PolygonOptionsPanel _polygonOptionsPanel;   // Panel s nastaveními pro Polygon
        private TextOptionsPanel _textOptionsPanel;         // Panel s nastaveními pro Text

        #endregion

        #endregion

        #region private properties

        /// <summary>
        /// True means the selection tool is active during a session, false means the vertex tool.
        /// Two ribbon toggles bind to it, one through an inverting converter.
        /// </summary>
        private bool _isSelectionMode = true;               // Priznak pro vybrání kreslících nástrojů
        /// <summary>
        /// The symbol last passed to ConfigureTool. EndMode uses it as the symbol of the graphic it
        /// adds, so it must match the kind of geometry being drawn.
        /// </summary>
        private Symbol _selectedStyle;                      // Set symbol s kterym prave pracuju
        /// <summary>
        /// These four symbols are mutated in place by the Set* methods. BeginDrawingMode replaces
        /// the relevant one with a fresh symbol, while BeginEditingMode replaces it with the edited
        /// graphic's own symbol, so panel changes then act on that graphic's symbol directly.
        /// </summary>
        private SimpleMarkerSymbol _vertexStyle;            // Styl vrcholů-bodů
        private SimpleLineSymbol _lineStyle;                // Styl lomených čar
        private SimpleFillSymbol _polygonStyle;             // Styl vyplní polygonů
        private TextSymbol _textStyle;                      // Styl textu
        /// <summary>
        /// Non-null only while an existing note is being edited. EndMode reads its id and
        /// description and removes it; a null value makes EndMode allocate a new id instead.
        /// </summary>
        private Graphic _editedGraphics;                    // Grafika ktera se prave editovala

        /// <summary>
        /// Created once in Initialized and reused for every session; ConfigureTool replaces their
        /// Style each time one is activated.
        /// </summary>
        private VertexTool _vertexTool;                     // VertexTool
        private FreehandTool _freeHandTool;                 // FreehandTool
        private ShapeTool _shapeArrowTool;                  // ShapeTool typu šipka
        private ShapeTool _shapeRectangleTool;              // ShapeTool typu obdélník
        private ShapeTool _shapeEllipseTool;                // ShapeTool typu elipsa
        /// <summary>
        /// A triangle shape tool used while IsSelectionMode is true. ConfigureTool nulls its vertex
        /// symbols and gives it only the line, fill or text symbol of the current style.
        /// </summary>
        private ShapeTool _selectionTool;                   // Tool vyberu

        /// <summary>
        /// Created lazily on the first read of SaveDescriptionCmd and then reused.
        /// </summary>
        private RelayCommand _saveDestriptionCmd;           // Command ulozeni description
        /// <summary>
        /// In Text mode this value is also the text shown by the text symbol, via SetText, so
        /// typing a description changes the note on the map.
        /// </summary>
        private String _textDescription;                    // DetailDescrition tady se vyplnuje detail description z Edit okna Description
        private String _nameDescription;                    // Description tady se vyplnuje název z Edit okna Description

        // prop na zachytávání stavu geometrie
        private GeometryMode _selectedGeometryMode;             // Prop na zachytávání geometrie
        /// <summary>
        /// The three type enums map one-to-one to ArcGIS symbol styles in SetPointSymbol,
        /// SetPolygonSymbol and SetPolylineSymbol.
        /// </summary>
        private PointType _selectedPointType;                   // Prop na zachytávání typu bodu
        /// <summary>
        /// Empty maps to SimpleFillSymbolStyle.Null in SetPolygonSymbol, so new polygons start with
        /// an outline only until another fill type is picked.
        /// </summary>
        private FillType _selectedPolygonFillType = FillType.Empty;   // Prop na zachytávání typu výplně polygonu
        private LineType _selectedLineType;                           // Prop na zachytávání typu lomené čáry

        // prop na zachytávání barev a velikostí
        private Color _selectedPointColor = Color.Red;          // Prop na zachytávání barvy vrcholu
        /// <summary>
        /// These defaults reach the symbols only when RefreshToolStyle or a Set* method runs, which
        /// BeginDrawingMode does for each new drawing.
        /// </summary>
        private Color _selectedPolygonFillColor = Color.Blue;   // Prop na zachytávání barvy výplně polygonu
        private Color _selectedPolygonOutlineColor = Color.Blue;// Prop na zachytávání barvy okraje polygonu
        private Color _selectedLineColor = Color.Blue;          // Prop na zachytávání barvy lomené čáry
        private Color _selectedTextColor = Color.Black;         // Prop na zachytávání barvy textu
        private Color _selectedTextBackgroundColor = Color.Empty;// Prop na zachytávání pozadi textu

        // Velikost liniii a ploch
        private int _selectedPointSize = 20;                    // Prop na zachytávání velikosti vrcholu
        /// <summary>
        /// Sizes are whole numbers; values read back from symbols in BeginEditingMode are cast to
        /// int, so a width of 2.7 becomes 2.
        /// </summary>
        private int _selectedTextSize = 20;                     // Prop na zachytávání velikosti textu
        private int _selectedLineSize = 5;                      // Prop na zachytávání velikosti lomené čáry
        private int _selectedPolygonOutlineSize = 3;            // Prop na zachytávání velikosti okraje polygonu

        #endregion

        /// <summary>
        /// Handled by this class itself in OnPropertyChanged (subscribed in Initialized) as well as
        /// by WPF bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public properties

        public bool IsSelectionMode
        {
            // The setter below, like every other notifying setter here, raises PropertyChanged
            // even when the value is unchanged, so writing the same value still runs the matching
            // action in OnPropertyChanged.
            get => _isSelectionMode;
            set
            {
                _isSelectionMode = value;
                // Raising this runs ChangeSelectionMode, which swaps the editor tool only while a
                // session is started.
                this.Raise(PropertyChanged, () => IsSelectionMode);
            }
        }

        /// <summary>
        /// Raises no notification, so nothing bound or handled here reacts when the counter
        /// changes.
        /// </summary>
        public int GraphicsId
        {
            get => _graphicsId;
            set { _graphicsId = value; }
        }

        public string NameDescription
        {
            // Not listed in OnPropertyChanged, so changing it falls through to the default branch
            // and reapplies every style via RefreshToolStyle.
            get => _nameDescription;
            set
            {
                _nameDescription = value;
                this.Raise(PropertyChanged, () => NameDescription);
            }
        }

        public string TextDescription
        {
            // Its change handler calls SetText, which updates the text symbol only when the
            // geometry mode is Text.
            get => _textDescription;
            set
            {
                _textDescription = value;
                this.Raise(PropertyChanged, () => TextDescription);
            }
        }

        public GeometryMode SelectedGeometryMode
        {
            // Every write, even of the same mode, runs ChangeGeometryMode: the running session is
            // committed and, unless the mode is None, a new drawing starts.
            get => _selectedGeometryMode;
            set
            {
                _selectedGeometryMode = value;
                this.Raise(PropertyChanged, () => SelectedGeometryMode);
            }
        }

        public PointType SelectedPointType
        {
            // A change is applied immediately to _vertexStyle through SetPointSymbol, which also
            // affects a note being edited.
            get => _selectedPointType;
            set
            {
                _selectedPointType = value;
                this.Raise(PropertyChanged, () => SelectedPointType);
            }
        }

        public FillType SelectedPolygonFillType
        {
            // Applied through SetPolygonSymbol to the shared polygon symbol.
            get => _selectedPolygonFillType;
            set
            {
                _selectedPolygonFillType = value;
                this.Raise(PropertyChanged, () => SelectedPolygonFillType);
            }
        }

        public LineType SelectedLineType
        {
            // Applied through SetPolylineSymbol to the shared line symbol.
            get => _selectedLineType;
            set
            {
                _selectedLineType = value;
                this.Raise(PropertyChanged, () => SelectedLineType);
            }
        }

        public Color SelectedPointColor
        {
            // The colour properties below are bound to colour pickers through
            // ColorToColorConverter and written straight into the matching symbol.
            get => _selectedPointColor;
            set
            {
                _selectedPointColor = value;
                this.Raise(PropertyChanged, () => SelectedPointColor);
            }
        }

        public Color SelectedPolygonFillColor
        {
            get => _selectedPolygonFillColor;
            set
            {
                _selectedPolygonFillColor = value;
                this.Raise(PropertyChanged, () => SelectedPolygonFillColor);
            }
        }

        public Color SelectedPolygonOutlineColor
        {
            get => _selectedPolygonOutlineColor;
            set
            {
                _selectedPolygonOutlineColor = value;
                this.Raise(PropertyChanged, () => SelectedPolygonOutlineColor);
            }
        }

        public Color SelectedLineColor
        {
            get => _selectedLineColor;
            set
            {
                _selectedLineColor = value;
                this.Raise(PropertyChanged, () => SelectedLineColor);
            }
        }

        public Color SelectedTextColor
        {
            get => _selectedTextColor;
            set
            {
                _selectedTextColor = value;
                this.Raise(PropertyChanged, () => SelectedTextColor);
            }
        }

        /// <summary>
        /// Defaults to Color.Empty and is written into the text symbol's BackgroundColor by
        /// SetTextBackgroundColor.
        /// </summary>
        public Color SelectedTextBackgroundColor
        {
            get => _selectedTextBackgroundColor;
            set
            {
                _selectedTextBackgroundColor = value;
                this.Raise(PropertyChanged, () => SelectedTextBackgroundColor);
            }
        }

        public int SelectedPointSize
        {
            // The size properties below are bound to the panels' numeric up-down controls and
            // copied into symbol sizes or widths on every change.
            get => _selectedPointSize;
            set
            {
                _selectedPointSize = value;
                this.Raise(PropertyChanged, () => SelectedPointSize);
            }
        }

        public int SelectedTextSize
        {
            get => _selectedTextSize;
            set
            {
                _selectedTextSize = value;
                this.Raise(PropertyChanged, () => SelectedTextSize);
            }
        }

        public int SelectedLineSize
        {
            get => _selectedLineSize;
            set
            {
                _selectedLineSize = value;
                this.Raise(PropertyChanged, () => SelectedLineSize);
            }
        }

        public int SelectedPolygonOutlineSize
        {
            get => _selectedPolygonOutlineSize;
            set
            {
                _selectedPolygonOutlineSize = value;
                this.Raise(PropertyChanged, () => SelectedPolygonOutlineSize);
            }
        }

        /// <summary>
        /// Passes through the visualizer's collection. Without a visualizer each read returns a new
        /// empty collection, so nothing added to it is kept.
        /// </summary>
        public ObservableCollection<Polygon> SelectedPolygons => _mapVisualizer?.SelectedPolygons ?? new ObservableCollection<Polygon>();

        /// <summary>
        /// Same pass-through as SelectedPolygons, for geometries of any type.
        /// </summary>
        public ObservableCollection<Geometry> SelectedGeometries => _mapVisualizer?.SelectedGeometries ?? new ObservableCollection<Geometry>();

        public ICommand SaveDescriptionCmd
        {
            // The command has no CanExecute predicate, so it is always enabled.
            get => _saveDestriptionCmd ?? (_saveDestriptionCmd = new RelayCommand((param) => { 
                // Every selected graphic gets the same name and description; an empty field stores
                // "", as new graphics have. The old keys are removed first because Add throws when
                // the key already exists.
                _mapVisualizer?.GetAllSelectedGraphics().ForEach(graphic =>
                {
                    if (graphic.Attributes.ContainsKey("name")) {
                        graphic.Attributes.Remove("name");
                    }

                    if (graphic.Attributes.ContainsKey("description")) {
                        graphic.Attributes.Remove("description");
                    }

                    graphic.Attributes.Add("name", NameDescription);
                    graphic.Attributes.Add("description", TextDescription ?? string.Empty);

                });

                // Closes the window opened by OpenAddEditDescriptionWindow, so the command is
                // expected to run only from inside that window.
                _addEditDescriptionWindow.Close();

                // Musíme rozlišit, zda jde o text pro importovanou geometrii, nebo jde o editaci nově vkládané geometrie
                if (SelectedGeometryMode == GeometryMode.Text && string.IsNullOrEmpty(TextDescription)) { //Pokud je to text, vkládáme novou geom., a není nastaven text pro description, otevřelo se nám okno, tak první dáme na escape a pak poté šupnem ikonku pro vložení, pro možnost opustit 
                    CancelMode(); //nastaví se nám mod na None
                }
                else { //V ostatních případech (Nová geom.-crar nebo text a vyplněný description, a editace)
                    EndMode();
                }
            }, null)); 
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the logger and provider; nothing else is usable until OnImportsSatisfied and
        /// Initialized have run.
        /// </summary>
        public NoteMapViewModel(IServiceProvider serviceProvider, ILogger<NoteMapPlugin> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        #endregion

        /// <summary>
        /// Je voláno až poté, když dojde k importu všech závislostí
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Resolved here rather than in the constructor. GetService returns null when a service
            // is not registered, and later code guards most of these fields with null-conditional
            // access.
            _commonPropertiesManager = _serviceProvider.GetService<ICommonPropertiesManager>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _properties = _serviceProvider.GetService<NoteMapPluginProperties>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            // Both helpers receive this instance, so they can read and change its properties, such
            // as GraphicsId, from outside.
            _exportImportViewModel = new ExportImportViewModel(_mapVisualizer, _mapPlugin, this, _properties,
                _notificationManager);
            _graphicOperationViewModel = new GraphicOperationViewModel(_mapVisualizer, this);

            if (_commonPropertiesManager != null)
            {
                // Loading a configuration clears all drawn notes via
                // CommonPropertiesManagerOnConfigurationLoaded.
                _commonPropertiesManager.ConfigurationLoaded += CommonPropertiesManagerOnConfigurationLoaded;
            }

            // Updated common properties make the export/import view model reload its settings.
            _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }

        /// <summary>
        /// Je volána pri inicializaci ( v konstruktoru partner pluginu )
        /// </summary>
        public void Initialized()
        {
            // The editor and tools are created here, so any method that touches _geometryEditor or
            // a tool before Initialized has run would fail with a null reference.
            _geometryEditor = new GeometryEditor();
            _vertexTool = new VertexTool();
            _shapeArrowTool = ShapeTool.Create(ShapeToolType.Arrow);
            _shapeEllipseTool = ShapeTool.Create(ShapeToolType.Ellipse);
            _shapeRectangleTool = ShapeTool.Create(ShapeToolType.Rectangle);
            // Used as the selection tool; ChangeSelectionMode picks it for non-point geometries
            // while IsSelectionMode is true.
            _selectionTool = ShapeTool.Create(ShapeToolType.Triangle);
            _freeHandTool = new FreehandTool();
            // From here on every property setter also drives the editor. The Set* handlers need
            // the symbols created below, and no property is set before they exist.
            PropertyChanged += OnPropertyChanged;

            if (_mapPlugin != null)
            {
                // Left button down starts editing an existing note; mouse up opens the description
                // window for text or ends the session on a right click.
                _mapPlugin.MapMouseLeftButtonDown += MapMouseLeftButtonDown;
                _mapPlugin.MapMouseUp += MapMouseUp;
            }

            _lineStyle = new SimpleLineSymbol();
            _vertexStyle = new SimpleMarkerSymbol();
            _polygonStyle = new SimpleFillSymbol();
            // The text is centred on the clicked point both vertically and horizontally;
            // BeginDrawingMode recreates it with the same alignment.
            _textStyle = new TextSymbol() { VerticalAlignment = VerticalAlignment.Middle, HorizontalAlignment = HorizontalAlignment.Center };

            // Registers the map tip content for graphics of the note overlay by the overlay's id.
            _mapPlugin?.RegisterPopupContent(_mapVisualizer?.NoteGraphicsOverlay.Id, new NoteMapTipControl());

            // Runs last because the bindings set up there target the properties and symbols
            // prepared above.
            InitializeControls();
        }

        /// <summary>
        /// Inicializuje UI menu a ostatní controly (paralelní věci ) 
        /// </summary>
        private void InitializeControls()
        {
            // The helper view models bind their own ribbon controls first; both were created in
            // OnImportsSatisfied.
            _exportImportViewModel.InicializeControls(_controlManager);
            _graphicOperationViewModel.InicializeControls(_controlManager);

            // Each lookup is cast with "as", so a missing control or one of another type leaves
            // the field null, and later code checks for that.
            _pointOptionsPanel = _controlManager?.GetMenuControl(typeof(PointOptionsPanel)) as PointOptionsPanel;
            _lineOptionsPanel = _controlManager?.GetMenuControl(typeof(LineOptionsPanel)) as LineOptionsPanel;
            _polygonOptionsPanel = _controlManager?.GetMenuControl(typeof(PolygonOptionsPanel)) as PolygonOptionsPanel;
            _textOptionsPanel = _controlManager?.GetMenuControl(typeof(TextOptionsPanel)) as TextOptionsPanel;

            _geometryOptionsRibbonGroup = _controlManager?.GetMenuControl(typeof(GeometryOptionsRibbonGroup)) as GeometryOptionsRibbonGroup;
            _editGeometryRibbonGroup = _controlManager?.GetMenuControl(typeof(EditedEnabledGeometryRibbonGroup)) as EditedEnabledGeometryRibbonGroup;
            _editModeRibbonGroup = _controlManager?.GetMenuControl(typeof(ModeRibbonGroup)) as ModeRibbonGroup;

            //Zobrazuje se anotační záložka pouze tehdy, pokud chceme poznámky zobrazovat. 
            (_controlManager?.GetMenuControl(typeof(NoteMapRibbonTab))
                ?.Control as RadRibbonTab)?.SetBinding(UIElement.VisibilityProperty,
                new Binding(nameof(_properties.IsEnabledNote))
                {
                    Source = _properties, Mode = BindingMode.TwoWay, Converter = new BooleanToVisibilityConverter(),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // The three groups start collapsed and are shown only when a drawing or editing
            // session begins.
            if (_geometryOptionsRibbonGroup != null)
            {
                _geometryOptionsRibbonGroup.Control.Visibility = Visibility.Collapsed;
            }

            if (_editGeometryRibbonGroup != null)
            {
                _editGeometryRibbonGroup.Control.Visibility = Visibility.Collapsed;
            }

            if (_editModeRibbonGroup != null)
            {
                _editModeRibbonGroup.Control.Visibility = Visibility.Collapsed;
            }

            //bind controls to commands (Radio buttons, some buttons aren't bound tru commands
            var ct = _controlManager?.GetMenuControl(typeof(ShowGraphicLayerCheckButton)).Control;

            ct?.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(_mapVisualizer.NoteGraphicsOverlay.IsVisible))
                {
                    Source = _mapVisualizer?.NoteGraphicsOverlay, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // The same button is also hidden while notes are disabled.
            if (ct != null)
            {
                ct.SetBinding(UIElement.VisibilityProperty,
                    new Binding(nameof(_properties.IsEnabledNote))
                    {
                        Source = _properties, Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Converter = new BooleanToVisibilityConverter()
                    });
            }

            // Undo, redo, cancel and save are plain ribbon buttons given RelayCommands below with
            // no CanExecute predicate.
            var undoRedoBtn= _controlManager?.GetMenuControl(typeof(UndoNoteRibbonButton)).Control;
            var redoBtn= _controlManager?.GetMenuControl(typeof(RedoEditGeometryRibbonButton)).Control;
            var cancelBtn= _controlManager?.GetMenuControl(typeof(CancelEditGeometryRibbonButton)).Control;
            var saveBtn= _controlManager?.GetMenuControl(typeof(SaveEditGeometryRibbonButton)).Control;

            var selectingModeButton  = _controlManager?.GetMenuControl(typeof(StartEndEditGeometryRibbonToggleButton))
                .Control as RadRibbonToggleButton;
            var mapDGeoEditModeButton = _controlManager?.GetMenuControl(typeof(SelectingNoteRibbonToggleButton))
                .Control as RadRibbonToggleButton;

            // Redo and undo act on the shared editor's own history, so they affect only the
            // session that is currently open.
            if (redoBtn is RadRibbonButton redObutMod)
            {
                redObutMod.Command = new RelayCommand((o) => _geometryEditor.Redo(), null);
            }

            if (undoRedoBtn is RadRibbonButton undoMod)
            {
                undoMod.Command = new RelayCommand((o)=> _geometryEditor.Undo(),null);
            }

            // Cancel discards the session through CancelMode; save commits it through EndMode.
            if (cancelBtn is RadRibbonButton cancelRadBtn)
            {
                cancelRadBtn.Command = new RelayCommand((o) => CancelMode(), null);
            }

            if (saveBtn is RadRibbonButton saveRadBtn) {
                saveRadBtn.Command = new RelayCommand((o) => EndMode(), null);
            }

            // Both toggles bind to IsSelectionMode, one through InvertBooleanConverter, so exactly
            // one of them appears checked and checking either one flips the mode.
            selectingModeButton?.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(IsSelectionMode)) { Source = this, Mode = BindingMode.TwoWay ,Converter = new InvertBooleanConverter()});

            mapDGeoEditModeButton?.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(IsSelectionMode)) { Source = this, Mode = BindingMode.TwoWay });

            // Each geometry toggle below binds to the same SelectedGeometryMode with its own
            // GeometryMode as ConverterParameter, so checking a button writes its mode and starts
            // that drawing through ChangeGeometryMode.
            var pointButton = _controlManager?.GetMenuControl(typeof(PointRibbonToggleButton)) as PointRibbonToggleButton;
            var textButton = _controlManager?.GetMenuControl(typeof(TextBoxRibbonToggleButton)) as TextBoxRibbonToggleButton;
            var polylineButton = _controlManager?.GetMenuControl(typeof(PolylineRibbonToggleButton)) as PolylineRibbonToggleButton;
            var polygonButton = _controlManager?.GetMenuControl(typeof(PolygonRibbonToggleButton)) as PolygonRibbonToggleButton;
            var polygonArrowButton = _controlManager?.GetMenuControl(typeof(PolygonArrowRibbonToggleButton)) as PolygonArrowRibbonToggleButton;
            var polygonCircleButton = _controlManager?.GetMenuControl(typeof(PolygonCircleRibbonToggleButton)) as PolygonCircleRibbonToggleButton;
            var polygonRectButton = _controlManager?.GetMenuControl(typeof(PolygonRectRibbonToggleButton)) as PolygonRectRibbonToggleButton;
            var polygonElipseButton = _controlManager?.GetMenuControl(typeof(PolygonElipseRibbonToggleButton)) as PolygonElipseRibbonToggleButton;
            var polygonFreeButton = _controlManager?.GetMenuControl(typeof(PolygonFreeRibbonToggleButton)) as PolygonFreeRibbonToggleButton;
            var polylineFreeButton = _controlManager?.GetMenuControl(typeof(PolylineFreeRibbonToggleButton)) as PolylineFreeRibbonToggleButton;

            if (pointButton != null) //Kontrolujeme null na třídu, ne ctrl property
            {
                pointButton.Control.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(SelectedGeometryMode)) { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay, Converter = new BoolToGeometryModeEnumConverter(), ConverterParameter = GeometryMode.Point });
            }

            textButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Text
                });
            polylineButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Polyline
                });
            polygonButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Polygon
                });
            polygonArrowButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Arrow
                });
            polygonCircleButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Circle
                });
            polygonRectButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Rectangle
                });
            polygonFreeButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.FreehandPolygon
                });
            polylineFreeButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.FreehandPolyline
                });
            polygonElipseButton?.Control.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(nameof(SelectedGeometryMode))
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToGeometryModeEnumConverter(),
                    ConverterParameter = GeometryMode.Elipse
                });

            // The option panels bind their combo boxes, up-down controls and colour pickers
            // two-way to the Selected* properties, so both the user and BeginEditingMode can drive
            // them.
            _pointOptionsPanel?.PointTypeComboBox?.SetBinding(Selector.SelectedItemProperty,
                new Binding(nameof(SelectedPointType))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _pointOptionsPanel?.SizeUpDown?.SetBinding(RadRangeBase.ValueProperty,
                new Binding(nameof(SelectedPointSize))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _pointOptionsPanel?.ColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedPointColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });

            if (_pointOptionsPanel?.ColorPicker != null)
            {
                // Hands the point colour picker to the visualizer as a fill-type picker.
                _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Fill, _pointOptionsPanel.ColorPicker);
            }

            // Line panel bindings mirror the point panel: type, thickness and colour.
            _lineOptionsPanel?.LineTypeComboBox?.SetBinding(Selector.SelectedItemProperty,
                new Binding(nameof(SelectedLineType))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _lineOptionsPanel?.ThicknessNumUpDown?.SetBinding(RadRangeBase.ValueProperty,
                new Binding(nameof(SelectedLineSize))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _lineOptionsPanel?.ColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedLineColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });

            if (_lineOptionsPanel?.ColorPicker != null)
            {
                _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Fill, _lineOptionsPanel.ColorPicker);
            }


            // Polygon panel bindings cover fill type, outline thickness, fill colour and outline
            // colour.
            _polygonOptionsPanel?.FillTypeComboBox?.SetBinding(Selector.SelectedItemProperty,
                new Binding(nameof(SelectedPolygonFillType))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _polygonOptionsPanel?.BorderThicknessNumUpDown?.SetBinding(RadRangeBase.ValueProperty,
                new Binding(nameof(SelectedPolygonOutlineSize))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }); //velikost okraje

            _polygonOptionsPanel?.FillColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedPolygonFillColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });

            _polygonOptionsPanel?.BorderColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedPolygonOutlineColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });


            // The fill picker is registered as a fill picker and the border picker as a stroke
            // picker.
            if (_polygonOptionsPanel != null)
            {
                if (_polygonOptionsPanel.FillColorPicker != null)
                {
                    _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Fill, _polygonOptionsPanel.FillColorPicker);
                }

                if (_polygonOptionsPanel.BorderColorPicker != null)
                {
                    _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Stroke, _polygonOptionsPanel.BorderColorPicker);
                }
            }

            // Text panel bindings cover size, text colour and background colour; the text itself
            // comes from TextDescription.
            _textOptionsPanel?.SizeUpDown?.SetBinding(RadRangeBase.ValueProperty,
                new Binding(nameof(SelectedTextSize))
                    { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            _textOptionsPanel?.ColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedTextColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });

            _textOptionsPanel?.BackgroundColorPicker?.SetBinding(RadColorPicker.SelectedColorProperty,
                new Binding(nameof(SelectedTextBackgroundColor))
                {
                    Source = this, Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new ColorToColorConverter()
                });

            if (_textOptionsPanel != null)
            {
                // The text colour picker is registered as a text picker and the background picker
                // as a fill picker.
                if (_textOptionsPanel.ColorPicker != null)
                {
                    _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Text, _textOptionsPanel.ColorPicker);
                }

                if (_textOptionsPanel.BackgroundColorPicker != null)
                {
                    _mapVisualizer?.SetTemplateColorPicker(ColorPickerType.Fill, _textOptionsPanel.BackgroundColorPicker);
                }
            }

            // The remove, add-description and clear buttons are enabled only when their CanExecute
            // predicates find selected graphics or any graphics.
            var removeBtn = _controlManager?.GetMenuControl(typeof(RemoveNoteRibbonButton)).Control;
            
            var addDescriptionBtn = _controlManager?.GetMenuControl(typeof(AddToolTipNoteRibbonButton))
                as AddToolTipNoteRibbonButton;
            
            var clearBtn= _controlManager?.GetMenuControl(typeof(ClearNoteRibbonButton)) 
                as ClearNoteRibbonButton;

            if (removeBtn is RadRibbonButton mRemoveBtn)
            {
                // Selected graphics are removed first, then any session is cancelled and the
                // geometry mode is reset to None.
                mRemoveBtn.Command = new RelayCommand((param) =>
                {
                    _mapVisualizer?.RemoveSelectedGraphics();
                    CancelMode();
                }, (param) => _mapVisualizer?.SelectGraphicCount() > 0);
            }

            if (addDescriptionBtn?.Control is RadRibbonButton mAddDnote)
            {
                // Enabled while at least one graphic is selected; the dialog can then edit name
                // and description of all selected graphics.
                mAddDnote.Command = new RelayCommand((param) => { OpenAddEditDescriptionWindow();
                }, (param) => _mapVisualizer?.SelectGraphicCount() > 0);
            }

            if (clearBtn?.Control is RadRibbonButton mClearBtn)
            {
                // Asks for confirmation first; CancelMode runs before RemoveAllGraphics so the
                // editor is stopped before the graphics it may refer to are removed.
                mClearBtn.Command = new RelayCommand((param) =>
                {
                    var deleteAllGraphics = RadWindowHelper.ShowQuestionMB("Opravdu chcete odstranit všechny nakreslené grafiky?", "Odstranit vše");
                    if (deleteAllGraphics)
                    {
                        CancelMode();
                        _mapVisualizer?.RemoveAllGraphics();
                    }
                }, (param) => _mapVisualizer?.NoteGraphicsOverlay.Graphics.Count > 0);
            }
        }

        /// <summary>
        /// Otevře okno pro přidání popisků pro text ( pro uložené grafiky )
        /// </summary>
        private void OpenAddEditDescriptionWindow()
        {
            // When the visualizer is missing, selectedGraphics is null, the count check fails and
            // the fields are cleared as for a multiple selection.
            var selectedGraphics = _mapVisualizer?.GetAllSelectedGraphics();
            _addEditDescriptionWindow = new AddEditDescriptionWindow(this);
            // The existing name and description are preloaded only when exactly one graphic is
            // selected. With several or none selected the fields start empty and saving overwrites
            // all of them.
            if (selectedGraphics?.Count == 1)
            {
                // If the selected graphic has no description attribute, the default pair is
                // returned and the description becomes null; the same goes for the name.
                TextDescription = selectedGraphics.FirstOrDefault()?.Attributes
                    .FirstOrDefault(a => a.Key == "description").Value as String;
                NameDescription = selectedGraphics.FirstOrDefault()?.Attributes
                    .FirstOrDefault(a => a.Key == "name").Value as String;
                // ShowDialog blocks until the window closes, which SaveDescriptionCmd does;
                // because both fields are set before this, SetText has already copied the
                // description into the text symbol in Text mode.
                _addEditDescriptionWindow.ShowDialog();
            }
            else
            {
                TextDescription = null;
                NameDescription = null;
                _addEditDescriptionWindow.ShowDialog();
            }
        }


        /// <summary>
        /// Slouží pro reakci na změnu prop mode pokud dojde ke změně propertÝ (pokud vítězíme nad prop-tak chceme volat metodu)
        /// </summary>
        /// <param name="sender">event sender (instance, která se změnila)</param>
        /// <param name="e">argumenty se jménem změněné property</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Routes each changed property to the action that applies it. Geometry mode restarts
            // drawing, selection mode swaps the tool, and style properties write into the shared
            // symbols; any other name, such as NameDescription, reapplies all styles.
            switch (e.PropertyName)
            {
                case nameof(IsSelectionMode):
                    ChangeSelectionMode(IsSelectionMode); break;
                case nameof(SelectedGeometryMode):
                    ChangeGeometryMode(); break;
                case nameof(SelectedLineType):
                    SetPolylineSymbol(SelectedLineType); break;
                case nameof(SelectedLineColor):
                    SetPolylineColor(SelectedLineColor); break;
                case nameof(SelectedLineSize):
                    SetPolylineSize(SelectedLineSize); break;
                case nameof(SelectedPolygonOutlineSize):
                    SetPolygonOutlineSize(SelectedPolygonOutlineSize); break;
                case nameof(SelectedPolygonFillType):
                    SetPolygonSymbol(SelectedPolygonFillType); break;
                case nameof(SelectedPolygonFillColor):
                    SetPolygonColor(SelectedPolygonFillColor); break;
                case nameof(SelectedPolygonOutlineColor):
                    SetPolygonOutlineColor(SelectedPolygonOutlineColor); break;
                case nameof(SelectedPointType):
                    SetPointSymbol(SelectedPointType); break;
                case nameof(SelectedPointSize):
                    SetPointSize(SelectedPointSize); break;
                case nameof(SelectedPointColor):
                    SetPointColor(SelectedPointColor); break;
                case nameof(TextDescription):
                    SetText(TextDescription); break;
                case nameof(SelectedTextColor):
                    SetTextColor(SelectedTextColor); break;
                case nameof(SelectedTextBackgroundColor):
                    SetTextBackgroundColor(SelectedTextBackgroundColor); break;
                case nameof(SelectedTextSize):
                    SetTextSize(SelectedTextSize); break;
                default:
                    RefreshToolStyle(); break;
            }
        }

        /// <summary>
        /// Změna mode na editaci nebo kreslení px pokud jsem v mode geometryEditoru a dojde ke změně selectionMode 
        /// </summary>
        /// <param name="isSelectionMode">stav pro selection Mode</param>
        private void ChangeSelectionMode(bool isSelectionMode)
        {
            // Only acts during an active session; outside one the flag is just stored until the
            // next session uses it.
            if (!_geometryEditor.IsStarted)
            {
                return;
            }
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.PanAndZoom);
            
            if (!isSelectionMode)
            {
                // Switching to the vertex tool reconfigures it with the current style, so its
                // vertices use the same symbol as the graphic.
                ConfigureTool(_vertexTool, _selectedStyle);
            }

            // Points and multipoints always use the vertex tool. For example, in selection mode a
            // polygon gets _selectionTool while a multipoint still gets _vertexTool.
            var editTool = !IsSelectionMode ? _vertexTool : _selectionTool;
            _geometryEditor.Tool = (_geometryEditor.Geometry?.GeometryType == GeometryType.Point ||
                                    _geometryEditor.Geometry?.GeometryType == GeometryType.Multipoint)
                ? _vertexTool //pokud jde o bod, tak se nastaví vertexTool pro editaci
                : editTool;
        }

        /// <summary>
        /// Ukonceni aktuálního drawingModu pokud dojde ke změně byli jsme v Draw modu a změnily jsme Geometrii
        /// </summary>
        private void ChangeGeometryMode()
        {
            // Passing false commits the current session without resetting the mode; resetting it
            // here would raise SelectedGeometryMode again and re-enter this method.
            EndMode(false);
            if (_selectedGeometryMode != GeometryMode.None)
            {
                BeginDrawingMode();
            }
        }

        /// <summary>
        /// Konfigurace nástroje
        /// </summary>
        /// <param name="tool">nástroj ke konfiguraci</param>
        /// <param name="style">styl</param>
        private void ConfigureTool(GeometryEditorTool tool, Symbol style)
        {
            // Every call creates new style objects, so symbols from an earlier configuration do
            // not remain on either tool. The selection tool's vertex symbols are cleared before
            // the switch below adds back what it needs.
            tool.Style = new GeometryEditorStyle();
            _selectionTool.Style = new GeometryEditorStyle();
            _selectionTool.Style.MidVertexSymbol = null;
            _selectionTool.Style.SelectedVertexSymbol = null;
            _selectionTool.Style.SelectedMidVertexSymbol = null;
            _selectionTool.Style.FeedbackVertexSymbol = null;
            _selectionTool.Style.VertexSymbol = null;

            // The text case must stay before the marker case, because TextSymbol is a
            // MarkerSymbol; a symbol matching no case leaves the tools with default styles.
            switch (style)
            {
                case TextSymbol textStyle:
                    // For text the point is drawn as the text symbol itself, and no line, fill or
                    // vertex label is shown.
                    tool.Style.LineSymbol = null;
                    tool.Style.FillSymbol = null;
                    tool.Style.VertexSymbol = null;
                    tool.Style.VertexTextSymbol = null;
                    tool.Style.SelectedVertexSymbol = textStyle;
                    tool.Style.VertexSymbol = textStyle;
                    _selectionTool.Style.VertexSymbol = textStyle;
                    break;
                case LineSymbol lineStyle:
                    tool.Style.LineSymbol = lineStyle;
                    _selectionTool.Style.LineSymbol = lineStyle;
                    break;
                case FillSymbol fillSymbol:
                    tool.Style.FillSymbol = fillSymbol;
                    _selectionTool.Style.FillSymbol = fillSymbol;
                    break;
                case MarkerSymbol markerSymbol:
                    tool.Style.VertexSymbol = markerSymbol;
                    tool.Style.SelectedVertexSymbol = markerSymbol;
                    tool.Style.FeedbackVertexSymbol = markerSymbol;
                    _selectionTool.Style.VertexSymbol = markerSymbol;
                    break;
            }
            // Activates the configured tool and records the style that EndMode will give to the
            // committed graphic.
            _geometryEditor.Tool = tool;
            _selectedStyle = style;
        }

        /// <summary>
        /// Nastavuje vizubilitu panelu menu, máme tu prop jen na nastavení zda jej budu zobrazovat (bool hodnotu)
        /// </summary>
        private void SetOptionsPanelVisibility(bool point, bool line, bool polygon, bool text)
        {
            // Each panel is shown only when its flag is true; missing panels are skipped.
            if (_pointOptionsPanel != null)
            {
                _pointOptionsPanel.Control.Visibility = point ? Visibility.Visible : Visibility.Collapsed;
            }

            if (_lineOptionsPanel != null)
            {
                _lineOptionsPanel.Control.Visibility = line ? Visibility.Visible : Visibility.Collapsed;
            }

            if (_polygonOptionsPanel != null)
            {
                _polygonOptionsPanel.Control.Visibility = polygon ? Visibility.Visible : Visibility.Collapsed;
            }

            if (_textOptionsPanel != null)
            {
                _textOptionsPanel.Control.Visibility = text ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Renderování viditelnosti skupiny v Menu (zde do skupiny nic nepatří, vše je v Panelech pouze to ty zobrazujem) 
        /// </summary>
        /// <param name="isVisible">hodnota bool</param>
        private void SetGroupVisibility(bool isVisible)
        {
            // The three ribbon groups always share one visibility.
            var visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            if (_geometryOptionsRibbonGroup != null)
            {
                _geometryOptionsRibbonGroup.Control.Visibility = visibility;
            }

            if (_editGeometryRibbonGroup != null)
            {
                _editGeometryRibbonGroup.Control.Visibility = visibility;
            }

            if (_editModeRibbonGroup != null)
            {
                _editModeRibbonGroup.Control.Visibility = visibility;
            }
        }

        /// <summary>
        /// Začátek editování
        /// </summary>
        /// <param name="selectedGraphics">akutálně vybrané grafiky</param>
        private void BeginEditingMode(Graphic selectedGraphics)
        {
            
            // The map is set to pan-and-zoom interaction while editing and the shared editor is
            // made the map's active editor.
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.PanAndZoom);
            _mapPlugin?.SetActiveGeometryEditor(_geometryEditor);
            // Remembered so that EndMode can reuse its id and description, and CancelMode can make
            // it visible again.
            _editedGraphics = selectedGraphics;
            var geometryType = _editedGraphics.Geometry?.GeometryType;
            var isMultiPoint = geometryType == GeometryType.Multipoint;
            var isPolyline = geometryType == GeometryType.Polyline;
            var isPolygon = geometryType == GeometryType.Polygon;
            // A single point is treated as a text note, while point notes are multipoints, as
            // BeginDrawingMode creates them.
            var isText = geometryType == GeometryType.Point;

            SetOptionsPanelVisibility(isMultiPoint, isPolyline, isPolygon, isText);
            SetGroupVisibility(true);
            _mapVisualizer?.SelectGraphic(_editedGraphics);

            // The original is hidden while the editor shows a working copy; EndMode replaces it
            // and CancelMode shows it again.
            _editedGraphics.IsVisible = false;

            // The graphic's own symbol becomes the shared style before the properties are set, so
            // each setter's Set* call writes the same value back into it. For example, a width of
            // 2.7 sets SelectedLineSize to 2, and SetPolylineSize writes 2 back. An unmatched
            // style leaves the previous type property.
            switch (_editedGraphics.Symbol)
            {
                case SimpleLineSymbol lineStyle:
                    _lineStyle = lineStyle;
                    switch (lineStyle.Style)
                    {
                        case SimpleLineSymbolStyle.Solid:
                            SelectedLineType = LineType.Solid;
                            break;
                        case SimpleLineSymbolStyle.Dash:
                            SelectedLineType = LineType.Dash;
                            break;
                        case SimpleLineSymbolStyle.DashDot:
                            SelectedLineType = LineType.DashDot;
                            break;
                        case SimpleLineSymbolStyle.DashDotDot:
                            SelectedLineType = LineType.DashDotDot;
                            break;
                        case SimpleLineSymbolStyle.Dot:
                            SelectedLineType = LineType.Dot;
                            break;
                    }

                    SelectedLineSize = (int)lineStyle.Width;
                    SelectedLineColor = lineStyle.Color;
                    break;
                case SimpleFillSymbol fillSymbol:
                    _polygonStyle = fillSymbol;
                    switch (fillSymbol.Style)
                    {
                        case SimpleFillSymbolStyle.Solid:
                            SelectedPolygonFillType = FillType.Full;
                            break;
                        case SimpleFillSymbolStyle.Null:
                            SelectedPolygonFillType = FillType.Empty;
                            break;
                        case SimpleFillSymbolStyle.ForwardDiagonal:
                            SelectedPolygonFillType = FillType.Diagonal;
                            break;
                        case SimpleFillSymbolStyle.DiagonalCross:
                            SelectedPolygonFillType = FillType.Cross;
                            break;
                    }

                    SelectedPolygonFillColor = fillSymbol.Color;
                    // An outline-less fill symbol reads as size 0 and black; setting these then
                    // creates a solid outline with that size and colour through
                    // SetPolygonOutlineSize.
                    SelectedPolygonOutlineSize = (int)(fillSymbol?.Outline?.Width ?? 0);
                    SelectedPolygonOutlineColor = fillSymbol?.Outline?.Color ?? Color.Black;
                    break;
                case TextSymbol textSymbol:
                    _textStyle = textSymbol;
                    SelectedTextBackgroundColor = textSymbol.BackgroundColor;
                    SelectedTextColor = textSymbol.Color;
                    SelectedTextSize = (int)textSymbol.Size;
                    break;
                case SimpleMarkerSymbol markerSymbol:
                    _vertexStyle = markerSymbol;
                    switch (markerSymbol.Style)
                    {
                        case SimpleMarkerSymbolStyle.Circle:
                            SelectedPointType = PointType.Circle;
                            break;
                        case SimpleMarkerSymbolStyle.Cross:
                            SelectedPointType = PointType.Cross;
                            break;
                        case SimpleMarkerSymbolStyle.Square:
                            SelectedPointType = PointType.Square;
                            break;
                        case SimpleMarkerSymbolStyle.Diamond:
                            SelectedPointType = PointType.Diamond;
                            break;
                        case SimpleMarkerSymbolStyle.Triangle:
                            SelectedPointType = PointType.Triagle;
                            break;
                    }

                    SelectedPointSize = (int)markerSymbol.Size;
                    SelectedPointColor = markerSymbol.Color;
                    break;
            }

            // Configures the vertex tool with the graphic's symbol, so that symbol also becomes
            // the style of the graphic EndMode will add.
            ConfigureTool(_vertexTool, _editedGraphics.Symbol);
            _geometryEditor.Start(_editedGraphics.Geometry);
            // Set after Start so that ChangeSelectionMode finds the editor running and switches to
            // the selection tool, except for point geometries.
            IsSelectionMode = true;
        }

        /// <summary>
        /// Začátek kreslení podle zvoleného módu geometrie
        /// </summary>
        private void BeginDrawingMode()
        {
            // The editor is not started yet here, so setting IsSelectionMode to false only stores
            // the flag for later tool choices.
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.PanAndZoom);
            _mapPlugin?.SetActiveGeometryEditor(_geometryEditor);
            IsSelectionMode = false;
            SetGroupVisibility(true);

            // The flags are mutually exclusive because they all test the one current mode;
            // GeometryMode.None sets none of them.
            var isText = _selectedGeometryMode == GeometryMode.Text;
            var isPoint = _selectedGeometryMode == GeometryMode.Point;
            var isLine = _selectedGeometryMode == GeometryMode.Polyline ||
                         _selectedGeometryMode == GeometryMode.FreehandPolyline;
            var isPolygon = _selectedGeometryMode == GeometryMode.Polygon
                            || _selectedGeometryMode == GeometryMode.FreehandPolygon
                            || _selectedGeometryMode == GeometryMode.Arrow
                            || _selectedGeometryMode == GeometryMode.Circle
                            || _selectedGeometryMode == GeometryMode.Elipse
                            || _selectedGeometryMode == GeometryMode.Rectangle;
            
            // Fresh symbols below stop a new drawing from sharing a symbol object with a note
            // committed or edited earlier.
            if (isText)
            {
                _mapPlugin?.SetMapCursor(Cursors.IBeam);

                _textStyle = new TextSymbol()
                {
                    VerticalAlignment = VerticalAlignment.Middle, HorizontalAlignment = HorizontalAlignment.Center
                };
            }

            if (isLine)
            {
                _lineStyle = new SimpleLineSymbol();
            }

            if (isPoint)
            {
                _vertexStyle = new SimpleMarkerSymbol();
            }

            if (isPolygon)
            {
                _polygonStyle = new SimpleFillSymbol();
            }

            SetOptionsPanelVisibility(isPoint, isLine, isPolygon, isText);
            // Writes the current Selected* values into all four symbols, including the fresh one
            // just created.
            RefreshToolStyle();

            switch (_selectedGeometryMode)
            {
                case GeometryMode.None:
                    break;
                case GeometryMode.Point:
                    ConfigureTool(_vertexTool, _vertexStyle);
                    // Point notes are drawn as a multipoint, so one session can hold several
                    // points.
                    _geometryEditor.Start(GeometryType.Multipoint);
                    break;
                case GeometryMode.Text:
                    // Clears the text before configuring; because the mode is already Text,
                    // SetText sets the symbol text to an empty string.
                    TextDescription = string.Empty;
                    ConfigureTool(_vertexTool, _textStyle);
                    _geometryEditor.Start(GeometryType.Point);
                    break;
                case GeometryMode.Polygon:
                    ConfigureTool(_vertexTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                case GeometryMode.Polyline:
                    ConfigureTool(_vertexTool, _lineStyle);
                    _geometryEditor.Start(GeometryType.Polyline);
                    break;
                case GeometryMode.FreehandPolygon:
                    ConfigureTool(_freeHandTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                case GeometryMode.FreehandPolyline:
                    ConfigureTool(_freeHandTool, _lineStyle);
                    _geometryEditor.Start(GeometryType.Polyline);
                    break;
                case GeometryMode.Circle:
                    // Circle and ellipse share one tool: uniform scale mode keeps the shape round,
                    // free mode lets width and height differ.
                    _shapeEllipseTool.Configuration.ScaleMode = GeometryEditorScaleMode.Uniform;
                    ConfigureTool(_shapeEllipseTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                case GeometryMode.Rectangle:
                    ConfigureTool(_shapeRectangleTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                case GeometryMode.Arrow:
                    ConfigureTool(_shapeArrowTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                case GeometryMode.Elipse:
                    _shapeEllipseTool.Configuration.ScaleMode = GeometryEditorScaleMode.Free;
                    ConfigureTool(_shapeEllipseTool, _polygonStyle);
                    _geometryEditor.Start(GeometryType.Polygon);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ukonceni aktuálniho drawingMod pri EndMod-u ( dokončení kreslení čáry nebo ploch apod.. )
        /// </summary>
        private void EndMode(bool clearSelection = true)
        {
            // Interaction is reset to None while the editor stays set as active on the map.
            _mapPlugin?.SetMapInteractionMode(MapInteractionMode.None);
            _mapPlugin?.SetActiveGeometryEditor(_geometryEditor);
            // Runs before the early return, so the groups are updated even when no session is
            // started; ChangeGeometryMode relies on this to hide them when the mode becomes None.
            SetGroupVisibility(_selectedGeometryMode != GeometryMode.None);
            if (!_geometryEditor.IsStarted)
            {
                return;
            }

            // Stop ends the session and returns its geometry; a null result adds no graphic but
            // still clears the edited reference and, by default, the mode.
            var geometry = _geometryEditor.Stop();
            if (geometry != null)
            {
                var graphicsId = 0;
                string description = "";

                // The graphic takes the style configured by the last ConfigureTool call.
                var editedGraphic = new Graphic(geometry, _selectedStyle);

                if (_editedGraphics != null)
                {
                    // An edited graphic keeps its existing id, description and any name, so it
                    // must carry both "id" and "description" attributes, and "id" must hold an
                    // integer in text form, or this throws.
                    graphicsId = int.Parse(_editedGraphics.Attributes["id"].ToString());
                    _mapVisualizer?.NoteGraphicsOverlay.Graphics.Remove(_editedGraphics);
                    description = _editedGraphics.Attributes["description"].ToString();
                    if (_editedGraphics.Attributes.TryGetValue("name", out var name))
                        editedGraphic.Attributes.Add("name", name);
                }
                else
                {
                    // New graphics increment the counter and take its new value, as imported ones do,
                    // so a drawing after an import never reuses an imported graphic's id.
                    graphicsId = ++_graphicsId;
                }
                // Every committed note gets the same four attributes; an isSelected of false marks
                // it as unselected.
                editedGraphic.Attributes.Add("id",  graphicsId);
                editedGraphic.Attributes.Add("description", description);
                editedGraphic.Attributes.Add("type", "");
                editedGraphic.Attributes.Add("isSelected", false);

                _mapVisualizer?.NoteGraphicsOverlay.Graphics.Add(editedGraphic);
            }

            // Cleared so the next EndMode or CancelMode does not treat a later drawing as an edit
            // of this graphic.
            _editedGraphics = null;

            if (clearSelection)
            {
                // Resetting the mode raises a change that runs ChangeGeometryMode, whose
                // EndMode(false) finds the editor stopped and hides the ribbon groups.
                SelectedGeometryMode = GeometryMode.None;
            }
        }

        /// <summary>
        /// Zruší editovaní nebo je poslední z inicializátorů editačního módu
        /// </summary>
        private void CancelMode()
        {
            // Unlike EndMode, the stopped geometry is thrown away and no graphic is added.
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.None);
            SetGroupVisibility(_selectedGeometryMode != GeometryMode.None);
            if (_geometryEditor.IsStarted)
            {
                _geometryEditor.Stop();
            }

            if (_editedGraphics != null)
            {
                _mapVisualizer?.UnSelectGraphic(_editedGraphics);
                // The original was hidden by BeginEditingMode; it is unselected and shown again
                // unchanged.
                _editedGraphics.IsVisible = true;
            }

            _editedGraphics = null;
            // As in EndMode, this raises a change that hides the ribbon groups through
            // ChangeGeometryMode.
            SelectedGeometryMode = GeometryMode.None;
        }

        #region Handle vlastnosti

        /// <summary>
        /// Obnovuje Styl
        /// </summary>
        private void RefreshToolStyle()
        {
            // Writes every Selected* value into its symbol; used for the default branch of
            // OnPropertyChanged and before each new drawing.
            RefreshTextStyle();
            RefreshPolylineStyle();
            RefreshPolygonStyle();
            RefreshVertexStyle();
        }

        /// <summary>
        /// Obnovuje styl lomených čar
        /// </summary>
        private void RefreshPolylineStyle()
        {
            // Reapplies type, colour and width to the current line symbol.
            SetPolylineSymbol(SelectedLineType);
            SetPolylineColor(SelectedLineColor);
            SetPolylineSize(SelectedLineSize);
        }

        /// <summary>
        /// Nastavuje symbol lomených čar
        /// </summary>
        /// <param name="lineType">Typ lomené čáry</param>
        private void SetPolylineSymbol(LineType lineType)
        {
                    // Solid is the fallback for any LineType value not listed below.
                    var simpleLineSymbolStyle = SimpleLineSymbolStyle.Solid;
                    switch (lineType)
                    {
                        case LineType.Solid:
                            simpleLineSymbolStyle = SimpleLineSymbolStyle.Solid;
                            break;
                        case LineType.Dash:
                            simpleLineSymbolStyle = SimpleLineSymbolStyle.Dash;
                            break;
                        case LineType.DashDot:
                            simpleLineSymbolStyle = SimpleLineSymbolStyle.DashDot;
                            break;
                        case LineType.DashDotDot:
                            simpleLineSymbolStyle = SimpleLineSymbolStyle.DashDotDot;
                            break;
                        case LineType.Dot:
                            simpleLineSymbolStyle = SimpleLineSymbolStyle.Dot;
                            break;
                    }

                    _lineStyle.Style = simpleLineSymbolStyle;
        }


        /// <summary>
        /// Nastavuje velikost lomené čáry
        /// </summary>
        /// <param name="size"></param>
        private void SetPolylineSize(int size)
        {
            // The int size becomes the symbol width unchanged, for example 5 gives a width of 5.
            _lineStyle.Width = size;
        }

        /// <summary>
        /// Nastavuje barvu lomené čáry
        /// </summary>
        /// <param name="color">Barva lomené čáry</param>
        private void SetPolylineColor(Color color)
        {
            _lineStyle.Color = color;
        }

        /// <summary>
        /// Obnovuje polygonový styl
        /// </summary>
        private void RefreshPolygonStyle()
        {
            // Reapplies fill style, fill colour, outline width and outline colour to the current
            // fill symbol.
            SetPolygonSymbol(SelectedPolygonFillType);
            SetPolygonColor(SelectedPolygonFillColor);
            SetPolygonOutlineSize(SelectedPolygonOutlineSize);
            SetPolygonOutlineColor(SelectedPolygonOutlineColor);
        }

        /// <summary>
        /// Nastavuje symbol za daných podmínek, v této metode je zajištěn převod z typu FillType na typ SimpleFillSymbolStyle
        /// </summary>
        /// <param name="fillType">Typ plnění polygonu</param>
        private void SetPolygonSymbol(FillType fillType)
        {
                    // Solid is the fallback for any FillType value not listed below.
                    var simpleFillSymbolStyle = SimpleFillSymbolStyle.Solid;
                    switch (fillType)
                    {
                        case FillType.Full:
                            simpleFillSymbolStyle = SimpleFillSymbolStyle.Solid;
                            break;
                        case FillType.Empty:
                            simpleFillSymbolStyle = SimpleFillSymbolStyle.Null;
                            break;
                        case FillType.Diagonal:
                            simpleFillSymbolStyle = SimpleFillSymbolStyle.ForwardDiagonal;
                            break;
                        case FillType.Cross:
                            simpleFillSymbolStyle = SimpleFillSymbolStyle.DiagonalCross;
                            break;
                    }

                    _polygonStyle.Style = simpleFillSymbolStyle;
        }

        /// <summary>
        /// Nastavuje barvu polygonu
        /// </summary>
        /// <param name="color">barva plochy polygonu</param>
        public void SetPolygonColor(Color color)
        {
            // Public, unlike the other setters, so code outside the class can change the fill
            // colour of the shared polygon symbol directly.
            _polygonStyle.Color = color;
        }

        /// <summary>
        /// Nastavuje velikost okraje polygonu
        /// </summary>
        /// <param name="outlineSize">Velikost okraje polygonu</param>
        private void SetPolygonOutlineSize(int outlineSize)
        {
            // A missing outline is created as a solid line using the current outline colour
            // together with the new width.
            if (_polygonStyle.Outline == null)
            {
                _polygonStyle.Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, SelectedPolygonOutlineColor,
                    outlineSize);
            }
            else
            {
                _polygonStyle.Outline.Width = outlineSize;
            }
        }

        /// <summary>
        /// Nastavuje barvu okraje polygonu
        /// </summary>
        /// <param name="color">Barva okraje polygonu</param>
        private void SetPolygonOutlineColor(Color color)
        {
            // A missing outline is created as a solid line with the new colour and the current
            // outline width.
            if (_polygonStyle.Outline == null)
            {
                _polygonStyle.Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, color,
                    SelectedPolygonOutlineSize);
            }
            else
            {
                _polygonStyle.Outline.Color = color;
            }
        }

        /// <summary>
        /// Obnovuje styl vrcholu
        /// </summary>
        private void RefreshVertexStyle()
        {
            // Reapplies marker style, colour and size to the current vertex symbol.
            SetPointSymbol(SelectedPointType);
            SetPointColor(SelectedPointColor);
            SetPointSize(SelectedPointSize);
        }

        /// <summary>
        /// Nastavuje symbol pro vrchol polygonu nebo lomené čáry
        /// </summary>
        /// <param name="pointType"></param>
        private void SetPointSymbol(PointType pointType)
        {
                    // Cross is the fallback for any PointType value not listed below.
                    var simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Cross;
                    switch (pointType)
                    {
                        case PointType.Circle:
                            simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Circle;
                            break;
                        case PointType.Cross:
                            simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Cross;
                            break;
                        case PointType.Square:
                            simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Square;
                            break;
                        case PointType.Diamond:
                            simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Diamond;
                            break;
                        case PointType.Triagle:
                            simpleMarkerSymbolStyle = SimpleMarkerSymbolStyle.Triangle;
                            break;
                    }

                    _vertexStyle.Style = simpleMarkerSymbolStyle;
        }

        /// <summary>
        /// Nastavuje velikost vrcholu
        /// </summary>
        /// <param name="size">Velikost bodu</param>
        private void SetPointSize(int size)
        {
            _vertexStyle.Size = size;
        }

        /// <summary>
        /// Nastavuje barvu vrcholu
        /// </summary>
        /// <param name="color">Barva bodu</param>
        private void SetPointColor(Color color)
        {
            _vertexStyle.Color = color;
        }

        /// <summary>
        /// Obnovuje Textový styl
        /// </summary>
        private void RefreshTextStyle()
        {
            // Reapplies size, colours and text to the current text symbol; the text part applies
            // only in Text mode.
            SetTextSize(SelectedTextSize);
            SetTextColor(SelectedTextColor);
            SetTextBackgroundColor(SelectedTextBackgroundColor);
            SetText(TextDescription);
        }

        /// <summary>
        /// Nastavuje barvu textu
        /// </summary>
        /// <param name="color">Barva textu</param>
        private void SetTextColor(Color color)
        {
            _textStyle.Color = color;
        }

        /// <summary>
        /// Nastavuje barvu pozadí textu
        /// </summary>
        /// <param name="color"></param>
        private void SetTextBackgroundColor(Color color)
        {
            _textStyle.BackgroundColor = color;
        }

        /// <summary>
        /// Nastavuje velikost textu
        /// </summary>
        /// <param name="size">Velikost textu</param>
        private void SetTextSize(int size)
        {
            _textStyle.Size = size;
        }

        /// <summary>
        /// Nastavuje Text nebo jeho Description
        /// </summary>
        /// <param name="text">Text přidávaný na mapu</param>
        private void SetText(string text)
        {
            // Outside Text mode the description belongs to a saved note and must not overwrite the
            // symbol text.
            if (SelectedGeometryMode != GeometryMode.Text)
            {
                return;
            }

            // A null or empty text becomes an empty string, so the symbol never receives null.
            _textStyle.Text = string.IsNullOrEmpty(text) ? string.Empty : text;
        }

        #endregion

        /// <summary>
        /// Metoda pro kontrolu umístění textu
        /// Text by měl určen finálno vložen po klinutí mysy pokud máme OpenEditDescriptionWindow otevřena tak pokud je otevřeno okno máme geometrii přidsnout , kdyz neni okno zavřeno, kliknutí v mapě okno by nemělo jít zavřít.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="e"></param>
        private void MapMouseUp(MapPoint position, MouseButtonEventArgs e)
        {
            // Ignored when no session is running. A left release in Text mode opens the modal
            // description dialog, and a right release commits the session and marks the event
            // handled.
            if (_geometryEditor.IsStarted)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    if (SelectedGeometryMode == GeometryMode.Text)
                    {
                        OpenAddEditDescriptionWindow();
                    }
                }
                else if (e.ChangedButton == MouseButton.Right)
                {
                    e.Handled = true;
                    EndMode();
                }
            }
        }

        /// <summary>
        /// Metoda aktvuje se po kliknutí levým tlačítkem myší
        /// </summary>
        /// <param name="mapPoint">mapový bod</param>
        /// <param name="position">pozice</param>
        /// <param name="e"></param>
        private async void MapMouseLeftButtonDown(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
        {
            // The overlay is identified with a tolerance of 5.0 and only the first note hit is edited.
            // A click that hits nothing leaves the current session untouched.
            if (_mapPlugin == null || _mapVisualizer==null)
            {
                return;
            }

            // A null result from the identify call is treated like a miss.
            var identifyGraphics = await _mapPlugin.IdentifyGraphicsOverlayAsync(_mapVisualizer?.NoteGraphicsOverlay, mapPoint, 5.0);

            // Only notes are edited; their measure labels carry no description.
            var selectedGraphics = identifyGraphics?.FirstOrDefault(g => g.Attributes.ContainsKey("description"));

            if (selectedGraphics == null)
            {
                return;
            }

            // A click on a different note commits the current session first, which also resets the
            // geometry mode before the new edit starts.
            if (_geometryEditor.IsStarted && _geometryEditor.Geometry != selectedGraphics.Geometry)
            {
                EndMode();
            }

            // Starts editing the clicked note: its style is loaded into the panels and the
            // original is hidden.
            BeginEditingMode(selectedGraphics);
        }

        /// <summary>
        /// Po aktualizaci vlastností načte nastavení exportu a importu
        /// </summary>
        private void PropertiesOnCommonPropertiesUpdated()
        {
            // Reloads the export/import settings each time the common properties are updated.
            _exportImportViewModel.LoadFromConf();
        }

        /// <summary>
        /// Po načtení konfigurace odstraní všechny grafiky
        /// </summary>
        private void CommonPropertiesManagerOnConfigurationLoaded()
        {
            // A newly loaded configuration removes every drawn note from the overlay.
            _mapVisualizer?.RemoveAllGraphics();
        }

        internal void ClearSelection()
        {
            // Clearing the selection from outside cancels any running session and resets the
            // geometry mode to None.
            CancelMode();
        }
    }
}
