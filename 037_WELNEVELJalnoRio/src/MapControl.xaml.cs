/*
 * Code-behind for a WPF map window that hosts an ArcGIS MapView and hands its overlay panels,
 * context menu and popup to other code through IMapContainer properties. The constructor builds
 * the coordinate panels around one shared CoordsViewModel and hooks mouse-move and viewpoint
 * events. OnImportsSatisfied must run after it to resolve the view models, register the Ctrl+M
 * shortcut and subscribe to property and draw-status changes. Viewpoint changes pass through a
 * throttle into MapModel's scale and extent. The back and forward commands move extents between
 * MapModel's two stacks and zoom to the popped one.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.JalnoRio.Coords;
using WELNEVEL.JalnoRio.Model;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Panel = System.Windows.Controls.Panel;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;

namespace WELNEVEL.JalnoRio;

/// <summary>
///     Interaction logic for MapControl.xaml
/// </summary>
public partial class MapControl : IPluginWindow, IPartImportsSatisfiedNotification, IMapContainer, ISingletonService,
    INotifyPropertyChanged
{
    private const int DefaultSpatialReference = 102067;
    /// <summary>
    /// The scale line starts visible; the setter raises PropertyChanged so the XAML binding follows
    /// it.
    /// </summary>
    private bool _isShowScaleLine = true;

    public string Id => GetType().Name;
    private readonly AgrMapCommonProperties _agrMapCommonProperties;
    /// <summary>
    /// Dispatcher.CurrentDispatcher returns the dispatcher of the thread running this field
    /// initializer, so this is the thread that constructs the control.
    /// </summary>
    private readonly Dispatcher _currentDispatcher = Dispatcher.CurrentDispatcher;
    private readonly IShortcutManager _shortcutManager;
    private readonly ContextMenu _agrMapContextMenu = new();
    private readonly System.IServiceProvider _serviceProvider;
    private readonly ILogger<MapControl> _logger;
    private bool _useWgs = true;
    private double _lonValue;
    private double _latValue;
    private ICommand? _changeCoordinateSystemCmd;
    private ICommand? _mapExtentGoLeftCommand;
    private ICommand? _mapExtentGoRightCommand;
    private readonly MapModel _mapModel;
    /// <summary>
    /// True while the map view is drawing; kept up to date by MainMapView_DrawStatusChanged.
    /// </summary>
    private bool _mapLoadingProgress;

    public event PropertyChangedEventHandler? PropertyChanged;

    private bool _isMinimalizedLeftPanel;
    private ICommand? _minimalizeExpanderCmd;
    private ICommand? _maximalizeLeftPanelCmd;
    private bool _isBusy;
    private readonly CoordsViewModel _coordsViewModel;

    public MapControl(
        AgrMapCommonProperties agrMapCommonProperties,
        IShortcutManager shortcutManager,
        System.IServiceProvider serviceProvider,
        ILogger<MapControl> logger)
    {
        _agrMapCommonProperties = agrMapCommonProperties;
        _shortcutManager = shortcutManager;
        _serviceProvider = serviceProvider;
        _logger = logger;

        // InitializeComponent must come first because every later step uses named XAML elements.
        // Setting DataContext to this makes bindings resolve against this control's own properties
        // and commands.
        InitializeComponent();
        DataContext = this;

        // The full and the minimalized coordinate panel share this one view model, so a position
        // set on mouse move appears in both.
        _coordsViewModel = new CoordsViewModel();
        var coordinatePanel = new CoordinatePanel(_coordsViewModel, this);
        LeftPanelMainGrid.Children.Add(coordinatePanel);

        var minimalizedCoordinatePanel = new MinimalizedCoordinatePanel(_coordsViewModel);
        MinimalizeLeftPanel.Children.Add(minimalizedCoordinatePanel);

        _mapModel = new MapModel();
        MainMapView.MouseMove += MainMapViewOnMouseMove;
        MainMapView.ViewpointChanged += MainMapView_ViewpointChanged;
        // Viewpoint events are routed through this ThrottleTimer, built with 500 and
        // TrottledViewpointChanged as its callback, instead of updating MapModel directly.
        _viewpointChangedThrottleTimer = new ThrottleTimer(500, TrottledViewpointChanged);
    }

    public void OnImportsSatisfied()
    {
        // Model and OverViewMapViewModel stay null until this method runs, so anything that
        // dereferences Model depends on it having been called.
        Model = _serviceProvider.GetService<MapViewModel>()!;
        OverViewMapViewModel = _serviceProvider.GetService<OverviewMapViewModel>()!;
        // The scale box binds to Model, which is set only now.
        PropertyChanged.Raise(() => Model);

        // On Ctrl+M, if the overview map is not displayed, display is switched on and the minimize
        // button is shown. If it is already displayed, the two buttons simply swap visibility, the
        // same as clicking whichever one is visible.
        _shortcutManager.RegisterShortcut(Key.M, ModifierKeys.Control,
            () =>
            {
                if (!_agrMapCommonProperties.IsDisplayOverviewMap)
                {
                    _agrMapCommonProperties.IsDisplayOverviewMap = true;
                    MaximalizeOverviewMapButton.Visibility = Visibility.Collapsed;
                    MinimalizeOverviewMapButton.Visibility = Visibility.Visible;
                }
                else
                {
                    if (MaximalizeOverviewMapButton.Visibility == Visibility.Collapsed)
                    {
                        MaximalizeOverviewMapButton.Visibility = Visibility.Visible;
                        MinimalizeOverviewMapButton.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        MaximalizeOverviewMapButton.Visibility = Visibility.Collapsed;
                        MinimalizeOverviewMapButton.Visibility = Visibility.Visible;
                    }
                }
            }, WELNEVEL.JalnoRio.Properties.Resources.MapWindow_DisplayOverviewMap_Shortcut_HelpText,
            9);
        // Keeps the right panel's opacity in step with EnableOpacityRightPanel whenever the common
        // properties change.
        _agrMapCommonProperties.CommonPropertiesUpdated += _agrMapCommonProperties_CommonPropertiesUpdated;
        MainMapView.DrawStatusChanged += MainMapView_DrawStatusChanged;
    }

    public MapViewModel? Model { get; set; }
    public OverviewMapViewModel? OverViewMapViewModel { get; set; }
    public string Description => WELNEVEL.JalnoRio.Properties.Resources.MapWindow_Description;
    public DataTemplate? HeaderDataTemplate { get; }
    public string Title => WELNEVEL.JalnoRio.Properties.Resources.MapWindow_Title;
    public bool IsMap => true;

    /// <summary>
    /// Hover makes the panel fully opaque; leaving restores 0.85.
    /// </summary>
    private void TopPanel_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 1.0;
        }
    }

    private void TopPanel_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 0.85;
        }
    }

    private void LeftPanel_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 1.0;
        }
    }

    private void LeftPanel_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 0.85;
        }
    }

    private void LeftPanel_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var scrollViewer = (ScrollViewer)sender;
        // Subtracting the delta makes a wheel-up notch of +120 lower the offset by 120, scrolling
        // toward the top. Marking the tunnelling preview event handled keeps the ScrollViewer's
        // own wheel handling from scrolling a second time.
        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
        e.Handled = true;
    }

    private void MainMapView_DrawStatusChanged(object? sender, DrawStatusChangedEventArgs e)
    {
        // Any status other than Completed counts as loading.
        MapLoadingProgress = e.Status != DrawStatus.Completed;
    }

    private void MainMapViewOnMouseMove(object sender, MouseEventArgs e)
    {
        var currentMousePosition = e.GetPosition(MainMapView);
        // The position is taken relative to the map view so ScreenToLocation can turn it into a
        // map point. The null-conditionals pass a null extent when there is no current viewpoint.
        var currentMapLocation = MainMapView.ScreenToLocation(currentMousePosition);
        _coordsViewModel.SetPosition(currentMapLocation);
        _coordsViewModel.SetExtent(MainMapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)?.TargetGeometry
            ?.Extent);
    }

    // mění rotaci mapy
    private void MapNavigationSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // The slider value is used directly as the viewpoint rotation.
        MainMapView.SetViewpointRotationAsync(e.NewValue);
    }

    private void MaximalizeOverviewMapButton_OnClick(object sender, RoutedEventArgs e)
    {
        MaximalizeOverviewMapButton.Visibility = Visibility.Collapsed;
        MinimalizeOverviewMapButton.Visibility = Visibility.Visible;
    }

    private void MeasurementPanel_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 1.0;
        }
    }

    private void MeasurementPanel_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 0.9;
        }
    }

    private void MinimalizeOverviewMapButton_OnClick(object sender, RoutedEventArgs e)
    {
        MaximalizeOverviewMapButton.Visibility = Visibility.Visible;
        MinimalizeOverviewMapButton.Visibility = Visibility.Collapsed;
    }

    private void RightPanel_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is Grid grid)
        {
            grid.Opacity = 1.0;
        }
    }

    private void RightPanel_OnMouseLeave(object sender, MouseEventArgs e)
    {
        // While EnableOpacityRightPanel is set, leaving the panel keeps it opaque; the 0.8 here
        // matches _agrMapCommonProperties_CommonPropertiesUpdated.
        if (!_agrMapCommonProperties.EnableOpacityRightPanel)
        {
            if (sender is Grid grid)
            {
                grid.Opacity = 0.8;
            }
        }
    }

    public void ZoomTo(Envelope extent)
    {
        // Fits the viewpoint to the envelope; the back and forward extent commands navigate
        // through this method.
        MainMapView.SetViewpointGeometryAsync(extent);
    }

    public AgrMapCommonProperties Properties => _agrMapCommonProperties;

    public MapModel MapModel => _mapModel;

    public bool MapLoadingProgress
    {
        get => _mapLoadingProgress;
        // Raises PropertyChanged on every assignment, even when the value is unchanged; the other
        // flag properties below do the same.
        set
        {
            _mapLoadingProgress = value;
            PropertyChanged.Raise(() => MapLoadingProgress);
        }
    }

    public bool IsMinimalizedLeftPanel
    {
        get => _isMinimalizedLeftPanel;
        set
        {
            _isMinimalizedLeftPanel = value;
            PropertyChanged.Raise(() => IsMinimalizedLeftPanel);
        }
    }

    public bool IsShowScaleLine
    {
        get => _isShowScaleLine;
        set
        {
            _isShowScaleLine = value;
            PropertyChanged.Raise(() => IsShowScaleLine);
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            _isBusy = value;
            PropertyChanged.Raise(() => IsBusy);
        }
    }

    public Point MouseScreenPoint { get; set; }

    private void AgrMap_Initialized(object sender, EventArgs e)
    {
        _logger.LogInformation("Map initialized", sender);
    }

    private void AgrMap_MouseMove(object sender, MouseEventArgs e)
    {
    }

    /// <summary>
    /// Nullable in type, but the constructor always assigns it.
    /// </summary>
    private readonly ThrottleTimer? _viewpointChangedThrottleTimer;

    private void MainMapView_ViewpointChanged(object? sender, EventArgs e)
    {
        _viewpointChangedThrottleTimer?.Invoke();
    }

    private void TrottledViewpointChanged()
    {
        // Math.Round with zero digits rounds halves to even before the int cast, so a scale of
        // 25000.6 becomes 25001 and 2500.5 becomes 2500.
        MapModel.MapScale = (int)Math.Round(MainMapView.MapScale, 0);
        var currentViewpoint = MainMapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
        if (currentViewpoint != null)
        {
            // The extent is passed only when a viewpoint exists, so an early call before the map
            // has one leaves the extent unchanged.
            MapModel.UpdateExtent(currentViewpoint.TargetGeometry.Extent);
        }
    }

    private async void ComboBoxMapScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ComboBox cb)
        {
            if (cb.SelectedItem != null)
            {
                // The zoom uses Model.MapScale, not the selected item; the item only decides
                // whether to zoom, and a cleared selection does nothing.
                await MainMapView.SetViewpointScaleAsync(Model!.MapScale);
            }
        }
    }

    private void ComboBoxMapScale_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var text = (sender as ComboBox)?.Text;
            // Typed text such as "1:5000" splits into "1" and "5000", and 5000 becomes the scale.
            // Text without a colon, or with an unparsable second part, is ignored. With "1:2:3"
            // only "2" is used.
            var parts = text?.Split(':');
            if (parts is { Length: > 1 } && double.TryParse(parts[1], out var scale))
            {
                MainMapView.SetViewpointScaleAsync(scale);
            }
        }
    }

    private void _agrMapCommonProperties_CommonPropertiesUpdated()
    {
        if (_agrMapCommonProperties.EnableOpacityRightPanel)
        {
            RightPanelGrid.Opacity = 1.0;
        }
        else
        {
            RightPanelGrid.Opacity = 0.8;
        }
    }

    public ContextMenu MapContextMenu
    {
        get => _agrMapContextMenu;
    }

    public StackPanel LeftBorderPanel
    {
        get => LeftPanelBorderedStackPanel;
    }

    public StackPanel MinimalizeLeftBorderedPanel => MinimalizeLeftPanel;

    public StackPanel CenterBottomPanel
    {
        get => CenterBottomStackPanel;
    }

    public StackPanel RightPanel
    {
        get => RightPanelStackPanel;
    }

    public StackPanel TopPanel
    {
        get => TopPanelStackPanel;
    }

    public Grid PopupPanel
    {
        get => PopupGrid;
    }

    public Popup Popup
    {
        get => PopUpOver;
    }

    public ICommand MapExtentGoLeftCommand
    {
        get
        {
            // Created once and cached. Going back pushes the current extent onto the right stack,
            // then pops the left stack and zooms to it. It can execute only while the left stack
            // has entries.
            return _mapExtentGoLeftCommand ?? (_mapExtentGoLeftCommand =
                new RelayCommand(
                    (param) =>
                    {
                        _mapModel.MapExtentRightPush(MainMapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)!
                            .TargetGeometry.Extent);
                        ZoomTo(_mapModel.MapExtentLeftPop());
                    },
                    (param) => !_mapModel.IsMapExtentLeftStackEmpty));
        }
    }

    public ICommand MapExtentGoRightCommand
    {
        get
        {
            // Mirror of going back: the current extent goes onto the left stack and the popped
            // right-stack extent is zoomed to. It can execute only while the right stack is
            // non-empty.
            return _mapExtentGoRightCommand ?? (_mapExtentGoRightCommand =
                new RelayCommand(
                    (param) =>
                    {
                        _mapModel.MapExtentLeftPush(MainMapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry)!
                            .TargetGeometry.Extent);
                        ZoomTo(_mapModel.MapExtentRightPop());
                    },
                    (param) => !_mapModel.IsMapExtentRightStackEmpty));
        }
    }

    public ICommand MinimalizeExpanderCmd
    {
        get
        {
            // Always executable; collapsing the left panel only flips IsMinimalizedLeftPanel, and
            // the bound XAML reacts to the raised change.
            return _minimalizeExpanderCmd ?? (_minimalizeExpanderCmd =
                new RelayCommand(
                    p => { IsMinimalizedLeftPanel = true; }, p => true));
        }
    }

    public ICommand MaximalizeLeftPanelCmd
    {
        get
        {
            return _maximalizeLeftPanelCmd ?? (_maximalizeLeftPanelCmd =
                new RelayCommand(
                    p => { IsMinimalizedLeftPanel = false; }, p => true));
        }
    }

    private bool _isMinimalizeLeftExpander;

    public string Name => GetType().Name;

    private void MapNavigation_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Setting the slider to 0 fires MapNavigationSlider_ValueChanged, which turns the map back
        // to zero rotation.
        MapNavigationSlider.Value = 0;
    }

    public void InitializedControls(IControlManager controlManager)
    {
        // Forwards the control manager to the shared coordinates view model, which both coordinate
        // panels use.
        _coordsViewModel.InitializedControls(controlManager);
    }

    private async void LockSnappingButton_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Toggles snapping, then rebuilds the zoom interaction and refreshes the extent in
            // that order so the refresh uses the new setting.
            Properties.SnapToScale = !Properties.SnapToScale;
            Model!.ConfigureZoomInteraction();
            await Model.RefreshExtent();
        }
        catch (Exception ex)
        {
            // The catch logs failures; otherwise an exception from this async void handler would
            // be rethrown on the dispatcher.
            _logger.LogError(ex.Message, ex);
        }
    }
}
