/*
 * Drives a panel that shows a static street-level panorama image for a projected map point and
 * keeps a marker on the map in step with it. Map clicks, Invoke and the context-menu command store
 * the point in _lastMousePosition, and changes to Heading, Pitch, Fov or IsActive request a
 * refresh through the throttle timer. SetImageSource builds the image URL for the stored point and
 * places the map symbol. URL building converts S-JTSK coordinates to WGS84, turns the view values
 * into radians and formats numbers with a fixed culture. Turning the feature off in the settings,
 * or deactivating the panel, clears the image and the map graphic.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Telerik.Windows.Controls;

namespace WELNEVEL.StreetViewPlugin;

public partial class MapyCzPanoramaViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification, IPanorama
{
    private readonly ILogger<MapyCzPanoramaViewModel> _logger;
    private readonly IServiceProvider _serviceProvider;

    private MapyCzPanoramaControl _control;

    private IExpanderManager _expanderManager;

    private IMapPlugin _mapPlugin;

    private MapVisualizer _mapVisualizer;

    private StreetViewPluginProperties _properties;

    private ThrottleTimer _throttleTimer;

    /// <summary>
    /// This is the projected point the panorama is shown for. Null makes SetImageSource return
    /// early and makes the browser command fall back to ImageUrl.
    /// </summary>
    private MapPoint _lastMousePosition;
    private double _heading;

    private double _pitch;

    private string _imageUrl;

    private bool _isActive;

    /// <summary>
    /// The default of 3 maps to about 1.492 rad in ToFovRadians, close to the widest view.
    /// </summary>
    private int _fov = 3;

    private ICommand _openPanoramaInBrowserCmd;

    private ICommand _setFovCmd;

    /// <summary>
    /// Upper bound for each image side; it is also used for both sides of the full-size URL.
    /// </summary>
    private const int MaxImageDim = 1024;

    private const double MaxFovRad = 1.57;

    /// <summary>
    /// An async void wrapper, so SetImageSource can be started where nothing awaits it; no caller
    /// receives the task or its exceptions.
    /// </summary>
    private async void RefreshImage()
    {
        await SetImageSource();
    }

    /// <summary>
    /// Requested image size in pixels; it is passed into every URL built here before the 1024 cap
    /// applies.
    /// </summary>
    public int ImageHeight { get; set; } = 200;


    public int ImageWidth { get; set; } = 400;

    public event PropertyChangedEventHandler PropertyChanged;

    // Helper: degrees -> radians
    static double DegToRad(double deg) => deg * Math.PI / 180.0;

    // Helper: normalize to 0..359.xx degrees
    static double NormalizeHeadingDeg(double deg)
    {
        double d = deg % 360.0;
        // % keeps the sign of the dividend, so -90 stays -90 and is lifted to 270 here, while 725
        // gives 5.
        if (d < 0) d += 360.0;
        return d;
    }

    // Convert heading degrees -> yaw radians for the API
    static double ToYawRadians(double headingDeg) => DegToRad(NormalizeHeadingDeg(headingDeg));

    // Convert pitch degrees -> pitch radians for the API
    static double ToPitchRadians(double pitchDeg)
    {
        // Clamp to [-180,180] first
        double clamped = Math.Clamp(pitchDeg, -180.0, 180.0);
        double rad = DegToRad(clamped);
        // After the degree clamp, this only guards the radian range; 45 degrees gives about 0.785.
        return Math.Clamp(rad, -Math.PI, Math.PI);
    }

    // Convert integer FOV (2..20) to radians (smaller positive wide, larger narrow)
    // Map: 20 -> 0.16 rad (narrow), 2 -> 1.57 rad (wide). Linear between.
    static double ToFovRadians(int fovUnits)
    {
        int clamped = Math.Clamp(fovUnits, 2, 20);
        double minRad = 0.16;           // smallest FOV (narrow)
        double maxRad = MaxFovRad;      // largest FOV (wide)
        // linear interpolation: fovUnits=2 -> maxRad, fovUnits=20 -> minRad
        double t = (clamped - 2.0) / (20.0 - 2.0); // 0..1
        // Worked values: Fov 3 gives t = 1/18 and rad ≈ 1.57 - 0.0556 * 1.41 ≈ 1.492; Fov 11 gives
        // 0.865; Fov 20 gives 0.16.
        double rad = maxRad - t * (maxRad - minRad);
        // final numeric safe-clamp
        if (rad < minRad) rad = minRad;     // never below 0.16
        return Math.Round(rad, 3);
    }

    public int Fov
    {
        get => _fov;
        set
        {
            // Values are clamped, so 25 becomes 20. The change is raised even when the stored
            // value stays the same, so a press at a limit still notifies.
            _fov = Math.Clamp(value, 2, 20);
            PropertyChanged.Raise(() => Fov);
        }
    }

    public double Heading
    {
        get => _heading;
        set
        {
            // Rounded to whole degrees with Math.Round's default to-even rule, so 89.6 becomes 90
            // and 2.5 becomes 2.
            _heading = Math.Round(value);

            PropertyChanged.Raise(() => Heading);
        }
    }

    public double Pitch
    {
        get => _pitch;
        set
        {
            // Uses the same whole-degree rounding as Heading.
            _pitch = Math.Round(value);

            PropertyChanged.Raise(() => Pitch);
        }
    }
    public string ImageUrl
    {
        get => _imageUrl;
        set
        {
            _imageUrl = value;

            PropertyChanged.Raise(() => ImageUrl);
        }
    }

    public bool IsActive
    {
        get => _isActive;
        set
        {
            _isActive = value;

            PropertyChanged.Raise(() => IsActive);
        }
    }

    public ThrottleTimer ThrottleTimer => _throttleTimer;

    public MapyCzPanoramaViewModel(IServiceProvider serviceProvider, ILogger<MapyCzPanoramaViewModel> logger)
    {
        // Only the injected services are stored here. The control, managers, properties and timer
        // are used later without being set here, so they must exist before Initialized or any
        // refresh runs.
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public void Invoke(MapPoint modelLastMouseMapPoint)
    {
        // Turning the setting on makes the ribbon button and menu item visible through their
        // bindings, then a throttled refresh is requested.
        _properties.EnableMapyCzPanorama = true;

        _lastMousePosition = modelLastMouseMapPoint;

        _throttleTimer.Invoke();
    }

    public string GetPanoramaUrl(MapPoint point, double? angle = null, bool isShow = true, string? apiKey = null)
    {
        // Passing isShow as false only builds a URL and leaves the stored point unchanged.
        if (isShow)
        {
            SetLastMousePosition(point);
        }

        if (angle != null)
        {
            // A numeric angle selects the heading overload, which sends yaw in radians with pitch
            // fixed at 0.
            return GetMapyCzPanoramaUrl(ImageWidth, ImageHeight, point.X, point.Y, angle.Value, 0, Fov, apiKey);
        }


        // Without an angle, the named yawMode argument selects the string overload, which sends
        // the literal value auto as yaw.
        return GetMapyCzPanoramaUrl(
            ImageWidth, ImageHeight,
            point.X,
            point.Y,
            yawMode: "auto",
            pitch: 0,
            fov: Fov,
            apiKey: apiKey
        );
    }

    public void Initialized()
    {
        // Registers the panel; the returned data carries the ribbon toggle button and a menu item
        // that are bound below. _expanderManager, _control and _properties must already be set.
        var data = _expanderManager.RegisterExpander(_control, "Seznam Panorama", "/WELNEVEL.StreetViewPlugin;component/Images/street-view-solid.png", "HomeRibbonTab/InfoRibbonGroup/", 2, 630, 800,
            new Tuple<string, int>("/WELNEVEL.StreetViewPlugin;component/Images/street-view-solid.png", 6));

        // The toggle button and menu item check states are both bound two-way to IsActive, so
        // clicking either one sets IsActive and its handler refreshes or clears the image.
        data.ToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsActive")
        {
            Source = this,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });

        // The button is hidden whenever the setting is false, through the standard
        // Boolean-to-Visibility converter.
        data.ToggleButton.SetBinding(UIElement.VisibilityProperty, new Binding("EnableMapyCzPanorama")
        {
            Source = _properties,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new BooleanToVisibilityConverter()
        });

        data.MenuItem.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, new Binding("IsActive")
        {
            Source = this,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });

        data.MenuItem.SetBinding(UIElement.VisibilityProperty, new Binding("EnableMapyCzPanorama")
        {
            Source = _properties,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new BooleanToVisibilityConverter()
        });

        // Toggles IsActive, takes the point of the last right mouse press and refreshes at once
        // with no throttling. If the toggle has just switched the panel off, SetImageSource
        // returns immediately.
        data.MenuItem.Command = new RelayCommand(async _ =>
        {
            IsActive = !IsActive;

            _lastMousePosition = _mapPlugin.LastMouseRightButtonDownMapPoint;

            await SetImageSource();
        });
    }

    public void RemoveImage()
    {
        ImageUrl = null;
    }

    public void SetLastMousePosition(MapPoint point)
    {
        _lastMousePosition = point;
    }

    void _properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(_properties.EnableMapyCzPanorama))
        {
            // Only disabling acts here: the image, the stored point and the map graphic are
            // cleared, so after re-enabling, a new point is needed before anything shows.
            if (!_properties.EnableMapyCzPanorama)
            {
                RemoveImage();
                _lastMousePosition = null;
                _mapVisualizer?.RemoveGraphicPanorama();
            }
        }
    }

    void MapyCzPanoramaViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Fov) || e.PropertyName == nameof(Pitch) || e.PropertyName == nameof(Heading))
        {
            // Any change to a view parameter asks for a throttled refresh, including a Fov set
            // that clamps to the same value.
            _throttleTimer.Invoke();
        }

        if (e.PropertyName == nameof(IsActive))
        {
            if (IsActive)
            {
                ThrottleTimer.Invoke();
            }
            else
            {
                // Deactivating keeps the stored point, so reactivating refreshes at the same
                // place.
                RemoveImage();
                _mapVisualizer?.RemoveGraphicPanorama();
            }
        }
    }

    void MapPluginOnMapMouseClick(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
    {
        _lastMousePosition = mapPoint;

        // Every button updates the stored point, but only a left click requests a refresh; points
        // from other clicks are used by the next refresh.
        if (e.ChangedButton == MouseButton.Left)
        {
            _throttleTimer.Invoke();
        }
    }

    double GetAngleBetweenPoints(MapPoint p1, MapPoint p2)
    {
        var vPointDir = new Vector(p1.X - p2.X, p1.Y - p2.Y);
        var vY = new Vector(0.0, 1.0);

        // Vector.AngleBetween returns signed degrees in -180..180, so adding 180 gives 0..360.
        // With p1 directly north of p2 the vectors match and the result is 180.
        return Math.Round(Vector.AngleBetween(vPointDir, vY) + 180.0);
    }

    private async Task SetImageSource()
    {
        // All three guards must pass: the panel is active, the feature is enabled and a point is
        // stored.
        if (!IsActive)
        {
            return;
        }

        if (!_properties.EnableMapyCzPanorama)
        {
            return;
        }

        if (_lastMousePosition == null)
        {
            return;
        }

        // Heading is a double, so the numeric-heading overload runs; the API key is read from the
        // settings on every refresh.
        ImageUrl = GetMapyCzPanoramaUrl(ImageWidth, ImageHeight, _lastMousePosition.X, _lastMousePosition.Y,
            Heading, Pitch, Fov, _properties.MapyCzPanoramaApiKey);

        // The map symbol is placed after ImageUrl is set, at the same point and heading.
        await _mapVisualizer.ShowSymbolPanoramaAsync(_lastMousePosition, Heading);
    }

    // Note on unit conventions (IMPORTANT):
    // - heading: degrees (0..359.99)
    // - pitch:  degrees (-180..180)
    // - fov (VM):  integer 2..20 (small -> wide, large -> narrow)

    static void ClampImageSize(ref int width, ref int height)
    {
        // Each side is capped on its own, so 2000x300 becomes 1024x300 and the aspect ratio can
        // change.
        width = Math.Min(width, MaxImageDim);
        height = Math.Min(height, MaxImageDim);
    }

    static string BuildStaticPanoUrlCommon(double lon, double lat, string yawParam, double pitchRad, double fovRad,
        int width, int height, int radius, string lang, string apiKey, bool debug)
    {
        // Every decimal goes through UrlCulture, so a decimal-comma current culture cannot change
        // the query values.
        var url = "https://api.mapy.cz/v1/static/pano" +
                  $"?width={width}&height={height}" +
                  $"&lon={lon.ToString(UrlCulture)}&lat={lat.ToString(UrlCulture)}" +
                  $"&yaw={yawParam}" +
                  $"&pitch={pitchRad.ToString(UrlCulture)}" +
                  $"&fov={fovRad.ToString(UrlCulture)}" +
                  $"&radius={radius}" +
                  $"&lang={lang}";

        // The key is appended only when it has text.
        if (!string.IsNullOrWhiteSpace(apiKey))
        {
            url += "&apikey=" + apiKey;
        }

        if (debug)
            url += "&debug=true";

        return url;
    }

    public string GetMapyCzPanoramaUrl(
        int width,
        int height,
        double x,
        double y,
        string yawMode,
        double pitch,
        int fov,
        string apiKey,
        int radius = 50,
        string lang = "cs",
        bool debug = false)
    {
        // convert coordinates
        var geographic = CoordinateConverter.Convert(new[] { x, y }, CoordinateConverter.EPSGCodes.SJTSK_EPSG102067, CoordinateConverter.EPSGCodes.WGS84_EPSG4326);
        // The first converted value is sent as lon and the second as lat.
        double lon = geographic[0];
        double lat = geographic[1];

        ClampImageSize(ref width, ref height);

        // Prepare units for API
        double pitchRad = ToPitchRadians(pitch);   // pitch degs -> radians
        double fovRad = ToFovRadians(fov);         // fov ints -> 1.57 .. 0.16 rad (smaller -> wider)

        return BuildStaticPanoUrlCommon(lon, lat, yawMode, pitchRad, fovRad, width, height, radius, lang, apiKey, debug);
    }

    public string GetMapyCzPanoramaUrl(int width, int height, double x, double y, double heading, double pitch,
        int fov, string apiKey)
    {
        // convert coordinates
        var geographic = CoordinateConverter.Convert(new[] { x, y }, CoordinateConverter.EPSGCodes.SJTSK_EPSG102067, CoordinateConverter.EPSGCodes.WGS84_EPSG4326);

        ClampImageSize(ref width, ref height);

        double yawRad = ToYawRadians(heading);
        double pitchRad = ToPitchRadians(pitch);
        double fovRad = ToFovRadians(fov);

        // Radius 50, language cs and no debug flag are fixed here, matching the other overload's
        // defaults.
        return BuildStaticPanoUrlCommon(geographic[0], geographic[1], yawRad.ToString(UrlCulture), pitchRad, fovRad,
            width, height, 50, "cs", apiKey, false);
    }

    /// <summary>
    /// Generates a static panorama image URL of the maximum size for the given view.
    /// </summary>
    /// <param name="x">Projected X coordinate</param>
    /// <param name="y">Projected Y coordinate</param>
    /// <param name="headingDeg">Heading/yaw in degrees</param>
    /// <param name="pitchDeg">Pitch in degrees [-180..180]</param>
    /// <param name="fovDeg">FOV units [2..20]</param>
    /// <param name="z">Not used</param>
    /// <param name="ovl">Not used</param>
    /// <param name="newest">Not used</param>
    /// <returns>URL of the static panorama image</returns>
    public string GetMapyCzBrowserUrl(double x, double y, double headingDeg, double pitchDeg, int fovDeg,
        int z = 17, int ovl = 8, bool newest = true)
    {
        // Builds the 1024x1024 static image URL, not a map-site link. The null check lets it run
        // even when no settings object is present.
        var apiKey = _properties?.MapyCzPanoramaApiKey;
        return GetMapyCzPanoramaUrl(MaxImageDim, MaxImageDim, x, y, headingDeg, pitchDeg, fovDeg, apiKey);
    }

    public string GetMapyCzBrowserUrl(double x, double y, double headingDeg, int fovUnits, long? pid = null,
        int newest = 0, int z = 19, int ovl = 8)
    {
        // Convert coordinates
        var gps = CoordinateConverter.Convert(new[] { x, y },
            CoordinateConverter.EPSGCodes.SJTSK_EPSG102067,
            CoordinateConverter.EPSGCodes.WGS84_EPSG4326);

        var yawRad = ToYawRadians(headingDeg);
        var fovRad = ToFovRadians(fovUnits);

        var url = "https://mapy.com/cs/zakladni?";

        if (pid.HasValue)
        {
            // When pid is given it comes first and carries its own trailing ampersand, so the
            // fixed parameters can follow.
            url += $"pid={pid.Value}&";
        }

        // Yaw and FOV are sent in radians here too, with the WGS84 pair as x and y.
        url +=
            $"newest={newest}" +
            $"&yaw={yawRad.ToString(UrlCulture)}" +
            $"&fov={fovRad.ToString(UrlCulture)}" +
            $"&x={gps[0].ToString(UrlCulture)}" +
            $"&y={gps[1].ToString(UrlCulture)}" +
            $"&z={z}" +
            $"&ovl={ovl}";

        return url;
    }

    /// <summary>
    /// en-GB uses a dot as the decimal separator, which keeps numbers in the query independent of
    /// the current culture.
    /// </summary>
    static readonly CultureInfo UrlCulture = new CultureInfo("en-GB");

    void OpenPanoramaInBrowser()
    {
        if (_lastMousePosition != null)
        {
            // With four arguments this call binds to the map-site overload; the static-image
            // overload would also need a pitch.
            string url = GetMapyCzBrowserUrl(_lastMousePosition.X, _lastMousePosition.Y,
                Heading, Fov);


            // UseShellExecute lets the operating system open the URL with its default handler.
            Process.Start(new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true // required to open in browser
            });
        }
        else if (!string.IsNullOrWhiteSpace(ImageUrl))
        {
            // With no stored point, the current image URL is opened instead, if there is one.
            Process.Start(new ProcessStartInfo
            {
                FileName = ImageUrl,
                UseShellExecute = true // required to open in browser
            });
        }
    }

    /// <summary>
    /// Open panorama in default browser
    /// </summary>
    public ICommand OpenPanoramaInBrowserCmd =>
        _openPanoramaInBrowserCmd ?? (_openPanoramaInBrowserCmd = new RelayCommand(param =>
        {
            OpenPanoramaInBrowser();
        }));

    public ICommand SetFOVCmd =>
        _setFovCmd ?? (_setFovCmd = new RelayCommand(param =>
        {
            var fov = -1;

            if (param != null)
            {
                var valid = int.TryParse(param.ToString(), out fov);

                if (valid)
                {
                    // Parameter 0 raises Fov, narrowing the view, and 1 lowers it, widening it.
                    // Other numbers and unparseable text do nothing, and the setter keeps the
                    // result within 2..20.
                    if (fov == 0)
                    {
                        Fov = Fov + 1;
                    }
                    else if (fov == 1)
                    {
                        Fov = Fov - 1;
                    }
                }
            }
        }));
}
