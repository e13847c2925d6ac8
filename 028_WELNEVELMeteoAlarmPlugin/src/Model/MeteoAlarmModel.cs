using System.ComponentModel;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.MeteoAlarmPlugin.DAO;
using WELNEVEL.MeteoAlarmPlugin.Graphics;

namespace WELNEVEL.MeteoAlarmPlugin.Model
{
    /// <summary>
    /// Loads warnings, exposes per-category flags for binding, and shows a maptip for the area
    /// under the mouse. OnImportsSatisfied must run first: it fetches the view model, fills
    /// SelectedMeteoAlarm and picks the main map's drawing canvas. UpdateMeteoAlarmData fills
    /// LoadedMeteoAlarms, which GroupMeteoAlarms filters and groups. ShowMaptip queries the feature
    /// service at LastMousePosition, matches the hit area to a group and places the maptip control
    /// on the current canvas. MoveToSecondaryMap and MoveToMainMap swap that canvas, removing any
    /// shown maptip first.
    /// </summary>
    public class MeteoAlarmModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        private IServiceProvider _serviceProvider;
        private ILogger<MeteoAlarmModel> _logger;
        private MeteoAlarmViewModel _meteoAlarmViewModel;
        /// <summary>
        /// Source for the running feature query; ShowMaptip cancels it before starting the next
        /// one.
        /// </summary>
        private System.Threading.CancellationTokenSource _identifyTaskToken;
        /// <summary>
        /// One control instance, bound to this model, reused for every maptip.
        /// </summary>
        private MeteoAlertMaptipControl _meteoAlertMaptipControl;
        /// <summary>
        /// Canvas the maptip is drawn on; switched between main and secondary map.
        /// </summary>
        private Canvas _canvas;
        private MeteoAlarmMaptipData _meteoAlarmMaptipData;

        /// <summary>
        /// Set from outside; publicly write-only, read by the query and the positioning.
        /// </summary>
        public MapPoint LastMousePosition { private get; set; }
        public List<MeteoAlarm> LoadedMeteoAlarms { get; set; }
        /// <summary>
        /// Keeps only rows with both an area ID and a Jev that is in SelectedMeteoAlarm, grouped by
        /// area ID. Rebuilt on every read; null when nothing is loaded. Reading it before
        /// OnImportsSatisfied, with data loaded, fails because SelectedMeteoAlarm is still null.
        /// </summary>
        public List<IGrouping<int?, MeteoAlarm>> GroupMeteoAlarms
        {
            get
            {
                return LoadedMeteoAlarms?
                .Where(alarm => alarm.OrpID != null && alarm.Jev != null && SelectedMeteoAlarm.Contains(alarm.Jev.Value))
                .GroupBy(alarm => alarm.OrpID)
                .ToList();
            }
        }

        public bool AnyTemperature { get; private set; }
        public bool AnyWind { get; private set; }
        public bool AnySnow { get; private set; }
        public bool AnyIce { get; private set; }
        public bool AnyStorm { get; private set; }
        public bool AnyRain { get; private set; }
        public bool AnyWater { get; private set; }
        public bool AnyFire { get; private set; }
        public bool AnyFog { get; private set; }
        public bool AnyOther { get; private set; }
        public bool AnyRegulation { get; private set; }
        public bool AnySmog { get; private set; }
        public bool AnyWarning { get; private set; }
        public bool AnyViewDanger { get; private set; }
        public bool NoAlarms { get; private set; }
        public List<int> SelectedMeteoAlarm { get; private set; }

        /// <summary>
        /// Map size used by SetInfoMaptipCanvas to decide whether the maptip fits beside the
        /// pointer.
        /// </summary>
        public double LastMapWidth { get; set; }
        public double LastMapHeight { get; set; }

