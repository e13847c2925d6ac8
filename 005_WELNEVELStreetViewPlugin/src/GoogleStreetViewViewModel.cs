/*
 * Drives a Street View image panel from map input. Map clicks, Invoke and the ribbon menu item
 * store a map point, and changes to Fov, Pitch, Heading or IsActive go through one shared throttle
 * timer to SetImageSource. SetImageSource converts the point with CoordinateConverter and builds a
 * static-image URL from it and the current size and camera values. It publishes that URL through
 * ImageUrl for the bound control and asks MapVisualizer to draw a marker. OnImportsSatisfied must
 * run before Invoke, Initialized or any property change, because it creates the timer and resolves
 * the objects those paths use.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Esri.ArcGISRuntime.Data;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;

namespace WELNEVEL.StreetViewPlugin
{
    public partial class GoogleStreetViewViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification, IStreetView
    {
        private readonly ILogger<GoogleStreetViewViewModel> _logger;
        private readonly IServiceProvider _serviceProvider;
        private GoogleStreetViewControl _control;

        private bool _enableGoogleStreetView;
        /// <summary>
        /// Starts at 90, and SetFOVCmd moves it in steps of 10, for example 90 to 80.
        /// </summary>
        private int _fov = 90;
        private IExpanderManager _expanderManager;
        private double _heading;
        private string _imageUrl;

        private bool _isActive;
        /// <summary>
        /// Point the next image is built for. While it is null, SetImageSource does nothing, and it
        /// is set back to null when EnableGoogleStreetView turns off.
        /// </summary>
        private MapPoint _lastMousePosition;
        private IMapPlugin _mapPlugin;
        private MapVisualizer _mapVisualizer;

        private ICommand _openStreetViewInBrowserCmd;

        private double _pitch;
        private StreetViewPluginProperties _properties;
        private ICommand _setFovCmd;

        /// <summary>
        /// Created in OnImportsSatisfied with RefreshImage as its callback, so any path that calls
        /// Invoke on it ends in SetImageSource.
        /// </summary>
        private ThrottleTimer _throttleTimer;

        public GoogleStreetViewViewModel(IServiceProvider serviceProvider, ILogger<GoogleStreetViewViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }


        public int Fov
        {
            get => _fov;
            set
            {
                _fov = value;
                PropertyChanged.Raise(() => Fov);
            }
        }

        public double Heading
        {
            get => _heading;
            // Rounded before it is stored, for example 151.78 becomes 152. Math.Round rounds
            // midpoints to even, so 2.5 becomes 2. The setter raises PropertyChanged even when the
            // value is unchanged, which still asks for a throttled refresh.
            set
            {
                _heading = Math.Round(value);
                PropertyChanged.Raise(() => Heading);
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification, so editing the size starts no refresh
        /// and takes effect on the next URL build.
        /// </summary>
        public int ImageHeight { get; set; } = 200;

        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                _imageUrl = value;
                PropertyChanged.Raise(() => ImageUrl);
            }
        }

        public int ImageWidth { get; set; } = 400;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                PropertyChanged.Raise(() => IsActive);
            }
        }

        public double Pitch
        {
            get => _pitch;
            set
            {
                _pitch = Math.Round(value);
                PropertyChanged.Raise(() => Pitch);
            }
        }

        public ThrottleTimer ThrottleTimer => _throttleTimer;

        #region IPartImportsSatisfiedNotification Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnImportsSatisfied()
        {
            // _properties and _throttleTimer are set first, before the subscriptions and Invoke calls use them.
            _properties = _serviceProvider.GetService<StreetViewPluginProperties>();
            _throttleTimer = new ThrottleTimer(500, RefreshImage);
            _properties.PropertyChanged += _properties_PropertyChanged;

            // Subscribing to its own event lets the Fov, Pitch, Heading and IsActive setters start
            // refreshes without code in each setter.
            PropertyChanged += GoogleStreetViewViewModel_PropertyChanged;

            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();

            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();

            _mapPlugin.MapMouseClick += MapPluginOnMapMouseClick;
            // A double click goes through the same handler as a single click.
            _mapPlugin.MapMouseDoubleClick += MapPluginOnMapMouseClick;
            _mapPlugin.MapMouseMove += MapPluginOnMapMouseMove;

            _expanderManager = _serviceProvider.GetService<IExpanderManager>();
            _control = _serviceProvider.GetService<GoogleStreetViewControl>();
        }

        #endregion

        /// <summary>
        /// Turning EnableGoogleStreetView on does not show anything by itself, because the
        /// properties handler only reacts when the flag becomes false. The image still appears only
        /// while IsActive is true.
        /// </summary>
        public void Invoke(MapPoint modelLastMouseMapPoint)
        {
            _properties.EnableGoogleStreetView = true;
            _lastMousePosition = modelLastMouseMapPoint;
            _throttleTimer.Invoke();
        }

        /// <summary>
        /// Builds a URL with fixed values, independent of the view model's camera and size:
        /// 300x150, heading angle or 0, pitch 0, fov 90. When isShow is true it also stores the
        /// point as the last position, but it does not request a refresh.
        /// </summary>
        public string GetStreetViewUrl(MapPoint point, double? angle = null, bool isShow = true, string apiKey = null)
        {
            if (isShow)
            {
                SetLastMousePosition(point);
            }

            var url = GetGoogleStreetUrl(point, 300, 150, point.X, point.Y, angle ?? 0, 0, 90, apiKey);

            return url;
        }

        /// <summary>
        /// Disabling the feature clears the image, forgets the point and removes the marker, so
        /// re-enabling shows nothing until a new point arrives.
        /// </summary>
        private void _properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(StreetViewPluginProperties.EnableGoogleStreetView) &&
                !_properties.EnableGoogleStreetView)
            {
                RemoveImage();
                _lastMousePosition = null;
                _mapVisualizer?.RemoveGraphicStreetView();
            }
        }

        /// <summary>
        /// Gives the bearing from p1 toward p2, measured from the +Y axis. For example, with p1 one
        /// unit east of p2 the vector is (1,0), AngleBetween gives 90, and adding 180 gives 270
        /// (west). AngleBetween returns values in (-180,180], so the result lies between 0 and 360.
        /// </summary>
        private double GetAngleBetweenPoints(MapPoint p1, MapPoint p2)
        {
            _logger.LogDebug("+ {0}; {1}", p1, p2);

            var p1Vector = new Vector(p1.X - p2.X, p1.Y - p2.Y);
            var p2Vector = new Vector(0, 1);

            var angle = Vector.AngleBetween(p1Vector, p2Vector) + 180;

            _logger.LogDebug("-");

            return Math.Round(angle);
        }


        private void GoogleStreetViewViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Fov) || e.PropertyName == nameof(Pitch) || e.PropertyName == nameof(Heading))
            {
                _throttleTimer.Invoke();
            }
            else if (e.PropertyName == nameof(IsActive))
            {
                // Switching off removes the image and marker but keeps _lastMousePosition, so
                // switching on again redraws at the same point.
                if (IsActive)
                {
                    ThrottleTimer.Invoke();
                }
                else
                {
                    RemoveImage();
                    _mapVisualizer?.RemoveGraphicStreetView();
                }
            }
        }

        /// <summary>
        /// Every button updates the stored point, but only the left button asks for a refresh.
        /// </summary>
        private void MapPluginOnMapMouseClick(MapPoint mapPoint, System.Windows.Point position, MouseButtonEventArgs e)
        {
            _lastMousePosition = mapPoint;
            if (e.ChangedButton == MouseButton.Left)
            {
                _throttleTimer.Invoke();
            }
        }

        /// <summary>
        /// Uses the view model's current size, heading, pitch and fov, with the same result as the
        /// overload that takes the point first.
        /// </summary>
        public string GetGoogleStreetUrl(string apiKey, MapPoint lastMousePosition)
        {
            return GetGoogleStreetUrl(ImageWidth, ImageHeight, lastMousePosition.X, lastMousePosition.Y, Heading, Pitch,
                Fov, apiKey);
        }

        /// <summary>
        /// The location comes from point's own X and Y, converted between the EsriConstants spatial
        /// references.
        /// </summary>
        public string GetGoogleStreetUrl(MapPoint point, int width, int height, double x, double y, double heading,
            double pitch, int fov, string apiKey)
        {
            //Přesun do WGS84
            var coords = CoordinateConverter.Convert(new[] { point.X, point.Y }, EsriConstants.SpatialReferenceSjtsk,
                EsriConstants.SpatialReferenceWgs84);

            //https://developers.google.com/maps/documentation/streetview/intro
            var data =
                $"https://maps.googleapis.com/maps/api/streetview" +
                $"?size={width}x{height}" +
                $"&location={coords[1].ToString(new CultureInfo("en-gb"))},{coords[0].ToString(new CultureInfo("en-gb"))}" +
                $"&heading={heading.ToString(new CultureInfo("en-gb"))}" + //151.78  
                $"&pitch={pitch.ToString(new CultureInfo("en-gb"))}" + //-0.76 
                $"&fov={fov}";


            // A null or blank key leaves the key parameter out of the URL.
            if (!string.IsNullOrWhiteSpace(apiKey)) data += "&key=" + apiKey;


            return data;
        }

        /// <summary>
        /// Needs OnImportsSatisfied to have run first, because it uses _expanderManager, _control
        /// and _properties.
        /// </summary>
        public void Initialized()
        {
            var expanderRegistration = _expanderManager.RegisterExpander(
                _control,
                "Google Street View",
                "/WELNEVEL.StreetViewPlugin;component/Images/street-view-solid.png",
                "HomeRibbonTab/InfoRibbonGroup/", 1,
                630, 800,
                new Tuple<string, int>("/WELNEVEL.StreetViewPlugin;component/Images/street-view-solid.png", 6));


            //bind na zobrazeni ribbonu
            expanderRegistration.ToggleButton.SetBinding(
                System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(nameof(IsActive))
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // Through the converter, the ribbon button is visible only while
            // EnableGoogleStreetView is true. The menu item below follows the same rule.
            expanderRegistration.ToggleButton.SetBinding(UIElement.VisibilityProperty,
                new Binding(nameof(StreetViewPluginProperties.EnableGoogleStreetView))
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
                });


            //bind na kontextové menu 
            expanderRegistration.MenuItem.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, new Binding(nameof(IsActive))
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            expanderRegistration.MenuItem.SetBinding(UIElement.VisibilityProperty,
                new Binding(nameof(StreetViewPluginProperties.EnableGoogleStreetView))
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()
                });


            // The context-menu point is the last right-button-down location. The command calls
            // SetImageSource directly, without the timer, and that call returns at once when the
            // toggle has just turned IsActive off.
            expanderRegistration.MenuItem.Command = new RelayCommand(async o =>
            {
                IsActive = !IsActive;
                _lastMousePosition = _mapPlugin.LastMouseRightButtonDownMapPoint;
                await SetImageSource();
            }, null);
        }

        /// <summary>
        /// Wraps the awaitable SetImageSource so it can be passed as the throttle timer's callback.
        /// </summary>
        private async void RefreshImage()
        {
            await SetImageSource();
        }

        public void RemoveImage()
        {
            ImageUrl = null;
        }

        public void SetLastMousePosition(MapPoint point)
        {
            _lastMousePosition = point;
        }

        private async Task SetImageSource()
        {
            // All three conditions must hold. If any of them fails, ImageUrl and the marker stay
            // as they are.
            if (!IsActive) return;
            if (!_properties.EnableGoogleStreetView) return;
            if (_lastMousePosition == null) return;

            ImageUrl = GetGoogleStreetUrl(ImageWidth, ImageHeight, _lastMousePosition.X,
                _lastMousePosition.Y,
                Heading, Pitch, Fov, _properties.GoogleStreetViewApiKey);

            // The marker is drawn at the same point with the same rounded Heading used in the URL.
            await _mapVisualizer.ShowSymbolStreetViewAsync(_lastMousePosition, Heading);
        }


        /// <summary>
        /// Numbers are formatted with en-GB so the decimal separator is a point, for example
        /// "14.42" and not "14,42", which keeps the comma between the two coordinates unambiguous.
        /// The second converted value is written before the first.
        /// </summary>
        public string GetGoogleStreetUrl(int width, int height, double x, double y, double heading, double pitch,
            int fov, string apiKey)
        {
            //Přesun do WGS84
            var coords = CoordinateConverter.Convert(new[] { x, y }, CoordinateConverter.EPSGCodes.SJTSK,
                CoordinateConverter.EPSGCodes.WGS84);

            //https://developers.google.com/maps/documentation/streetview/intro
            var data =
                $"https://maps.googleapis.com/maps/api/streetview" +
                $"?size={width}x{height}" +
                $"&location={coords[1].ToString(new CultureInfo("en-gb"))},{coords[0].ToString(new CultureInfo("en-gb"))}" +
                $"&heading={heading.ToString(new CultureInfo("en-gb"))}" + //151.78  
                $"&pitch={pitch.ToString(new CultureInfo("en-gb"))}" + //-0.76 
                $"&fov={fov}";


            if (!string.IsNullOrWhiteSpace(apiKey)) data += "&key=" + apiKey;


            return data;
        }


        /// <summary>
        /// Same result as GetGoogleStreetUrl(apiKey, point), with the arguments in the other order.
        /// </summary>
        public string GetGoogleStreetUrl(MapPoint lastMousePosition, string googleStreetViewApiKey)
        {
            return GetGoogleStreetUrl(ImageWidth, ImageHeight, lastMousePosition.X, lastMousePosition.Y, Heading, Pitch,
                Fov, googleStreetViewApiKey);
        }

        /// <summary>
        /// Does nothing until a point has been stored. The converted coordinates go into the cbll
        /// parameter in the same order as in the image URL.
        /// </summary>
        private void OpenStreeViewInBrowser()
        {
            if (_lastMousePosition != null)
            {
                //Přesun do WGS84
                var coords = CoordinateConverter.Convert(new[] { _lastMousePosition.X, _lastMousePosition.Y },
                    CoordinateConverter.EPSGCodes.SJTSK,
                    CoordinateConverter.EPSGCodes.WGS84);


                var url = "http://maps.google.com/maps?q=&layer=c&cbll=" +
                          coords[1].ToString(new CultureInfo("en-gb")) + "," +
                          coords[0].ToString(new CultureInfo("en-gb"));

                // UseShellExecute is needed so the system opens the URL with its default handler
                // instead of trying to run it as an executable.
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
        }

        #region Commands

        public ICommand OpenStreetViewInBrowserCmd
        {
            get
            {
                // Created on first access and reused, so bindings always receive the same command
                // instance.
                if (_openStreetViewInBrowserCmd == null)
                {
                    _openStreetViewInBrowserCmd = new RelayCommand(param => { OpenStreeViewInBrowser(); }, null);
                }

                return _openStreetViewInBrowserCmd;
            }
        }

        public ICommand SetFOVCmd
        {
            get
            {
                if (_setFovCmd == null)
                {
                    _setFovCmd = new RelayCommand(param =>
                    {
                        var direction = -1;

                        // The parameter must parse as an integer: 0 narrows the view by 10 and 1
                        // widens it by 10. A null parameter or any other value changes nothing.
                        // The Fov setter then requests a throttled refresh.
                        if (param != null && int.TryParse(param.ToString(), out direction))
                        {
                            if (direction == 0)
                            {
                                Fov -= 10;
                            }
                            else if (direction == 1)
                            {
                                Fov += 10;
                            }
                        }
                    }, null);
                }

                return _setFovCmd;
            }
        }

        #endregion
    }
}
