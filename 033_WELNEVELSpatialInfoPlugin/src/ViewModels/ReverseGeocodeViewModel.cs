/*
 * Reverse geocodes the map cursor position against every configured locator and writes each result
 * back onto the shared ReverseGeocode entries. Map mouse-move events update CurrentLocation and
 * fire a throttle timer, which runs DoFind; DoFind queries each entry and then refreshes the view
 * and the maptip. Entries with the Nisizs profile are queried by a hand-built HTTP request, and
 * all other entries go through their Locator object. Failures are counted per entry by SetError
 * and reset by ClearErrorCount on success. OnImportsSatisfied must run before any map event
 * arrives, because it resolves the services, creates the timer and subscribes to mouse moves.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Input;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.Models.NIS;

namespace WELNEVEL.SpatialInfoPlugin.ViewModels;

public class ReverseGeocodeViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<ReverseGeocodeViewModel> _logger;

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// These null! fields are all assigned in OnImportsSatisfied, so no member that reads them may
    /// run before that call.
    /// </summary>
    private SpatialInfoPluginProperties _properties = null!;

    private SpatialInfoPlugin _spatialInfoPlugin = null!;
    private IControlManager _controlManager = null!;
    /// <summary>
    /// Holds the last cursor position. DoFind reads it again for every entry, so a move during an
    /// await can give later entries a newer point.
    /// </summary>
    private MapPoint? _currentLocation;
    /// <summary>
    /// Captured in the constructor, so view refreshes queued from DoFind run on the thread that
    /// built this view model.
    /// </summary>
    private readonly Dispatcher _dispatcher;
    /// <summary>
    /// Replaced in PropertiesOnCommonPropertiesUpdated so that a changed ReverseGeocodeInterval
    /// takes effect.
    /// </summary>
    private ThrottleTimer? _doFindThrottleTimer;
    private IMapPlugin _mapWindow = null!;
    private INotificationManager _notificationManager = null!;

    public MapPoint? CurrentLocation
    {
        get => _currentLocation;
        set
        {
            _currentLocation = value;
            PropertyChanged.Raise(() => CurrentLocation);
        }
    }

    /// <summary>
    /// Counts upcoming mouse moves that update CurrentLocation without starting a lookup. Each such
    /// move takes one off; for example, a value of 2 skips the next two moves and the third fires
    /// the timer.
    /// </summary>
    public int MoveMapDisabledCount { get; set; }

    public ReverseGeocodeViewModel(IServiceProvider serviceProvider, ILogger<ReverseGeocodeViewModel> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;

        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    private void _mapWindow_MapMouseMove(MapPoint? position, MouseEventArgs mouseEventArgs)
    {
        CurrentLocation = position;

        if (MoveMapDisabledCount > 0)
        {
            MoveMapDisabledCount--;
            return;
        }

        // The timer is non-null here because OnImportsSatisfied creates it before subscribing this
        // handler.
        _doFindThrottleTimer!.Invoke();
    }

    private void ClearErrorCount(ReverseGeocode geocode)
    {
        geocode.ErrorCount=0;
    }

    /// <summary>
    /// Runs on each throttle tick: a reset pass, then the Locator-based entries, then the Nisizs
    /// entries over HTTP. Each entry's result is awaited one after another, not in parallel.
    /// </summary>
    private async Task DoFind()
    {
        //reset maptips
        _properties.ReverseGeocodes.ForEach(geocode =>
        {
            geocode.Result = " - ";
            geocode.ResultGeometry = null;

            geocode.CancellationTokenSource?.Cancel();
            geocode.CancellationTokenSource = new CancellationTokenSource();
        });

        _spatialInfoPlugin.ReverseGeocodeView.View.Refresh();
        _spatialInfoPlugin.SetMaptip();

        // The query is lazy, so IsUseGeocode reads the current scale and expander state while the
        // loop is enumerating.
        var geocodes = _properties.ReverseGeocodes.Where(geocode =>
            geocode.LocatorProfile != LocatorProfile.Nisizs && IsUseGeocode(geocode));
        foreach (var geocode in geocodes)
        {
            // With no cursor position, no request is made and the entry keeps the " - " from the
            // reset pass.
            if (CurrentLocation != null)
            {
                var stopwatch = new Stopwatch();
                stopwatch?.Start();

                var parameters = new ReverseGeocodeParameters { MaxDistance = geocode.Distance };
                // Keeps the source this request used, so the catch block can tell whether a newer
                // run has already replaced it.
                var cancellationTokenSource = geocode.CancellationTokenSource;
                try
                {
                    var results =
                        await geocode.Locator.ReverseGeocodeAsync(CurrentLocation, parameters,
                            geocode.CancellationTokenSource!.Token);
                    ClearErrorCount(geocode);
                    // Takes the highest-scoring candidate; result is null when the locator returns
                    // nothing.
                    var result = results.MaxBy(x => x.Score);
                    // A chosen field other than "-" shows just that one attribute. If the
                    // attribute is absent, the reset values " - " and null remain.
                    if (geocode.SelectedAddressField != "-" && geocode.SelectedAddressField != null)
                    {
                        if (result != null && result.Attributes.TryGetValue(geocode.SelectedAddressField, out var dataValue))
                        {
                            if (dataValue != null)
                            {
                                var val = Convert.ToString(dataValue);
                                geocode.Result = string.IsNullOrEmpty(val) ? " - " : val;
                                // Geometry is kept only for a non-empty value and only when
                                // IsShowGraphic is set.
                                geocode.ResultGeometry = string.IsNullOrEmpty(val) ? null :
                                    geocode.IsShowGraphic ? result.DisplayLocation : null;
                            }
                            else
                            {
                                geocode.Result = " - ";
                                geocode.ResultGeometry = null;
                            }
                        }
                    }
                    else
                    {
                        // Without a template text, the locator's label is shown, or " - " when
                        // there is no candidate.
                        if (string.IsNullOrWhiteSpace(geocode.Text))
                        {
                            geocode.Result =  result?.Label ?? " - ";
                            geocode.ResultGeometry = geocode.IsShowGraphic ? result?.DisplayLocation : null;
                        }
                        else
                        {
                            geocode.Result =  TemplateResolver.ResultTemplate(result?.Attributes, geocode.Text);
                            geocode.ResultGeometry = geocode.IsShowGraphic ? result?.DisplayLocation : null;
                            // Resolved text that still contains both '{' and '}' is shown as " - "
                            // with no geometry, unless IsVisibleEmptyResult is set.
                            if (geocode.Result.Contains("{") && geocode.Result.Contains("}") &&
                                !geocode.IsVisibleEmptyResult)
                            {
                                geocode.Result = " - ";
                                geocode.ResultGeometry = null;
                            }
                        }


                    }

                    _spatialInfoPlugin.SetMaptip();
                }
                catch (TaskCanceledException)
                {
                    geocode.Result = " - ";
                    geocode.ResultGeometry = null;

                    _logger.LogDebug("locator canceled");
                    // The source is renewed only if it is still the one this request used; if a
                    // newer tick already replaced it, that newer token stays live.
                    if (geocode.CancellationTokenSource == cancellationTokenSource)
                    {
                        geocode.CancellationTokenSource?.Cancel();
                        geocode.CancellationTokenSource = new CancellationTokenSource();
                    }
                }
                catch (Exception ex)
                {
                    geocode.Result = " - ";
                    geocode.ResultGeometry = null;

                    // A BadRequest response for a Nisizs entry is only logged at debug level and
                    // does not count toward the error limit.
                    if (ex is WebException { Response: HttpWebResponse httpWebResponse } && 
                        httpWebResponse.StatusCode == HttpStatusCode.BadRequest && geocode.LocatorProfile == LocatorProfile.Nisizs)
                    {
                        _logger.LogDebug("locator failed, url:{0} error:{1}", geocode.Locator.Uri.ToString(), httpWebResponse.StatusCode);
                    }
                    else
                    {
                        _logger.LogError("locator failed, url:{0} error:{1}", geocode.Locator.Uri.ToString(), ex);
                        SetError(geocode);
                    }
                    
                }

                stopwatch?.Stop();
                _logger.LogDebug($"geocode:{geocode.Url}  elapsed:{stopwatch?.ElapsedMilliseconds} ms");

                // Queued without waiting, so the refresh runs on the dispatcher thread after this
                // entry's result is written.
                _dispatcher.BeginInvoke((Action)(() =>
                {
                    _spatialInfoPlugin.ReverseGeocodeView.View.Refresh();
                }));
            }
        }

        //NIS specifics
        using var geocodesNis = _properties.ReverseGeocodes.Where(geocode =>
            geocode.LocatorProfile == LocatorProfile.Nisizs && IsUseGeocode(geocode)).GetEnumerator();

        while (geocodesNis.MoveNext())
        {
            var geocode = geocodesNis.Current;
            // The token is taken once, before the request, and falls back to None if the entry has
            // no source.
            var cancellationToken = geocode.CancellationTokenSource?.Token ?? CancellationToken.None;
            if (CurrentLocation != null)
            {
                try
                {
                    var url = geocode.Url ??"";
                    if (!url.Contains("reverseGeocode"))
                    {
                        // Appends the endpoint with or without a slash, depending on how the URL
                        // ends. For example, ".../GeocodeServer/" becomes
                        // ".../GeocodeServer/reverseGeocode", and a URL that already contains
                        // "reverseGeocode" is left unchanged.
                        url += url.LastOrDefault() == '/' ? "reverseGeocode" : "/reverseGeocode";
                    }

                    // The en-gb culture gives a dot decimal separator whatever the thread culture
                    // is. For example, X = -742000.5 is written as "-742000.5", followed by Y and
                    // the WKID_5514 constant.
                    url += $"?location={CurrentLocation.X.ToString(new CultureInfo("en-gb"))},{CurrentLocation.Y.ToString(new CultureInfo("en-gb"))},{CRSConstants.WKID_5514}";
                    url += string.IsNullOrEmpty(geocode.Token) ? "" : "&token=" + geocode.Token;
                    // The distance parameter is sent only when it is positive, so 0 leaves the
                    // search radius to the server.
                    if (geocode.Distance > 0)
                    {
                        url += $"&distance={geocode.Distance}";
                    }

                    // Create yields an HttpWebRequest only for http and https URLs; any other
                    // scheme makes the entry show " - ".
                    if (WebRequest.Create(url) is not HttpWebRequest httpWebRequest)
                    {
                        geocode.Result = " - ";
                        geocode.ResultGeometry = null;
                        _spatialInfoPlugin.SetMaptip();
                        continue;
                    }

                    // Sets a 2000 ms timeout on the request.
                    httpWebRequest.Timeout = 2000;
                    using(var response = await httpWebRequest.GetResponseAsync())
                    {
                        // Cancellation is checked only once the response has arrived. A response
                        // for a superseded tick is discarded and leaves the reset values in place.
                        if (response != null && !cancellationToken.IsCancellationRequested)
                        {
                            ClearErrorCount(geocode);
                            using (var stream = new StreamReader(response.GetResponseStream()))
                            {
                                var responseStream = stream.ReadToEnd();
                                var result = JsonConvert.DeserializeObject<NISGeocodeResultDTO>(responseStream);
                                MapPoint? location = null;
                                if (result?.location != null)
                                {
                                    // The point is built from the returned x and y alone, without
                                    // a spatial reference.
                                    location = new MapPoint(result.location.x, result.location.y);
                                }

                                if (geocode.SelectedAddressField != "-" && geocode.SelectedAddressField != null)
                                {
                                    // Looks up the chosen field among the returned address pairs
                                    // by exact key; a missing key gives null.
                                    var dataValue = result.address
                                        .FirstOrDefault(pair => pair.Key == geocode.SelectedAddressField).Value;
                                   
                                    if (dataValue != null)
                                    {
                                        var val = Convert.ToString(dataValue);
                                        geocode.Result = string.IsNullOrEmpty(val) ? " - " : val;
                                        // Here the geometry is cleared when the raw response text
                                        // is empty, not when the chosen value is empty.
                                        geocode.ResultGeometry = string.IsNullOrEmpty(responseStream) ? null :
                                            geocode.IsShowGraphic ? location : null;
                                    }
                                    else
                                    {
                                        geocode.Result = " - ";
                                        geocode.ResultGeometry = null;
                                    }
                                }
                                else
                                {
                                    // The template is resolved against the returned address pairs,
                                    // using the same brace rule as the Locator branch.
                                    geocode.Result =  TemplateResolver.ResultTemplate(result.address, geocode.Text);
                                    geocode.ResultGeometry = geocode.IsShowGraphic ? location : null;

                                    if (geocode.Result.Contains("{") && geocode.Result.Contains("}") &&
                                        !geocode.IsVisibleEmptyResult)
                                    {
                                        geocode.Result = " - ";
                                        geocode.ResultGeometry = null;
                                    }
                                }

                                _spatialInfoPlugin.SetMaptip();
                            }
                        }
                    }   
                }
                catch (Exception e)
                {
                    geocode.Result = " - ";
                    
                    // BadRequest responses are logged at debug level only; every other failure is
                    // logged as an error and counted by SetError.
                    if (e is WebException { Response: HttpWebResponse httpWebResponse } && 
                        httpWebResponse.StatusCode == HttpStatusCode.BadRequest && geocode.LocatorProfile == LocatorProfile.Nisizs)
                    {
                        _logger.LogDebug("locator failed, url:{0} error:{1}", geocode.Locator.Uri, httpWebResponse.StatusCode);
                    }
                    else
                    {
                        _logger.LogError("locator failed, url:{0} error:{1}", geocode.Locator.Uri, e.Message);
                        SetError(geocode);
                    }

                    geocode.ResultGeometry = null;
                    _spatialInfoPlugin.SetMaptip();
                }

                _dispatcher.BeginInvoke((Action)(() =>
                {
                    _spatialInfoPlugin.ReverseGeocodeView.View.Refresh();
                }));
            }
        }
    }

    /// <summary>
    /// Gives the planar Euclidean distance in the points' own coordinate units, with no projection
    /// handling. For example, (0,0) to (3,4) gives 5.
    /// </summary>
    private double GetDistance(MapPoint p1, MapPoint p2)
    {
        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
    }

    private bool IsBaseNISIZS(string? url)
    {
        return url?.Trim('/')?.Split('/')?.LastOrDefault()?.ToLower() == "geocodeserver";
    }

    private bool IsUseGeocode(ReverseGeocode geocode)
    {
        // The scale is read before IsUse is checked, so every call asks the map for its scale.
        double scale = _mapWindow.GetScale();

        if (!geocode.IsUse)
            return false; //isNotUse

        if (geocode.IsMaptip)
        {
            // Both bounds require MaxScale < scale < MinScale. For example, with MinScale 50000
            // and MaxScale 1000, a scale of 10000 passes and 60000 fails.
            if (geocode.MaxScale.HasValue && geocode.MinScale.HasValue)
                return geocode.MaxScale < scale && geocode.MinScale > scale;

            if (geocode.MinScale.HasValue)
                return scale < geocode.MinScale;

            if (geocode.MaxScale.HasValue)
                return geocode.MaxScale < scale;

            return true;
        }

        if (!geocode.IsMaptip)
        {
            // Entries that are not maptips are queried only while the spatial-info expander is
            // open or the map window reports its left expander minimised.
            if (_spatialInfoPlugin.SpatialInfoExpander.IsExpanded)
                return true;

            if (_mapWindow.IsMinimalizeLeftExpander)
                return true;

            return false;
        }

        return true;
    }

    private void PropertiesOnCommonPropertiesUpdated()
    {
        // Uses an interval of at least 250 ms; for example, a configured 100 becomes 250.
        _doFindThrottleTimer =
            new ThrottleTimer(Math.Max(_properties.ReverseGeocodeInterval, 250),
                async void () => { await DoFind(); });
    }

    /// <summary>
    /// Counts a failure for one entry; a successful call resets the count through ClearErrorCount.
    /// </summary>
    private void SetError(ReverseGeocode geocode)
    {
        geocode.ErrorCount++;

        // The rules below apply only from the tenth consecutive failure on. Other application
        // types just keep counting.
        if (geocode.ErrorCount > 9)
        {
            if (_controlManager.ApplicationType == ApplicationType.WebRunTime)
            {
                // On WebRunTime the entry is switched off at the tenth failure and the user is
                // notified, so DoFind stops querying it.
                geocode.IsUse = false;
                _notificationManager.AddNotification("Chyba reverzního geokódování",
                    $"Reverzní geokódování '{geocode.DisplayName}' opakovaně končí chybou a bude vypnuto.",
                    NotificationTypeEnum.Error, _properties.Notification);
            }else if (_controlManager.ApplicationType == ApplicationType.Desktop)
            {
                // On Desktop the entry stays enabled and the user is notified at 10, 20, 30 and so
                // on.
                if (geocode.ErrorCount % 10 == 0) //each 10x failed
                    _notificationManager.AddNotification("Chyba reverzního geokódování",
                        $"Reverzní geokódování '{geocode.DisplayName}' skončilo 10x chybou", NotificationTypeEnum.Error);
            }
        }
    }

    /// <summary>
    /// Runs a one-off lookup through the first Nisizs entry whose URL ends in GeocodeServer. It
    /// returns the requested attributes and the candidate's location, and data stays null when no
    /// entry is found, the position is null, or the call is cancelled or fails.
    /// </summary>
    public async Task<Tuple<Dictionary<string, string>?, MapPoint?>> GetNISInformationAsync(MapPoint? position,
        double distance, List<string> attributes, bool isGetDistance)
    {
        Dictionary<string, string>? data = null;
        MapPoint? location = null;

        var geocode = _properties.ReverseGeocodes.FirstOrDefault(g =>
            g.LocatorProfile == LocatorProfile.Nisizs && IsBaseNISIZS(g.Url));

        if (geocode != null)
        {
            // Cancelling here also makes an in-flight DoFind request for the same entry drop its
            // result.
            geocode.CancellationTokenSource?.Cancel();
            geocode.CancellationTokenSource = new CancellationTokenSource();
            if (position != null)
            {
                var parameters = new ReverseGeocodeParameters { MaxDistance = distance };
                var cancellationTokenSource = geocode.CancellationTokenSource;
                try
                {
                    var results =
                        await geocode.Locator.ReverseGeocodeAsync(position, parameters,
                            geocode.CancellationTokenSource.Token);
                    ClearErrorCount(geocode);
                    data = new Dictionary<string, string>();
                    var result = results.MaxBy(x => x.Score);
                    // Only attributes whose keys are in the requested list are copied, and null
                    // values are stored as null.
                    result?.Attributes
                        .Where(pair => attributes.Contains(pair.Key))
                        .ForEach(pair => { data.Add(pair.Key, pair.Value?.ToString()); });
                    location = result?.DisplayLocation;

                    if (isGetDistance && result != null)
                    {
                        var dist = GetDistance(position, result.DisplayLocation);
                        // When isGetDistance is set, the planar distance from the query point is
                        // added under the "AdrBod_Distance" key, formatted with the current
                        // culture.
                        data.Add("AdrBod_Distance", dist.ToString());
                    }
                }
                catch (TaskCanceledException)
                {
                    _logger.LogDebug("locator canceled");
                    if (geocode.CancellationTokenSource == cancellationTokenSource)
                    {
                        geocode.CancellationTokenSource?.Cancel();
                        geocode.CancellationTokenSource = new CancellationTokenSource();
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError("locator failed, url:{0} error:{1}", geocode.Locator.Uri, e);
                    SetError(geocode);
                }
            }
        }

        return new Tuple<Dictionary<string, string>?, MapPoint?>(data, location);
    }

    /// <summary>
    /// Runs a one-off lookup through the first GeocodeArcGis entry, with one result and no
    /// cancellation token. Unlike the NIS variant, a failure returns null instead of a tuple, so
    /// callers must handle both a null tuple and null data.
    /// </summary>
    public async Task<Tuple<Dictionary<string, string>?, MapPoint?>> GetWorldInformationAsync(MapPoint? position,
        double distance, List<string> attributes, bool isGetDistance)
    {
        Dictionary<string, string>? data = null;
        MapPoint? location = null;

        var geocode = _properties.ReverseGeocodes.FirstOrDefault(g =>
            g.LocatorProfile == LocatorProfile.GeocodeArcGis);

        if (geocode != null)
        {
            if (position != null)
            {
                var parameters = new ReverseGeocodeParameters { MaxDistance = distance, MaxResults = 1};
                try
                {
                    var results = await geocode.Locator.ReverseGeocodeAsync(position, parameters);
                    ClearErrorCount(geocode);
                    data = new Dictionary<string, string>();
                    var result = results.MaxBy(x => x.Score);
                    foreach (var pair in
                             (result?.Attributes ?? new Dictionary<string, object?>()).Where(pair =>
                                 attributes.Contains(pair.Key)))
                    {
                        data.Add(pair.Key, pair.Value?.ToString());
                    }

                    location = result?.DisplayLocation;

                    if (isGetDistance && result != null)
                    {
                        var dist = GetDistance(position, result.DisplayLocation);
                        data.Add("AdrBod_Distance", dist.ToString());
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e,"locator failed, url:{0} error:{1}", geocode.Locator.Uri, e.Message);
                    SetError(geocode);
                    return null;
                }
            }
        }

        return new Tuple<Dictionary<string, string>?, MapPoint?>(data, location);
    }

    /// <summary>
    /// Queries the zsj sub-endpoint of the first Nisizs GeocodeServer entry. It returns the three
    /// codes, or null when there is no entry, no position, no HTTP URL, no response or an error.
    /// </summary>
    public async Task<Dictionary<string, string>> GetZSJNISInformationAsync(MapPoint? position,
        List<string> attributes)
    {
        Dictionary<string, string> data = null;
        var geocode = _properties.ReverseGeocodes.FirstOrDefault(g =>
            g.LocatorProfile == LocatorProfile.Nisizs && IsBaseNISIZS(g.Url));

        if (geocode != null)
        {
            if (position != null)
            {
                try
                {
                    // Format slot {4} puts the endpoint path before the query. For example,
                    // ".../GeocodeServer" becomes
                    // ".../GeocodeServer/reverseGeocode/zsj?location=X,Y,WKID".
                    if (WebRequest.Create(string.Format("{0}{4}?location={1},{2},{3}",
                            geocode.Url,
                            position.X.ToString(new CultureInfo("en-gb")),
                            position.Y.ToString(new CultureInfo("en-gb")), CRSConstants.WKID_5514,
                            geocode.Url.Last().ToString() == "/" ? "reverseGeocode/zsj" : "/reverseGeocode/zsj")) is
                        not HttpWebRequest httpWebRequest)
                    {
                        return null;
                    }

                    httpWebRequest.Timeout = 2000;
                    using(var response = await httpWebRequest.GetResponseAsync())
                    {
                        if (response != null)
                        {
                            ClearErrorCount(geocode);
                            using (var stream = new StreamReader(response.GetResponseStream()))
                            {
                                var result = JsonConvert.DeserializeObject<ReverseGeocodeZSJ>(stream.ReadToEnd());
                                // The returned keys differ from the DTO names for one field:
                                // "cobceKod" carries castObceKod.
                                data = new Dictionary<string, string>()
                                {
                                    {"obecKod", result.address.obecKod},
                                    {"cobceKod", result.address.castObceKod},
                                    {"zsjKod", result.address.zsjKod}
                                };
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e,"locator failed, url:{0} error:{1}", geocode.Locator.Uri, e.Message);
                    SetError(geocode);
                    return null;
                }
            }
        }

        return data;
    }

    /// <summary>
    /// The order matters: properties are needed for the timer interval, and the timer must exist
    /// before mouse moves are subscribed.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<SpatialInfoPluginProperties>()!;

        _mapWindow = _serviceProvider.GetService<IMapPlugin>()!;
        _notificationManager = _serviceProvider.GetService<INotificationManager>()!;
        _spatialInfoPlugin = _serviceProvider.GetService<SpatialInfoPlugin>()!;
        _controlManager = _serviceProvider.GetService<IControlManager>()!;

        _doFindThrottleTimer =
            new ThrottleTimer(Math.Max(_properties.ReverseGeocodeInterval, 250),
                async void () => { await DoFind(); });

        _mapWindow.MapMouseMove += _mapWindow_MapMouseMove;

        // A later settings update rebuilds the timer with the new interval.
        _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
    }
}
