/*
 * Holds the map plugin's editable settings: tool visibility, map navigation behaviour, scale
 * limits, overview map layout and a notification target. The constructor hides the navigation
 * panel and then calls SetDefaultValues, which can be called again later to reset most settings.
 * Some properties keep a backing field and raise PropertyChanged on every set, even when the value
 * is unchanged. The others are plain auto-properties that change silently, so bound views follow
 * only the first group. The localized attributes give each visible setting resource keys for its
 * display name, category and description, and the two Browsable(false) properties stay out of the
 * property grid.
 */
using System;
using WELNEVEL.Commons.Extensions.LocalizedAttributes;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.JalnoRio;

/// <summary>
/// Derives from the shared CommonProperties base and overrides its PropertyChanged event, so
/// handlers attached through either type reach the event that the setters below raise.
/// </summary>
public class AgrMapCommonProperties : GisCore.CommonProperties.CommonProperties, INotifyPropertyChanged
{
    #region Private fields

    /// <summary>
    /// Backing field for IsDisplayOverviewMap. SetDefaultValues never assigns it, so a reset keeps
    /// its current value and a new instance starts at false.
    /// </summary>
    private bool _isDisplayOverViewMap;
    private bool _navigationVisible;
    private bool _measuresVisible;
    private int _overViewMapHeight;
    private int _overViewMapWidth;
    private IPluginInfo _iPluginInfo;
    private bool _isEnabledScaleLine;
    private LeftPanelState _leftPanelState;
    /// <summary>
    /// Backing fields for MaxScale and MinScale. The setters store negative input as 0 and keep
    /// null as null.
    /// </summary>
    private int? _maxScale;
    private int? _minScale;
    private bool _isActiveClustering;
    private bool _showRefreshLayersButton;
    private bool _showZoomInButton;
    private bool _snapToScale;

    #endregion

    /// <summary>
    /// Each notifying setter raises this event through the Raise extension, passing a lambda that
    /// names the property.
    /// </summary>
    public override event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The logger, typed for the base class, and the service provider are both handed to the base
    /// constructor before any setting here is assigned.
    /// </summary>
    public AgrMapCommonProperties(ILogger<GisCore.CommonProperties.CommonProperties> logger,
        IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        // NavigationVisible is assigned only here and not in SetDefaultValues, so resetting to
        // defaults does not hide the navigation panel again.
        NavigationVisible = false;
        // The setters run in the order listed in SetDefaultValues, so the notifying ones already
        // raise PropertyChanged during construction.
        SetDefaultValues();
    }

    /// <summary>
    /// Supplies the plugin description for these settings by looking it up in the service provider
    /// rather than creating it.
    /// </summary>
    public override IPluginInfo GetPluginInfo()
    {
        // GetService returns null when no MapPlugin is registered, so callers receive null instead
        // of an exception.
        return ServiceProvider.GetService<MapPlugin>();
    }

    public override UserControl GetControl()
    {
        // Returning null means this settings object supplies no custom editor control of its own.
        return null;
    }

    /// <summary>
    /// Resets the listed settings. NavigationVisible, IsDisplayOverviewMap, PredefMapScales,
    /// InitialExtent and EnableOpacityRightPanel are not touched, so they keep whatever they held
    /// before the call.
    /// </summary>
    public override void SetDefaultValues()
    {
        MeasuresVisible = true;
        LeftPanelState = LeftPanelState.Normal;
        ZoomDuration = 0;
        PanDuration = 0;
        SnapToScale = true;
        // The extent is four comma-separated numbers held in one string, and this class neither
        // parses nor validates it.
        DefaultMapExtent = "-406483, -914484, -926485, -1236842";
        // Both scale limits start as null, which the setters let through unchanged because null <
        // 0 evaluates to false.
        MaxScale = null;
        MinScale = null;
        // The overview map panel starts at 500 wide and 300 high, and both assignments raise
        // PropertyChanged.
        OverviewMapWidth = 500;
        OverviewMapHeight = 300;
        ScaleFactor = 5;
        LimitScale = 100000;
        DrawExtent = true;
        IsStatic = false;
        // The overview centre X and Y are set separately from DefaultMapExtent, and nothing in
        // this class keeps the two consistent.
        CenterPointOfOverviewMapX = -664308.8;
        CenterPointOfOverviewMapY = -1004472.8;
        SnapToScaleOverviewMap = false;
        IsDelayedOverviewMap = false;
        IsUseCache = true;
        // Assigning the literal 0 selects the NotificationTargetEnum value zero, whichever member
        // carries it.
        OutOfCZNotification = 0;
        IsActiveClustering = true;
        ShowRefreshLayersButton = true;
        ShowZoomInButton = false;
    }

