/*
 * Hooks the map window's ribbon controls up to shared map settings and to the map plugin services.
 * The constructor stores the window and service provider, OnImportsSatisfied resolves the
 * services, and Initialized then binds toggle buttons to AgrMapCommonProperties or the window and
 * gives the buttons commands that refresh layers, switch clustering, start a click-to-zoom mode or
 * export the map. The zoom mode keeps its button in _zoomInButton and keeps event subscriptions on
 * the map plugin between calls. ContentRendered makes each side and top panel child report
 * visibility changes, which show or hide pairs of rectangles in the window.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Extensions;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.JalnoRio.MenuItems;
using WELNEVEL.JalnoRio.MenuItems.ExportMap;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using MapViewControl = Esri.ArcGISRuntime.UI.Controls.MapView;

namespace WELNEVEL.JalnoRio
{
    public class MapPlugin : SinglePlugin
    {
        private readonly IServiceProvider _serviceProvider;
        private AgrMapCommonProperties _properties;
        private IShortcutManager _shortcutManager;
        private IMapViewModel _mapViewModel;
        private IMapPlugin _mapPlugin;
        private IOverviewMapPlugin _overviewMapPlugin;
        private FastSwitchMapViewModel _fastSwitchMapViewModel;
        private MapRendering.MapRenderingViewModel _mapRenderingViewModel;
        /// <summary>
        /// Set by ZoomInByCursor so that ZoomInOnMapToolActivate, which receives no button, can
        /// uncheck the same one.
        /// </summary>
        private RadRibbonToggleButton _zoomInButton;

        public MapPlugin( MapControl mapWindow, IServiceProvider serviceProvider )
        {
            _serviceProvider = serviceProvider;
            MapWindow = mapWindow;
        }

        public IControlManager ControlManager { get; set; }

        public MapControl MapWindow { get; set; }

        protected override void Dispose( bool disposing )
        {
        }

        /// <summary>
        /// Every field resolved here is dereferenced later without a null check, so this must run
        /// before Initialized and before any command fires; GetService returns null for a service
        /// that is not registered.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            ControlManager = _serviceProvider.GetService<IControlManager>();
            _properties = _serviceProvider.GetService<AgrMapCommonProperties>();
            _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
            _mapViewModel = _serviceProvider.GetService<IMapViewModel>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _overviewMapPlugin = _serviceProvider.GetService<IOverviewMapPlugin>();
            _fastSwitchMapViewModel = _serviceProvider.GetService<FastSwitchMapViewModel>();
            _mapRenderingViewModel = _serviceProvider.GetService<MapRendering.MapRenderingViewModel>();
        }

        /// <summary>
        /// Both panels report to the same handler, which looks at every child again, so it does not
        /// matter which child changed.
        /// </summary>
        public override void ContentRendered()
        {
            foreach ( var item in MapWindow.RightPanelStackPanel.Children )
            {
                ( ( UIElement ) item ).IsVisibleChanged += item_IsVisibleChanged;
            }
            foreach ( var item in MapWindow.TopPanel.Children )
            {
                ( ( UIElement ) item ).IsVisibleChanged += item_IsVisibleChanged;
            }
        }

        public string Id { get; }

        /// <summary>
        /// The plugin's ribbon controls are wired up before the window wires its own and before the
        /// rendering view model starts.
        /// </summary>
        public override void Initialized()
        {
            InitializedControls();
            MapWindow.InitializedControls( ControlManager );
            _mapRenderingViewModel.Initialized();
        }

        public override string Title => "Mapa";

        private void InitializedControls()
        {
            // The overview map's visibility lives in the shared properties; the two-way binding
            // keeps the button and the flag in step in both directions.
            ControlManager.GetMenuControl( typeof( OverviewMapRibbonToggleButton ) ).Control.SetBinding( ToggleButton.IsCheckedProperty,
                new Binding( nameof( _properties.IsDisplayOverviewMap ) ) {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                } );
            // The same button also gets a command, so a click refreshes the extent on top of
            // flipping the flag through the binding.
            if ( ControlManager.GetMenuControl( typeof( OverviewMapRibbonToggleButton ) ).Control is ToggleButton toggleButton )
            {
                toggleButton.Command = new RelayCommand( ( o ) => {
                    RefreshExtent();
                } );
            }

            ControlManager.GetMenuControl( typeof( MapNavigationRibbonToggleButton ) ).Control.SetBinding( ToggleButton.IsCheckedProperty,
                new Binding( nameof( _properties.NavigationVisible ) ) {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                } );

            // Unlike the other toggles, this one binds to a property of the window itself rather
            // than to the shared properties.
            ControlManager.GetMenuControl( typeof( ScaleLineToggleRibbonButton ) ).Control.SetBinding( ToggleButton.IsCheckedProperty,
                new Binding( nameof( MapControl.IsShowScaleLine ) ) {
                    Source = MapWindow,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                } );
            if ( ControlManager.GetMenuControl( typeof( RefreshRibbonButton ) ).Control is RadRibbonButton refreshRibbonButton )
            {
                // The main map and then the overview map are refreshed one after the other, each
                // awaited, and the graphics overlays are refreshed last; the button is passed as
                // the sender of both refreshes.
                refreshRibbonButton.Command = new RelayCommand( async ( o ) => {
                    await _mapPlugin.RefreshMap( refreshRibbonButton, null );
                    await _overviewMapPlugin.RefreshMap( refreshRibbonButton, null );
                    _mapPlugin.RefreshGraphicsOverlays();
                } );
                // IsEnabled is bound to the inverted loading flag, so the button is disabled while
                // the map draws.
                refreshRibbonButton.SetBinding( UIElement.IsEnabledProperty, new Binding( nameof( MapWindow.MapLoadingProgress ) ) {
                    Source = MapWindow,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new InvertedBooleanConverter()
                } );
                refreshRibbonButton.SetBinding( UIElement.VisibilityProperty, new Binding( nameof( _properties.ShowRefreshLayersButton ) ) {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                } );
            }

            if ( ControlManager.GetMenuControl( typeof( ClearIECacheRibbonButton ) ).Control is RadRibbonButton clearIECacheRibbonButton )
            {
                clearIECacheRibbonButton.Command = new RelayCommand( ( o ) => {
                    // The process starts only when the user answers yes; otherwise the click does
                    // nothing.
                    if ( RadWindowHelper.ShowQuestionMB( WELNEVEL.JalnoRio.Properties.Resources.ClearIECacheRibbonButton_QuestionMB_Text,
						WELNEVEL.JalnoRio.Properties.Resources.ClearIECacheRibbonButton_QuestionMB_Caption ) )
                    {
                        System.Diagnostics.Process.Start( "rundll32.exe", "InetCpl.cpl,ClearMyTracksByProcess 255" );
                    }
                } );
            }

            if ( ControlManager.GetMenuControl( typeof( ClusteringToggleRibbontButton ) ).Control is RadRibbonToggleButton clusteringRibbonButton )
            {
                clusteringRibbonButton.Command = new RelayCommand( ( o ) => {
                    // A toggle button's IsChecked is a nullable bool; a null state leaves
                    // clustering unchanged.
                    if ( clusteringRibbonButton.IsChecked.HasValue )
                    {
                        SetMapClustering( clusteringRibbonButton.IsChecked.Value );
                    }
                } );
                clusteringRibbonButton.SetBinding( ToggleButton.IsCheckedProperty, new Binding( nameof( _properties.IsActiveClustering ) ) {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                } );
                // Ctrl+H does the same as clicking the clustering button; the help text and the
                // number 100 are passed to the shortcut manager as they are.
                _shortcutManager.RegisterShortcut(Key.H, ModifierKeys.Control, () =>
                {
                    if ( clusteringRibbonButton.IsChecked.HasValue )
                    {
                        // The flag is inverted on the shared properties rather than on the button,
                        // and the button's IsChecked is then passed on, so the new state has to
                        // reach the button through the two-way binding before it is read.
                        _properties.IsActiveClustering = !clusteringRibbonButton.IsChecked.Value;
                        SetMapClustering( clusteringRibbonButton.IsChecked.Value );
                    }
                }, Properties.Resources.JalnoRio_Clustering_Shortcut_HelpText, 100);
            }

            if ( ControlManager.GetMenuControl( typeof( ZoomInMapRibbonToggleButton ) ).Control is RadRibbonToggleButton zoomInButton )
            {
                zoomInButton.Command = new RelayCommand( ( o ) => {
                    ZoomInByCursor( zoomInButton );
                } );
                // The button's visibility follows a settings flag, and its checked state drives
                // the zoom mode through ZoomInByCursor.
                zoomInButton.SetBinding( UIElement.VisibilityProperty, new Binding( nameof( _properties.ShowZoomInButton ) ) {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                } );
            }

            // Unlike the other lookups, the menu control itself is tested here, not its Control
            // property, since the drop-down exposes its three items as members.
            if ( ControlManager.GetMenuControl( typeof( ExportMapDropDownRibbonButton ) ) is ExportMapDropDownRibbonButton exportMapButton )
            {
                exportMapButton.ExportToImage.Click += ( s, e ) => ExportMap( "png" );
                exportMapButton.ExportToPdf.Click += ( s, e ) => ExportMap( "pdf" );
                // A null format tells ExportMap to copy to the clipboard instead of opening a save
                // dialog.
                exportMapButton.ExportToClipboard.Click += ( s, e ) => ExportMap( null );
            }

            _fastSwitchMapViewModel.Initialized();
        }

        /// <summary>
        /// While the button is checked, each click on the map zooms in twice around the clicked point; another
        /// map tool taking over unchecks it.
        /// </summary>
        private void ZoomInByCursor( RadRibbonToggleButton zoomInButton )
        {
            // Handlers are detached first on every call, so checking the button several times
            // never subscribes them twice, and unchecking leaves them detached.
            _zoomInButton = zoomInButton;
            _mapPlugin.MapMouseClick -= ZoomInOnMapMouseClick;
            _mapPlugin.MapToolActivate -= ZoomInOnMapToolActivate;
            if ( zoomInButton.IsChecked != true )
            {
                return;
            }
            // This tool is announced to the map plugin before the handlers are attached, so this
            // activation does not reach ZoomInOnMapToolActivate and uncheck the button at once.
            _mapPlugin.SetToolActive( nameof( ZoomInByCursor ), false );
            _mapPlugin.MapMouseClick += ZoomInOnMapMouseClick;
            _mapPlugin.MapToolActivate += ZoomInOnMapToolActivate;
        }

        private void ZoomInOnMapMouseClick( MapPoint mapPoint, Point position, MouseButtonEventArgs e )
        {
            if ( mapPoint != null )
            {
                // Halving the scale denominator zooms in: at 1:10000 a click recentres the map on
                // the clicked point at 1:5000. Clicks that give no map point are ignored.
                _mapPlugin.MapView.SetViewpointCenterAsync( mapPoint, _mapPlugin.GetScale() / 2 );
            }
        }

        private void ZoomInOnMapToolActivate( string sender, bool changeCursor )
        {
            // Unchecking and calling ZoomInByCursor again detaches both handlers and returns
            // early, which ends the zoom mode.
            _zoomInButton.IsChecked = false;
            ZoomInByCursor( _zoomInButton );
        }

        /// <summary>
        /// Clustering is the feature reduction of the overlays that have one; without it every graphic is shown.
        /// </summary>
        private void SetMapClustering( bool isChecked )
        {
            // Overlays without feature reduction are skipped, since they have no setting to
            // change.
            foreach ( var overlay in _mapPlugin.MapView.GraphicsOverlays.Where( o => o.FeatureReduction != null ) )
            {
                overlay.FeatureReduction.IsEnabled = isChecked;
            }
        }

        /// <summary>
        /// The visible map as an image: to the clipboard (no format), or saved as PNG or PDF.
        /// </summary>
        private async void ExportMap( string format )
        {
            // The screenshot takes the map view's current size in pixels at 96 DPI; the casts drop
            // any fraction of a pixel.
            var image = await _mapPlugin.ExportMapScreenshot( ( int ) _mapPlugin.MapView.ActualWidth, ( int ) _mapPlugin.MapView.ActualHeight, 96 );
            if ( format == null )
            {
                Clipboard.SetImage( image );
                return;
            }
            // For "png" the filter reads png (*.png)|*.png, so the dialog offers only the one
            // requested type.
            var dialog = new SaveFileDialog { FileName = "mapa", DefaultExt = format, Filter = $"{format} (*.{format})|*.{format}" };
            if ( dialog.ShowDialog() != true )
            {
                return;
            }
            // The using declaration keeps the file open until the method returns, on either
            // branch.
            using var stream = File.Create( dialog.FileName );
            if ( format == "png" )
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add( BitmapFrame.Create( image ) );
                encoder.Save( stream );
                return;
            }
            // Any format other than "png" reaches this branch and is written as a PDF.
            var document = new RadFixedDocument();
            var page = document.Pages.AddPage();
            // The page takes the image's own width and height, so the map fills one page at its
            // own size.
            page.Size = new Size( image.Width, image.Height );
            new FixedContentEditor( page ).DrawImage( image.ToImageSource() );
            new PdfFormatProvider().Export( document, stream );
        }

        private void RefreshExtent()
        {
            _mapViewModel.RefreshExtent();
        }

        private void item_IsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // The rectangles stay collapsed unless at least one child is Visible; an empty panel
            // also collapses them. The Visibility property is read, not IsVisible, so a child
            // hidden only by a hidden parent still counts as visible.
            Visibility visibility = Visibility.Collapsed;
            foreach ( var item in MapWindow.RightPanelStackPanel.Children )
            {
                if ( ( ( UIElement ) item ).Visibility == Visibility.Visible )
                {
                    visibility = Visibility.Visible;
                }
            }
            MapWindow.RightGridRectangle1.Visibility = visibility;
            MapWindow.RightGridRectangle2.Visibility = visibility;

            // The top panel gets the same check on its own.
            visibility = Visibility.Collapsed;
            foreach ( var item in MapWindow.TopPanelStackPanel.Children )
            {
                if ( ( ( UIElement ) item ).Visibility == Visibility.Visible )
                {
                    visibility = Visibility.Visible;
                }
            }
            MapWindow.TopGridRectangle1.Visibility = visibility;
            MapWindow.TopGridRectangle2.Visibility = visibility;
        }
    }
}