        public MeteoAlarmMaptipData MeteoAlarmMaptipData
        {
            get => _meteoAlarmMaptipData;
            set
            {
                _meteoAlarmMaptipData = value;
                PropertyChanged.Raise(() => MeteoAlarmMaptipData);
            }
        }

        public bool IsSecondaryMap
        {
            get
            {
                return _meteoAlarmViewModel?.Properties?.IsSecondaryMap ?? false;
            }
        }

        public bool IsOnlyDanger
        {
            get
            {
                return _meteoAlarmViewModel?.Properties?.IsOnlyDanger ?? false;
            }
        }

        /// <summary>
        /// Dependencies are stored only; the view model is resolved later in OnImportsSatisfied.
        /// </summary>
        public MeteoAlarmModel(IServiceProvider serviceProvider, ILogger<MeteoAlarmModel> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            _meteoAlarmViewModel = _serviceProvider.GetService<MeteoAlarmViewModel>();
            // Starts with every MeteoAlarmType value selected, so GroupMeteoAlarms initially
            // filters out only rows whose Jev is not one of them.
            SelectedMeteoAlarm = new List<int>();
            foreach (MeteoAlarmType type in Enum.GetValues(typeof(MeteoAlarmType)))
            {
                SelectedMeteoAlarm.Add((int)type);
            }

            _meteoAlertMaptipControl = new MeteoAlertMaptipControl { DataContext = this };
            // Null when the view model or its map plugin is missing, in which case ShowMaptip
            // returns at once.
            _canvas = _meteoAlarmViewModel?.MapPlugin?.GetDrawingCanvas();
        }