    #region Settings

    /// <summary>
    /// Obtains or sets the property to display navigation panel of the map.
    /// </summary>
    [Browsable(false)]
    public bool NavigationVisible { get => _navigationVisible; set { _navigationVisible = value; PropertyChanged.Raise(() => NavigationVisible); } }

    /// <summary>
    /// Hidden from the property grid and not reset by SetDefaultValues. It stays null until other
    /// code assigns an Envelope, and assigning it raises no notification.
    /// </summary>
    [Browsable(false)]
    public Esri.ArcGISRuntime.Geometry.Envelope InitialExtent { get; set; }

    /// <summary>
    /// The three localized attributes take keys looked up in Resources for the display name,
    /// category and description. The category key groups this setting with the other tool settings.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_MeasuresVisible_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_ToolsCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_MeasuresVisible_Description", typeof(Resources))]
    public bool MeasuresVisible { get => _measuresVisible; set { _measuresVisible = value; PropertyChanged.Raise(() => MeasuresVisible); } }

    /// <summary>
    /// Notifying setter, reset to LeftPanelState.Normal by SetDefaultValues.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_LeftPanelState_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_ToolsCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_LeftPanelState_Description", typeof(Resources))]
    public LeftPanelState LeftPanelState { get => _leftPanelState; set { _leftPanelState = value; PropertyChanged.Raise(() => LeftPanelState); } }

    /// <summary>
    /// Plain auto-property, so a change raises no PropertyChanged and a bound view keeps the old
    /// value until it reads again. PanDuration below behaves the same way.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_ZoomDuration_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_ZoomDuration_Description", typeof(Resources))]
    public int ZoomDuration { get; set; }

    [LocalizedDisplayName("AgrMapCommonProperties_PanDuration_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_PanDuration_Description", typeof(Resources))]
    public int PanDuration { get; set; }

    /// <summary>
    /// Raises PropertyChanged on each set and defaults to true, unlike SnapToScaleOverviewMap,
    /// which is silent and defaults to false.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_SnapToScale_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_SnapToScale_Description", typeof(Resources))]
    public bool SnapToScale { get => _snapToScale; set { _snapToScale = value; PropertyChanged.Raise(() => SnapToScale); } }

    /// <summary>
    /// Free text that SetDefaultValues never assigns, so it starts as null. Nothing here parses it.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_PredefMapScales_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_PredefMapScales_Description", typeof(Resources))]
    public string PredefMapScales { get; set; }

    [LocalizedDisplayName("AgrMapCommonProperties_DefaultMapExtent_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_DefaultMapExtent_Description", typeof(Resources))]
    public string DefaultMapExtent { get; set; }

    /// <summary>
    /// Negative input is stored as 0, so -500 becomes 0, while 250000 and null pass through
    /// unchanged. Unlike the notifying settings, this setter raises no PropertyChanged.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_MaxScale_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_MaxScale_Description", typeof(Resources))]
    public int? MaxScale { get => _maxScale; set => _maxScale = value < 0 ? 0 : value; }
    /// <summary>
    /// Uses the same clamping as MaxScale: -1 becomes 0 and null stays null. The two limits are
    /// never compared with each other here.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_MinScale_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_MinScale_Description", typeof(Resources))]
    public int? MinScale { get => _minScale; set => _minScale = value < 0 ? 0 : value; }

    /// <summary>
    /// Notifying setter that SetDefaultValues turns on.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_IsActiveClustering_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_IsActiveClustering_Description", typeof(Resources))]
    public bool IsActiveClustering { get => _isActiveClustering; set { _isActiveClustering = value; PropertyChanged.Raise(() => IsActiveClustering); } }

    /// <summary>
    /// Obtains or sets the value of the property that shows whether the overview map panel is displayed in the map.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_IsDisplayOverviewMap_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_IsDisplayOverviewMap_Description", typeof(Resources))]
    public bool IsDisplayOverviewMap { get => _isDisplayOverViewMap; set { _isDisplayOverViewMap = value; PropertyChanged.Raise(() => IsDisplayOverviewMap); } }

