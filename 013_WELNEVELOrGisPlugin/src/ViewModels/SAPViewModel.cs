/*
 * Keeps an in-memory collection of point features (call sign, unit code, speed, direction and
 * more) in step with graphics on a primary and an optional secondary map overlay, fetching the
 * features as JSON from a configured service or a local file. Loads start from three places: a
 * System.Timers.Timer, a throttled wrapper that the two ribbon toggles and the incident id call,
 * and the map's refresh event. Each route ends in LoadSAP, which parses and filters the features
 * and then, on the UI dispatcher, adds, updates or removes entries and the matching graphics,
 * keyed by their IdSAP attribute. A shared failure counter stops the timer from rearming once it
 * reaches ten, and it is reset by a successful request, by switching a toggle on or by a settings
 * update. OnImportsSatisfied resolves every service before calling Init, which the setters,
 * commands and handlers all depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OrGisPlugin.Graphics;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using MessageBoxHelper = TelerikUtils.PredefinedDialogs.RadWindowHelper;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.MenuItems.OtherTab;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.Model.SAPFeature;
using WELNEVEL.OrGISPlugin.Windows;
using WELNEVEL.OrGisPlugin.Graphics;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    /// <summary>
    /// The toggle properties keep their state in OrModel rather than in fields, so other code
    /// reading _orModel.ShowSAPOr or ShowSAPIncidents sees the same values the ribbon bindings
    /// write.
    /// </summary>
    public class SAPViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Captured on the constructing thread. The timer's Elapsed handler runs on a pool thread,
        /// so collection edits, overlay edits and checkbox reads go through this dispatcher.
        /// </summary>
        private readonly Dispatcher _currentDispatcher = Dispatcher.CurrentDispatcher;
        
        private OrModel _orModel;
        private OrViewModel _orViewModel;
        private MapVisualizer _mapVisualizer;
        private OrGISPluginProperties _properties;
        private Timer _sapTimer;
        private IMapPlugin _mapWindow;
        private IVehicles _vehicles;
        private INotificationManager _notificationManager;
        /// <summary>
        /// Counts consecutive request failures, incremented and reset by GetJsonAsync. At 10 or
        /// more, the tick no longer rearms the timer and the setters skip starting it.
        /// </summary>
        private int _errorCount;
        /// <summary>
        /// Sent as the mu query parameter, but only while both toggles are off.
        /// </summary>
        private string _nisIncidentUuid;
        /// <summary>
        /// Created in Init around LoadSAP. The setters and ChangeIncident request loads through it
        /// rather than calling LoadSAP directly.
        /// </summary>
        private ThrottleTimer _sapThrottleTimer;
        private IControlManager _controlManager;
        private ICommonPropertiesSaver _commonPropertiesSaver;
        private SAPProperties _sapProperties;

        public string NisIncidentUuid
        {
            get => _nisIncidentUuid;
            set
            {
                _nisIncidentUuid = value;
                // The incident filter only applies while both SaP toggles are off. With either on, a
                // new incident id is stored but the view is left alone.
                if (!ShowSAPOr && !ShowSAPIncidents)
                {
                    _orModel.SapCollection.Clear();
                    ClearSapGraphics();
                    
                    // With a blank id there is nothing to filter by, so polling stops. Otherwise a
                    // load is requested at once and polling resumes, unless the failure count has
                    // already reached 10.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        _sapTimer.Stop();
                    }
                    else if (_errorCount < 10)
                    {
                        _sapThrottleTimer.Invoke();
                        _sapTimer.Start();
                    }
                }

                // Raised even when the toggles caused the filter step to be skipped.
                PropertyChanged.Raise(() => NisIncidentUuid);
            }
        }

        /// <summary>
        /// The secondary overlay is null-checked, while the primary one is assumed to exist.
        /// </summary>
        private void ClearSapGraphics()
        {
            _mapVisualizer.SapGraphicsLayer.Graphics.Clear();
            _mapVisualizer.SecondaryMapSapGraphicsLayer?.Graphics.Clear();
        }

        /// <summary>
        /// Either toggle being on requests the full, unfiltered feed, and the two are mutually
        /// exclusive. Turning this one on unchecks the other button, whose OneWayToSource binding
        /// runs the ShowSAPIncidents setter with false before this setter continues.
        /// </summary>
        public bool ShowSAPOr
        {
            get => _orModel.ShowSAPOr;
            set
            {
                // Clearing on every change means the next load rebuilds all graphics, using the
                // symbols and label setting current at that time.
                _orModel.SapCollection.Clear();
                ClearSapGraphics();
                
                _orModel.ShowSAPOr = value;
                if (value)
                {
                    _errorCount = 0;
                    // The nested setter may stop the timer when no incident id is set. The start
                    // below runs after it, so the final timer state follows this toggle.
                    sapIncidentsToggleButton.IsChecked = false;
                }

                PropertyChanged.Raise(() => ShowSAPOr);
                // The panel stays shown while either mode is on. For example, the panel stays
                // visible when ShowSAPOr is turned off with ShowSAPIncidents still on.
                _sapExpander?.Visibility = ShowSAPOr || ShowSAPIncidents ? Visibility.Visible : Visibility.Collapsed;
                // When the toggle is turned off, polling continues only if an incident id is set,
                // falling back to the incident-filtered request. With no id, or with 10 failures,
                // the timer stops.
                if (value || !string.IsNullOrWhiteSpace(NisIncidentUuid))
                {
                    if (_errorCount < 10)
                    {
                        _sapThrottleTimer.Invoke();
                        _sapTimer.Start();
                        return;
                    }
                }

                _sapTimer.Stop();
            }
        }

        /// <summary>
        /// Mirrors ShowSAPOr. In this mode LoadSAP also keeps only features whose Udalost matches
        /// the NisUuid of one of _orModel.AllHandledIncidents.
        /// </summary>
        public bool ShowSAPIncidents
        {
            get => _orModel.ShowSAPIncidents;
            set
            {
                _orModel.SapCollection.Clear();
                ClearSapGraphics();
                
                _orModel.ShowSAPIncidents = value;
                if (value)
                {
                    _errorCount = 0;
                    sapToggleButton.IsChecked = false;
                }

                PropertyChanged.Raise(() => ShowSAPIncidents);
                _sapExpander?.Visibility = ShowSAPOr || ShowSAPIncidents ? Visibility.Visible : Visibility.Collapsed;
                if (value || !string.IsNullOrWhiteSpace(NisIncidentUuid))
                {
                    if (_errorCount < 10)
                    {
                        _sapThrottleTimer.Invoke();
                        _sapTimer.Start();
                        return;
                    }
                }

                _sapTimer.Stop();
            }
        }

        /// <summary>
        /// Gates ShowWindowNewSapOrCmd, so only ApplicationType.Win clients can open the window for
        /// new SAPOr entries.
        /// </summary>
        private bool IsAdmin => _controlManager.ApplicationType == ApplicationType.Win;
        /// <summary>
        /// Operator clients get the region exclusion filter in LoadSAP.
        /// </summary>
        private bool IsIzsOperator => _controlManager.ApplicationType == ApplicationType.Operator;

        private static readonly ILogger<SAPViewModel> Logger = ApplicationLogging.CreateLogger<SAPViewModel>();
        
        /// <summary>
        /// Assigned in InicializeControls through an as-cast, and unchecked by the ShowSAPOr setter
        /// to keep the two modes exclusive.
        /// </summary>
        private RadRibbonToggleButton sapIncidentsToggleButton;
        private RadExpander _sapExpander;
        private SAPControl _sapControl;
        private ICommand _setSapOrCommand;

        /// <summary>
        /// Assigned in InicializeControls and unchecked by the ShowSAPIncidents setter.
        /// </summary>
        private RadRibbonToggleButton sapToggleButton;
        private bool _isAdmin;
        private ICommand _showWindowNewSapOrCmd;
        private ICommand _createNewSapOrCmd;
        private string _newSapNameOr;
        private string _newSapCodeOr;
        private NewSAPOrWindow _newSapOrWindow;
        private ICommand _removeSapOrCmd;

        public string NewSapCodeOr
        {
            get => _newSapCodeOr;
            set
            {
                _newSapCodeOr = value;
                PropertyChanged.Raise(() => NewSapCodeOr);
            }
        }
        
        public string NewSapNameOr
        {
            get => _newSapNameOr;
            set
            {
                _newSapNameOr = value;
                PropertyChanged.Raise(() => NewSapNameOr);
            }
        }

        public OrGISPluginProperties Properties => _properties;
        public SAPProperties SapProperties => _sapProperties;

        public SAPViewModel(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Both timers exist before InicializeControls attaches the bindings that can call the
        /// setters, which use them. The first LoadSAP runs before _sapTimer is created, and LoadSAP
        /// itself never touches that timer.
        /// </summary>
        public async Task Init()
        {
            _sapControl = new SAPControl(this, _controlManager);

            _sapThrottleTimer = new ThrottleTimer(500, async () => await LoadSAP());
            await LoadSAP();
            // SAPTimer is in seconds. For example, 15 gives an Interval of 15000 ms.
            _sapTimer = new Timer {Interval = TimeSpan.FromSeconds(_properties.SAPTimer).TotalMilliseconds};
            _sapTimer.Elapsed += _sapTimer_Tick;

            InicializeControls();

            // Polling starts only when a service path is configured.
            // _properties_CommonPropertiesUpdated re-evaluates this later.
            if (!string.IsNullOrWhiteSpace(_properties.SAPServicePath))
            {
                _sapTimer.Start();
            }

            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
            _mapWindow.MapRefresh += MapWindowOnMapRefresh;
            
            // Any add or remove on the saved SAPOrs list triggers a save through
            // SapModels_CollectionChanged.
            _sapProperties.SAPOrs.CollectionChanged += SapModels_CollectionChanged;
        }
        
        private void InicializeControls()
        { 
            sapToggleButton = _controlManager.GetMenuControl(typeof(SAPToggleButton)).Control as RadRibbonToggleButton;
            sapIncidentsToggleButton = _controlManager.GetMenuControl(typeof(SAPIncidentsToggleButton)).Control as RadRibbonToggleButton;
            SAPExpander sapExpander = _controlManager.GetMenuControl(typeof(SAPExpander)) as SAPExpander;
            if (sapExpander != null)
            {
                _sapExpander = sapExpander.Control as RadExpander;
                // The close button only unchecks both toggles. Through the bindings this runs both
                // setters with false, which clears the data, collapses the expander and stops
                // polling unless an incident id is set.
                sapExpander.CloseButton.Command = new RelayCommand(p =>
                {
                    if (sapToggleButton != null)
                    {
                        sapToggleButton.IsChecked = false;
                    }

                    if (sapIncidentsToggleButton != null)
                    {
                        sapIncidentsToggleButton.IsChecked = false;
                    }
                });
                if (_sapExpander != null)
                {
                    _sapExpander.Content = _sapControl;
                    // The expander stays collapsed until a toggle is switched on.
                    _sapExpander.Visibility = Visibility.Collapsed;
                }
            }

            if (sapToggleButton != null)
            {
                // Each toggle is enabled only while SapGraphicsLayer.Visible is true.
                sapToggleButton.SetBinding(UIElement.IsEnabledProperty, new Binding("Visible") {Source = _mapVisualizer.SapGraphicsLayer});
                
                // With OneWayToSource, the button's IsChecked writes into ShowSAPOr, but
                // PropertyChanged never pushes values back to the button. Code therefore changes
                // the mode through IsChecked, as the setters do, to keep both sides in step.
                sapToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ShowSAPOr")
                {
                    Source = this, 
                    Mode = BindingMode.OneWayToSource, 
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            }
            
            if (sapIncidentsToggleButton != null)
            {
                sapIncidentsToggleButton.SetBinding(UIElement.IsEnabledProperty, new Binding("Visible") {Source = _mapVisualizer.SapGraphicsLayer});
                
                sapIncidentsToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ShowSAPIncidents")
                {
                    Source = this, 
                    Mode = BindingMode.OneWayToSource, 
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            }
        }

        /// <summary>
        /// Reads the raw JSON, deserializes it, then on the UI thread updates SapCollection in
        /// place, drops entries that are no longer returned, and refreshes both overlays. A null
        /// result or a parse error leaves everything as it was.
        /// </summary>
        public async Task LoadSAP()
        {
            Logger.LogDebug("+");
            string strResult = null;
            // A local path that is not http(s), ends in .json and exists is read directly. This
            // branch skips the blank-path and toggle or incident checks below, so a file source
            // loads even with both toggles off and no incident id.
            if (Properties.SAPServicePath != null && !Properties.SAPServicePath.StartsWith("http://")
                                                  && !Properties.SAPServicePath.StartsWith("https://")
                                                  && Properties.SAPServicePath.EndsWith(".json")
                                                  && File.Exists(Properties.SAPServicePath))
            {
                strResult = File.ReadAllText(Properties.SAPServicePath);
            }
            else
            {
                // No request is made for a blank path or for the single hard-coded value compared
                // here.
                if (string.IsNullOrWhiteSpace(_properties.SAPServicePath) || _properties.SAPServicePath.Equals("http://192.168.23.188"))
                {
                    return;
                }

                // With no incident id and both toggles off, there is nothing to request. The view
                // is cleared on the dispatcher because this can run on the timer's thread.
                if (string.IsNullOrWhiteSpace(NisIncidentUuid) && !ShowSAPOr && !ShowSAPIncidents)
                {
                    _currentDispatcher.Invoke(() =>
                    {
                        _orModel.SapCollection.Clear();
                        ClearSapGraphics();
                    });
                    return;
                }

                // The full feed is requested when either toggle is on. Otherwise the id is
                // appended, so path P with id U requests P?mu=U.
                string url = ShowSAPOr || ShowSAPIncidents ? string.Format("{0}", _properties.SAPServicePath) :
                    string.Format("{0}?mu={1}", _properties.SAPServicePath, NisIncidentUuid);
                // GetJsonAsync returns null on any failure, so the early return below keeps the
                // last known features and graphics on screen.
                strResult = await GetJsonAsync(url, new NetworkCredential(_properties.SAPName, _properties.SAPPassword), _properties.SAPTimeout);
            }

            if (strResult == null)
            {
                Logger.LogDebug("-");
                return;
            }

            // DeserializeAnonymousType uses this only as a shape template, and the initial values
            // are ignored. Each feature needs at least two Coordinates, because indexes 0 and 1
            // are read; a shorter array throws inside the per-feature catch, and that feature is
            // skipped.
            var anonymousTempType = new { Features = new[] { new { type = "", geometry = new { type = "", Coordinates = new double[2] }, Properties = new {
                                RFSI = "", IdSap = "", VolaciZnak = "", KodSlozka = "", SpecifikaceSap = "", TypSap = "", Rychlost = 0, 
                                CasAktualizace = default(DateTime), Panika = false, Smer = 0, Majak = false, Rfsi = "", Aktivni = false, IdOr = "", Udalost = "" } } } };

            try
            {
                // Malformed JSON throws here and is logged by the outer catch without touching the
                // collection.
                var value = JsonConvert.DeserializeAnonymousType(strResult, anonymousTempType);
                if (value?.Features != null)
                {
                    // The async lambda is wrapped as an Action, so Invoke returns at its first
                    // awaited, incomplete task inside UpdateSapInLayer. LoadSAP can therefore
                    // return before the graphics are fully updated.
                    _currentDispatcher.Invoke(new Action(async () =>
                    {
                        // LoadedSapCollection is rebuilt from scratch on each load, whereas
                        // SapCollection is updated in place.
                        _vehicles.LoadedSapCollection.Clear();

                        // features is a deferred query. It is evaluated again on each enumeration:
                        // once by ForEach and once for every cached entry in the removal filter
                        // below.
                        var features = value.Features.Where(f =>
                        {
                            if (!IsIzsOperator)
                                return true;
                            // The TypSap length is stripped from the front of IdSap before the
                            // comparison. For example, with TypSap "HZS", IdSap "HZSABC01" and
                            // region "abc", the id becomes "ABC01", which starts with the region
                            // ignoring case, so that feature is excluded.
                            string id = f.Properties.IdSap.Remove(0, f.Properties.TypSap.Length);
                            // SAPRegionId takes precedence. SAPName, which also serves as the
                            // request user name, is the fallback, and a blank result keeps every
                            // feature.
                            string region = string.IsNullOrWhiteSpace(_properties.SAPRegionId) ? _properties.SAPName : _properties.SAPRegionId;
                            return string.IsNullOrWhiteSpace(region) || !id.StartsWith(region, StringComparison.InvariantCultureIgnoreCase);
                        });
                        
                        if (ShowSAPIncidents)
                        {
                            features = features.Where(arg => _orModel.AllHandledIncidents.Exists(incident => incident.NisUuid == arg.Properties.Udalost));
                        }
                        
                        // Each feature has its own try/catch, so one bad record is logged and the
                        // rest still load.
                        features.ForEach(feature =>
                        {
                            try
                            {
                                var geometry = feature.geometry;
                                var jsonFeature = feature.Properties;

                                if (geometry == null || jsonFeature == null)
                                {
                                    Logger.LogWarning("SaP geometry or properties is null");
                                    return;
                                }

                                // pokud jsou X a Y v geometry prohozené, tak je prohodím
                                double maxValue = Math.Max(geometry.Coordinates[0], geometry.Coordinates[1]);
                                double minValue = Math.Min(geometry.Coordinates[0], geometry.Coordinates[1]);

                                // A coordinate within double.Epsilon of zero means the feature is
                                // skipped. Because the feature still matches the features query,
                                // an existing cached entry is not removed either and keeps its
                                // last position.
                                if (Math.Abs(maxValue) < double.Epsilon || Math.Abs(minValue) < double.Epsilon)
                                {
                                    Logger.LogWarning($"Sap coordinates are {minValue} {maxValue}");
                                    return;
                                }

                                // The smaller value always goes first, so [50.1, 14.4] and [14.4,
                                // 50.1] both convert from [14.4, 50.1].
                                var result = CoordinateConverter.Convert(new[] {minValue, maxValue});

                                // IdSap is the single key that links cache entries, overlay
                                // graphics and the removal pass.
                                SAPFeature f = _orModel.SapCollection.FirstOrDefault(p => p.IdSAP == jsonFeature.IdSap);
                                if (f == null)
                                {
                                    f = new SAPFeature
                                    {
                                        CallSign = jsonFeature.VolaciZnak,
                                        Direction = jsonFeature.Smer,
                                        Hooter = jsonFeature.Majak,
                                        IdOr = jsonFeature.IdOr,
                                        IdSAP = jsonFeature.IdSap,
                                        IdInc = jsonFeature.Udalost,
                                        Panic = jsonFeature.Panika,
                                        RFSI = jsonFeature.Rfsi,
                                        Specification = jsonFeature.SpecifikaceSap,
                                        Speed = jsonFeature.Rychlost,
                                        Time = jsonFeature.CasAktualizace,
                                        UnitCode = jsonFeature.KodSlozka,
                                        X = result[0],
                                        Y = result[1],
                                        Or = GetOr(jsonFeature.IdSap, jsonFeature.TypSap),
                                        TypeSap = jsonFeature.TypSap
                                    };
                                    _orModel.SapCollection.Add(f);
                                }
                                else
                                {
                                    // Updating the existing object in place keeps its identity in
                                    // SapCollection for any bindings that hold it.
                                    f.CallSign = jsonFeature.VolaciZnak;
                                    f.Direction = jsonFeature.Smer;
                                    f.Hooter = jsonFeature.Majak;
                                    f.IdOr = jsonFeature.IdOr;
                                    f.IdSAP = jsonFeature.IdSap;
                                    f.IdInc = jsonFeature.Udalost;
                                    f.Panic = jsonFeature.Panika;
                                    f.RFSI = jsonFeature.Rfsi;
                                    f.Specification = jsonFeature.SpecifikaceSap;
                                    f.Speed = jsonFeature.Rychlost;
                                    f.Time = jsonFeature.CasAktualizace;
                                    f.UnitCode = jsonFeature.KodSlozka;
                                    f.Or = GetOr(jsonFeature.IdSap, jsonFeature.TypSap);
                                    f.X = result[0];
                                    f.Y = result[1];
                                }
                                
                                // The label combines unit code and call sign. For example,
                                // UnitCode "HZS" with CallSign "A12" gives "(HZS A12)".
                                _vehicles.LoadedSapCollection.Add(new SapObject()
                                {
                                    Position = new MapPoint(result[0], result[1]),
                                    Text = $"({f.UnitCode} {f.CallSign})"
                                });
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(ex, ex.Message);
                            }
                        });

                        // vyfiltruju nezobrazované SAPy
                        List<SAPFeature> list = _orModel.SapCollection
                            .Where(f => features == null || features.FirstOrDefault(p => p.Properties.IdSap == f.IdSAP) == null)
                            .ToList();
                        // Removes every cached entry whose IdSAP is absent from the filtered
                        // query, whether the service dropped it or the region or incident filter
                        // excluded it.
                        list.ForEach(f => { _orModel.SapCollection.Remove(f); });

                        RemoveSapFromLayer(list);

                        // Graphics are created or updated only after the removals, and
                        // ShowSelectedLines on OrViewModel runs last.
                        await UpdateSapInLayer();
                        _orViewModel.ShowSelectedLines();
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
            }

            Logger.LogDebug("-");
        }

        /// <summary>
        /// Checks both overlays and skips a null one. The lookup relies on every graphic in these
        /// overlays carrying an IdSAP attribute, as UpdateSapInLayer adds.
        /// </summary>
        private void RemoveSapFromLayer(List<SAPFeature> list)
        {
            var layers = new List<GraphicsOverlay>
            {
                _mapVisualizer.SapGraphicsLayer,
                _mapVisualizer.SecondaryMapSapGraphicsLayer
            };
            foreach (GraphicsOverlay layer in layers)
            {
                if (layer != null)
                {
                    foreach (SAPFeature f in list)
                    {
                        Graphic graphic = layer.Graphics.FirstOrDefault(p => p.Attributes["IdSAP"].ToString() == f.IdSAP);
                        if (graphic != null)
                        {
                            layer.Graphics.Remove(graphic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every cached feature on each non-null overlay, creates a graphic when none has its
        /// IdSAP; otherwise it updates that graphic's attributes, position and rotation.
        /// </summary>
        private async Task UpdateSapInLayer()
        {
            var layers = new List<GraphicsOverlay>
            {
                _mapVisualizer.SapGraphicsLayer,
                _mapVisualizer.SecondaryMapSapGraphicsLayer
            };
            foreach (GraphicsOverlay layer in layers)
            {
                if (layer != null)
                {
                    foreach (SAPFeature f in _orModel.SapCollection.ToList())
                    {
                        Graphic graphic = layer.Graphics.FirstOrDefault(p => p.Attributes["IdSAP"].ToString() == f.IdSAP);
                        if (graphic == null) // pokud graphic ještě neexistuje, tak ho vytvořím
                        {
                            PictureMarkerSymbol pms;
                            // The icon depends on an exact, case-sensitive UnitCode match. Any
                            // code other than the three listed gets the default symbol.
                            switch (f.UnitCode)
                            {
                                case "HZS":
                                    pms = await OrGisSymbols.GetHzsSapSymbol();
                                    break;

                                case "PCR":
                                    pms = await OrGisSymbols.GetPcrSapSymbol();
                                    break;

                                case "ZZS":
                                    pms = await OrGisSymbols.GetZzsSapSymbol();
                                    break;

                                default:
                                    pms = await OrGisSymbols.GetDefaultSapSymbol();
                                    break;
                            }

                            // Direction becomes the marker rotation, and the update branch below
                            // applies it again to existing graphics.
                            pms.Angle = f.Direction;

                            CompositeSymbol symbol = null;
                            // The label is added only when ShowSapLabel is set, as a composite
                            // placed 30 points below the marker's centre line, with the marker
                            // first.
                            if (_properties.ShowSapLabel)
                            {
                                var textSymbol = new TextSymbol
                                {
                                    Text = f.CallSign ?? "",
                                    BackgroundColor = System.Drawing.Color.White,
                                    Size = 10,
                                    FontWeight = Esri.ArcGISRuntime.Symbology.FontWeight.Normal,
                                    Color = System.Drawing.Color.Black,
                                    HorizontalAlignment = Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                                    VerticalAlignment = Esri.ArcGISRuntime.Symbology.VerticalAlignment.Center,
                                    OffsetY = -30,
                                };

                                symbol = new CompositeSymbol {Symbols = {pms, textSymbol}};
                            }

                            graphic = new Graphic
                            {
                                Geometry = new MapPoint(f.X, f.Y),
                                Symbol = symbol ?? (Symbol) pms
                            };
                            // IdSAP is the lookup key for this method and for RemoveSapFromLayer,
                            // so it is set on creation and never changed afterwards.
                            graphic.Attributes.Add("IdSAP", f.IdSAP);
                            graphic.Attributes.Add("CallSign", f.CallSign);
                            graphic.Attributes.Add("UnitCode", f.UnitCode);
                            graphic.Attributes.Add("Specification", f.Specification);
                            graphic.Attributes.Add("Speed", f.Speed);
                            graphic.Attributes.Add("Direction", f.Direction);
                            graphic.Attributes.Add("Time", f.Time);
                            graphic.Attributes.Add("Panic", f.Panic);
                            graphic.Attributes.Add("RFSI", f.RFSI);
                            graphic.Attributes.Add("Or", f.Or);
                            graphic.Attributes.Add("Hooter", f.Hooter);
                            graphic.Attributes.Add("Beacon", f.Beacon);
                            layer.Graphics.Add(graphic);
                        }
                        else // pokud graphic už nějaký existuje, tak mu pouze updatuju data
                        {
                            // Existing graphics keep their original symbol and label. A changed
                            // UnitCode or ShowSapLabel therefore shows only after the graphic is
                            // recreated, for example after a toggle clears the overlays.
                            graphic.Attributes["CallSign"] = f.CallSign;
                            graphic.Attributes["UnitCode"] = f.UnitCode;
                            graphic.Attributes["Specification"] = f.Specification;
                            graphic.Attributes["Speed"] = f.Speed;
                            graphic.Attributes["Direction"] = f.Direction;
                            graphic.Attributes["Time"] = f.Time;
                            graphic.Attributes["Panic"] = f.Panic;
                            graphic.Attributes["RFSI"] = f.RFSI;
                            graphic.Attributes["Or"] = f.Or;
                            graphic.Attributes["Hooter"] = f.Hooter;
                            graphic.Attributes["Beacon"] = f.Beacon;
                            graphic.Geometry = new MapPoint(f.X, f.Y);

                            // In the composite case the marker is Symbols[0], matching the order
                            // built above.
                            var symbol = graphic.Symbol as CompositeSymbol;
                            if (symbol != null)
                            {
                                (symbol.Symbols[0] as PictureMarkerSymbol).Angle = f.Direction;
                            }
                            else
                            {
                                var pms = graphic.Symbol as PictureMarkerSymbol;
                                if (pms != null)
                                {
                                    pms.Angle = f.Direction;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every occurrence of typSap, trims, then keeps 3 characters when the fourth is a
        /// digit and 4 otherwise. "HZS ABC123" with "HZS" gives "ABC"; "ABCD12" gives "ABCD". The
        /// stripped id needs at least four characters.
        /// </summary>
        private string GetOr(string idSap, string typSap)
        {
            idSap = idSap.Replace(typSap, string.Empty).Trim();
            idSap = idSap.Substring(0, int.TryParse(idSap[3].ToString(), out _) ? 3 : 4);
            return idSap;
        }

        /// <summary>
        /// Returns the whole response body, or null on failure. A success resets _errorCount, while
        /// any failure except 404 increments it.
        /// </summary>
        private async Task<string> GetJsonAsync(string url, NetworkCredential credential, int timeout)
        {
            Logger.LogDebug("+ {0}", url);

            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                if (request == null)
                {
                    Logger.LogDebug("-");
                    return null;
                }

                // HttpWebRequest.Timeout is in milliseconds, and SAPTimeout is passed unchanged.
                request.Timeout = timeout;
                request.Credentials = credential;
                using (var response = await request.GetResponseAsync())
                {
                    if (response != null)
                    {
                        using (var streamReader = new StreamReader(response.GetResponseStream()))
                        {
                            var result = streamReader.ReadToEnd();

                            Logger.LogDebug("-");
                            _errorCount = 0;
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is WebException webEx)
                {
                    // A 404 returns null without logging or counting, so a missing resource never
                    // stops polling.
                    if (webEx.Response is HttpWebResponse resp && webEx != null && resp.StatusCode == HttpStatusCode.NotFound)
                    {
                        return null;
                    }
                }

                Logger.LogError(ex, "url " + url);
                // All other exceptions count toward the limit of 10 that stops polling.
                _errorCount++;
                return null;
            }

            Logger.LogDebug("-");

            return null;
        }

        /// <summary>
        /// The numeric parameter picks the mode: 0 stops polling, 1 turns ShowSAPOr off and 2 turns
        /// it on. Both 1 and 2 start the timer even if the setter stopped it, and any other value
        /// is ignored.
        /// </summary>
        public ICommand SetSAPOrCommand
        {
            get
            {
                return _setSapOrCommand = _setSapOrCommand ?? new RelayCommand(param =>
                {
                    if (param != null && int.TryParse(param.ToString(), out int layer))
                    {
                        switch (layer)
                        {
                            case 0:
                                _sapTimer.Stop();
                                break;
                            case 1:
                                ShowSAPOr = false;
                                _sapTimer.Start();
                                break;
                            case 2:
                                ShowSAPOr = true;
                                _sapTimer.Start();
                                break;
                        }
                    }
                }, null);
            }
        }

        public ICommand ShowWindowNewSapOrCmd
        {
            get
            {
                // Clears both inputs before opening a new window, so the create command starts
                // disabled.
                return _showWindowNewSapOrCmd = _showWindowNewSapOrCmd ?? new RelayCommand(param =>
                    {
                        NewSapNameOr = string.Empty;
                        NewSapCodeOr = string.Empty;
                        _newSapOrWindow = new NewSAPOrWindow(this) {Owner = System.Windows.Application.Current.MainWindow};
                        _newSapOrWindow.Show();
                    },
                    o => IsAdmin);
            }
        }

        public ICommand CreateNewSAPOrCmd
        {
            get
            {
                // Enabled only when both name and code are non-blank. Adding the entry fires
                // CollectionChanged, which saves the properties, and the window is closed
                // afterwards.
                return _createNewSapOrCmd = _createNewSapOrCmd ?? new RelayCommand(param =>
                    {
                        var orModel = new SAPOr
                        {
                            IsUse = true,
                            Name = NewSapNameOr,
                            Code = NewSapCodeOr
                        };
                        _sapProperties.SAPOrs.Add(orModel);
                        
                        _newSapOrWindow?.Close();
                    },
                    o => !string.IsNullOrWhiteSpace(NewSapNameOr) && !string.IsNullOrWhiteSpace(NewSapCodeOr));
            }
        }

        /// <summary>
        /// A parameter that is not a SAPOr is ignored.
        /// </summary>
        public ICommand RemoveSapOrCmd => _removeSapOrCmd ?? (_removeSapOrCmd = new RelayCommand(param =>
            {
                if (param is SAPOr orModel)
                {
                    _sapProperties.SAPOrs.Remove(orModel);
                }
            }));

        /// <summary>
        /// Resetting the count revives polling after it stopped at 10 failures. The timer runs only
        /// while a service path is set, and its interval is reloaded from SAPTimer in seconds.
        /// </summary>
        private void _properties_CommonPropertiesUpdated()
        {
            _errorCount = 0;
            if (string.IsNullOrWhiteSpace(_properties.SAPServicePath))
            {
                _sapTimer.Stop();
            }
            else
            {
                _sapTimer.Start();
            }

            _sapTimer.Interval = TimeSpan.FromSeconds(_properties.SAPTimer).TotalMilliseconds;
        }

        /// <summary>
        /// Runs on a pool thread. Stopping first prevents overlapping ticks during a slow load, and
        /// the timer is rearmed only after the load finishes.
        /// </summary>
        private async void _sapTimer_Tick(object sender, EventArgs e)
        {
            Logger.LogDebug("+ sap");

            _sapTimer.Stop();
            
            bool sapVisible = false;
            _currentDispatcher.Invoke(() =>
            {
                // Both checkboxes are UI state, so they are read through the dispatcher. With
                // either one unchecked, the tick skips loading but still rearms.
                sapVisible = _orModel.SapVisibility.IsChecked && _orModel.AllSapVisibility.IsChecked;
            });
            if (sapVisible)
            {
                await LoadSAP();
            }

            // Once 10 failures accumulate, the timer stays stopped, so the warning below is shown
            // once per stop.
            if (_errorCount < 10)
            {
                _sapTimer.Start();
            }
            else if (_notificationManager != null)
            {
                // A notification is preferred when the manager was resolved; otherwise a message
                // box is shown.
                _notificationManager.AddNotification("Načítání SaP", "Načítání SaP bylo zastaveno kvůli velkému množství neuspěšných pokusů",
                    NotificationTypeEnum.Warning, _properties.NotificationSaP);
            }
            else
            {
                MessageBoxHelper.ShowWarningMB("Načítání SaP bylo zastaveno kvůli velkému množství neuspěšných pokusů", "Načítání SaP");
            }

            Logger.LogDebug("-");
        }

        /// <summary>
        /// Unlike the tick, this handler neither stops nor restarts the timer, and it calls LoadSAP
        /// directly rather than through the throttle.
        /// </summary>
        private async void MapWindowOnMapRefresh(object sender, EventArgs eventArgs)
        {
            bool sapVisible = false;
            _currentDispatcher.Invoke(() =>
            {
                sapVisible = _orModel.SapVisibility.IsChecked && _orModel.AllSapVisibility.IsChecked;
            });
            if (sapVisible && _errorCount < 10)
            {
                await LoadSAP();
            }
        }

        private void SapModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _commonPropertiesSaver?.PropertiesChanged();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the incident mode filters by handled incidents, so only that mode needs a reload
        /// when incidents change.
        /// </summary>
        public void ChangeIncident()
        {
            if (ShowSAPIncidents)
            {
                _sapThrottleTimer.Invoke();
            }
        }

        /// <summary>
        /// Every service is resolved before Init, because Init, the bindings and the handlers use
        /// them. Only _notificationManager and _commonPropertiesSaver are null-checked later.
        /// </summary>
        public async void OnImportsSatisfied()
        {
            _orModel = _serviceProvider.GetService<OrModel>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();
            _sapProperties = _serviceProvider.GetService<SAPProperties>();
            _mapWindow = _serviceProvider.GetService<IMapPlugin>();
            _vehicles = _serviceProvider.GetService<IVehicles>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _commonPropertiesSaver = _serviceProvider.GetService<ICommonPropertiesSaver>();
            _orViewModel = _serviceProvider.GetService<OrViewModel>();

            await Init();
        }
    }
}