        public async Task UpdateMeteoAlarmData()
        {
            try
            {
                if (_meteoAlarmViewModel != null && _meteoAlarmViewModel.Properties != null)
                {
                    // Assigned only on success, so a failed load keeps the previously loaded list.
                    LoadedMeteoAlarms = await MeteoAlarmDAO.GetDataAsync(
                            _meteoAlarmViewModel.Properties.ConnectionString,
                            _meteoAlarmViewModel.Properties.IsOnlyActiveDanger);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
            }

            // Covers both a first load that failed and a missing view model or properties.
            if (LoadedMeteoAlarms == null)
            {
                _logger.LogError("MeteoAlarmDAO nevraci data");
                return;
            }

            // Keys and values are the distinct Jev codes; rows without Jev are ignored, so a list
            // where no row has a Jev gives NoAlarms true.
            var dicMeteoAlrams = LoadedMeteoAlarms?
                .Where(a => a.Jev != null)
                .Select(a => a.Jev)
                .Distinct()
                .ToDictionary(a => a, a => a.Value);


            if (dicMeteoAlrams != null)
            {
                // Each flag is set when any listed code appears, e.g. a Jev of 19 alone makes
                // AnyIce true and the rest false.
                AnySmog = dicMeteoAlrams.ContainsValue(20) || dicMeteoAlrams.ContainsValue(13) || dicMeteoAlrams.ContainsValue(11) || dicMeteoAlrams.ContainsValue(12);
                AnyFire = dicMeteoAlrams.ContainsValue(8);
                AnyFog = dicMeteoAlrams.ContainsValue(9);
                AnyIce = dicMeteoAlrams.ContainsValue(4) || dicMeteoAlrams.ContainsValue(19) || dicMeteoAlrams.ContainsValue(18);
                AnyOther = dicMeteoAlrams.ContainsValue(10);
                AnyRain = dicMeteoAlrams.ContainsValue(6);
                AnySnow = dicMeteoAlrams.ContainsValue(3) || dicMeteoAlrams.ContainsValue(17) || dicMeteoAlrams.ContainsValue(16);
                AnyStorm = dicMeteoAlrams.ContainsValue(5);
                AnyTemperature = dicMeteoAlrams.ContainsValue(1) || dicMeteoAlrams.ContainsValue(15);
                AnyViewDanger = dicMeteoAlrams.ContainsValue(14);
                AnyWater = dicMeteoAlrams.ContainsValue(7);
                AnyWind = dicMeteoAlrams.ContainsValue(2);
                NoAlarms = dicMeteoAlrams.Count == 0;
            }

            // Notifications are raised after all flags are set, so bindings see a consistent set.
            PropertyChanged.Raise(() => AnySmog);
            PropertyChanged.Raise(() => AnyFire);
            PropertyChanged.Raise(() => AnyFog);
            PropertyChanged.Raise(() => AnyIce);
            PropertyChanged.Raise(() => AnyOther);
            PropertyChanged.Raise(() => AnyRain);
            PropertyChanged.Raise(() => AnyRegulation);
            PropertyChanged.Raise(() => AnySnow);
            PropertyChanged.Raise(() => AnyStorm);
            PropertyChanged.Raise(() => AnyTemperature);
            PropertyChanged.Raise(() => AnyViewDanger);
            PropertyChanged.Raise(() => AnyWarning);
            PropertyChanged.Raise(() => AnyWater);
            PropertyChanged.Raise(() => AnyWind);
            PropertyChanged.Raise(() => NoAlarms);
        }

        /// <summary>
        /// Async void, so callers cannot await it; exceptions inside the try are logged instead of
        /// surfacing.
        /// </summary>
        public async void ShowMaptip()
        {
            if (_meteoAlarmViewModel?.Properties == null || _canvas == null)
                return;

            // Hidden while the query runs and shown again at the end.
            _canvas.Visibility = System.Windows.Visibility.Collapsed;
            Feature result = null;
            string attrOrpID;

            try
            {
                string url = _meteoAlarmViewModel.Properties.Url;
                int? layerid = _meteoAlarmViewModel.Properties.LayerID;

                if (string.IsNullOrEmpty(url) || layerid == null)
                    return;
                if (!url.EndsWith("/"))
                    url += "/";

                // A base "svc" with layer 3 becomes "svc/3/"; the slash check avoids a double
                // slash when the base already ends in one.
                url += layerid.ToString() + "/";

                FeatureLayer feautreLayer = new FeatureLayer(new Uri(url));
                ServiceFeatureTable featureTable = feautreLayer?.FeatureTable as ServiceFeatureTable;
                // The table must be loaded before querying it.
                await featureTable?.LoadAsync();

                if (featureTable == null)
                {
                    _logger.LogError("Feature table is null!");
                    return;
                }

                QueryParameters queryparams = new QueryParameters()
                {
                    Geometry = LastMousePosition,
                    MaxAllowableOffset = (double)_meteoAlarmViewModel.Properties.IdentifyTolerance,
                    ReturnGeometry = _meteoAlarmViewModel.Properties.ShowGeometry,
                    
                };

                // Cancelling the earlier query keeps a slow response for an old position from
                // being shown; a cancelled or failed query ends in the catch and leaves result
                // null.
                _identifyTaskToken?.Cancel();
                _identifyTaskToken = new System.Threading.CancellationTokenSource();
                FeatureQueryResult featureQueryResult = await featureTable.QueryFeaturesAsync(queryparams, QueryFeatureFields.LoadAll, _identifyTaskToken.Token);

                // Only the first feature hit is used.
                result = featureQueryResult.FirstOrDefault();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
            }

            attrOrpID = _meteoAlarmViewModel.Properties.GetAttributeOrpIDAlias();
            // The old maptip is removed whether or not a new area is found, so moving off an area
            // hides it.
            _canvas.Children.Remove(_meteoAlertMaptipControl);

            if (result != null && result.Attributes.ContainsKey(attrOrpID))
            {
                var res = result.Attributes[attrOrpID];
                // Compares the string forms, so an area ID stored as another numeric type in the
                // attributes still matches the int key.
                var group = GroupMeteoAlarms?
                    .FirstOrDefault(
                    alarms => alarms.Key.ToString() == res?.ToString());

                if (group != null)
                {
                    if (IsOnlyDanger)
                    {
                        // In danger-only mode an area whose rows are all Normal or NoData gets no
                        // maptip.
                        bool any = group.Any(alarm => new List<MeteoAlarmLevel>{ MeteoAlarmLevel.LowLevel, MeteoAlarmLevel.HighLevel, MeteoAlarmLevel.ExtremeLevel }.Contains(alarm.Level));
                        if (!any)
                            return;
                    }

                    this.MeteoAlarmMaptipData =

                    new MeteoAlarmMaptipData { Name = group.FirstOrDefault()?.OrpName, Data = group.ToList() };

                    // Clears every child of the canvas, not only the maptip, before adding it
                    // back.
                    _canvas.Children.Clear();
                    // Positioned before it is added, using the control's size from its last
                    // layout.
                    SetInfoMaptipCanvas();
                    _canvas.Children.Add(_meteoAlertMaptipControl);

                    if(_meteoAlarmViewModel?.Properties?.ShowGeometry == true)
                    _meteoAlarmViewModel.MapVisualizer?.SetGeometry(result.Geometry);


                    // Passes the area key to the view model after the maptip is shown.
                    _meteoAlarmViewModel?.MouseOnOrpInvoke(group.Key);


                }
            }

            _canvas.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Places the maptip 10 px right of and below the pointer, flipping to the left or above
        /// when it would cross the map edge. E.g. width 800, X 700 and a 150 px maptip: 850 is not
        /// less than 800, so left = 550.
        /// </summary>
        private void SetInfoMaptipCanvas()
        {
            if (_meteoAlarmViewModel?.MapPlugin == null)
                return;

            // The secondary map is used only when the plugin is set for it and one exists;
            // otherwise the main map view converts the point.
            var screenpoint = IsSecondaryMap && _meteoAlarmViewModel.SecondaryMap != null ? _meteoAlarmViewModel.SecondaryMap.GetScreenPoint(LastMousePosition) : _meteoAlarmViewModel.MapPlugin.MapView.LocationToScreen(LastMousePosition);
            if (LastMapWidth > screenpoint.X + _meteoAlertMaptipControl.ActualWidth)
                Canvas.SetLeft(_meteoAlertMaptipControl, screenpoint.X + 10);
            else
                Canvas.SetLeft(_meteoAlertMaptipControl, screenpoint.X - _meteoAlertMaptipControl.ActualWidth);

            if (LastMapHeight > screenpoint.Y + _meteoAlertMaptipControl.ActualHeight)
                Canvas.SetTop(_meteoAlertMaptipControl, screenpoint.Y + 10);
            else
                Canvas.SetTop(_meteoAlertMaptipControl, screenpoint.Y - _meteoAlertMaptipControl.ActualHeight);
        }

        public void RemoveMaptip()
        {
            if (_canvas != null && _canvas.Children.Contains(_meteoAlertMaptipControl))
                _canvas.Children.Remove(_meteoAlertMaptipControl);
            // Also clears map tip graphics drawn by the visualizer, such as the area geometry.
            _meteoAlarmViewModel?.MapVisualizer?.ClearMapTips();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Removes the maptip from the current canvas before switching, so none is left behind on
        /// the old map.
        /// </summary>
        public void MoveToSecondaryMap()
        {
            RemoveMaptip();

            if (_meteoAlarmViewModel?.SecondaryMap == null)
                return;
            _canvas = _meteoAlarmViewModel.SecondaryMap.GetTopDrawingCanvas();
            _meteoAlarmViewModel.SecondaryMap.IsActive = true;
        }

        public void MoveToMainMap()
        {
            RemoveMaptip();
            // The canvas becomes null if the map plugin is missing, which disables ShowMaptip.
            _canvas = _meteoAlarmViewModel?.MapPlugin?.GetDrawingCanvas();
        }

    }
}