    /// <summary>
    /// Obtains or sets the value of the width of the overview map panel.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_OverviewMapWidth_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_OverviewMapWidth_Description", typeof(Resources))]
    public int OverviewMapWidth { get => _overViewMapWidth; set { _overViewMapWidth = value; PropertyChanged.Raise(() => OverviewMapWidth); } }

    /// <summary>
    /// Obtains or sets the value of the height of the overview map panel.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_OverviewMapHeight_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_OverviewMapHeight_Description", typeof(Resources))]
    public int OverviewMapHeight { get => _overViewMapHeight; set { _overViewMapHeight = value; PropertyChanged.Raise(() => OverviewMapHeight); } }

    /// <summary>
    /// Obtains or sets the scale factor indicating how many times the scale of the overview map is greater than the main.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_ScaleFactor_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_ScaleFactor_Description", typeof(Resources))]
    public double ScaleFactor { get; set; }

    /// <summary>
    /// Obtains or sets the scale beyond which the overview map will become static.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_LimitScale_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_LimitScale_Description", typeof(Resources))]
    public double LimitScale { get; set; }

    /// <summary>
    /// Obtains or sets the value of the property that shows whether the overview polygon will be shown in place of the marker.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_DrawExtent_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_DrawExtent_Description", typeof(Resources))]
    public bool DrawExtent { get; set; }

    /// <summary>
    /// Obtains or sets the value of the property that shows whether the overview map will be static.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_IsStatic_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_IsStatic_Description", typeof(Resources))]
    public bool IsStatic { get; set; }

    /// <summary>
    /// Obtains or sets the value of the X coordinate of the center point of the overview map.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_CenterPointOfOverviewMapX_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_CenterPointOfOverviewMapX_Description", typeof(Resources))]
    public double CenterPointOfOverviewMapX { get; set; }

    /// <summary>
    /// Obtains or sets the value of the Y coordinate of the center point of the overview map.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_CenterPointOfOverviewMapY_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_CenterPointOfOverviewMapY_Description", typeof(Resources))]
    public double CenterPointOfOverviewMapY { get; set; }

    /// <summary>
    /// Obtains or sets the value of the property that shows whether the scale of the main map should be snapped to the benchmark scale of the overview map.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_SnapToScaleOverviewMap_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_SnapToScaleOverviewMap_Description", typeof(Resources))]
    public bool SnapToScaleOverviewMap { get; set; }

    /// <summary>
    /// Obtains or sets the value of the property indicating whether the overview map is moved with a delay to perform unsuccessful tile requests if the destination tile does not exist.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_IsDelayedOverviewMap_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_OverviewMapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_IsDelayedOverviewMap_Description", typeof(Resources))]
    public bool IsDelayedOverviewMap { get; set; }

    /// <summary>
    /// Map-category switch with no change notification. SetDefaultValues sets it to true.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_IsUseCache_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_IsUseCache_Description", typeof(Resources))]
    public bool IsUseCache { get; set; }

    /// <summary>
    /// The only enum-typed setting, and its category key puts it alone in the notification group.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_OutOfCZNotification_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_NotificationCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_OutOfCZNotification_Description", typeof(Resources))]
    public NotificationTargetEnum OutOfCZNotification { get; set; }

    /// <summary>
    /// Notifying tool toggle that defaults to true, while ShowZoomInButton below defaults to false.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_ShowRefreshLayersButton_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_ToolsCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_ShowRefreshLayersButton_Description", typeof(Resources))]
    public bool ShowRefreshLayersButton { get => _showRefreshLayersButton; set { _showRefreshLayersButton = value; PropertyChanged.Raise(() => ShowRefreshLayersButton); } }

    [LocalizedDisplayName("AgrMapCommonProperties_ShowZoomInButton_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_ToolsCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_ShowZoomInButton_Description", typeof(Resources))]
    public bool ShowZoomInButton { get => _showZoomInButton; set { _showZoomInButton = value; PropertyChanged.Raise(() => ShowZoomInButton); } }

    /// <summary>
    /// SetDefaultValues does not assign it, so it starts false and a reset leaves it as it is.
    /// Changes raise no notification.
    /// </summary>
    [LocalizedDisplayName("AgrMapCommonProperties_EnableOpacityRightPanel_DisplayName", typeof(Resources))]
    [LocalizedCategory("AgrMapCommonProperties_MapCategory", typeof(Resources))]
    [LocalizedDescription("AgrMapCommonProperties_EnableOpacityRightPanel_Description", typeof(Resources))]
    public bool EnableOpacityRightPanel { get; set; }
    #endregion
}
