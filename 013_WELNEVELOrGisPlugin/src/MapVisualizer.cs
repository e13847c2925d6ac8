/*
 * Builds the map layers that the plugin draws on, connects the model's feature collections to
 * them, and offers helpers that draw, move and remove single graphics such as measured lines,
 * RÚIAN outlines, the caller, target circles, crosshairs and the filter circle. The DI container
 * calls OnImportsSatisfied, which resolves the map plugin, the model and the properties,
 * subscribes to map events and then runs Init. Init loads the XAML resource dictionaries and runs
 * the Create methods, and each of these registers an overlay together with its popup and context
 * menu under the overlay id. Most drawing helpers share the decorations overlay and tell their
 * graphics apart by attribute keys such as "lid", "rid", "type", "TargetCircle", "FilterCircle"
 * and "crossId". Map extent changes and property updates come back through event handlers, which
 * refresh symbols, the sirene visibility and the STEL road layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Labeling;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using GisPublicContracts.Graphic.Aed;
using GisPublicContracts.Graphic.Camp;
using GisPublicContracts.Graphic.FireUnit;
using GisPublicContracts.Graphic.Fr;
using GisPublicContracts.Graphic.Incident;
using GisPublicContracts.Graphic.Mr;
using GisPublicContracts.Graphic.Object;
using GisPublicContracts.Graphic.Pegas;
using GisPublicContracts.Graphic.TermAction;
using GisPublicContracts.Graphic.Vehicle;
using GisPublicContracts.Graphic.VoxSiren;
using GisPublicContracts.Graphic.Zpv;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OrGisPlugin.Graphics;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.EsriUtils.Extensions;
using WELNEVEL.Commons.EsriUtils.Geometry;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;
using WELNEVEL.Commons.EsriUtils.Symbols;
using WELNEVEL.Commons.EsriUtils.XamlSymbol;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Graphics;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.Utils;
using WELNEVEL.OrGISPlugin.ViewModels;
using WELNEVEL.OrGisPlugin.Graphics;
using Color = System.Drawing.Color;
using FontWeight = Esri.ArcGISRuntime.Symbology.FontWeight;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;
using PointCollection = Esri.ArcGISRuntime.Geometry.PointCollection;
using ThrottleTimer = WELNEVEL.Commons.Utils.ThrottleTimer;

namespace WELNEVEL.OrGISPlugin;

/// <summary>
/// Dependencies arrive in OnImportsSatisfied, not in the constructor, so every field initialised
/// with null! stays unset until that call. Most public members dereference _mapPlugin, _orModel or
/// the overlays without a check, so they must not run before OnImportsSatisfied has finished.
/// </summary>
public class MapVisualizer : INotifyPropertyChanged, ISingletonService, IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Each layer id below is set as GraphicsOverlay.Id, and the same string is the key under which
    /// RegisterPopupContent and RegisterContextMenu attach popups and menus. A changed id therefore
    /// has to be changed in both places, and hover handling compares hit overlays against
    /// IncidentLayerId.
    /// </summary>
    private const string TracesLayerId = "TracesLayer";

    private const string TracesLayerDisplayName = "SaP - trasa";

    private const string HistoryTrackLayerId = "HistoryTrackLayer";

    private const string HistoryTrackLayerDisplayName = "HistoryTrackLayer";

    private const string DirectionsGraphicsLayerGLID = "DirectionsGraphicsLayerGL";

    private const string DirectionsGraphicsLayerGLDisplayName = "DirectionsGraphicsLayerGL";

    private const string SelectedLinesGLID = "SelectedLinesGL";

    private const string SelectedLinesGLDisplayName = "SelectedLinesGL";

    private const string HoveredLinesGLID = "HoveredLinesGL";

    private const string HoveredLinesGLDisplayName = "HoveredLinesGL";

    private const string DecorationsGLID = "DecorationsGL";

    private const string DecorationsGLDisplayName = "DecorationsGL";

    private const string PlannedRoutesGLID = "PlannedRoutesGL";

    private const string SAPGLID = "SAPGL";

    private const string SAPGLDisplayName = "SaP - ostatní";

    private const string SireneLayerId = "SireneLayer";

    private const string SireneLayerDisplayName = "Sirény";

    private const string SelectedIncidentsGraphicsLayerID = "SelectedIncidentsGraphicsLayer";

    private const string SelectedIncidentsGraphicsLayerDisplayName = "SelectedIncidentsGraphicsLayer";

    private const string RoutesToIncidentGraphicsLayerDisplyName = "RoutesToIncidentGraphicsLayerDisplyName";

    private const string RoutesToIncidentGraphicsLayerId = "RoutesToIncidentGraphicsLayerId";

    private const string CallerAmlGraphicsLayerDisplayName = "CallerAmlGraphicsLayerDisplayName";

    private const string CallerAmlGraphicsLayerId = "CallerAmlGraphicsLayerId";

    private const string CallerAmlLineGraphicsLayerDisplayName = "CallerAmlLineGraphicsLayerDisplayName";

    private const string CallerAmlLineGraphicsLayerId = "CallerAmlLineGraphicsLayerId";

    private const string IncidentFakeGraphicsLayerID = "IncidentFakeGraphicsLayer";

    private const string IncidentFakeGraphicsLayerDisplayName = "Události";

    private const string TermActionFeaturesFakeGraphicsLayerID = "TermActionFeaturesFakeGraphicsLayer";

    private const string TermActionFeaturesFakeGraphicsLayerDisplayName = "Opatření";

    private const string IkisObjektFeaturesFakeGraphicsLayerID = "IkisObjektFeaturesFakeGraphicsLayer";

    private const string IkisObjektFeaturesFakeGraphicsLayerDisplayName = "IKIS objekty";
    private const string CampActualFakeGraphicsLayerID = "CampActualFakeGraphicsLayerID";
    private const string CampActualFakeGraphicsLayerDisplayName = "Tábory - aktuální";
    private const string CampPlannedFakeGraphicsLayerID = "CampPlannedFakeGraphicsLayerID";
    private const string CampPlannedFakeGraphicsLayerDisplayName = "Tábory - plánované";


    /// <summary>
    /// Attribute key that marks the outlines drawn by DrawRuianGraphic in the decorations overlay.
    /// ClearRuianGraphic removes graphics by this key, one id at a time or all at once.
    /// </summary>
    private const string RuianKeyAttribute = "rid";

    /// <summary>
    /// Attribute key shared by line and circle graphics and by the text graphic that DrawTextLine
    /// adds for a line. That is why a line id usually matches two graphics.
    /// </summary>
    private const string LineKeyAttribute = "lid";

    private static readonly ILogger<MapVisualizer> Logger = ApplicationLogging.CreateLogger<MapVisualizer>();

    private const string CasBoatLayerId = "CasBoatLayer";
    private const string CasBoatLayerDisplayName = "CAS plavidla";
    private const string PplRouteLayerId = "PplRouteLayerId";
    private const string PplRouteDisplayName = "PPL trasy";
    private const string AedLayerId = "AedLayer";
    private const string AedLayerDisplayName = "AED";
    private const string FrLayerId = "FrLayer";
    private const string FrLayerDisplayName = "Fisrt responder";
    private const string MrLayerId = "MrLayer";
    private const string MrLayerDisplayName = "Horská služba";

    private readonly string IkisObjektLayerDipslayName = "Události-objekty-opatření";

    /// <summary>
    /// nameof yields the member name itself, so this id is the literal string "IkisObjektLayer".
    /// The other nameof-based ids below work the same way.
    /// </summary>
    public readonly string IkisObjektLayerID = nameof(IntegrationMapLayers.IkisObjektLayer);

    private readonly string FireUnitLayerId = nameof(IntegrationMapLayers.FireUnitLayer);

    private readonly string FireUnitLayerDisplayName = "JPO";

    private const string IncidentLayerId = "IncidentLayer";

    private const string TermActionLayerId = "TermActionLayer";

    private readonly IServiceProvider _serviceProvider;

    private readonly string VehicleLayerId = nameof(IntegrationMapLayers.VehicleLayer);

    private readonly string OtherVehicleLayerId = nameof(IntegrationMapLayers.OtherVehicleLayers);

    private readonly string VehicleLayerDisplayName = "SaP - vlastní";

    private readonly string FeatureLayerId = nameof(IntegrationMapLayers.FeatureLayer);

    private readonly string FeatureLayerDisplayName = "Místopisný helper";

    private readonly string ZpvLayerId = nameof(IntegrationMapLayers.ZpvLayer);

    private readonly string ZpvLayerDisplayName = "ZPV";

    private readonly string PegasLayerId = nameof(IntegrationMapLayers.PegasLayer);

    private readonly string PegasLayerDisplayName = "Pegas";

    private readonly string CampLayerId = nameof(IntegrationMapLayers.CampLayer);

    private readonly string CampLayerDisplayName = nameof(IntegrationMapLayers.Camp);

    private readonly string VoxSirenLayerDisplayName = "Sirény VOX";

    public readonly string VoxSirenLayerId = nameof(IntegrationMapLayers.VoxSireneLayer);

    private IMapPlugin? _mapPlugin;

    private ISecondaryMap? _secondaryMap;

    private OrModel? _orModel;

    /// <summary>
    /// Assigned in OnImportsSatisfied from the service provider. Init subscribes to its
    /// CommonPropertiesUpdated event.
    /// </summary>
    private OrGISPluginProperties _properties = null!;

    private ResourceDictionary _orGisResourceDictionary = null!;
    private ResourceDictionary _pubGisResourceDictionary = null!;

    private ResourceDictionary _targetCircldDictionary = null!;

    private SimpleLineSymbol _hoveredLineSymbol = null!;

    private LineSymbol _ruianUliceLineSymbol = null!;

    private SimpleFillSymbol _ruianObecLineSymbol = null!;

    private SimpleFillSymbol _ruianZsjLineSymbol = null!;

    private GraphicsOverlay _hoveredLinesGraphicsLayer = null!;
    private GraphicsOverlay _decorationsGraphicsLayer = null!;
    private GraphicsOverlay _plannedRoutesGraphicsLayer = null!;
    private GraphicsOverlay _routesToIncidentGraphicsLayer = null!;
    private GraphicsOverlay _callerAmlGraphicsLayer = null!;

    /// <summary>
    /// Target reference for MapPointFromPoint in AddLineGraphic, AddCircleGraphic and SetCaller.
    /// Input points are converted or passed into this reference before they are drawn.
    /// </summary>
    private readonly SpatialReference _defaultSpatialReference = SpatialReference.Create(102067);

    private SapMapTip _sapMapTip = null!;

    /// <summary>
    /// The single fence marker in the decorations overlay. It is null when no fence is shown, and
    /// AddFeatureFence replaces it rather than adding a second one.
    /// </summary>
    private Graphic? _featureFenceGraphic;

    public GraphicsOverlay CallerAmlGraphicsLayer => _callerAmlGraphicsLayer;

    public ControlTemplate CallerAmlSymbolControlTemplate => (ControlTemplate)_orGisResourceDictionary["CallerAmlSymbol"];

    public List<OtherVehicleLayer> OtherVehicleLayers { get; set; }

    private OtherVehicleControl _otherVehicleControl = null!;

    private ClusterInfoWindowContent _clusterInfoWindowContent = null!;

    /// <summary>
    /// Ids of the hovered lines and labels shown since the last RemoveOldHoveredLine. That sweep
    /// keeps the graphics whose ids are listed here and drops the rest.
    /// </summary>
    private List<string> _hoveredLineIds;
    private Graphic? _selectedSirene;
    /// <summary>
    /// Last scale passed to ScaleChanged. It starts at 0, so before the first scale event the
    /// sirene scale check passes for any non-negative MaxSireneScale.
    /// </summary>
    private double _lastMapScale;
    private IControlManager? _controlManager;

    /// <summary>
    /// Backing value for SireneLayerVisible. It starts true, so a sirene feature layer built before
    /// any toggle is visible, subject to the scale limit.
    /// </summary>
    private bool _sireneLayerVisible = true;
    private bool _allSaPVisible = true;
    private bool _vehicelsVisible = true;
    private bool _sapVisible = true;
    private bool _traceVisible = true;

    /// <summary>
    /// Maps a feature type to a layer index. GetLayerForFeatureType reads it and returns -1 for any
    /// type not listed, so Street gives 4 and an unlisted type gives -1.
    /// </summary>
    private Dictionary<FeatureTypes, int> SpojarFeatureType2Layer = new Dictionary<FeatureTypes, int>
    {
        { FeatureTypes.Municipality, 2 },
        { FeatureTypes.BuildingZone, 3 },
        { FeatureTypes.Street, 4 },
        { FeatureTypes.Zsj, 6 }
    };

    public GraphicsOverlay SelectedLinesGraphicsLayer { get; private set; } = null!;

    public LineSymbol SelectedLineSymbol { get; set; } = null!;

    public LineSymbol SapSelectedLineSymbol { get; set; } = null!;

    public GraphicsOverlay PlannedRoutesGraphicsLayer => _plannedRoutesGraphicsLayer;
    public GraphicsOverlay DecorationsGraphicsLayer => _decorationsGraphicsLayer;
    public GraphicsOverlay VehicleGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay FeatureGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay FireUnitGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay ZpvGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay VoxSireneGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay CampGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay CampActualFakeGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay CampPlannedFakeGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay PegasGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay TraceGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay HistoryTrackGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay ClusteredGraphicsLayer { get; private set; } = null!;
    public GraphicsOverlay DirectionsGraphicsLayer { get; private set; } = null!;
    public FeatureLayer SireneFeatureLayer { get; private set; } = null!;
    public GraphicsOverlay SelectedIncidentsGraphicsLayer { get; private set; } = null!;

    public GraphicsOverlay SapGraphicsLayer { get; private set; } = null!;

    public GraphicsOverlay SecondaryMapSapGraphicsLayer { get; private set; } = null!;

    public GraphicsOverlay TermActionGraphicsLayer { get; set; } = null!;

    public GraphicsOverlay IkisObjektGraphicsLayer { get; set; } = null!;

    public bool SireneLayerVisible
    {
        get => _sireneLayerVisible;
        set
        {
            // The flag is stored even when no feature layer exists yet, and
            // CreateSireneFeatureLayer reads it later as the default visibility.
            _sireneLayerVisible = value;
            // Visibility combines the flag with the scale limit. With MaxSireneScale 50000 and a
            // last scale of 100000, the layer stays hidden even when value is true, and it appears
            // once ScaleChanged reports 50000 or less.
            if (SireneFeatureLayer != null)
                SireneFeatureLayer.IsVisible = value && _lastMapScale <= _properties.MaxSireneScale;

            // Raised on every set, including when the value has not changed.
            PropertyChanged.Raise(() => SireneLayerVisible);
        }
    }

    public string? SireneMaptipResult
    {
        get
        {
            // Returns null unless a sirene graphic is selected with attributes and a SireneMapTip
            // template is configured. Otherwise TemplateResolver fills the template from the
            // graphic's attributes.
            if (_selectedSirene != null && _selectedSirene.Attributes != null && _properties != null && _properties.SireneMapTip != null)
            {
                return TemplateResolver.ResultTemplate(_selectedSirene.Attributes, _properties.SireneMapTip);
            }

            return null;
        }
    }

    public MarkerSymbol IncidentSymbol { get; set; } = null!;

    public MarkerSymbol VehicleSymbol { get; set; } = null!;

    public GraphicsOverlay IncidentGraphicsLayer { get; set; } = null!;

    public MergedCollection MergedCollection { get; set; } = null!;

    public GraphicsOverlay CallerAmlLineGraphicsLayer { get; set; } = null!;

    public FeatureLayer StelRoadLayer => _stelRoadLayer;

    public IkisViewModel? IkisViewModel { get; set; }

    public OrViewModel? OrViewModel { get; set; }

    private FeatureLayer _stelRoadLayer = null!;

    private VisibilityObject _stelVisibilityObject = null!;

    public VisibilityObject StelVisibilityObject => _stelVisibilityObject;

    public GraphicsOverlay CasBoatGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay PPLRouteGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay AedGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay FrGraphicsLayer { get; set; } = null!;
    public GraphicsOverlay MrGraphicsLayer { get; set; } = null!;
    private AedControl _aedControl = null!;
    private FrControl _frControl = null!;
    private MrControl _mrControl = null!;

    private PictureMarkerSymbol _crosshairSymbol = null!;

    private OrGISPlugin? _orGisPlugin;

    /// <summary>
    /// Created on the first ShowNewFeatureFromMap with a 5000 ms period. Its callback removes the
    /// marker graphic.
    /// </summary>
    private ThrottleTimer.ThrottleTimer? _newFeatureFromMapThrottleTimer;
    private Graphic? _newFeatureFromMapGraphic;

    /// <summary>
    /// Created in OnImportsSatisfied with a 100 ms period and UpdateSymbols as callback, before the
    /// extent-changed handler that invokes it is subscribed.
    /// </summary>
    public ThrottleTimer.ThrottleTimer UpdateSymbolThrottleTimer { get; private set; } = null!;

    public event PropertyChangedEventHandler? PropertyChanged;

    public MapVisualizer(IServiceProvider serviceProvider)
    {
        // The constructor only stores the provider. All other dependencies are resolved in
        // OnImportsSatisfied.
        this._serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Runs once from OnImportsSatisfied. The resource dictionaries must load before the layers are
    /// created, because the vehicle, incident and decoration creators read templates from them by
    /// key. A missing key throws at that lookup.
    /// </summary>
    private void Init()
    {
        _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        // Each source dictionary is added to MergedDictionaries of a fresh dictionary, so indexer
        // lookups on the field search the loaded XAML resources.
        ResourceDictionary pubGisResources = new ResourceDictionary
        {
            Source = new Uri("/GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative)
        };
        _pubGisResourceDictionary = new ResourceDictionary();
        _pubGisResourceDictionary.MergedDictionaries.Add(pubGisResources);
        ResourceDictionary orGisResource = new ResourceDictionary
        {
            Source = new Uri("/WELNEVEL.OrGISPlugin;component/Graphics/SymbolResourceDictionary.xaml", UriKind.Relative)
        };
        _orGisResourceDictionary = new ResourceDictionary();
        _orGisResourceDictionary.MergedDictionaries.Add(orGisResource);
        ResourceDictionary targetCircleDictionary = new ResourceDictionary
        {
            Source = new Uri("/WELNEVEL.OrGISPlugin;component/Graphics/IncidentOverview/ResourceDictionary.xaml", UriKind.Relative)
        };
        _targetCircldDictionary = new ResourceDictionary();
        _targetCircldDictionary.MergedDictionaries.Add(targetCircleDictionary);

        SelectedLineSymbol = OrGisSymbols.SelectedLine;
        SapSelectedLineSymbol = OrGisSymbols.SapSelectedLine;
        _hoveredLineSymbol = OrGisSymbols.HoveredLine;
        _ruianUliceLineSymbol = OrGisSymbols.StreetLine;
        _ruianZsjLineSymbol = OrGisSymbols.Zsj;
        _ruianObecLineSymbol = OrGisSymbols.Obec;
        // Starts the hovered-id list empty, ready for the first ShowHoveredline and
        // RemoveOldHoveredLine cycle.
        _hoveredLineIds = new List<string>();
        // The decorations overlay is created here, before any helper can add fences, lines or
        // circles to it. The Ikis, term action, VOX siren, camp, Pegas and ZPV creators are async
        // and not awaited, so each may return at its first await; their overlays and model
        // collections can still be unset when Init returns.
        CreateIncidentsLayer();
        CreateTracesLayer();
        CreateDecorationsLayers();
        CreateVehicleLayer();
        CreateFeatureLayer();
        CreateHistoryTrackLayer();
        CreateFireUnitLayer();
        CreatePegasLayer();
        CreateCampLayer();
        CreateDirectionsGraphicsLayer();
        CreateClusteredLayer();
        CreatePlannedRoutesLayer();
        CreateSAPLayer();
        // The sirene layer reads _sireneFakeLayer.IsVisible when a URL is configured and the fake
        // overlay exists from an earlier call (for example ResetSireneLayer after a URL-less
        // start); otherwise it keeps the current SireneLayerVisible value.
        CreateSireneFeatureLayer();
        // Route graphics get a fixed renderer, so ShowRouteToIncident only needs to add geometry.
        CreateRouteLayer();
        CreateSelectedIncidentsGraphicsLayer();
        CreateClusterInfoWindow();
        CreateCallerAmlLayer();
        CreateCallerAmlLineLayer();
        CreateVoxSirenLayer();
        CreateCasBoatLayer();
        CreatePplRoutesLayer();
        CreateAedLayer();
        CreateFrLayer();
        CreateMrLayer();
        CreateTermActionLayer();
        CreateIkisObjektLayer();
        CreateZpvLayer();
    }

    /// <summary>
    /// Awaits the object renderer and then binds the model collection to the overlay. Registration
    /// follows, so the layer is registered only after the renderer exists. TypePropertyName
    /// "Document" is the value the renderer picks a symbol by, and the property paths are plain
    /// strings, so renaming a MapFeature property is not caught at compile time.
    /// </summary>
    private async void CreateIkisObjektLayer()
    {
        IkisObjektGraphicsLayer = new GraphicsOverlay
        {
            Id = IkisObjektLayerID,
            Renderer = await ObjectRenderer.GetObjektRenderer()
        };
        _orModel.HandledIkisObjektFeatures = new RendererCollection<MapFeature>
        {
            GraphicsOverlay = IkisObjektGraphicsLayer,
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            TypePropertyName = "Document",
            BindingProperties = new List<string>()
            {
                "DynamicFeature.Name",
                "DynamicFeature.Alias",
                "DynamicFeature.Address",
                "DynamicFeature.Document",
                "DynamicFeature.Type"
            }
        };
        _mapPlugin.RegisterLayer(IkisObjektGraphicsLayer);
        _mapPlugin.RegisterContextMenu(IkisObjektLayerID, new IkisOPtsSymbolContextMenu());
        _mapPlugin.RegisterPopupContent(IkisObjektLayerID, new ObjectControl());
    }

    /// <summary>
    /// Builds the term action overlay the same way as the Ikis object layer. The renderer chooses a
    /// symbol by "SymbolType", and the binding list names every DynamicFeature property that the
    /// popup control needs.
    /// </summary>
    private async void CreateTermActionLayer()
    {
        TermActionGraphicsLayer = new GraphicsOverlay
        {
            Id = TermActionLayerId,
            Renderer = await TermActionRenderer.GetTermActionRenderer()
        };
        _orModel.HandedTermActionFeatures = new RendererCollection<MapFeature>
        {
            GraphicsOverlay = TermActionGraphicsLayer,
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            TypePropertyName = "SymbolType",
            BindingProperties = new List<string>
            {
                "DynamicFeature.SubTypeName",
                "DynamicFeature.StartTime",
                "DynamicFeature.EndTime",
                "DynamicFeature.Name",
                "DynamicFeature.Note",
                "DynamicFeature.Address",
                "DynamicFeature.Passage",
                "DynamicFeature.ResponsiblePerson",
                "DynamicFeature.ResponsibleLegalEntity",
                "DynamicFeature.Ensure",
                "DynamicFeature.Email",
                "DynamicFeature.Contact",
                "DynamicFeature.SecondContact",
                "DynamicFeature.AdultCount",
                "DynamicFeature.ChildrenCount",
                "DynamicFeature.TypeId",
            }
        };
        _mapPlugin.RegisterLayer(TermActionGraphicsLayer);
        _mapPlugin.RegisterPopupContent(TermActionLayerId, new TermActionControl());
        _mapPlugin.RegisterContextMenu(TermActionLayerId, new IkisOpatreniContextMenu());
    }

    private void CreateSireneFeatureLayer()
    {
        // With no URL configured, a placeholder overlay is registered under the sirene layer id
        // instead of a feature layer, and SireneFeatureLayer keeps its previous value.
        if (string.IsNullOrWhiteSpace(_properties.SireneUrl))
        {
            _sireneFakeLayer = new GraphicsOverlay
            {
                Id = SireneLayerId
            };
            _mapPlugin.RegisterLayer(_sireneFakeLayer);
            return;
        }

        // The initializer sets a provisional visibility. The SireneLayerVisible assignment below
        // then applies the scale limit, so a layer created at scale 100000 with MaxSireneScale
        // 50000 ends up hidden.
        SireneFeatureLayer = new FeatureLayer(new Uri(_properties.SireneUrl))
        {
            Id = SireneLayerId,
            IsVisible = _sireneFakeLayer?.IsVisible ?? _sireneLayerVisible
        };

        _mapPlugin.RegisterInternalLayer(SireneFeatureLayer);
        SireneLayerVisible = _sireneFakeLayer?.IsVisible ?? _sireneLayerVisible;
    }

    private void CreateClusterInfoWindow()
    {
        // The content's close button runs CloseClusterInfoWindow through a RelayCommand with no
        // CanExecute predicate.
        _clusterInfoWindowContent = new ClusterInfoWindowContent(_orModel);
        _clusterInfoWindowContent.CloseButton.Command =  new RelayCommand(p=>CloseClusterInfoWindow(), null);
    }

    private void CreateClusteredLayer()
    {
        Logger.LogDebug( "+");
        ClusteredGraphicsLayer = new GraphicsOverlay
        {
            Id = IkisObjektLayerID
        };
    }

    /// <summary>
    /// Unlike the async creators, this one takes its renderer synchronously, so the fire unit
    /// overlay and its collection exist as soon as Init returns. The renderer selects symbols by
    /// "DynamicFeature.TypeId".
    /// </summary>
    private void CreateFireUnitLayer()
    {
        FireUnitGraphicsLayer = new GraphicsOverlay
        {
            Id = FireUnitLayerId,
            Renderer = FireUnitRenderer.GetFireUnitsRenderer()
        };
        _orModel.HandledFireUnitsFeatures = new RendererCollection<MapFeature>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = FireUnitGraphicsLayer,
            TypePropertyName = "DynamicFeature.TypeId",
            BindingProperties = FireUnitControl.BindingProperties
        };
        SetFireUnitClustering();
        _mapPlugin.RegisterLayer(FireUnitGraphicsLayer);
        _mapPlugin.RegisterPopupContent(FireUnitLayerId, new FireUnitControl());
        _mapPlugin.RegisterContextMenu(FireUnitLayerId, new FireUnitContextMenu());
    }

    private void SetFireUnitClustering()
    {
    }

    /// <summary>
    /// Returns a Task, but Init does not await it. The context menu is registered under
    /// ZpvGraphicsLayer.Id, which holds the same string as ZpvLayerId.
    /// </summary>
    private async Task CreateZpvLayer()
    {
        ZpvGraphicsLayer = new GraphicsOverlay
        {
            Id = ZpvLayerId,
            Renderer = await ZpvRenderer.GetZpvRenderer()
        } ;
        _orModel.HandledZpvFeatures = new RendererCollection<MapFeature>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = ZpvGraphicsLayer,
            TypePropertyName = "SymbolType",
            BindingProperties = ZpvControl.BindingProperties
        };
        _mapPlugin.RegisterLayer(ZpvGraphicsLayer);
        _mapPlugin.RegisterPopupContent(ZpvLayerId, new ZpvControl());
        _mapPlugin.RegisterContextMenu(ZpvGraphicsLayer.Id, new ZpvContextMenu());
    }

    /// <summary>
    /// Placeholder overlay used when no sirene URL is set. Once created it stays assigned, and
    /// later CreateSireneFeatureLayer calls take the feature layer's visibility from it.
    /// </summary>
    GraphicsOverlay? _sireneFakeLayer;

    /// <summary>
    /// The VOX siren renderer keys on "Selected", so a feature's symbol follows its selection state
    /// rather than a type code.
    /// </summary>
    private async void CreateVoxSirenLayer()
    {
        VoxSireneGraphicsLayer = new GraphicsOverlay
        {
            Id = VoxSirenLayerId,
            Renderer = await VoxSirenRenderer.GetVoxSirenRenderer()
        };
        _orModel.HandledVoxSirenFeatures = new RendererCollection<MapFeature>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = VoxSireneGraphicsLayer,
            TypePropertyName = "Selected",
            BindingProperties = VoxSirenControl.BindingProperties
        };
        _mapPlugin.RegisterLayer(VoxSireneGraphicsLayer);
        _mapPlugin.RegisterPopupContent(VoxSirenLayerId, new VoxSirenControl());
    }

    /// <summary>
    /// The real camp overlay uses "IsPlanned" to choose between symbols. The two extra overlays
    /// with their own ids get only a CampControl popup and no model collection in this method.
    /// </summary>
    private async void CreateCampLayer()
    {
        CampGraphicsLayer = new GraphicsOverlay
        {
            Id = CampLayerId,
            Renderer = await CampRenderer.GetCampRenderer()
        };
        _orModel.HandledCampFeatures = new RendererCollection<MapFeature>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = CampGraphicsLayer,
            TypePropertyName = "IsPlanned",
            BindingProperties = CampControl.BindingProperties
        };

        _mapPlugin.RegisterLayer(CampGraphicsLayer);
        _mapPlugin.RegisterPopupContent(CampLayerId, new CampControl());

        CampActualFakeGraphicsLayer = new GraphicsOverlay()
        {
            Id = CampActualFakeGraphicsLayerID
        };
        _mapPlugin.RegisterLayer(CampActualFakeGraphicsLayer);
        _mapPlugin.RegisterPopupContent(CampActualFakeGraphicsLayerID, new CampControl());
        CampPlannedFakeGraphicsLayer = new GraphicsOverlay()
        {
            Id = CampPlannedFakeGraphicsLayerID
        };
        _mapPlugin.RegisterLayer(CampPlannedFakeGraphicsLayer);
        _mapPlugin.RegisterPopupContent(CampPlannedFakeGraphicsLayerID, new CampControl());
    }

    /// <summary>
    /// Only this collection sets SpatialReference to WGS 84, so Pegas feature coordinates are read
    /// in that reference rather than the default one used by the other collections.
    /// </summary>
    private async void CreatePegasLayer()
    {
        PegasGraphicsLayer = new GraphicsOverlay
        {
            Id = PegasLayerId,
            Renderer = await PegasRenderer.GetPegasRenderer()
        };
        _orModel.HandledPegasFeatures = new RendererCollection<MapFeature>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = PegasGraphicsLayer,
            TypePropertyName = "BsmOs",
            SpatialReference = EsriConstants.SpatialReferenceWgs84,
            BindingProperties = PegasControl.BindingProperties
        };

        _mapPlugin.RegisterLayer(PegasGraphicsLayer);
        _mapPlugin.RegisterPopupContent(PegasLayerId, new PegasControl());
    }

    /// <summary>
    /// Creates two overlays with the same id: the primary one for the main map, and a secondary one
    /// given to the collection and registered on the secondary map as "Vozidla" at index 1. Labels
    /// depend on EnableVehicleLabel and are updated again in PropertiesOnCommonPropertiesUpdated.
    /// </summary>
    private void CreateVehicleLayer()
    {
        VehicleGraphicsLayer = new GraphicsOverlay
        {
            Id = VehicleLayerId,
            LabelsEnabled = _properties?.EnableVehicleLabel ?? false
        };

        var secondaryTextLabelGraphicsOverlay = new GraphicsOverlay
        {
            Id = VehicleLayerId,
            LabelsEnabled = _properties?.EnableVehicleLabel ?? false
        };

        var textSymbol = new TextSymbol()
        {
            Color = Color.Black,
            FontFamily = "Arial",
            FontWeight = FontWeight.Normal,
            Size = 12,
            BackgroundColor = Color.WhiteSmoke,
            OutlineColor = Color.Black,
            OutlineWidth = 1,
        };

        // The expression reads "DynamicFeature.Label", which is why that path is in the binding
        // list below. The label definition is added to the primary overlay only.
        var textLabel = new LabelDefinition(new SimpleLabelExpression("[DynamicFeature.Label]"), textSymbol)
        {
            Placement = LabelingPlacement.PointBelowCenter,
            OffsetDistance = -40
        };
        VehicleGraphicsLayer.LabelDefinitions.Add(textLabel);
            

        var bindingProperties = new List<string>
        {
            "DynamicFeature.Bearing",
            "Tracked",
            "Marked",
            "Selected",
            "DynamicFeature.Name",
            "DynamicFeature.LastCoordinate",
            "DynamicFeature.Type",
            "DynamicFeature.StandardStation",
            "DynamicFeature.ActualStation",
            "DynamicFeature.CallSign",
            "DynamicFeature.Label"
        };
        // The control's own binding paths are appended, and Distinct later removes the entries
        // both lists share.
        bindingProperties.AddRange(VehicleControl.BindingProperties);
        _orModel.HandledVehicles = new XamlCollection<MapVehicle>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            AnglePropertyName = "DynamicFeature.Bearing",
            GraphicsOverlay = VehicleGraphicsLayer,
            BindingProperties = bindingProperties.Distinct().ToList(),
            SymbolControlTemplate = (ControlTemplate)_pubGisResourceDictionary["VehicleSymbol"],
            OffsetX = 16.25,
            OffsetY = -16.25,
            ToCenterSymbol = true,
            HeightSymbol = 100,
            WidthSymbol = 100,
            SecondaryGraphicsOverlay = secondaryTextLabelGraphicsOverlay,
        };
        _mapPlugin.RegisterLayer(VehicleGraphicsLayer);
        _mapPlugin.RegisterContextMenu(VehicleLayerId, new VehicleContextMenu());
        _mapPlugin.RegisterPopupContent(VehicleLayerId, new VehicleControl());
        _secondaryMap?.RegisterDynamicLayer(secondaryTextLabelGraphicsOverlay, "Vozidla", 1);
        // The drag cursor is built from an embedded PNG through an icon handle. If the resource is
        // not found, null is passed to EnableDragDrop.
        var resourceStream = Application.GetResourceStream(new Uri("/WELNEVEL.OrGISPlugin;Component/Images/VehicleIcon16px.png", UriKind.Relative));
        System.Windows.Input.Cursor? cursor = null;
        if (resourceStream != null)
        {
            cursor = System.Windows.Interop.CursorInteropHelper.Create(new Microsoft.Win32.SafeHandles.SafeFileHandle((new System.Drawing.Bitmap(resourceStream.Stream)).GetHicon(), true));
        }
        _mapPlugin.EnableDragDrop(VehicleLayerId, false, cursor);
    }

    private void CreateCasBoatLayer()
    {
        CasBoatGraphicsLayer = new GraphicsOverlay
        {
            Id = CasBoatLayerId
        };

        _mapPlugin.RegisterLayer(CasBoatGraphicsLayer);
        _mapPlugin.RegisterPopupContent(CasBoatLayerId, new CasBoatMapTip());
    }

    private void CreatePplRoutesLayer()
    {
        PPLRouteGraphicsLayer = new GraphicsOverlay
        {
            Id = PplRouteLayerId
        };

        _mapPlugin.RegisterLayer(PPLRouteGraphicsLayer);
        _mapPlugin.RegisterPopupContent(PplRouteLayerId, new PplRouteMaptip());
    }


    /// <summary>
    /// Parses a value such as "3,Name A;7,Name B" into one overlay per entry, with ids
    /// "OtherVehicleLayers3" and "OtherVehicleLayers7". Entries without exactly one comma are
    /// skipped, and a non-numeric id makes int.Parse throw a FormatException. Every call replaces
    /// OtherVehicleLayers.
    /// </summary>
    private void CreateOtherVehicleLayers(string? value)
    {
        OtherVehicleLayers = new();
        // An empty value logs an error and returns with an empty list, so _otherVehicleControl is
        // not created and no overlay is registered.
        if (string.IsNullOrWhiteSpace(value))
        {
            Logger.LogError( ("V konfiguraci nenalezen klíč: GisVehicleProvider"));
            return;
        }
        foreach (string layer in value.Split(';'))
        {
            var splitLayer = layer.Split(',');
            if (splitLayer.Length == 2)
            {
                int i = int.Parse(splitLayer[0]);
                OtherVehicleLayers.Add(new OtherVehicleLayer { Id = i, Name = splitLayer[1] });
            }
        }

        _otherVehicleControl = new();
        foreach (OtherVehicleLayer otherVehicleLayer in OtherVehicleLayers)
        {
            GraphicsOverlay otherVehicleGraphicsLayer = new()
            {
                Id = OtherVehicleLayerId + otherVehicleLayer.Id.ToString()
            };
            otherVehicleLayer.Layer = otherVehicleGraphicsLayer;
            List<string> bindingProperties = new List<string>
            {
                "DynamicFeature.Bearing",
                "Tracked",
                "Marked",
                "Selected",
                "DynamicFeature.Name",
                "DynamicFeature.LastCoordinate",
                "DynamicFeature.Type",
                "DynamicFeature.StandardStation",
                "DynamicFeature.ActualStation"
            };
            bindingProperties.AddRange(_otherVehicleControl.BindingProperties);
            // The model's collection for each layer is stored under the numeric layer id, so the
            // model and OtherVehicleLayers share that key.
            _orModel.HandledOtherVehiclesList[otherVehicleLayer.Id] = new XamlCollection<MapVehicle>()
            {
                IdPropertyName = "DynamicFeature.Id",
                XPropertyName = "DynamicFeature.Geometry.X",
                YPropertyName = "DynamicFeature.Geometry.Y",
                GraphicsOverlay = otherVehicleGraphicsLayer,
                BindingProperties = bindingProperties.Distinct().ToList(),
                SymbolControlTemplate = (ControlTemplate)_pubGisResourceDictionary["OtherVehicleSymbol"],
                OffsetX = 16.25,
                OffsetY = -16.25,
                AnglePropertyName = "DynamicFeature.Bearing",
            };
            _mapPlugin.RegisterLayer(otherVehicleGraphicsLayer);
            _mapPlugin.RegisterPopupContent(OtherVehicleLayerId + otherVehicleLayer.Id.ToString(), new OtherVehicleControl());
        }
    }

    private void CreateFeatureLayer()
    {
        FeatureGraphicsLayer = new GraphicsOverlay
        {
            Id = FeatureLayerId
        };
        _mapPlugin.RegisterLayer(FeatureGraphicsLayer);
        _mapPlugin.RegisterContextMenu(FeatureLayerId, GisPublicContracts.Graphic.Features.FeaturesMapContextMenu.GetContextMenu());
        _mapPlugin.RegisterPopupContent(FeatureLayerId, new FeatureMapTipControl());
    }

    /// <summary>
    /// Trace points are bound by plain property names, and the renderer chooses their symbol by
    /// "TTL".
    /// </summary>
    private void CreateTracesLayer()
    {
        TraceGraphicsLayer = new GraphicsOverlay
        {
            Id = TracesLayerId,
            Renderer = OrGisRenderers.TracePointRenderer
        };
        _orModel.TracePoints = new RendererCollection<TracePoint>
        {
            IdPropertyName = "Id",
            XPropertyName = "X",
            YPropertyName = "Y",
            GraphicsOverlay = TraceGraphicsLayer,
            TypePropertyName = "TTL"
        };
        _mapPlugin.RegisterLayer(TraceGraphicsLayer);
    }

    private void CreateHistoryTrackLayer()
    {
        HistoryTrackGraphicsLayer = new GraphicsOverlay
        {
            Id = HistoryTrackLayerId
        };
        _mapPlugin.RegisterLayer(HistoryTrackGraphicsLayer);
    }

    private void CreateDirectionsGraphicsLayer()
    {
        DirectionsGraphicsLayer = new GraphicsOverlay
        {
            Id = DirectionsGraphicsLayerGLID
        };

        _mapPlugin.RegisterLayer(DirectionsGraphicsLayer);
    }

    /// <summary>
    /// Creates the selected-line, hovered-line and decoration overlays that the line, circle, fence
    /// and caller helpers draw into.
    /// </summary>
    private void CreateDecorationsLayers()
    {

        SelectedLinesGraphicsLayer = new GraphicsOverlay
        {
            Id = SelectedLinesGLID
        };
        _mapPlugin.RegisterLayer(SelectedLinesGraphicsLayer);
        Logger.LogDebug( "SelectedLinesGLDisplayName registered " + SelectedLinesGraphicsLayer.Id);

        _hoveredLinesGraphicsLayer = new GraphicsOverlay
        {
            Id = HoveredLinesGLID
        };
        _mapPlugin.RegisterLayer(_hoveredLinesGraphicsLayer);

        _decorationsGraphicsLayer = new GraphicsOverlay
        {
            Id = DecorationsGLID
        };

        // The fence template is rendered to a bitmap with a bare object as data context. The
        // resulting marker becomes the overlay renderer, so graphics added without their own
        // Symbol, such as the feature fence, are drawn with it, while graphics with a symbol keep
        // their own.
        var bitmap = XamlToBitmapConverter.GetImageData(new object(), (ControlTemplate)_orGisResourceDictionary["FenceSymbolTemplate"]);
        _decorationsGraphicsLayer.Renderer = new SimpleRenderer(new PictureMarkerSymbol(new RuntimeImage(bitmap))
        {
            OffsetX = 20,
            OffsetY = 20,
        });
        _mapPlugin.RegisterLayer(_decorationsGraphicsLayer);
    }

    private void CreatePlannedRoutesLayer()
    {
        _plannedRoutesGraphicsLayer = new GraphicsOverlay
        {
            Id = PlannedRoutesGLID
        };

        _mapPlugin.RegisterLayer(_plannedRoutesGraphicsLayer);
    }

    /// <summary>
    /// Creates the SaP overlay for the main map and a separate "SAPGL_sec" overlay, which is
    /// registered only on the secondary map as "SaP" at index 0.
    /// </summary>
    private void CreateSAPLayer()
    {
        SapGraphicsLayer = new GraphicsOverlay
        {
            Id = SAPGLID
        };
        _mapPlugin.RegisterLayer(SapGraphicsLayer);
        _mapPlugin.RegisterPopupContent(SAPGLID, new SapMapTip());

        SecondaryMapSapGraphicsLayer = new GraphicsOverlay()
        {
            Id = "SAPGL_sec"
        };
        if (_secondaryMap != null)
            _secondaryMap?.RegisterDynamicLayer(SecondaryMapSapGraphicsLayer, "SaP", 0);
    }

    /// <summary>
    /// Mirrors CreateIncidentsLayer on a separate overlay pair for selected incidents. The
    /// secondary copy goes to the secondary map at index 3. "DynamicFeature.IsPrecise" is listed
    /// twice, and Distinct drops the duplicate.
    /// </summary>
    private void CreateSelectedIncidentsGraphicsLayer()
    {
        Logger.LogDebug( ("+"));
        SelectedIncidentsGraphicsLayer = new GraphicsOverlay
        {
            Id = SelectedIncidentsGraphicsLayerID,
        };
        var secondarySelectedIncidentOverlay = new GraphicsOverlay
        {
            Id = SelectedIncidentsGraphicsLayerID
        };
        var bindingProperties = new List<string>
        {
            "Selected",
            "Opacity",
            "DynamicFeature.Classification",
            "NisUuid",
            "DynamicFeature.Owner",
            "DynamicFeature.OwnerSpecified",
            "DynamicFeature.IsPrecise",
            "DynamicFeature.ClassificationId",
            "DynamicFeature.IsPrecise",
            "DynamicFeature.FireUnitCount",
            "DynamicFeature.TechnicCount",
            "DynamicFeature.Duration",
            "DynamicFeature.NearFeatureInfo.Count",
            "DynamicFeature.State"
        };
        bindingProperties.AddRange(IncidentControl.BindingProperties);
        _orModel.HandledSelectedIncident = new XamlCollection<MapIncident>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = SelectedIncidentsGraphicsLayer,
            BindingProperties = bindingProperties.Distinct().ToList(),
            SymbolControlTemplate = (ControlTemplate)_pubGisResourceDictionary["IncidentSymbol"],
            OffsetX = 15,
            OffsetY = -15,
            ToCenterSymbol = true,
            HeightSymbol = 100,
            WidthSymbol = 100,
            SecondaryGraphicsOverlay = secondarySelectedIncidentOverlay
        };
        _mapPlugin.RegisterLayer(SelectedIncidentsGraphicsLayer);
        _secondaryMap?.RegisterDynamicLayer(secondarySelectedIncidentOverlay, "Vybrané události", 3);
        _mapPlugin.RegisterContextMenu(SelectedIncidentsGraphicsLayerID, new IncidentContextMenu());
        _mapPlugin.RegisterPopupContent(SelectedIncidentsGraphicsLayerID, new IncidentControl());
        Logger.LogDebug( ("-"));
    }

    /// <summary>
    /// The primary incident overlay is the one that hover handling checks by IncidentLayerId. Its
    /// secondary copy is registered on the secondary map at index 2 under the display name
    /// "Události".
    /// </summary>
    private void CreateIncidentsLayer()
    {
        IncidentGraphicsLayer = new GraphicsOverlay
        {
            Id = IncidentLayerId,
        };
        var secondaryIncidentOverlay = new GraphicsOverlay()
        {
            Id = IncidentLayerId,
        };
        var bindingProperties = new List<string>
        {
            "Selected",
            "Opacity",
            "DynamicFeature.Classification",
            "NisUuid",
            "DynamicFeature.Owner",
            "DynamicFeature.OwnerSpecified",
            "DynamicFeature.IsPrecise",
            "DynamicFeature.ClassificationId",
            "DynamicFeature.IsPrecise",
            "DynamicFeature.FireUnitCount",
            "DynamicFeature.TechnicCount",
            "DynamicFeature.Duration",
            "DynamicFeature.NearFeatureInfo.Count",
            "DynamicFeature.State"
        };
        bindingProperties.AddRange(IncidentControl.BindingProperties);
        var distinct = bindingProperties.Distinct().ToList();
        _orModel.HandledIncidents = new XamlCollection<MapIncident>()
        {
            BindingProperties = distinct,
            GraphicsOverlay = IncidentGraphicsLayer,
            IdPropertyName = "DynamicFeature.Id",
            SymbolControlTemplate = (ControlTemplate)_pubGisResourceDictionary["IncidentSymbol"],
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            OffsetX = 15,
            OffsetY = -15,
            ToCenterSymbol = true,
            HeightSymbol = 100,
            WidthSymbol = 100,
            SecondaryGraphicsOverlay = secondaryIncidentOverlay
        };
        _mapPlugin.RegisterLayer(IncidentGraphicsLayer);
        _secondaryMap?.RegisterDynamicLayer(secondaryIncidentOverlay, IncidentFakeGraphicsLayerDisplayName, 2);
        _mapPlugin.RegisterContextMenu(IncidentLayerId, new IncidentContextMenu());
        _mapPlugin.RegisterPopupContent(IncidentLayerId, new IncidentControl());
    }

    

    private void CreateRouteLayer()
    {
        _routesToIncidentGraphicsLayer = new GraphicsOverlay
        {
            Id = RoutesToIncidentGraphicsLayerId
        };

        var simpleRenderer = new SimpleRenderer();
        var fillSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.DodgerBlue, 4);
        simpleRenderer.Symbol = fillSymbol;
        _routesToIncidentGraphicsLayer.Renderer = simpleRenderer;

        _mapPlugin.RegisterLayer(_routesToIncidentGraphicsLayer);
        _mapPlugin.RegisterPopupContent(RoutesToIncidentGraphicsLayerId, new RouteMaptip());
    }

    private void CreateCallerAmlLayer()
    {
        _callerAmlGraphicsLayer = new GraphicsOverlay()
        {
            Id = CallerAmlGraphicsLayerId
        };
        _mapPlugin.RegisterLayer(_callerAmlGraphicsLayer);
        _mapPlugin.RegisterPopupContent(CallerAmlGraphicsLayerId, new CallerAmlControl());
    }

    private void CreateCallerAmlLineLayer()
    {
        CallerAmlLineGraphicsLayer = new GraphicsOverlay()
        {
            Id = CallerAmlLineGraphicsLayerId
        };

        _mapPlugin.RegisterLayer(CallerAmlLineGraphicsLayer);
    }

    private void CreateAedLayer()
    {
        _aedControl = new AedControl();
        // Blocks until the AED symbol task completes, so Init waits here. The FR and MR creators
        // below do the same.
        var symbol = PublicSymbols.GetAedAsync().Result;
        AedGraphicsLayer = new GraphicsOverlay
        {
            Id = AedLayerId,
            Renderer = new SimpleRenderer(symbol)
        };

        // AED features use a single symbol through a SimpleRenderer, so no TypePropertyName is
        // set.
        _orModel.HandledAEDVehicles = new RendererCollection<MapVehicleAED>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = AedGraphicsLayer,
            BindingProperties = AedControl.BindingProperties
        };

        _mapPlugin.RegisterLayer(AedGraphicsLayer);
        _mapPlugin.RegisterPopupContent(AedLayerId, new AedControl());
    }

    private void CreateFrLayer()
    {
        _frControl = new FrControl();
        var symbol = PublicSymbols.GetFrAsync().Result;
        FrGraphicsLayer = new GraphicsOverlay
        {
            Id = FrLayerId,
            Renderer = new SimpleRenderer(symbol)
        };

        _orModel.HandledFRVehicles = new RendererCollection<MapVehicleFR>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = FrGraphicsLayer,
            BindingProperties = FrControl.BindingProperties
        };

        _mapPlugin.RegisterLayer(FrGraphicsLayer);
        _mapPlugin.RegisterPopupContent(FrLayerId, new FrControl());
    }

    private void CreateMrLayer()
    {
        _mrControl = new MrControl();
        var symbol = PublicSymbols.GetMrAsync().Result;
        MrGraphicsLayer = new GraphicsOverlay
        {
            Id = MrLayerId,
            Renderer = new SimpleRenderer(symbol)
        };

        _orModel.HandledMRVehicles = new RendererCollection<MapVehicleMR>()
        {
            IdPropertyName = "DynamicFeature.Id",
            XPropertyName = "DynamicFeature.Geometry.X",
            YPropertyName = "DynamicFeature.Geometry.Y",
            GraphicsOverlay = MrGraphicsLayer,
            BindingProperties = MrControl.BindingProperties
        };

        _mapPlugin.RegisterLayer(MrGraphicsLayer);
        _mapPlugin.RegisterPopupContent(MrLayerId, new MrControl());
    }


    /// <summary>
    /// Returns the mapped layer index, or -1 when the feature type has no entry.
    /// </summary>
    public int GetLayerForFeatureType(FeatureTypes ft)
    {
        if (SpojarFeatureType2Layer.ContainsKey(ft))
            return SpojarFeatureType2Layer[ft];
        else
            return -1;
    }

    public Envelope GetExtent() => _mapPlugin.GetExtent();

    public async Task ZoomToFeatures(List<MapFeature>? features, double defaultScale)
    {
        // A null list does nothing. Features whose geometry is not a point are ignored further
        // down.
        if (features == null)
            return;

        // A single point feature is zoomed to directly at defaultScale. This call is not awaited.
        if (features.Count == 1 && features[0].DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point)
        {
            var geometry = features[0].DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
            _mapPlugin.ZoomToAsync(geometry.X, geometry.Y, defaultScale);
            return;
        }
        List<MapPoint> mapPoints = new();

        features.ForEach(feature =>
        {
            if (feature.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point)
            {
                var p = feature.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
                // Each point keeps its own EPSG as spatial reference, so all points in the list
                // are expected to share one.
                MapPoint point = new MapPoint(p.X, p.Y, SpatialReference.Create(p.EPSG))
                    ;
                mapPoints.Add(point);
            }
        });

        var multiPointGeometry = new Multipoint(mapPoints);
        var extent = multiPointGeometry.Extent.Expand();
        // A degenerate extent (all points identical) zooms to the default scale instead of the
        // extent.
        if (extent.XMax == extent.XMin && extent.YMax == extent.YMin)
        {
            // Here the configured DefaultZoomScale is used, not the defaultScale argument. For
            // example, two features at the same coordinate take this path.
            await _mapPlugin.ZoomToAsync(extent.XMax, extent.YMax, _properties.DefaultZoomScale);
            return;
        }

        await _mapPlugin.ZoomToAsync(extent);
    }

    public void ZoomToPlannedRoutes()
    {
        if (PlannedRoutesGraphicsLayer != null)
        {   
            // The zoom is not awaited. It fits the planned routes' extent, enlarged by Expand.
            _mapPlugin.ZoomToAsync(PlannedRoutesGraphicsLayer.Extent.Expand());
        }
    }

    public void SetClustererIsActive(bool isActive)
    {
    }

    public void ShowClusterInfoWindow(List<Graphic> incList, List<Graphic> objList, List<Graphic> tmi1List,
        List<Graphic> tmi3List, List<Graphic> tmi4List, MapPoint position)
    {
        // Only the graphic lists reach the content, and position is not used here.
        _clusterInfoWindowContent.Initialize(incList, objList, tmi1List, tmi3List, tmi4List);
    }

    public void CloseClusterInfoWindow()
    {
    }

    /// <summary>
    /// Removes the current feature layer and rebuilds it from the current SireneUrl. Visibility is
    /// taken from _sireneFakeLayer when it exists.
    /// </summary>
    public void ResetSireneLayer()
    {
        _mapPlugin.RemoveInternalLayer(SireneFeatureLayer);
        // When SireneUrl is now empty, this registers a new placeholder overlay in place of a
        // feature layer.
        this.CreateSireneFeatureLayer();
    }

    /// <summary>
    /// Stores the scale for later SireneLayerVisible sets and reapplies the limit. With
    /// MaxSireneScale 25000, a scale of 10000 shows the layer if the flag is on, and 50000 hides
    /// it.
    /// </summary>
    public void ScaleChanged(double scale)
    {
        _lastMapScale = scale;
        if (SireneFeatureLayer != null)
            SireneFeatureLayer.IsVisible = SireneLayerVisible && scale <= _properties.MaxSireneScale;
    }

    public void ClearHoveredLinesGraphicsLayer()
    {
        // Removes both the hovered line graphics and their distance labels, but leaves
        // _hoveredLineIds untouched.
        _hoveredLinesGraphicsLayer.Graphics.Clear();
    }

    public void ShowHoveredline(Polyline geometry, string ids)
    {
        // The cast assumes every graphic in this overlay carries "idLines". Line and text graphics
        // with the same ids share that key, so the symbol type tells them apart.
        var graphic = _hoveredLinesGraphicsLayer.Graphics.FirstOrDefault(g => g.Symbol is not TextSymbol && (string)g.Attributes["idLines"] == ids);
        // Upsert: a line graphic is created for a new id, while an existing one only gets the new
        // geometry.
        if (graphic == null)
        {
            graphic = new Graphic()
            {
                Symbol = _hoveredLineSymbol,
                Geometry = geometry
            };
            graphic.Attributes.Add("idLines", ids);
            _hoveredLinesGraphicsLayer.Graphics.Add(graphic);
        }
        else
        {
            graphic.Geometry = geometry;
            graphic.Attributes["idLines"] = ids;
        }
        // Recording the id marks the graphic as current, so the next RemoveOldHoveredLine keeps
        // it.
        _hoveredLineIds.Add(ids);
    }

    public void ShowHoveredLineTexts(MapPoint p1, MapPoint p2, string ids)
    {
        // Text graphics are matched separately from line graphics that share the same ids, by
        // checking for a TextSymbol.
        var graphic = _hoveredLinesGraphicsLayer.Graphics.FirstOrDefault(g => g.Symbol is TextSymbol && (string)g.Attributes["idLines"] == ids);
        var vector = new Vector(p1.X - p2.X, p1.Y - p2.Y);
        var vector2 = new Vector(1, 0);
        // AngleBetween gives a signed angle in degrees, and the two corrections bring it into the
        // range -90 to 90 so the text never renders upside down. For p1 (0,0) and p2 (10,0) the
        // vector is (-10,0), the raw angle is 180, and the result is 0.
        var angle = Vector.AngleBetween(vector, vector2);
        if (angle > 90)
            angle = angle - 180;

        if (angle < -90 && angle > -180)
            angle = angle + 180;

        // Distance is in coordinate units and rounded. Values above 1000 are shown divided by 1000
        // with "km", so 2345 gives 2.345 km in the current culture's format, while exactly 1000
        // gives "1000 m".
        var distance = Math.Round(CalcEuclideanDistance(p1, p2));
        if (graphic == null)
        {
            var textSymbol = OrGisSymbols.LineText;
            textSymbol.Text = distance > 1000 ? (distance / 1000).ToString() + " km" : distance.ToString() + " m";
            textSymbol.Angle = Math.Round(angle);
            graphic = new Graphic()
            {
                Symbol = textSymbol,
                Geometry = GetCenterOfPoints(p1, p2, GetExtent())
            };

            graphic.Attributes.Add("idLines", ids);
            _hoveredLinesGraphicsLayer.Graphics.Add(graphic);
        }
        else
        {
            graphic.Geometry = GetCenterOfPoints(p1, p2, GetExtent());
            TextSymbol textSymbol = OrGisSymbols.LineText;
            textSymbol.Text = distance > 1000 ? (distance / 1000).ToString() + " km" : distance.ToString() + " m";
            textSymbol.Angle = Math.Round(angle);
            graphic.Symbol = textSymbol;
            graphic.Attributes["idLines"] = ids;
        }
        _hoveredLineIds.Add(ids);
    }

    /// <summary>
    /// Mark-and-sweep: each graphic whose id was not shown since the last sweep is removed, and the
    /// list then starts empty. If A and B were shown before and only A was shown this time, B's
    /// line and label go.
    /// </summary>
    public void RemoveOldHoveredLine()
    {
        // Iterates a copy, because graphics are removed from the live collection inside the loop.
        var graphics = _hoveredLinesGraphicsLayer.Graphics.ToList();
        graphics.ForEach(g =>
        {
            var id = _hoveredLineIds.FirstOrDefault(h => h == (string)g.Attributes["idLines"]);
            if (id == null)
                _hoveredLinesGraphicsLayer.Graphics.Remove(g);
        });
        _hoveredLineIds = new List<string>();
    }

    /// <summary>
    /// Přidá graficky prvek typu čára na mapu.
    /// </summary>
    /// <param name="points">Body čáry</param>
    /// <param name="lineBrush">Barva čáry</param>
    /// <param name="labelText">Popis čáry</param>
    /// <param name="id">Unikátní id prvku (pro svázání textu s prvkem)</param>
    public void AddLineGraphic(IEnumerable<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> points, SolidColorBrush lineBrush, string labelText, long id)
    {
        // Points are converted by MapPointFromPoint, which throws for an unsupported EPSG. The
        // count check runs only after the whole sequence has been converted.
        var pointCollection = new PointCollection(_defaultSpatialReference);
        int i = 0;
        foreach (var point in points)
        {
            i++;
            pointCollection.Add(MapPointFromPoint(point, _defaultSpatialReference));
        }
        if (i < 2)
            throw new ArgumentException("Min. number of points for line is 2");

        var line = new Polyline(pointCollection);
        var lineSymbol = OrGisSymbols.DrawLine;
        lineSymbol.Color = lineBrush. ToColor();
        // DrawTextLine runs inside the initializer, before this line graphic is added. On first
        // use it finds no graphic with this id, adds the text graphic and returns the label. If a
        // graphic with the same id already exists, it only moves that graphic and the stored
        // "label" is empty.
        var graphic = new Graphic
        {
            Symbol = lineSymbol,
            Geometry = line,
            Attributes = { { LineKeyAttribute, id }, { "label", DrawTextLine(line, labelText, id) } }
        };
        _decorationsGraphicsLayer.Graphics.Add(graphic);
    }

    /// <summary>
    /// Přidá graficky prvek typu kruh na mapu.
    /// </summary>
    /// <param name="point">Střed kruhu</param>
    /// <param name="radius">Poloměr kruhu v metrech</param>
    /// <param name="circleBrush">Barva kruhu</param>
    /// <param name="labelText">Popis prvku</param>
    /// <param name="id">Unikátní id prvku (pro svázání textu s prvkem)</param>
    public void AddCircleGraphic(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point point, int radius, SolidColorBrush circleBrush, string labelText, long id)
    {
        // Circle.Create receives the radius in metres.
        var polygon = Circle.Create(MapPointFromPoint(point, _defaultSpatialReference), radius);
        var circleSymbol = OrGisSymbols.DrawCircle;
        circleSymbol.Color = circleBrush.ToColor();
        var graphic = new Graphic
        {
            Symbol = circleSymbol,
            Geometry = polygon,
            Attributes = { { LineKeyAttribute, id }, { "label", labelText } }
        };
        _decorationsGraphicsLayer.Graphics.Add(graphic);
    }

    public string? DrawTextLine(Polyline polyline, string labelText, long id)
    {
        // Only the first segment of the first part is measured. For a three-point line, the label
        // distance and angle come from the first two points.
        var p1 = polyline.Parts[0][0].StartPoint;
        var p2 = polyline.Parts[0][0].EndPoint;
        // Matches any graphic carrying this line id, either the text graphic or the line itself.
        // The text graphic is added before its line, so it is the one found first.
        var graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(graphic => graphic.Attributes.ContainsKey(LineKeyAttribute)
                                                                                  && (long)graphic.Attributes[LineKeyAttribute] == id);
        if (graphic == null)
        {
            var vector = new Vector(p1.X - p2.X, p1.Y - p2.Y);
            var vector2 = new Vector(1, 0);
            var angle = Vector.AngleBetween(vector, vector2);
            if (angle > 90)
                angle = angle - 180;

            if (angle < -90 && angle > -180)
                angle = angle + 180;

            var distance = Math.Round(CalcEuclideanDistance(p1, p2));
            // Builds the label as the text plus the length in brackets, for example "Route (1.2
            // km)" for a length of 1200, using the same km/m rule as the hovered labels.
            string label = $"{labelText} ({(distance > 1000 ? (distance / 1000).ToString() + " km" : distance.ToString() + " m")})";
            var textSymbol = OrGisSymbols.LineText;
            textSymbol.Text = label;
            textSymbol.Angle = Math.Round(angle);
            graphic = new Graphic
            {
                Symbol = textSymbol,
                Geometry = polyline.GetCenter()
            };

            graphic.Attributes[LineKeyAttribute] = id;
            _decorationsGraphicsLayer.Graphics.Add(graphic);
            return label;
        }

        // An existing graphic is only moved to the centre of the polyline, and the empty return
        // tells AddLineGraphic that no new label text was made.
        graphic.Geometry = polyline.GetCenter();
        return string.Empty;
    }

    /// <summary>
    /// Přidá graficky prvek typu linie nebo obec na mapu
    /// </summary>
    /// <param name="feature">Feature ke kterému chceme přidat graficky prvek</param>
    /// <param name="labelText">Popis prvku</param>
    /// <param name="id">Unikátní id prvku (pro svázání textu s prvkem)</param>
    /// <param name="sfFeatureType">Typ, který ukazuje jestli je to linie nebo obec</param>
    public void DrawRuianGraphic(Esri.ArcGISRuntime.Data.Feature feature, string labelText, long id, FeatureTypes sfFeatureType)
    {
        // Any earlier outline with the same id is removed first, so each RÚIAN id has at most one
        // graphic.
        var graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(graphic => graphic.Attributes.ContainsKey(RuianKeyAttribute)
                                                                                  && (long)graphic.Attributes[RuianKeyAttribute] == id);
        if (graphic != null)
            _decorationsGraphicsLayer.Graphics.Remove(graphic);

        graphic = new Graphic
        {
            Geometry = feature.Geometry,
            Attributes = { { RuianKeyAttribute, id }, { "label", labelText } }
        };

        // Municipality and BuildingZone share the obec fill, Street uses the street line, and Zsj
        // uses its own fill. Any other type throws after the previous graphic with this id has
        // already been removed.
        switch (sfFeatureType)
        {
            case FeatureTypes.Municipality:
                graphic.Symbol = _ruianObecLineSymbol;
                break;
            case FeatureTypes.BuildingZone:
                graphic.Symbol = _ruianObecLineSymbol;
                break;
            case FeatureTypes.Street:
                graphic.Symbol = _ruianUliceLineSymbol;
                break;
            case FeatureTypes.Zsj:
                graphic.Symbol = _ruianZsjLineSymbol;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(sfFeatureType), sfFeatureType, null);
        }
        _decorationsGraphicsLayer.Graphics.Add(graphic);
    }

    public void ClearRuianGraphic()
    {
        // Removes every graphic tagged with the RÚIAN key.
        ClearGraphics(RuianKeyAttribute);
    }

    public void ClearRuianGraphic(long id)
    {
        var graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(graphic => graphic.Attributes.ContainsKey(RuianKeyAttribute)
                                                                                  && (long)graphic.Attributes[RuianKeyAttribute] == id);
        if (graphic != null)
            _decorationsGraphicsLayer.Graphics.Remove(graphic);
    }

    public void ClearLineGraphic()
    {
        // Removes every graphic tagged with the line key, which covers lines, circles and their
        // text graphics.
        ClearGraphics(LineKeyAttribute);
    }

    /// <summary>
    /// Each lookup removes one match. A line usually has two graphics with this id, its text
    /// graphic and the line itself, so two passes clear both. The "is long" test skips keys stored
    /// as another type.
    /// </summary>
    public void ClearLineGraphic(long id)
    {
        var graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(p => p.Attributes.ContainsKey(LineKeyAttribute) &&
                                                                             (p.Attributes[LineKeyAttribute] is long && (long)p.Attributes[LineKeyAttribute] == id));
        if (graphic != null)
            _decorationsGraphicsLayer.Graphics.Remove(graphic);

        graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(p => p.Attributes.ContainsKey(LineKeyAttribute) &&
                                                                         (p.Attributes[LineKeyAttribute] is long && (long)p.Attributes[LineKeyAttribute] == id));
        if (graphic != null)
            _decorationsGraphicsLayer.Graphics.Remove(graphic);
    }

    /// <summary>
    /// Vymaže všechny grafické prvky obsahující danou property
    /// </summary>
    /// <param name="keyName">Název property</param>
    private void ClearGraphics(string keyName)
    {
        _decorationsGraphicsLayer.Graphics.Add(new Graphic(new MapPoint(0, 0)));
        Logger.LogDebug( $"keyName:{keyName} cnt:{_decorationsGraphicsLayer.Graphics.Count}");
        // Keys are compared by their string form, so the same id on a line and on its text graphic
        // appears twice in this list, and each entry removes one graphic.
        var graphicsIds = _decorationsGraphicsLayer.Graphics.Where(g => g.Attributes.ContainsKey(keyName) && g.Attributes[keyName] != null)
            .Select(p => new Id<string>(p.Attributes[keyName].ToString())).ToList();

        foreach (var graphicId in graphicsIds)
        {
            // ContainsKey is checked first, so graphics in the overlay that lack keyName are
            // skipped.
            var graphic = _decorationsGraphicsLayer.Graphics.FirstOrDefault(p => p.Attributes.ContainsKey(keyName) && p.Attributes[keyName] != null && p.Attributes[keyName].ToString().Equals(graphicId.id));
            if (graphic != null)
            {
                _decorationsGraphicsLayer.Graphics.Remove(graphic);
            }
        }
        Logger.LogDebug( $"-cnt:{_decorationsGraphicsLayer.Graphics.Count}");
    }

    /// <summary>
    /// Znovu načte grafický prvky na které se vejdou z ohraničovacího boxu
    /// </summary>
    /// <param name="extent">Ohraničující box kam se prvek vejde</param>
    public void ReloadTextLineGraphic(Envelope extent)
    {
        // Only graphics with a line key whose extent intersects the given envelope are checked,
        // and only polylines go on to DrawTextLine.
        if (_decorationsGraphicsLayer != null)
            _decorationsGraphicsLayer.Graphics.Where(g => g.Attributes.ContainsKey(LineKeyAttribute)
                                                          && g.Attributes[LineKeyAttribute] != null
                                                          && GeometryEngine.Intersects(extent, g.Geometry.Extent))
                .ForEach(gr =>
                {
                    if (gr.Geometry is not Polyline polyline)
                        return;
                    // Passing null text is enough here, because the text graphic with this id
                    // already exists and DrawTextLine only moves it to the centre of the line.
                    DrawTextLine(polyline, null, (long)gr.Attributes[LineKeyAttribute]);
                });
    }

    public void MoveFeatureFence(MapPoint position)
    {
        // Without a current fence this does nothing, so AddFeatureFence must come first.
        if (_featureFenceGraphic != null)
        {

            _featureFenceGraphic.Geometry = position;
        }
    }

    public void AddFeatureFence(MapPoint position)
    {
        ClearFeatureFence();

        // No symbol is set, so the fence is drawn with the decoration overlay's fence marker
        // renderer.
        _featureFenceGraphic = new Graphic()
        {
            Geometry = position,
        };

        _decorationsGraphicsLayer.Graphics.Add(_featureFenceGraphic);
    }

    public void ClearFeatureFence()
    {
        if (_featureFenceGraphic != null)
        {
            _decorationsGraphicsLayer.Graphics.Remove(_featureFenceGraphic);
            _featureFenceGraphic = null;
        }
    }

    /// <summary>
    /// Nastaví volajícího v mapě
    /// </summary>
    /// <param name="caller">Volající</param>
    public void SetCaller(GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller caller, Geometry? sectorGeometry)
    {
        // A caller without point geometry gives null here, and an unsupported EPSG throws.
        var point = MapPointFromPoint(caller.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point, _defaultSpatialReference);
        if (_orModel.CallerGraphic == null)
        {
            // The caller marker is created once and then reused. Later calls only move its
            // MapPoint.
            var symbol = new PictureMarkerSymbol(new RuntimeImage(XamlToBitmapConverter.GetImageData((ControlTemplate)_pubGisResourceDictionary["CallerSymbol"], true)))
            {
                OffsetX = 0,
                OffsetY = 25
            };
            _orModel.CallerGraphic = new MapCallerFeature(caller, symbol, _defaultSpatialReference);
            DirectionsGraphicsLayer.Graphics.Add(_orModel.CallerGraphic);
        }
        else
        {
            _orModel.CallerGraphic.MapPoint = point;
        }

        if (_orModel.CallerSectorGraphic == null)
        {
            _orModel.CallerSectorGraphic =
                new Graphic { Symbol = PublicSymbols.CallerSector, Geometry = sectorGeometry };
            // The negative ZIndex places the sector below the caller marker in the same overlay.
            _orModel.CallerSectorGraphic.ZIndex = -1;
            DirectionsGraphicsLayer.Graphics.Add(_orModel.CallerSectorGraphic);
        }
        else
        {
            // A null sectorGeometry clears the sector's geometry but keeps its graphic, so the
            // caller-only zoom branch applies.
            _orModel.CallerSectorGraphic.Geometry = sectorGeometry;
        }
        // Zoom goes to the sector when there is one; otherwise it centres on the caller at scale
        // 5000, when the caller has a point. Neither call is awaited.
        if (_orModel.CallerSectorGraphic?.Geometry != null)
        {
            _mapPlugin.ZoomToAsync(_orModel.CallerSectorGraphic.Geometry.Extent.Expand());
        }
        else if (point != null)
        {
            _mapPlugin.ZoomToAsync(point.X, point.Y, 5000);
        }
        // If an incident is selected, the line from that incident to the caller is redrawn with
        // the caller's current position.
        var selectedIncident = _orModel.HandledSelectedIncident.FirstOrDefault(incident => incident.Selected);
        if (selectedIncident != null && _orModel.CallerGraphic != null)
            IncidentToCallerLine(selectedIncident.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point, _orModel.CallerGraphic.MapPoint);
    }

    public bool RemoveCaller()
    {
        // Removes the caller and its sector together and returns true, or returns false when no
        // caller is set. The incident-to-caller line is left in place.
        if (_orModel.CallerGraphic != null)
        {
            DirectionsGraphicsLayer.Graphics.Remove(_orModel.CallerGraphic);
            DirectionsGraphicsLayer.Graphics.Remove(_orModel.CallerSectorGraphic);
            _orModel.CallerGraphic = null;
            _orModel.CallerSectorGraphic = null;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Nastaví vodorovnou čáru mezi místem události a místem volajícího
    /// </summary>
    public void IncidentToCallerLine(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point? incidentPoint, MapPoint? callerPoint)
    {
        // A missing point on either side removes the connecting line instead of drawing it.
        if (incidentPoint == null || callerPoint == null)
        {
            RemoveIncidentToCallerLine();
            return;
        }

        // Both points are built without a spatial reference, so the line uses raw coordinate
        // values.
        MapPoint p1 = new MapPoint((double)incidentPoint.X, (double)incidentPoint.Y);
        MapPoint p2 = new MapPoint(callerPoint.X, (double)callerPoint.Y);
        // There is at most one connecting line. It is found by its "type" attribute and reused,
        // and only its geometry changes.
        var graphic = DecorationsGraphicsLayer.Graphics
                                              .FirstOrDefault(g => g.Attributes.ContainsKey("type")
                                                                   && g.Attributes["type"].ToString() == "IncidentToCaller");
        if (graphic == null)
        {
            graphic = new Graphic
            {
                Symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.FromArgb(200, 0, 128, 0), 2)
            };
            graphic.Attributes["type"] = "IncidentToCaller";
            DecorationsGraphicsLayer.Graphics.Add(graphic);
        }

        var polyline = new Polyline(new List<MapPoint>() { p1, p2 });
        graphic.Geometry = polyline;
    }

    /// <summary>
    /// Odebrání vodorovné linii mezi místem události a místem volajícího
    /// </summary>
    public void RemoveIncidentToCallerLine()
    {
        var graphic = DecorationsGraphicsLayer.Graphics
                                              .FirstOrDefault(g => g.Attributes.ContainsKey("type")
                                                                   && g.Attributes["type"].ToString() == "IncidentToCaller");
        if (graphic != null)
            DecorationsGraphicsLayer.Graphics.Remove(graphic);
    }

    /// <summary>
    /// Přidá 5 kruhů v určitých vzdálenostech od dané události
    /// </summary>
    /// <param name="point">Místo události</param>
    /// <param name="isActive">Jestli se zobrazí</param>
    public void AddTargetCircle(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point point, bool isActive)
    {
        // Earlier rings are removed first, even when point is null, so a null point simply clears
        // the rings.
        RemoveTargetCircle();
        if (point == null)
            return;

        MapPoint p1 = new MapPoint((double)point.X, (double)point.Y, SpatialReference.Create(5514));
        // Five rings with radii 100, 500, 1000, 5000 and 10000. Odd indices are dashed, so the 500
        // and 5000 rings are dashed and the rest are solid.
        var distanceList = new List<int>() { 100, 500, 1000, 5000, 10000 };
        for (int i = 0; i < distanceList.Count; i++)
        {
            SimpleLineSymbolStyle lineSymbolStyle = SimpleLineSymbolStyle.Solid;
            if (i % 2 != 0)
                lineSymbolStyle = SimpleLineSymbolStyle.Dash;
            var distance = distanceList[i];
            var graphic = new Graphic
            {
                Symbol = new SimpleFillSymbol(SimpleFillSymbolStyle.Null,
                    Color.FromArgb(0, 0, 0, 0), //transparent
                    new SimpleLineSymbol(lineSymbolStyle, Color.Red, 3)),
                Geometry = Circle.Create(p1, distance),
                IsVisible = isActive
            };
            graphic.Attributes["TargetCircle"] = true;
            // The radius is stored so TargetCircleMove can rebuild each ring at its own size.
            graphic.Attributes["size"] = distance;
            DecorationsGraphicsLayer.Graphics.Add(graphic);
        }
    }

    /// <summary>
    /// Odebrání kruhů
    /// </summary>
    public void RemoveTargetCircle()
    {
        var graphicList = DecorationsGraphicsLayer.Graphics
                                                  .Where(g => g.Attributes.ContainsKey("TargetCircle")).ToList();
        foreach (var graphic in graphicList)
        {
            DecorationsGraphicsLayer.Graphics.Remove(graphic);
        }
    }

    /// <summary>
    /// Posunutí kruhů na polohu události
    /// </summary>
    /// <param name="geometry">Místo události</param>
    public void TargetCircleMove(GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry)
    {
        var graphicList = DecorationsGraphicsLayer.Graphics
                                                  .Where(g => g.Attributes.ContainsKey("TargetCircle"));
        foreach (var graphic in graphicList)
        {
            var point = geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
            if (point != null)
            {
                MapPoint p1 = new MapPoint((float)point.X, (float)point.Y);
                graphic.Geometry = Circle.Create(p1, Convert.ToInt32(graphic.Attributes["size"]));
            }
        }
    }

    public void SetVisibilityTargetCircle(bool b)
    {
        // Changes only the rings' visibility and keeps them in the overlay, so AddTargetCircle's
        // isActive setting can be reversed later.
        DecorationsGraphicsLayer.Graphics.Where(g => g.Attributes.ContainsKey("TargetCircle"))
            .ToList()
            .ForEach(g => g.IsVisible = b);
    }

    public void ShowFilterCircle(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point center, double radius)
    {
        // The centre is converted with CoordinateNormalizer before the circle is built.
        var filterCirclePolygon = Circle.Create(CoordinateNormalizer.ConvertToSjtskAsMapPoint(center.X, center.Y), radius);
        var resolution = _mapPlugin.MapResolution;
        // There is at most one filter circle graphic. It is found by its attribute and reused.
        var graphic = DecorationsGraphicsLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("FilterCircle"));

        if (graphic == null)
        {
            graphic = new Graphic
            {
                Symbol = OrGisSymbols.FilterCircle
            };
            graphic.Attributes.Add("FilterCircle", true);
            DecorationsGraphicsLayer.Graphics.Add(graphic);
        }

        // The model's circle is scaled by the map resolution. At resolution 2, Scale is 0.5 and
        // StrokeThickness is 8 map units, which keeps the stroke about 4 pixels wide on screen.
        _orModel.FilterCircle.Scale = 1 / resolution;
        _orModel.FilterCircle.StrokeThickness = 4 * resolution;
        _orModel.FilterCircle.MapSpatialReference = _mapPlugin.GetSpatialReference();
        _orModel.FilterCircle.IsActive = true;
        graphic.Geometry = filterCirclePolygon;
    }

    public void RemoveFilterCircle()
    {
        var graphic = DecorationsGraphicsLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("FilterCircle"));

        if (graphic != null) DecorationsGraphicsLayer.Graphics.Remove(graphic);
    }

    /// <summary>
    /// Zakreslí crosshair na daou souřadnici
    /// </summary>
    public async Task<long> AddCrosshair(double x, double y, long id)
    {

        // The crosshair image is loaded from the embedded resource on first use and then shared by
        // all crosshairs.
        if (_crosshairSymbol == null)
        {
            var assembly = Assembly.GetAssembly(typeof(OrGISPlugin));
            _crosshairSymbol = await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.BlackCross.png", assembly);
        }
        // Upsert by id: a crosshair that already exists is moved, and the same id is returned
        // either way.
        var graphic = DecorationsGraphicsLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("crossId") && Equals(g.Attributes["crossId"], id));
        if (graphic != null)
        {
            graphic.Geometry = new MapPoint(x, y);
            return id;
        }

        graphic = new Graphic
        {
            Geometry = new MapPoint(x, y),
            Symbol = _crosshairSymbol
        };
        graphic.Attributes.Add("crossId", id);
        DecorationsGraphicsLayer.Graphics.Add(graphic);
        return id;
    }

    public void RemoveCrosshair(long id)
    {
        var graphic = DecorationsGraphicsLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("crossId") && Equals(g.Attributes["crossId"], id));
        if (graphic != null) DecorationsGraphicsLayer.Graphics.Remove(graphic);
    }

    public void ShowRouteToIncident(Graphic route)
    {
        // Routes are only added. ClearRoutesToIncident removes them all at once.
        _routesToIncidentGraphicsLayer.Graphics.Add(route);
    }

    public void ClearRoutesToIncident()
    {
        _routesToIncidentGraphicsLayer.Graphics.Clear();
    }

    public void ChangeCursor(System.Windows.Input.Cursor cursor)
    {
        _mapPlugin.SetMapCursor(cursor);
    }

    public ControlTemplate GetIncidentSymbolTemplate()
    {
        return (ControlTemplate)_pubGisResourceDictionary["IncidentSymbol"];
    }

    public ControlTemplate GetVehicleSymbolTemplate()
    {
        return (ControlTemplate)_pubGisResourceDictionary["VehicleSymbol"];
    }

    public ControlTemplate GetTmiSymbolTemplate()
    {
        return (ControlTemplate)_pubGisResourceDictionary["IkisOpatreniSymbol"];
    }

    public void SortFireUnits()
    {
        FireUnitGraphicsLayer.Graphics.ForEach(graphic =>
        {
        });
    }

    public void ShowNewFeatureFromMap(MapPoint mapPoint)
    {
        // A single marker graphic is created once and then only moved.
        if (_newFeatureFromMapGraphic == null)
        {
            _newFeatureFromMapGraphic = new Graphic()
            {
                Geometry = mapPoint,
                Symbol = OrGisSymbols.NewFeatureFromMapSymbol
            };
            _newFeatureFromMapGraphic.Attributes.Add("CarAccident", true);
        }
        else
            _newFeatureFromMapGraphic.Geometry = mapPoint;

        // The Contains check re-adds the marker after the timer callback has removed it, without
        // ever adding it twice.
        if (!DecorationsGraphicsLayer.Graphics.Contains(_newFeatureFromMapGraphic))
            DecorationsGraphicsLayer.Graphics.Add(_newFeatureFromMapGraphic);

        if (_newFeatureFromMapThrottleTimer == null)
        {
            _newFeatureFromMapThrottleTimer = new ThrottleTimer.ThrottleTimer(5000, RemoveNewFeatureFromMap);
        }
        // Each call invokes the 5000 ms timer, whose callback is RemoveNewFeatureFromMap.
        _newFeatureFromMapThrottleTimer.Invoke();
    }

    public void RemoveNewFeatureFromMap()
    {
        // Only removes the marker from the overlay. The field keeps the graphic, so the next
        // ShowNewFeatureFromMap re-adds it.
        DecorationsGraphicsLayer.Graphics.Remove(_newFeatureFromMapGraphic);
    }

    public void SetWhereConditionToStelRoadLayer(string condition)
    {
        // The layer starts with "1!=1", which matches no rows, so nothing is drawn until a
        // condition is set here. The same condition twice does not trigger a reload, and
        // RetryLoadAsync is not awaited.
        if (_stelRoadLayer != null && _stelRoadLayer.DefinitionExpression != condition)
        {
            _stelRoadLayer.DefinitionExpression = condition;
            _stelRoadLayer.RetryLoadAsync();
        }
    }

    #region Pomocné metody

    /// <summary>
    /// Vrací MapPoint ze save.points.Point
    /// </summary>
    public static MapPoint MapPointFromPoint(GisPublicContracts.IntegrationDTOs.GeometryDTO.Point p, SpatialReference sr)
    {
        // Null input gives a null point. EPSG 4326 is passed through CoordinateConverter, EPSG
        // 102067 is used as is, and any other code, such as 3857, throws ArgumentException. The
        // result always carries sr.
        if (p == null) return null;
        double x;
        double y;
        if (p.EPSG == 4326)
        {
            double[] point = CoordinateConverter.Convert(new double[] { p.X, p.Y });
            x = point[0];
            y = point[1];
        }
        else
        {
            if (p.EPSG == 102067)
            {
                x = p.X;
                y = p.Y;
            }
            else
                throw new ArgumentException("not supported EPSG " + p.EPSG);
        }

        return new MapPoint(x, y, sr);
    }

    /// <summary>
    /// Plain planar distance in coordinate units. For (0,0) and (3,4) it returns 5.
    /// </summary>
    public static double CountDistance(MapPoint p1, MapPoint p2)
    {
        double[] g = new double[] { p1.X - p2.X, p1.Y - p2.Y };
        return Math.Sqrt(g[0] * g[0] + g[1] * g[1]);
    }

    public static double CountDistance(GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry1, GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry2)
    {
        var p1 = geometry1 as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
        if (p1 != null)
        {
            var p2 = geometry2 as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
            if (p2 != null)
            {
                // The differences are computed in float and then taken as a square root in double.
                float[] g = new float[] { p1.X - p2.X, p1.Y - p2.Y };
                return Math.Sqrt(g[0] * g[0] + g[1] * g[1]);
            }
        }

        // If either geometry is not a point, the result is 9999999, which sorts such pairs as far
        // apart.
        return 9999999d;
    }

    /// <summary>
    /// Vratí střed dvou bodů, pokud přesahují extent, tak se vrátí střed toho co se protíná s extent
    /// </summary>
    public static MapPoint GetCenterOfPoints(MapPoint p1, MapPoint p2, Envelope extent)
    {
        // Both points are rebuilt in S-JTSK, whatever reference they came with.
        MapPoint point1 = new MapPoint(p1.X, p1.Y, EsriConstants.SpatialReferenceSjtsk);
        MapPoint point2 = new MapPoint(p2.X, p2.Y, EsriConstants.SpatialReferenceSjtsk);
        var line = new Polyline(new[] { point1, point2 });
        // Crosses is true only when the segment passes through the extent boundary. A segment
        // fully inside or fully outside keeps its full length, and one half off screen is cut to
        // the part inside the extent.
        if (GeometryEngine.Crosses(extent, line))
        {
            var geometryList = GeometryEngine.Intersections(extent, line).ToList();
            if (geometryList.Count > 0 && geometryList[0] is Polyline intersectLine)
                line = intersectLine;
        }

        return line.GetCenter();
    }

    /// <summary>
    /// Vzdálenost mezi dvěma body v metrech. 
    /// </summary>
    public static double CalcEuclideanDistance(MapPoint p1, MapPoint p2)
    {
        // Same calculation as CountDistance for map points.
        double[] g = new[] { p1.X - p2.X, p1.Y - p2.Y };
        return Math.Sqrt(g[0] * g[0] + g[1] * g[1]);
    }
    #endregion

    public void ContextLoaded()
    {
        // Sets the checkbox from the layer's current visibility, and to false when no STEL layer
        // exists.
        if (_stelVisibilityObject != null)
            _stelVisibilityObject.IsChecked = _stelRoadLayer?.IsVisible ?? false;

    }

    private void PropertiesOnCommonPropertiesUpdated()
    {
        // Re-runs every property-dependent step: rebuilding the STEL layer and switching vehicle
        // labels on or off.
        SetFireUnitClustering();
        InitializeStelRoadLayer();
        VehicleGraphicsLayer.LabelsEnabled = _properties?.EnableVehicleLabel ?? false;
    }

    private void InitializeStelRoadLayer()
    {
        // The old layer is removed before the new one is built. On the first call _stelRoadLayer
        // is still unset.
        _mapPlugin.RemoveInternalLayer(_stelRoadLayer);
        // Clears every object in TmosVisibility, not only the STEL entry, before the new entry is
        // added.
        _orModel.TmosVisibility.Objects.Clear();
        // A new layer is built only when a URL is set and ShowDynamicLayerStel is on. Otherwise
        // the layer stays removed and the fields keep their old references.
        if (!string.IsNullOrWhiteSpace(_properties.StelRoadLayerUrl) && _properties.ShowDynamicLayerStel)
        {
            var sls = new SimpleLineSymbol(GetRouteStyle(_properties.StelRouteStyle), _properties.StelRouteColor.ToColor(), _properties.StelRouteWidth);
            _stelRoadLayer = new FeatureLayer(new Uri(_properties.StelRoadLayerUrl))
            {
                Id = "_stelRoadLayer",
                DefinitionExpression = "1!=1",
                Renderer = new SimpleRenderer
                {
                    Symbol = sls
                }
            };
            _mapPlugin.RegisterInternalLayer(_stelRoadLayer);
            // Sorting after registration puts the new layer at its configured position among the
            // map layers.
            _mapPlugin.SortMapLayers();
            _stelVisibilityObject = new VisibilityObject(StelRoadLayer, null, IkisViewModel,
                OrViewModel, _orModel.TmosVisibility, "Uzavírky - linie", this);
            _orModel.TmosVisibility.Objects.Add(_stelVisibilityObject);
            _orGisPlugin.DefaultDynamicLayersVisibilityCheckBox.Add(StelVisibilityObject, StelVisibilityObject.IsChecked);
            // Each rebuild makes a new VisibilityObject with its own handler, and any change on it
            // asks the plugin to recheck the parent checkbox.
            StelVisibilityObject.PropertyChanged += (sender, args) => { _orGisPlugin.ChildChangeCheck(null, null); };
        }
    }

    private SimpleLineSymbolStyle GetRouteStyle(LineType lineType)
    {
        // Maps each LineType to the matching Esri style. A value not listed falls back to Solid.
        switch (lineType)
        {
            case LineType.Solid:
                return SimpleLineSymbolStyle.Solid;
            case LineType.Dash:
                return SimpleLineSymbolStyle.Dash;
            case LineType.DashDot:
                return SimpleLineSymbolStyle.DashDot;
            case LineType.DashDotDot:
                return SimpleLineSymbolStyle.DashDotDot;
            case LineType.Dot:
                return SimpleLineSymbolStyle.Dot;
        }

        return SimpleLineSymbolStyle.Solid;
    }

    public Symbol GetPplStopSymbol()
    {
        // Renders a new picture symbol on every call, with this object as the template's data
        // context, and offsets it 10 by 45.
        return new PictureMarkerSymbol(new RuntimeImage(XamlToBitmapConverter.GetImageData(this, (ControlTemplate)_orGisResourceDictionary["PplStopSymbol"])))
        {
            OffsetX = 10,
            OffsetY = 45,
        };
    }

    public void OnImportsSatisfied()
    {
        // GetService returns null for any service that is not registered. Only _secondaryMap is
        // checked before use elsewhere.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _orModel = _serviceProvider.GetService<OrModel>();
        _properties = _serviceProvider.GetService<OrGISPluginProperties>();
        _controlManager = _serviceProvider.GetService<IControlManager>();
        _orGisPlugin = _serviceProvider.GetService<OrGISPlugin>();
        OrViewModel = _serviceProvider.GetService<OrViewModel>();
        IkisViewModel = _serviceProvider.GetService<IkisViewModel>();
        _secondaryMap = _serviceProvider.GetService<ISecondaryMap>();
        // Created before the event subscriptions, because the extent handler invokes this timer.
        UpdateSymbolThrottleTimer = new ThrottleTimer.ThrottleTimer(100, UpdateSymbols);
        _mapPlugin.EnterOrLeaveOnGraphic += MapPluginEnterOrLeaveOnGraphic;
        _mapPlugin.MapExtentChanged += MapPluginOnMapExtentChanged;
        // Init runs last, once every dependency it and the Create methods need has been assigned.
        Init();
    }

    private void MapPluginOnMapExtentChanged(Envelope extent, double scale, double resolution)
    {
        // Extent changes do not redraw symbols directly. They go through the 100 ms throttle
        // timer, which calls UpdateSymbols.
        UpdateSymbolThrottleTimer.Invoke();
    }

    private void UpdateSymbols()
    {
        // Refreshes the three XAML-rendered collections for incidents, selected incidents and own
        // vehicles. The other-vehicle collections are not refreshed here.
        _orModel.HandledIncidents.UpdateSymbols();
        _orModel.HandledSelectedIncident.UpdateSymbols();
        _orModel.HandledVehicles.UpdateSymbols();
    }

    /// <summary>
    /// Při najetí na graphic tak na něj může přijít notifikace
    /// </summary>
    private void MapPluginEnterOrLeaveOnGraphic(List<IdentityResult> results)
    {
        // A null result means the pointer left all graphics, so the hovered feature is cleared.
        if (results == null)
        {
            OrViewModel.HoveredMapFeature = null;
            return;
        }

        foreach (var item in results)
        {
            // Only hits on the main incident overlay set the hover. A later hit overwrites an
            // earlier one, and results with no incident hit leave the previous hover unchanged.
            if (item.GraphicsOverlay.Id == IncidentLayerId && item.Graphics.Any())
            {
                var graphic = item.Graphics[0];
                var incident = _orModel.HandledIncidents.GetByGraphic(graphic);
                OrViewModel.HoveredMapFeature = incident;
            }
        }
    }

    public void ZoomToFeature(GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature feature, long scale)
    {
        // Expects point geometry, and the zoom is not awaited.
        var point = feature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
        _mapPlugin.ZoomToAsync(point.X, point.Y, scale);
    }

    public void InitOtherVehicleLayers(string? defaultGisVehicleProvider)
    {
        // Public entry that builds the other-vehicle overlays from the configured provider string.
        CreateOtherVehicleLayers(defaultGisVehicleProvider);
    }
}
