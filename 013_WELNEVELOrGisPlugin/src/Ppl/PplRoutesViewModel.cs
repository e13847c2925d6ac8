/*
 * Loads rows for one selected record id from an Oracle table joined to a units table, filtered by
 * the Stupen1–Stupen4 flags. It then asks an ArcGIS closest-facility service for routes from the
 * first row's MP point to every row's JPO point, and draws each route on PPLRouteGraphicsLayer,
 * coloured and stacked by its STUPEN_PPL value. Public DrawPplRoutesAsync starts a draw. Flag
 * changes, including those from the two-way ribbon bindings, raise PropertyChanged, and the
 * class's own handler redraws for the remembered id. A shared CancellationTokenSource is replaced
 * by each new request and cancelled by every draw and clear, so only the newest request's result
 * reaches the map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.MenuItems.Ppl.StupenGroup;
using WELNEVEL.OrGISPlugin.Model.Ppl;
using WELNEVEL.OrGISPlugin.ViewModels;
using Telerik.Windows.Controls;
namespace WELNEVEL.OrGISPlugin.Ppl;
/// <summary>
/// Services are fetched in OnImportsSatisfied and the map visualizer and IKIS view model are set in
/// Initialized; both must run before any draw, clear or flag change, because those paths
/// dereference the fields directly.
/// </summary>
public class PplRoutesViewModel :IPartImportsSatisfiedNotification,INotifyPropertyChanged
{
    private readonly ILogger<PplRoutesViewModel> _logger;
    private readonly IServiceProvider _serviceProvider;
    private OrGISPluginProperties _properties;
    private IRouting _routing;
    private INotificationManager _notificationManager;
    private SharedPplViewModel _sharedPplViewModel;
    private bool _activeStupenJpo;
    private IkisViewModel _ikisViewModel;

    /// <summary>
    /// Id used by flag-triggered redraws; zero or less makes a redraw clear the layer and return
    /// without querying.
    /// </summary>
    private long _lastIdPpl;

    public bool ActiveStupenJpo
    {
        get => _activeStupenJpo;
        set
        {
            _activeStupenJpo = value;
            PropertyChanged.Raise(() => ActiveStupenJpo);
        }
    }

    private MapVisualizer _mapVisualizer;
    private List<PplRouteDTO> _pplRoutes;


    private ClosestFacilityTask _routeTask;
    /// <summary>
    /// Replaced in FindNearest and cancelled by every draw and clear; a request compares its own
    /// token against it to learn whether a newer one has started.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
    public PplRoutesViewModel(ILogger<PplRoutesViewModel> logger, IServiceProvider serviceProvider)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
        // Subscribing to its own event is what turns a flag toggle into a redraw.
        PropertyChanged += PplRoutesViewModel_PropertyChanged;
    }

    /// <summary>
    /// Runs for every property this class raises; only ActiveStupenJpo and the four Stupen flags
    /// trigger work.
    /// </summary>
    private async void PplRoutesViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ActiveStupenJpo))
        {
            _sharedPplViewModel.PropertyChangedRaise();
        }

        if (e.PropertyName == nameof(Stupen1) ||
            e.PropertyName == nameof(Stupen2) ||
            e.PropertyName == nameof(Stupen3) ||
            e.PropertyName == nameof(Stupen4))
        {
            await DrawPplRoutesAsync(_lastIdPpl);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnImportsSatisfied()
    {
        _properties = _serviceProvider.GetService<OrGISPluginProperties>();
        _routing = _serviceProvider.GetService<IRouting>();
        _notificationManager = _serviceProvider.GetService<INotificationManager>();
        _sharedPplViewModel = _serviceProvider.GetService<SharedPplViewModel>();
    }

    private void AddStop(MapPoint point)
    {
        var stopAG = new Graphic()
        {
            Geometry = point,
            Symbol = _mapVisualizer.GetPplStopSymbol(),
            ZIndex = 101
        };
        _mapVisualizer.PPLRouteGraphicsLayer.Graphics.Add(stopAG);
    }

    /// <summary>
    /// Clears the map, rebuilds the Stupen list from the flags, reloads rows and starts a
    /// closest-facility solve. It reads _lastIdPpl for the early exit, so callers pass that same
    /// id.
    /// </summary>
    private async Task DrawPplRoutesAsync(long idPpl)
    {
        // Cancelling first makes any solve still running drop its result instead of drawing onto
        // the freshly cleared layer.
        _cancellationTokenSource.Cancel();
        _mapVisualizer.PPLRouteGraphicsLayer.Graphics.Clear();
        if (_lastIdPpl <= 0)
        {
            return;
        }
        
        // Example: with Stupen1 and Stupen3 set, the list is [1, 3].
        List<int> stupne = new List<int>();

        if (Stupen1) stupne.Add(1);
        if (Stupen2) stupne.Add(2);
        if (Stupen3) stupne.Add(3);
        if (Stupen4) stupne.Add(4);

        // Set before the query, so the Stupen ribbon group shows even when no rows come back.
        ActiveStupenJpo = true;
        _pplRoutes?.Clear();
        // GetFromDb returns null when no flag is set, so with all four off the layer stays empty.
        _pplRoutes = await GetFromDb(idPpl, stupne);
        
        if (_pplRoutes != null && _pplRoutes.Any())
        {
            // The first row's MP point becomes the only incident, and each row's JPO point becomes
            // a facility.
            MapPoint currentMapPoint = _pplRoutes.First().GetMpMapPoint();
            FindNearest(currentMapPoint, _pplRoutes.Select(x=>x.GetJpoMapPoint()).ToList());
        }
    }

    /// <summary>
    /// Looks up the first loaded row for the unit and returns its colour, with its STUPEN_PPL value
    /// through stupen. An unknown id or a value outside 1–4 gives Gray and stupen 0.
    /// </summary>
    private Color GetColor(long jpoId, out int stupen)
    {
        var item = _pplRoutes?.FirstOrDefault(x=>x.JpoId == jpoId);
        stupen = item?.StupenPpl ?? 0;
        
        if (item?.StupenPpl is 1)
        {
            return Color.Red;
        }
        
        if (item?.StupenPpl is 2)
        {
            return Color.DodgerBlue;
        }
        
        if (item?.StupenPpl is 3)
        {
            return Color.LimeGreen;
        }
        
        if (item?.StupenPpl is 4)
        {
            return Color.Gold;
        }

        return Color.Gray;
    }

    /// <summary>
    /// Returns null when no levels are given, an empty list when the reader returns nothing, and
    /// otherwise one DTO per row.
    /// </summary>
    private async Task<List<PplRouteDTO>> GetFromDb(long idPpl, List<int> stupne)
    {
        var pplList = new List<PplRouteDTO>();
        
        if (stupne == null || !stupne.Any())
        {
            return null;
        }

        var helper = new SimpleOracleDbHelper(_properties.ConnectionString);
        
        // Rows are read back by column position below, so this column order must match the indexes
        // 0–6.
        string query = $@"SELECT ppl.MP_JTSK_X, ppl.MP_JTSK_Y, ppl.JPO_JTSK_X, ppl.JPO_JTSK_Y, ppl.K_JPO, ppl.STUPEN_PPL, jpo.N_JPO " +
                       $"FROM {_properties.PplTableName} ppl " +
                       $"JOIN {_properties.FireUnitsTableName} jpo ON jpo.K_JPO = ppl.K_JPO " +
                       $"WHERE ppl.JPO_JTSK_X IS NOT NULL AND ppl.JPO_JTSK_Y IS NOT NULL AND ppl.K_PPL_HZS = {idPpl}";
        
        if (stupne != null)
        {
            var list = stupne.ToList();
            if (list.Any())
            {
                // Example: [1, 3] appends " AND ppl.STUPEN_PPL IN (1,3)".
                string levelsList = string.Join(",", list);
                query += $" AND ppl.STUPEN_PPL IN ({levelsList})";
                
            }
        }

        var tmp = await helper.ExecuteReader(query);

        tmp?.ForEach(x =>
        {
            var routeDto = new PplRouteDTO
            {
                MpJtskX = Convert.ToInt64(x[0]),
                MpJtskY = Convert.ToInt64(x[1]),
                JpoJtskX = Convert.ToInt64(x[2]),
                JpoJtskY = Convert.ToInt64(x[3]),
                JpoId = Convert.ToInt64(x[4]),
                StupenPpl = Convert.ToInt32(x[5]),
                JpoName = Convert.ToString(x[6])
            };
            
            pplList.Add(routeDto);
        });

        return pplList;
    }

    private string GetJpoName(long jpoId)
    {
        string name = _pplRoutes?.FirstOrDefault(x=>x.JpoId == jpoId)?.JpoName;
        name ??= " - ";
        return name;
    }

    /// <summary>
    /// Reports the failure through the notification manager when one was resolved, otherwise in a
    /// message box.
    /// </summary>
    private void RouteTaskOnFailed()
    {
        
        if (_notificationManager is null)
        {
            RadWindowHelper.ShowErrorMB($"Nepodařilo se najít nejbližší objekt", "Nalezeni nejbližšího objektu");
        }
        else
        {
            _notificationManager.AddNotification("Nalezeni nejbližšího objektu", $"Nepodařilo se najít nejbližší objekt", NotificationTypeEnum.Error, NotificationTargetEnum.CurrentInstance);
        }
    }

    /// <summary>
    /// Publishes all loaded unit ids to the IKIS view model, then adds one coloured graphic per
    /// ranked facility with display attributes for name, Stupen, time and length.
    /// </summary>
    private void RouteTaskOnSolveClosestFacilityCompleted(ClosestFacilityResult result)
    {
        // Every loaded unit id is passed, whether or not the service returned a route for it.
        _ikisViewModel.EmbeddedFireUnits = _pplRoutes?.Select(x => x.JpoId).ToList();
        _ikisViewModel.ShowFireUnits = true;
        
        // Display each route in the ClosestFacilityResult as a map graphic.
        foreach (int facilityIndex in result.GetRankedFacilityIndexes(0))
        {
            var rt = result.GetRoute(facilityIndex, 0);
            // With no route, the graphic has no geometry and no Total_ attributes, so time and
            // length below fall back to "-".
            var routeGraphic = rt is null ? new Graphic(rt?.RouteGeometry) : new Graphic(rt.RouteGeometry, new Dictionary<string, object> { { "Total_Time", rt.TotalTime.TotalMinutes }, { "Total_Length", rt.TotalLength } });

            // FacilityId was set from the row's JpoId in FindNearest; converting it back keys the
            // colour and name lookups.
            long jpoId = Convert.ToInt64(result.Facilities[facilityIndex].FacilityId);

            var color = GetColor(jpoId, out var stupen);

            

            routeGraphic.Symbol = new SimpleLineSymbol { Color = color, Width = 8 };

            // Example: Stupen 1 gives ZIndex 99 and Stupen 4 gives 96, so Stupen 1 routes draw on
            // top. Unknown rows get 100, and the stop at 101 stays above all routes.
            routeGraphic.ZIndex = 100 - stupen;

            double? totaltimeMinutes = null;
            double? totaldistanceKm = null;

            if (routeGraphic.Attributes.ContainsKey("Total_Time"))
            {
                // Convert.ToUInt64 rounds to a whole number first; for example, 7.6 minutes
                // becomes 8 and formats as "8 minut".
                totaltimeMinutes = Convert.ToUInt64(routeGraphic.Attributes["Total_Time"], CultureInfo.InvariantCulture);
            }

            if (routeGraphic.Attributes.ContainsKey("Total_Length"))
            {
                totaldistanceKm = Convert.ToUInt64(routeGraphic.Attributes["Total_Length"], CultureInfo.InvariantCulture);
            }

            string time = totaltimeMinutes.HasValue ? double.IsNaN(totaltimeMinutes.Value) ? "-" : totaltimeMinutes.Value.ToString("#0") + " minut" : "-";
            // Example: a Total_Length of 12345 becomes 12345, then 12.345 after dividing by 1000,
            // and formats as "12.3 km".
            string leng = totaldistanceKm.HasValue ? double.IsNaN(totaldistanceKm.Value) ? "-" : (totaldistanceKm.Value / 1000d).ToString("#0.0") + " km" : "-";
            
            routeGraphic.Attributes.Add("JpoName", GetJpoName(jpoId));
            routeGraphic.Attributes.Add("Stupen", stupen);
            routeGraphic.Attributes.Add("Time", time);
            routeGraphic.Attributes.Add("Length", leng);

            _mapVisualizer.PPLRouteGraphicsLayer.Graphics.Add(routeGraphic);
        }
    }

    /// <summary>
    /// Returns false when no URL is configured. If creating the task fails, the error is
    /// logged and reported and false is returned.
    /// </summary>
    private async Task<bool> TryCreateRouteTask()
    {
        if (string.IsNullOrWhiteSpace(_routing.ClosestFacilitiesUrl))
        {
            if (_notificationManager is null)
            {
                RadWindowHelper.ShowErrorMB($"Nemáte nastavenou URL pro server na hledání nejbližších bodů v pluginu 'Hledaní trasy'", "Nalezeni nejbližšího objektu");
            }
            else
            {
                _notificationManager.AddNotification("Nalezeni nejbližšího objektu", $"Nemáte nastavenou URL pro server na hledání nejbližších bodů v pluginu 'Hledaní trasy'", NotificationTypeEnum.Error, NotificationTargetEnum.CurrentInstance);
            }

            return false;
        }

        // Once created, the task is kept and reused by every later request.
        if (_routeTask is null)
        {
            try
            {
                _routeTask = await ClosestFacilityTask.CreateAsync(new Uri(_routing.ClosestFacilitiesUrl));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Nepodařilo se vytvořit RouteTask");
                RouteTaskOnFailed();
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Resets everything a draw sets up: the remembered id, the ribbon group visibility, the loaded
    /// rows, any running solve, the map graphics and the IKIS unit list.
    /// </summary>
    public void ClearDrawPplRoutes()
    {
        // Zeroing this first makes any later flag toggle clear the layer instead of redrawing the
        // old record.
        _lastIdPpl = 0;
        ActiveStupenJpo = false;
        _pplRoutes?.Clear();
        _cancellationTokenSource.Cancel();
        _mapVisualizer.PPLRouteGraphicsLayer.Graphics.Clear();

        if (_ikisViewModel?.EmbeddedFireUnits != null)
        {
            _ikisViewModel.EmbeddedFireUnits.Clear();
        }

        _ikisViewModel.ShowFireUnits = true;
    }

    /// <summary>
    /// Sets the four flags from the given levels and then draws once.
    /// </summary>
    public async Task DrawPplRoutesAsync(long idPpl, IEnumerable<int> stupne)
    {
        // Zeroing the id first means each flag setter's PropertyChanged redraw only clears and
        // returns. Without this, setting four flags would start up to four queries and solves.
        _lastIdPpl = 0;
        // With null levels the flags keep their current values and the draw uses them.
        if (stupne != null)
        {
            List<int> stupneList = stupne.ToList();
            Stupen1 = stupneList.Contains(1);
            Stupen2 = stupneList.Contains(2);
            Stupen3 = stupneList.Contains(3);
            Stupen4 = stupneList.Contains(4);
        }
        _lastIdPpl = idPpl;
        await DrawPplRoutesAsync(idPpl);
    }

    /// <summary>
    /// Builds closest-facility parameters for one incident and all given points, draws the stop,
    /// solves and draws the routes. Nothing is drawn if a newer request started meanwhile or if the
    /// route task cannot be created.
    /// </summary>
    public async Task FindNearest(MapPoint currentPosition, List<RouteMapPoint> points)
    {
        // Cancelling the previous source marks earlier requests as outdated, so their results are
        // not drawn.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource = new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;
        _mapVisualizer.PPLRouteGraphicsLayer.Graphics.Clear();
        
        if (!await TryCreateRouteTask()) { return; }

        List<Incident> incidents = new List<Incident> 
        { 
            new Incident(currentPosition)
        };

        // The long Id is cast to int for FacilityId; the completed handler converts it back to
        // find the colour and name.
        List<Facility> facilities = points.Select(point => new Facility(point.MapPoint){Name = point.Id.ToString(), FacilityId = (int)point.Id}).ToList();

        // Final set of parameters
        var closestFacilityParams = await _routeTask.CreateDefaultParametersAsync();

        // Set the stops
        closestFacilityParams.SetIncidents(incidents);

        closestFacilityParams.SetFacilities(facilities);

        closestFacilityParams.ReturnRoutes = true;
        closestFacilityParams.ReturnDirections = false;
        closestFacilityParams.ReturnPolygonBarriers = false;
        closestFacilityParams.ReturnPolylineBarriers = false;
        closestFacilityParams.ReturnPointBarriers = false;
        closestFacilityParams.DefaultImpedanceCutoff = 100.0;
        // Asking for as many facilities as were given seeks a route to every unit, not just the
        // nearest.
        closestFacilityParams.DefaultTargetFacilityCount = facilities.Count;
        // Routes run from the incident toward each unit's point.
        closestFacilityParams.TravelDirection = TravelDirection.ToFacility;

        // A newer request has started meanwhile, so this one draws nothing.
        if (token.IsCancellationRequested) { return; }

        // The stop is added before solving, so it stays visible even when the solve fails.
        AddStop(currentPosition);

        // This operation returns the route results
        try
        {
            var result = await _routeTask.SolveClosestFacilityAsync(closestFacilityParams);
            // Checked again because a newer request may have started while the solve was awaited.
            if (token.IsCancellationRequested) { return; }
            RouteTaskOnSolveClosestFacilityCompleted(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Nepodařil se solveRoute");
            RouteTaskOnFailed();
        }
    }

    /// <summary>
    /// Binds the Stupen ribbon group's visibility to ActiveStupenJpo and each JPO toggle button to
    /// its Stupen flag. Toggling a button therefore sets the flag and triggers a redraw through the
    /// PropertyChanged handler. Controls not found as the expected type are left unbound.
    /// </summary>
    public void InitializeControls(IControlManager controlManager)
    {
        if (controlManager.GetMenuControl(typeof(PplStupenRibbonGroup)).Control is RadRibbonGroup pplStupenRibbonGroupControl)
        {
            pplStupenRibbonGroupControl.SetBinding(RadRibbonGroup.VisibilityProperty, new System.Windows.Data.Binding(nameof(ActiveStupenJpo))
            {
                Source = this,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        if (controlManager.GetMenuControl(typeof(Jpo1RibbonButton)).Control is RadRibbonToggleButton jpo1RibbonButtonControl)
        {
            jpo1RibbonButtonControl.SetBinding(RadRibbonToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(Stupen1))
            {
                Source = this,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });
        }
        
        if (controlManager.GetMenuControl(typeof(Jpo2RibbonButton)).Control is RadRibbonToggleButton jpo2RibbonButtonControl)
        {
            jpo2RibbonButtonControl.SetBinding(RadRibbonToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(Stupen2))
            {
                Source = this,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });
        }
        
        if (controlManager.GetMenuControl(typeof(Jpo3RibbonButton)).Control is RadRibbonToggleButton jpo3RibbonButtonControl)
        {
            jpo3RibbonButtonControl.SetBinding(RadRibbonToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(Stupen3))
            {
                Source = this,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });
        }
        
        if (controlManager.GetMenuControl(typeof(Jpo4RibbonButton)).Control is RadRibbonToggleButton jpo4RibbonButtonControl)
        {
            jpo4RibbonButtonControl.SetBinding(RadRibbonToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(Stupen4))
            {
                Source = this,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });
        }
    }

    /// <summary>
    /// Must be called before any draw or clear, since both use these references.
    /// </summary>
    public void Initialized(MapVisualizer mapVisualizer, IkisViewModel ikisViewModel)
    {
        _mapVisualizer = mapVisualizer;
        _ikisViewModel = ikisViewModel;
    }

    private bool _stupen1;
    public bool Stupen1
    {
        get => _stupen1;
        set
        {
            _stupen1 = value;
            PropertyChanged.Raise(() => Stupen1);
        }
    }

    private bool _stupen2;
    public bool Stupen2
    {
        get => _stupen2;
        set
        {
            _stupen2 = value;
            PropertyChanged.Raise(() => Stupen2);
        }
    }

    private bool _stupen3;
    public bool Stupen3
    {
        get => _stupen3;
        set
        {
            _stupen3 = value;
            PropertyChanged.Raise(() => Stupen3);
        }
    }

    private bool _stupen4;
    public bool Stupen4
    {
        get => _stupen4;
        set
        {
            _stupen4 = value;
            PropertyChanged.Raise(() => Stupen4);
        }
    }
}
