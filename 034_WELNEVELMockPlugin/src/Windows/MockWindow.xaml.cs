using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace WELNEVEL.MockPlugin.Windows
{
    /// <summary>
    /// Interaction logic for MockWindow.xaml
    /// </summary>
    public partial class MockWindow
    {
        /// <summary>
        /// The single adapter every map operation goes through; set once in the constructor and
        /// read by all handlers.
        /// </summary>
        private readonly GisPublicContracts.IntegrationInterfaces.IRCSAdapter _ralriroAdapter;
        /// <summary>
        /// Dispatcher of the thread that built the window; the feature-selected and route handlers
        /// update their text block through its Invoke so the change runs on that thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;
        /// <summary>
        /// Last feature built by AddBtn_Click. UpdateBtn_Click mutates and resends this same
        /// object, so Update needs Add to have run at least once; the other feature buttons use
        /// locals and never replace it.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature _feature;
        /// <summary>
        /// Running feature id counter. Each feature button increments it before use, so the first
        /// feature gets id 1; AddFeatures_Click increments it twice, and RemLastBtn_Click removes
        /// the feature carrying the current value.
        /// </summary>
        private long _featureId;
        /// <summary>
        /// Vehicle made by NewBenatkyNJ_OnClick and nudged by MoveVehicleBenatkyNJ_OnClick, which
        /// resends this same instance.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle benatkyVozidlo;
        /// <summary>
        /// Boat made by AddCasBoatButton_OnClick; the update button changes it in place and the
        /// remove button passes this same object back.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle casBoat;
        /// <summary>
        /// Incident created lazily on the first click of the update-incident button; non-null means
        /// later clicks update instead of add.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident lucniIncident;
        /// <summary>
        /// Vehicle made by NewRadotin_OnClick; its move button checks it for null before changing
        /// it.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle radotinVozidlo;
        /// <summary>
        /// Vehicle made by NewVehicleDP_OnClick and moved along X by MoveVehicleDP_OnClick.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle vozidloDp;
        /// <summary>
        /// Vehicle made by NewVehicleSUS_OnClick and moved along Y by MoveVehicleSUS_OnClick.
        /// </summary>
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle vozidloSus;

        /// <summary>
        /// Started when the window is built and replaced by a fresh running stopwatch in
        /// SetCaller_Click, so elapsed time counts from the latest caller click; the public getter
        /// lets code outside the window read it.
        /// </summary>
        public Stopwatch Watch { get; private set; }

        /// <summary>
        /// Shared generator used by AddAmlButton_Click and ShowHistoryTrack_Click; several other
        /// handlers create their own Random instead.
        /// </summary>
        private readonly Random _random = new Random();
        /// <summary>
        /// Names handed out one per click by NewVehicleZzsButton_OnClick; after six clicks the
        /// queue is empty and the name falls back to a fixed value.
        /// </summary>
        private Queue<string> _cities = new Queue<string>(new List<string> { "Ostrava", "Opava", "Hlucin", "Slavkov", "Michlakovice", "Karvina" });
        /// <summary>
        /// Id of the crosshair placed by ExportMapAsync_Click; -1 means none is set yet, otherwise
        /// the old one is removed before a new one is placed.
        /// </summary>
        private long crosshairId = -1;
        /// <summary>
        /// Feature last selected by SelectFeatureSpojar_Click; -1 means nothing has been selected
        /// that way yet, so there is nothing to deselect.
        /// </summary>
        private int oldId = -1;

        public MockWindow(GisPublicContracts.IntegrationInterfaces.IRCSAdapter ralriroAdapter)
        {
            // Builds the XAML-declared controls; it has to run before any handler reads a named
            // control such as LogTextBox or IdTB.
            InitializeComponent();

            _ralriroAdapter = ralriroAdapter;

            // The stopwatch starts at construction, so until SetCaller_Click replaces it Watch
            // measures time since the window was created.
            Watch = Stopwatch.StartNew();

            // From here on each adapter event is wired to a handler of this window; every handler
            // writes to either LogTextBox or ReoutingTextBlock, or opens a window.
            _ralriroAdapter.NewRouteEvent += _ralriroAdapter_NewRouteEvent;
            _ralriroAdapter.MapRendering += _ralriroAdapter_MapRendering;
            _ralriroAdapter.MapRendered += _ralriroAdapter_MapRendered;
            _ralriroAdapter.PositionClick += _ralriroAdapter_PositionClick;
            _ralriroAdapter.SirenEvent += _ralriroAdapter_SirenEvent;
            _ralriroAdapter.MouseOnOrpEvent += RalriroAdapterOnMouseOnOrpEvent;
            _ralriroAdapter.AssignVehicleToIncident += RalriroAdapterOnAssignVehicleToIncident;
            _ralriroAdapter.PhoneCallEvent += RalriroAdapterOnPhoneCallEvent;
            _ralriroAdapter.WsdpGenerationCompleted += RalriroAdapterOnWspdGenerationCompleted;
            _ralriroAdapter.NewFeatureFromMapEvent += RalriroAdapterOnNewFeatureFromMapEvent;
            _ralriroAdapter.MoveSymbol += RalriroAdapterOnMoveSymbol;
            _ralriroAdapter.SearchHelperEvent += RalriroAdapterOnSearchHelperEvent;
            _ralriroAdapter.FeatureSelected += RalriroAdapterOnFeatureSelected;

            // CurrentDispatcher returns the dispatcher of the thread running the constructor,
            // which is the thread that owns the controls just created.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }


        private void RalriroAdapterOnFeatureSelected(long id)
        {
            // Invoke runs the update synchronously on the captured dispatcher. This handler and
            // the route handler share ReoutingTextBlock, so the most recent of the two events
            // overwrites the other's text.
            _dispatcher.Invoke(() =>
            {
                ReoutingTextBlock.Text = $"feature selected :{id}";
            });
        }

        private void _ralriroAdapter_MapRendered(object sender, EventArgs e)
        {
            // The timestamp format uses hh, a 12-hour clock, and fff for milliseconds, so a line
            // reads like "[03:15:42.118]: ..." without an AM/PM marker.
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Map rendering finished{Environment.NewLine}");
        }

        private void _ralriroAdapter_MapRendering(object sender, EventArgs e)
        {
            // Paired with the rendered handler above: a started line followed by a finished line
            // brackets one map render in the log.
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Map rendering started{Environment.NewLine}");
        }

        private void _ralriroAdapter_NewRouteEvent(IEnumerable<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> stopPoints, IEnumerable<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> routeVertexes, double routeLength, double routeTime, string url, List<Dictionary<string,object>> routeDirections)
        {
            // The text is set through the captured dispatcher, like the feature-selected handler.
            _dispatcher.Invoke(() =>
            {
                // Success is judged only by routeVertexes being non-null; stopPoints and
                // routeDirections are received but not shown, and time, length and url are printed
                // as given.
                ReoutingTextBlock.Text = $"Routing result :{(routeVertexes != null ? "Success" : "Failed")}, time: {routeTime}, length: {routeLength}, url {url}";
            });
        }

        private void _ralriroAdapter_PositionClick(double x, double y)
        {
            // Unlike the other log handlers this one adds neither a timestamp nor a line break, so
            // consecutive clicks appear on one line.
            LogTextBox.AppendText($"Position click x:{x} y:{y}");
        }

        private void _ralriroAdapter_SirenEvent(string address, string type)
        {
            // Address and type are logged as received, with no line break appended.
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: {address}, {type}");
        }

        /// <summary>
        /// The vehicle subtype follows the combo box text: "AED", "FR" and "MR" select their own
        /// classes, and any other text or no selection falls back to the base Vehicle. The same
        /// switch appears in the remove and update buttons so all three work on matching vehicles.
        /// </summary>
        private void AddAedFrMrButton_OnClick(object sender, RoutedEventArgs e)
        {
            GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle vehicle;
            switch (AedFrMrComboBox.SelectionBoxItem?.ToString())
            {
                case "AED":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleAED();
                    break;
                case "FR":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleFR();
                    break;
                case "MR":
                    // Only the MR branch fills the extra name and phone properties, reached
                    // through casts because the variable has the base type.
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR();
                    (vehicle as GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR).OpisName = "Karel Vzorovy";
                    (vehicle as GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR).PhoneNumber = "600000000";
                    break;
                default:
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle();
                    break;
            }

            var random = new Random();
            // The number 10 is concatenated with the text as a string before conversion, so box
            // text "7" gives "107" and id 107, and an empty box gives id 10. The remove and update
            // buttons build the id the same way, so they address the vehicle added here.
            vehicle.Id = Convert.ToInt64(10 + AedFrMrTextBox.Text);
            // Links the vehicle to the incident whose id is typed in NewIncidentIdTextBox;
            // IncidentIdSpecified marks that link as set.
            vehicle.IncidentId = long.Parse(NewIncidentIdTextBox.Text);
            vehicle.IncidentIdSpecified = true;
            // Random.Next treats its upper bound as exclusive, so X lies in [-806918, -685174] and
            // Y in [-1131676, -1005963], both in the 102067 coordinate system used throughout this
            // window.
            vehicle.Geometry =
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point()
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                };
            vehicle.State = 4;
            // One information entry keyed "typ" carries the combo text; with nothing selected the
            // null-conditional yields a null value.
            vehicle.AdditionalInfo = new List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information>
            {
                new()
                {
                    Key = "typ", Value = AedFrMrComboBox.SelectionBoxItem?.ToString()
                }
            };
            _ralriroAdapter.AddVehicle(vehicle);
        }

        private void AddAmlButton_Click(object sender, RoutedEventArgs e)
        {
            // Both coordinates are offset by a random 0..99 divided by 200, so x falls between
            // 14.465 and 14.96 and y between 50.083 and 50.578; a draw of 40 gives 14.465 + 0.2 =
            // 14.665. The point carries no EPSG value.
            var x = (float)(14.465 + _random.Next(0, 100) / 200d);
            var y = (float)(50.083 + _random.Next(0, 100) / 200d);
            // The combo text doubles as the caller id and as the colour key below; a blank box
            // means "1". RemoveAmlButton_Click applies the same default so it removes the caller
            // set here.
            var id = string.IsNullOrWhiteSpace(AlmColorComboBox.Text) ? "1" : AlmColorComboBox.Text;
            var caller = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller
            {
                Id = Convert.ToInt64(id),
                Number = AlmNumberTextBox.Text,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = x, Y = y },
                FullName = "testovaci jmeno"
            };

            SolidColorBrush brush;
            // Colour by id text: "0" indigo, "1" blue, "2" green, and any other id red.
            switch (id)
            {
                case "0":
                    brush = Brushes.Indigo;
                    break;
                case "1":
                    brush = Brushes.Blue;
                    break;
                case "2":
                    brush = Brushes.Green;
                    break;
                default:
                    brush = Brushes.Red;
                    break;
            }

            // A blank incident box gives null, so the caller is passed without an incident link;
            // otherwise the text is converted to a long.
            long? incidentId = !string.IsNullOrWhiteSpace(AmlIncidentIdTextBox.Text)
                ? Convert.ToInt64(AmlIncidentIdTextBox.Text)
                : (long?)null;
            _ralriroAdapter.SetCaller(caller, brush, incidentId);
        }

        private async void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            // The counter is bumped before the feature is built, so the new feature's id and label
            // number match, e.g. counter 4 becomes feature 5 labelled "Feature 5".
            _featureId++;
            // Stored in the _feature field rather than a local so UpdateBtn_Click can later change
            // this exact feature. Coordinates are parsed with the invariant culture, so the boxes
            // need a dot decimal separator.
            _feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Feature " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                {
                    X = float.Parse(LonTB.Text, CultureInfo.InvariantCulture),
                    Y = float.Parse(LatTB.Text, CultureInfo.InvariantCulture),
                    EPSG = 102067
                }
            };
            // PanToFeature runs only after the task returned by AddFeature has completed.
            await _ralriroAdapter.AddFeature(_feature);
            _ralriroAdapter.PanToFeature(_feature.Id);
        }

        private void AddCasBoatButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Fixed id 9001 and provider 900; the object is kept in casBoat so the update and
            // remove buttons act on this same instance.
            casBoat = new GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle
            {
                Id = 9001,
                ProviderId = 900,
                Name = "Lod Radegast",
                Movable = true,
                Bearing = 200,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711271f, Y = -1024359f, EPSG = 102067 },
                Note = "dlouha testovaci pozmanka plavidla ze systemu cas"
            };
            // AddVehicle reports failure through its bool result, which is turned into a message
            // box.
            if (!_ralriroAdapter.AddVehicle(casBoat))
            {
                MessageBox.Show("Nepovedlo se pridat vozidlo");
            }
        }

        private void AddCircle_Click(object sender, RoutedEventArgs e)
        {
            // Six circles in EPSG 4326 longitude/latitude with radii from 20000 to 100000; the
            // last argument runs 8 to 12, and the Black and DarkOrange calls share both centre and
            // radius as well as the value 10. RemoveLine_Click passes 8 to ClearLine, the same
            // number given to the Blue circle here.
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 15.37f, Y = 50.24f }, 100000, Brushes.Blue, "Blue", 8);
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f }, 20000, Brushes.Green, "Green", 9);
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 13.36f, Y = 49.73f }, 35000, Brushes.Black, "Black", 10);
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 13.36f, Y = 49.73f }, 35000, Brushes.DarkOrange, "DarkOrange", 10);
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f }, 25000, Brushes.Red, "Red", 11);
            _ralriroAdapter.DrawCircle(new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 14.27f, Y = 49.4f }, 30000, Brushes.DarkViolet, "DarkViolet", 12);
        }

        private async void AddCrosshairButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The coordinates are parsed as floats with the invariant culture, as in the other
            // handlers. The id the adapter returns replaces the box text, so Clear
            // crosshair removes that same crosshair.
            var id = await _ralriroAdapter.SetCrosshairAsync(float.Parse(LonTB.Text, CultureInfo.InvariantCulture), float.Parse(LatTB.Text, CultureInfo.InvariantCulture), Convert.ToInt64(CrosshairTextBox.Text));
            CrosshairTextBox.Text = id.ToString();
        }

        private async void AddFeatureCastObceBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as AddBtn_Click, but the feature is a local, typed CastObce, carries a
            // RUIAN id and uses the counter as its Order, so later features get higher Order
            // values.
            _featureId++;
            var feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "cast obce Feature " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088230.2f, X = -497170.7f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.CastObce,
                RuianId = 505927,
                Order = (int)_featureId,
                IsSelected = false
            };
            // Add is awaited before panning, as in the other feature buttons.
            await _ralriroAdapter.AddFeature(feature);
            _ralriroAdapter.PanToFeature(feature.Id);
        }

        private async void AddFeatureCityBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same shape as the CastObce button, with type Obec, its own RUIAN id and a point 500
            // units lower on Y and 200 units lower on X.
            _featureId++;
            var feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Cast Obce Feature " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088730.2f, X = -497370.7f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.Obec,
                RuianId = 490016,
                Order = (int)_featureId,
                IsSelected = false
            };
            await _ralriroAdapter.AddFeature(feature);
            _ralriroAdapter.PanToFeature(feature.Id);
        }

        private async void AddFeatures_Click(object sender, RoutedEventArgs e)
        {
            // Two street features are collected and sent in one batch; with the counter at 5 they
            // get ids 6 and 7 and Orders 6 and 7.
            var features = new List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature>();

            _featureId++;
            var feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Ulice Feature Jureckova/ " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088431.6f, X = -497184.2f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.Ulice,
                RuianId = 344893,
                Order = (int)_featureId,
                IsSelected = false
            };
            features.Add(feature);

            _featureId++;
            feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Ulice Feature Rooseveltova/ " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088328f, X = -497259f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.Ulice,
                RuianId = 346535,
                Order = (int)_featureId,
                IsSelected = false
            };
            features.Add(feature);

            // Existing features are removed first, so after the batch the map holds only these
            // two; tracking and lines are cleared after the add completes, then the view is zoomed
            // to the features.
            _ralriroAdapter.RemoveAllFeatures();
            await _ralriroAdapter.AddFeatures(features);
            _ralriroAdapter.ClearTracked();
            _ralriroAdapter.ClearLine();
            // The zoom is awaited, so the handler finishes only after ZoomToFeatures' task
            // completes.
            await _ralriroAdapter.ZoomToFeatures();
        }

        private async void AddFeatureStreet2Btn_Click(object sender, RoutedEventArgs e)
        {
            // Single-feature version of the second street in the batch above, with the same point,
            // type and RUIAN id but a new id from the counter.
            _featureId++;
            var feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Ulice Feature Rooseveltova/ " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088328f, X = -497259f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.Ulice,
                RuianId = 346535,
                Order = (int)_featureId,
                IsSelected = false
            };
            await _ralriroAdapter.AddFeature(feature);
            _ralriroAdapter.PanToFeature(feature.Id);
        }

        private async void AddFeatureStreetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Single-feature version of the first street in the batch, sharing its point and RUIAN
            // id.
            _featureId++;
            var feature = new GisPublicContracts.IntegrationDTOs.GeneralDTO.Feature
            {
                Id = _featureId,
                Label = "Ulice Feature Jureckova/ " + _featureId,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { Y = -1088431.6f, X = -497184.2f, EPSG = 102067 },
                FeatureType = GisPublicContracts.IntegrationDTOs.GeneralDTO.FeatureTypes.Ulice,
                RuianId = 344893,
                Order = (int)_featureId,
                IsSelected = false
            };
            await _ralriroAdapter.AddFeature(feature);
            _ralriroAdapter.PanToFeature(feature.Id);
        }

        private void AddLine_Click(object sender, RoutedEventArgs e)
        {
            // Six two-point lines in EPSG 4326, numbered 1 to 6 by their last argument;
            // RemoveLine_Click clears number 1 (Tomato) while RemoveAllLines_Click calls ClearLine
            // without a number.
            var points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 15.37f, Y = 50.24f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 13.36f, Y = 49.73f }
            };
            // The list variable is reassigned for each line, so every DrawLine call receives its
            // own two-point list.
            _ralriroAdapter.DrawLine(points, Brushes.Tomato, "Tomato", 1);

            points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 13.37f, Y = 51.24f }
            };
            _ralriroAdapter.DrawLine(points, Brushes.Blue, "Blue", 2);

            points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 11.37f, Y = 51.24f }
            };
            _ralriroAdapter.DrawLine(points, Brushes.Green, "Green", 3);

            points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 11.37f, Y = 48.24f }
            };
            _ralriroAdapter.DrawLine(points, Brushes.Gold, "Gold", 4);

            points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 13.7f, Y = 48.7f }
            };
            _ralriroAdapter.DrawLine(points, Brushes.Red, "Red", 5);

            points = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 12.36f, Y = 49.73f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = 14.27f, Y = 49.4f }
            };
            _ralriroAdapter.DrawLine(points, Brushes.Plum, "Plum", 6);
        }

        private void BtnClearLog_OnClick(object sender, EventArgs e)
        {
            LogTextBox.Clear();
        }

        private void BtnTmpMove_OnClick(object sender, RoutedEventArgs e)
        {
            // Sends a fixed target point for the id in IdTB; the point has no EPSG value set.
            _ralriroAdapter.NotifyEditFeatureMove(long.Parse(IdTB.Text), new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -632015f, Y = -1060803f });
        }

        private void BuldingWqdp_OnClick(object sender, RoutedEventArgs e)
        {
            // The WSDP result comes back asynchronously through the WsdpGenerationCompleted
            // handler, which logs id, result and path.
            var id = Convert.ToInt64(BuildingWsdpIdTextBox.Text);
            _ralriroAdapter.GenerateWsdpPdf(GisPublicContracts.IntegrationInterfaces.WsdpType.Building, id);
        }

        private void ClearAllHistoryTrack_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearAllVehicleHistoryTrack();
        }

        private void ClearCrosshairButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Removes the crosshair whose id is in the box, which AddCrosshairButton_OnClick
            // overwrites with the id it received.
            _ralriroAdapter.RemoveCrosshair(long.Parse(CrosshairTextBox.Text));
        }

        private void ClearHistoryTrack_Click(object sender, RoutedEventArgs e)
        {
            // Parsed as int; ShowHistoryTrack_Click uses the same box, so this clears the track
            // drawn under that number, while ClearAllHistoryTrack_Click clears all of them.
            var trackId = int.Parse(TrackId.Text);
            _ralriroAdapter.ClearVehicleHistoryTrack(trackId);
        }

        private void ClearPlannedRoute_OnClick(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.RemovePlannedRoutes();
        }

        private void ClearPplButton_OnClick(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearDrawPpl();
        }

        private void ClearPplRoutesButton_OnClick(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearDrawPplRoutes();
        }

        private void ClearSelBtn_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearSelect();
        }

        private void ClearSpatialFilter_OnClick(object sender, RoutedEventArgs e)
        {
            // Removes the filter on the FireUnits layer, the layer SetFilter_Click filters by
            // text.
            _ralriroAdapter.RemoveFilterFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.FireUnits);
        }

        private void ClearTrackedBtn_OnClick(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearTracked();
        }

        private async void DrawPplRoutesButton_OnClick(object sender, RoutedEventArgs e)
        {
            var id = Convert.ToInt64(PplRoutesTextBox.Text);
            // The box holds comma-separated integers, e.g. "0,90,180" gives 0, 90 and 180;
            // Convert.ToInt32 accepts surrounding spaces, and ToList parses every entry before the
            // adapter is called.
            IEnumerable<int> degrees = PplRoutesStupneTextBox.Text.Split(',').Select(s => Convert.ToInt32(s)).ToList();
            await _ralriroAdapter.DrawPplRoutesAsync(id, degrees);
        }

        private void DrawRouting_OnClick(object sender, RoutedEventArgs e)
        {
            // A fixed start and end with no EPSG, plus four vertices that begin at the start point
            // and finish at the end point; the two trailing numbers are passed to the adapter
            // unchanged.
            var start = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -496342.8f, Y = -1086705.2f };
            var end = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -479744.3f, Y = -1100540.6f };
            IEnumerable<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point> vertexes = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
            {
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -496342.8f, Y = -1086705.2f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497342.8f, Y = -1096705.2f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -498842.8f, Y = -1099200.2f },
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -479744.3f, Y = -1100540.6f }
            };
            _ralriroAdapter.DrawRoutingStartEnd(start, end, vertexes, 23578d, 300);
        }

        private async void ExportMap_Click(object sender, RoutedEventArgs e)
        {
            // These parses run before the try block, so only the export and the file steps below
            // are covered by the catch.
            var width = int.Parse(ExportMapWidth.Text);
            var height = int.Parse(ExportMapHeight.Text);
            var dpi = int.Parse(ExportMapDpi.Text);
            var exportFilePath = ExportFilePath.Text;
            try
            {
                // Both the adapter's stream and the output file are disposed when the block ends,
                // even on an exception.
                using (var stream = await _ralriroAdapter.ExportMapScreenshotToStreamAsync(width, height, dpi))
                using (var file = File.Create(exportFilePath))
                {
                    // Rewinding first makes CopyTo copy the whole stream from its start rather
                    // than from wherever its position was.
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.CopyTo(file);
                }

                // UseShellExecute opens the written file with the application associated with its
                // extension.
                Process.Start(new ProcessStartInfo(exportFilePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // Any failure in export, file creation or opening the file ends here and is shown
                // with its message.
                MessageBox.Show("Nepodařilo se exportovat mapu! Důvod: " + ex.Message, "Pozor", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private async void ExportMapAsync_Click(object sender, RoutedEventArgs e)
        {
            var width = int.Parse(ExportMapWidth.Text);
            var height = int.Parse(ExportMapHeight.Text);
            var dpi = int.Parse(ExportMapDpi.Text);
            var exportFilePath = ExportFilePath.Text;
            // These four values are parsed with the current culture, unlike the invariant parses
            // elsewhere, so the decimal separator follows the system settings.
            var x = float.Parse(ExportX.Text);
            var y = float.Parse(ExportY.Text);
            var scale = double.Parse(ExportScale.Text);
            var compositionId = int.Parse(ExportCompositionId.Text);

            // Removes the crosshair from the previous export before placing a new one, so repeated
            // exports leave only the latest marker.
            if (crosshairId != -1)
            {
                _ralriroAdapter.RemoveCrosshair(crosshairId);
            }

            // The id typed in CrosshairTextBox is passed in, and the returned id is kept in
            // crosshairId; the text box itself is left unchanged here.
            crosshairId = await _ralriroAdapter.SetCrosshairAsync(x, y, Convert.ToInt64(CrosshairTextBox.Text));

            // Layer flags start at None and each checked box ORs in its flag, so with FireUnits
            // and Sos checked the value is FireUnits | Sos. IsChecked is nullable, hence the
            // comparison with true.
            var layers = GisPublicContracts.IntegrationInterfaces.IntegrationExportMapLayers.None;
            if (ChbFireUnitLayer.IsChecked == true)
            {
                layers |= GisPublicContracts.IntegrationInterfaces.IntegrationExportMapLayers.FireUnits;
            }
            if (ChbIkisLayer.IsChecked == true)
            {
                layers |= GisPublicContracts.IntegrationInterfaces.IntegrationExportMapLayers.IkisObjects;
            }
            if (ChbNotesLayer.IsChecked == true)
            {
                layers |= GisPublicContracts.IntegrationInterfaces.IntegrationExportMapLayers.Notes;
            }
            if (ChbSosLayer.IsChecked == true)
            {
                layers |= GisPublicContracts.IntegrationInterfaces.IntegrationExportMapLayers.Sos;
            }

            try
            {
                // The adapter returns a bitmap, which is PNG-encoded into memory, rewound, then
                // copied to the file.
                var bitmap = await _ralriroAdapter.ExportMapAsync(width, height, dpi, new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = x, Y = y }, scale, ExportTitle.Text, compositionId, layers);
                using (var memoryStream = new MemoryStream())
                using (var file = File.Create(exportFilePath))
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmap));
                    encoder.Save(memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.CopyTo(file);
                }

                Process.Start(new ProcessStartInfo(exportFilePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Nepodařilo se exportovat mapu! Důvod: " + ex.Message, "Pozor", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void FireUnitVisibilityChbx_OnClickLayerVisibility_OnClick(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault turns an indeterminate (null) check state into false, which hides
            // the layer.
            _ralriroAdapter.SetFeatureLayerVisibility(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.FireUnits, FireUnitVisibilityChbx.IsChecked.GetValueOrDefault());
        }

        private void IncidentInsideTelephonyAreaCheck_OnClick(object sender, RoutedEventArgs e)
        {
            // Checks a fixed incident id of 1 and shows the result's text in an information box.
            MessageBox.Show(_ralriroAdapter.IncidentInsideTelephonyAreaCheck(1).ToString(), "IncidentInsideTelephonyAreaCheck", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Mutates the stored vehicle in place, moving it one unit on each axis, turning it one
        /// degree and setting State to 0, then resends the same instance.
        /// </summary>
        private void MoveVehicleBenatkyNJ_OnClick(object sender, RoutedEventArgs e)
        {
            (benatkyVozidlo.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).X += 1;
            (benatkyVozidlo.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).Y += 1;
            benatkyVozidlo.Bearing += 1;
            benatkyVozidlo.State = 0;
            _ralriroAdapter.UpdateVehicle(benatkyVozidlo);
        }

        private void MoveVehicleDP_OnClick(object sender, RoutedEventArgs e)
        {
            (vozidloDp.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).X += 1000;
            vozidloDp.Bearing += 10;
            _ralriroAdapter.UpdateVehicle(vozidloDp);
        }

        private void MoveVehicleRadotin_OnClick(object sender, RoutedEventArgs e)
        {
            // Does nothing until NewRadotin_OnClick has created the vehicle.
            if (radotinVozidlo != null)
            {
                (radotinVozidlo.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).X += 1;
                (radotinVozidlo.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).Y += 1;
                radotinVozidlo.Bearing += 1;
                radotinVozidlo.State = 0;
                _ralriroAdapter.UpdateVehicle(radotinVozidlo);
            }
        }

        private void MoveVehicleSUS_OnClick(object sender, RoutedEventArgs e)
        {
            (vozidloSus.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).Y += 1000;
            vozidloSus.Bearing -= 10;
            _ralriroAdapter.UpdateVehicle(vozidloSus);
        }

        private void NewBenatkyNJ_OnClick(object sender, RoutedEventArgs e)
        {
            // Adds incident 1001, then vehicle 2001 linked to it through IncidentId, then selects
            // the incident; each add failure is reported separately and does not stop the next
            // step.
            var incident = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
            {
                Movable = false,
                Id = 1001,
                Address = "Benátky nad Jizerou",
                Classification = "Technická pomoc ",
                NisUuid = IncUUID.Text,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711162.3f, Y = -1024356f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddIncident(incident))
            {
                MessageBox.Show("Nepovedlo se pridat inc");
            }

            benatkyVozidlo = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle
            {
                Id = 2001,
                IncidentId = 1001,
                IncidentIdSpecified = true,
                Movable = true,
                Bearing = 200,
                State = 3,
                CallSign = "GHS 201",
                StateName = "",
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711261.2f, Y = -1024389.4f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddVehicle(benatkyVozidlo))
            {
                MessageBox.Show("Nepovedlo se pridat vozidlo");
            }

            // Selection is requested by id and type, here the incident just added.
            _ralriroAdapter.AddToSelect(1001, typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident));
        }

        private void NewIncBtn_Click(object sender, RoutedEventArgs e)
        {
            var random = new Random();
            // The incident id, UUID and classification id come from text boxes; the point is
            // random within the same ranges used for vehicles.
            var inc = new GisPublicContracts.IntegrationDTOs.IncidentDTO.IncidentHZS
            {
                Movable = false,
                Id = long.Parse(IdTB.Text),
                Address = "Luční 557",
                Classification = "Klasifikace",
                NisUuid = IncUUID.Text,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                },
                ClassificationId = long.Parse(ClassificationTextBox.Text),
                OwnerSpecified = true,
                Owner = 1,
                State = 200
            };

            // One-shot timer: after 30 seconds it sets State to 0 on the local object and stops
            // itself; the adapter is not called at that tick.
            var timerState = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
            timerState.Tick += (o, args) =>
            {
                inc.State = 0;
                timerState.Stop();
            };
            timerState.Start();

            // One-shot timer: after 60 seconds it clears the owner, sets State to 0, attaches
            // three callers and sends the object through UpdateIncident, carrying both timed
            // changes.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(60) };
            timer.Tick += (o, args) =>
            {
                inc.OwnerSpecified = false;
                inc.Owner = 0;
                inc.State = 0;
                inc.CallerCollection = new List<GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller>
                {
                    new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller { FullName = "Alois", Number = "123456789" },
                    new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller { FullName = "Jirka", Number = "987654321" },
                    new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller { FullName = "Pepa", Number = "123456789" }
                };
                _ralriroAdapter.UpdateIncident(inc);
                timer.Stop();
            };
            timer.Start();

            // The timers are started first, but DispatcherTimer ticks run on this same UI thread,
            // so neither can fire before this handler returns and the incident is added.
            if (!_ralriroAdapter.AddIncident(inc))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void NewRadotin_OnClick(object sender, RoutedEventArgs e)
        {
            // Same sequence as the Benatky button with incident 1003 and vehicle 2003, whose state
            // name is filled in.
            var incident = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
            {
                Movable = false,
                Id = 1003,
                Address = "Velká Amerika",
                Classification = "Technická pomoc ",
                NisUuid = IncUUID.Text,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -760942.5f, Y = -1055013.8f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddIncident(incident))
            {
                MessageBox.Show("Nepovedlo se pridat inc");
            }

            radotinVozidlo = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle
            {
                Id = 2003,
                IncidentId = 1003,
                IncidentIdSpecified = true,
                Movable = true,
                Bearing = 160,
                State = 3,
                CallSign = "GHS 203",
                StateName = "Výjezd",
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -761506.4f, Y = -1054932.8f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddVehicle(radotinVozidlo))
            {
                MessageBox.Show("Nepovedlo se pridat vozidlo");
            }

            _ralriroAdapter.AddToSelect(1003, typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident));
        }

        private void NewUpdateSelectInc_OnClick(object sender, RoutedEventArgs e)
        {
            var random = new Random();
            // Starts without geometry; the same object is then changed and sent again, so add,
            // update and select run back to back on one instance.
            var incident = new GisPublicContracts.IntegrationDTOs.IncidentDTO.IncidentHZS
            {
                Movable = false,
                Id = long.Parse(IdTB.Text),
                Address = "Luční 557",
                NisUuid = IncUUID.Text,
                ClassificationId = long.Parse(ClassificationTextBox.Text)
            };
            if (!_ralriroAdapter.AddIncident(incident))
            {
                MessageBox.Show("Nepovedlo se - add new");
            }

            // Address and a random point are set after the add, so only the update call carries
            // them.
            incident.Address = "UPDATED";
            incident.Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                X = random.Next(-806918, -685175),
                Y = random.Next(-1131676, -1005964),
                EPSG = 102067
            };
            if (!_ralriroAdapter.UpdateIncident(incident))
            {
                MessageBox.Show("Nepovedlo se - update");
            }

            // Selection uses the id re-read from IdTB, the same value given to the incident.
            if (!_ralriroAdapter.AddToSelect(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident)))
            {
                MessageBox.Show("Nepovedlo se - select");
            }
        }

        private void NewVehicleButton_OnClick(object sender, RoutedEventArgs e)
        {
            var random = new Random();
            // Three key/value entries attached to the vehicle as additional information.
            var additionalInfo = new List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information>
            {
                new GisPublicContracts.IntegrationDTOs.GeneralDTO.Information { Key = "Poznámka", Value = "Poznámka k vozidlu" },
                new GisPublicContracts.IntegrationDTOs.GeneralDTO.Information { Key = "Telefonní číslo", Value = "123456789" },
                new GisPublicContracts.IntegrationDTOs.GeneralDTO.Information { Key = "Typ vozidla", Value = "Vozidlo" }
            };
            // CallSign starts with "1" followed by the current second, so at second 7 it is "17
            // Slavkov" and at second 42 it is "142 Slavkov"; the bearing is a fresh random 0..359.
            var vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleHZS
            {
                Id = Convert.ToInt64(IdTB.Text),
                IncidentId = long.Parse(NewIncidentIdTextBox.Text),
                IncidentIdSpecified = true,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                },
                State = 4,
                CallSign = $"1{DateTime.Now.Second} Slavkov",
                Bearing = new Random().Next(0, 360),
                AdditionalInfo = additionalInfo,
                Label = "Vozidlo " + IdTB.Text
            };
            if (!_ralriroAdapter.AddVehicle(vehicle))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void NewVehicleDP_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the same numeric id, 2001, as the Benatky vehicle, with provider id 1.
            vozidloDp = new GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle
            {
                Id = 2001,
                ProviderId = 1,
                Name = "Tramvaj X10",
                Movable = true,
                Bearing = 200,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711271f, Y = -1024359f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddVehicle(vozidloDp))
            {
                MessageBox.Show("Nepovedlo se pridat vozidlo");
            }
        }

        private void NewVehicleSUS_OnClick(object sender, RoutedEventArgs e)
        {
            // Starts at bearing 100, which MoveVehicleSUS_OnClick lowers by 10 per click.
            vozidloSus = new GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle
            {
                Id = 20032,
                ProviderId = 22,
                Name = "Sypač2",
                Movable = true,
                Bearing = 100,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711161f, Y = -1024189f, EPSG = 102067 }
            };
            if (!_ralriroAdapter.AddVehicle(vozidloSus))
            {
                MessageBox.Show("Nepovedlo se pridat vozidlo");
            }
        }

        private void NewVehicleZzsButton_OnClick(object sender, RoutedEventArgs e)
        {
            var random = new Random();
            // CallSign is a random 100..499 as text, and the name is the next queued city until
            // the queue runs out.
            var vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleZZS
            {
                Id = Convert.ToInt64(IdTB.Text),
                IncidentId = long.Parse(NewIncidentIdTextBox.Text),
                IncidentIdSpecified = true,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                },
                State = 4,
                CallSign = new Random().Next(100, 500).ToString(),
                Name = _cities.Any() ? _cities.Dequeue() : "Slavkov",
                Expertise = "RZP"
            };
            if (!_ralriroAdapter.AddVehicle(vehicle))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void NotifyNewfeatureEnd_Click(object sender, RoutedEventArgs e)
        {
            // Ends the feature edit for the id in IdTB, the same box BtnTmpMove_OnClick uses for
            // the move notification.
            _ralriroAdapter.NotifyEndFeatureEdit(long.Parse(IdTB.Text));
        }

        private void ParcelWqdp_OnClick(object sender, RoutedEventArgs e)
        {
            var id = Convert.ToInt64(ParcelWsdpIdTextBox.Text);
            // Parcel counterpart of the building button; the result is logged by the same
            // completion handler.
            _ralriroAdapter.GenerateWsdpPdf(GisPublicContracts.IntegrationInterfaces.WsdpType.Parcel, id);
        }

        private async void PplButton_OnClick(object sender, RoutedEventArgs e)
        {
            var id = Convert.ToInt64(PplTextBox.Text);
            // The drawn PPL is removed by ClearPplButton_OnClick.
            await _ralriroAdapter.DrawPplAsync(id);
        }

        private void RalriroAdapterOnAssignVehicleToIncident(long vehicleid, long incidentid)
        {
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: reassign vehicle, vehicleid: {vehicleid}, incidentid: {incidentid}");
        }

        private void RalriroAdapterOnMouseOnOrpEvent(int orpID)
        {
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: vystrahy - ORP ID: , {orpID}");
        }

        private void RalriroAdapterOnMoveSymbol(GisPublicContracts.IntegrationDTOs.GeneralDTO.DynamicFeature mapsymbol, GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometry, GisPublicContracts.IntegrationDTOs.GeneralDTO.DynamicFeature dropsymbol, Dictionary<string, string> locationinfo)
        {
            // Only the runtime type name of the moved symbol is logged; the geometry, drop symbol
            // and location info are ignored.
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: move symbol {mapsymbol.GetType().Name} \n");
        }

        private void RalriroAdapterOnNewFeatureFromMapEvent(double x, double y)
        {
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: new feature {x}; {y}\n");
        }

        private void RalriroAdapterOnPhoneCallEvent(string phoneNumber, string description)
        {
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: vyvolan hovor na tel. cislo {phoneNumber} - {description}");
        }

        private void RalriroAdapterOnSearchHelperEvent(string screenDeviceName)
        {
            // Finds the screen whose device name matches the event argument and takes its working
            // area, which excludes taskbars.
            var workingArea = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(x => x.DeviceName == screenDeviceName).WorkingArea;
            var window = new Window
            {
                Height = 200,
                Width = 500,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Owner = Application.Current.MainWindow
            };
            // Centres a 500 by 200 window in that area: Top = area.Top + area.Height / 2 - 100, so
            // a 1040-high area at 0 gives 420; Left = area.Left + area.Width / 2 - 250, so a
            // 1920-wide area gives 710.
            window.Top = workingArea.Top + workingArea.Height / 2 - window.Height / 2;
            window.Left = workingArea.Left + workingArea.Width / 2 - window.Width / 2;
            window.Show();
        }

        private void RalriroAdapterOnWspdGenerationCompleted(long id, string res, byte[] data, string path)
        {
            // The byte array is not logged; only id, result text and path appear.
            LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: WSDP {id} - {res} - {path}\n");
        }

        private void RefreshIkisObject_Click(object sender, RoutedEventArgs e)
        {
            var id = int.Parse(RefreshFeatureId.Text);
            // Refreshes one object of the IkisObjects layer by id, while the next handler
            // refreshes the whole layer.
            _ralriroAdapter.RefreshFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.IkisObjects, id);
        }

        private void RefreshIkisObjectsLayer_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.RefreshFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.IkisObjects);
        }

        private void RemAllBtn_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.RemoveAllFeatures();
        }

        private void RemLastBtn_Click(object sender, RoutedEventArgs e)
        {
            // Removes the feature carrying the current counter value; after AddFeatures_Click that
            // is the second feature of the pair, and since the counter is not decreased, repeated
            // clicks target the same id.
            _ralriroAdapter.RemoveFeature(_featureId);
        }

        private void RemoveAedFrMrButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Builds the same subtype and the same "10" + text id as the add button, so the
            // vehicle passed for removal matches the one added; no other property is filled.
            GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle vehicle;
            switch (AedFrMrComboBox.SelectionBoxItem?.ToString())
            {
                case "AED":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleAED();
                    break;
                case "FR":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleFR();
                    break;
                case "MR":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR();
                    break;
                default:
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle();
                    break;
            }

            vehicle.Id = Convert.ToInt64(10 + AedFrMrTextBox.Text);
            _ralriroAdapter.RemoveVehicle(vehicle);
        }

        private void RemoveAllLines_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ClearLine();
        }

        private void RemoveAmlButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same blank-means-"1" rule as AddAmlButton_Click, so it removes the caller
            // added there.
            var id = string.IsNullOrWhiteSpace(AlmColorComboBox.Text) ? "1" : AlmColorComboBox.Text;
            _ralriroAdapter.RemoveCaller(Convert.ToInt64(id));
        }

        private void RemoveCaller_Click(object sender, RoutedEventArgs e)
        {
            // Removes the caller with id 0.
            _ralriroAdapter.RemoveCaller(0);
        }

        private void RemoveCasBoatButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Passes the instance kept by the add button.
            _ralriroAdapter.RemoveOtherVehicle(casBoat);
        }

        private void RemoveIncBtn_OnClickIncBtn_Click(object sender, RoutedEventArgs e)
        {
            var id = long.Parse(IdTB.Text);
            _ralriroAdapter.RemoveIncident(id);
        }

        private void RemoveLine_Click(object sender, RoutedEventArgs e)
        {
            // Clears the numbered items 1 and 8: number 1 is the Tomato line from AddLine_Click
            // and 8 is the number given to the Blue circle.
            _ralriroAdapter.ClearLine(1);
            _ralriroAdapter.ClearLine(8);
        }

        private void RemoveRouting_OnClick(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.RemoveRouting();
        }

        private void RemoveVehBtn_Click(object sender, RoutedEventArgs e)
        {
            var id = long.Parse(IdTB.Text);
            // A bare vehicle carrying only the id is enough for the remove call here.
            _ralriroAdapter.RemoveVehicle(new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle { Id = id });
        }

        private async void Routing_OnClick(object sender, RoutedEventArgs e)
        {
            // Start and end come from four boxes parsed with the invariant culture; no EPSG is set
            // on either point.
            var start = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                X = float.Parse(XRoute.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(YRoute.Text, CultureInfo.InvariantCulture)
            };
            var end = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                X = float.Parse(XRoute2.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(YRoute2.Text, CultureInfo.InvariantCulture)
            };
            var routeKey = "ByJk{sbrTyzmDqJaOiyllgOq5nYvFuNw`fJyokKh[iKwtsFqPdux9l:gQt9gIpOczd4fyqTqSeqdtb";
            // A fixed string is passed as the last argument and the other arguments are constants;
            // the route result is shown by _ralriroAdapter_NewRouteEvent in ReoutingTextBlock.
            await _ralriroAdapter.SetRoutingStartEnd(start, end, null, 0, 300, 150, true, routeKey);
        }

        private void ScaleBtn_Click(object sender, RoutedEventArgs e)
        {
            // Coordinates and scale use the invariant culture, and 102067 is passed as the
            // coordinate system of the typed coordinates.
            _ralriroAdapter.ZoomToCoordinatesAndScale(
                double.Parse(LonTB.Text, CultureInfo.InvariantCulture),
                double.Parse(LatTB.Text, CultureInfo.InvariantCulture),
                double.Parse(ScaleTB.Text, CultureInfo.InvariantCulture),
                102067);
        }

        private void SelectFeature_Click(object sender, RoutedEventArgs e)
        {
            var id = long.Parse(FeatureIdTB.Text);
            _ralriroAdapter.SelectFeature(id, true);
        }

        private void SelectFeatureSpojar_Click(object sender, RoutedEventArgs e)
        {
            // Deselects the feature chosen by the previous click before handling the new one.
            if (oldId >= 0)
            {
                _ralriroAdapter.SelectFeature(oldId, false);
            }

            var id = long.Parse(FeatureIdTB.Text);
            // Tracking and lines are cleared, then the map pans to and selects the new feature.
            // With ids 5 then 7: the first click selects 5 and stores it, the second deselects 5
            // and selects 7.
            _ralriroAdapter.ClearTracked();
            _ralriroAdapter.ClearLine();
            _ralriroAdapter.PanToFeature(id);
            _ralriroAdapter.SelectFeature(id, true);
            oldId = (int)id;
        }

        private void SelectObj_OnClick(object sender, RoutedEventArgs e)
        {
            var id = Convert.ToInt64(SelectedId.Text);
            // Selects an object feature by id and then zooms to all selected items.
            _ralriroAdapter.AddToSelect(id, typeof(GisPublicContracts.IntegrationDTOs.ObjectDTO.ObjectFeature));
            _ralriroAdapter.ZoomToSelectedItems();
        }

        private void SellectInc_Click(object sender, RoutedEventArgs e)
        {
            // AddToSelect reports failure through its bool result, turned into a message box.
            if (!_ralriroAdapter.AddToSelect(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident)))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void SellectVeh_Click(object sender, RoutedEventArgs e)
        {
            if (!_ralriroAdapter.AddToSelect(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle)))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void SetCaller_Click(object sender, RoutedEventArgs e)
        {
            // StartNew returns a stopwatch that is already running, so the following Start call
            // has no further effect.
            Watch = Stopwatch.StartNew();
            Watch.Start();

            // The caller's point is EPSG 4326 and parsed with the invariant culture.
            var point = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                EPSG = 4326,
                X = float.Parse(XCaller.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(YCaller.Text, CultureInfo.InvariantCulture)
            };
            var caller = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller
            {
                Number = NumberCaller.Text,
                FullName = NameCaller.Text,
                Geometry = point
            };

            // The combo item's text picks the localisation type, defaulting to VF when no item is
            // selected. Enum.TryParse writes the enum's default value on failure, so text that
            // names no member replaces VF with that default.
            var item = CallerTypeComboBox.SelectedValue as ComboBoxItem;
            var typ = GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.VF;
            if (item != null)
            {
                Enum.TryParse(item.Content as string, out typ);
            }

            // Left at 0 when the box is blank; otherwise the text is converted.
            long o2Id = 0;
            if (!string.IsNullOrWhiteSpace(O2IdCaller.Text))
            {
                o2Id = Convert.ToInt64(O2IdCaller.Text);
            }

            // Tm and Vf receive the caller's Y in S and X in D, Vf adds fixed azimuths 70 and 190
            // and radius 3000, and Info35 carries fixed text values.
            var lokalizace = new GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace
            {
                Typ = typ,
                Tm = new GisPublicContracts.IntegrationDTOs.Lokalizace.TM { S = point.Y, D = point.X },
                Vf = new GisPublicContracts.IntegrationDTOs.Lokalizace.VF { S = point.Y, D = point.X, AzStart = 70, AzStop = 190, Radius = 3000 },
                O2 = new GisPublicContracts.IntegrationDTOs.Lokalizace.O2 { Z = o2Id },
                Info35 = new GisPublicContracts.IntegrationDTOs.Lokalizace.Info35
                {
                    Cxy = new GisPublicContracts.IntegrationDTOs.Lokalizace.Info35_cxy { B = "N48°58'44.626", L = "E14°28'18.233" }
                }
            };
            _ralriroAdapter.SetCaller(caller, lokalizace);
        }

        private void SetCallerCircle_Click(object sender, RoutedEventArgs e)
        {
            // Parsed once and reused for both the caller point and the circle section, so both
            // share the same centre.
            var x = float.Parse(XCaller.Text, CultureInfo.InvariantCulture);
            var y = float.Parse(YCaller.Text, CultureInfo.InvariantCulture);
            var point = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { EPSG = 4326, X = x, Y = y };
            var caller = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller
            {
                Number = NumberCaller.Text,
                FullName = NameCaller.Text,
                Geometry = point
            };
            // A section with outer radius 3000 between 90 and 300, centred on the caller.
            var circle = new GisPublicContracts.IntegrationDTOs.GeometryDTO.CircleSection
            {
                X = x,
                Y = y,
                RadiusOut = 3000,
                Start = 90,
                Stop = 300
            };
            _ralriroAdapter.SetCallerCircle(caller, circle);
        }

        private void SetCallerPolygon_Click(object sender, RoutedEventArgs e)
        {
            var point = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                EPSG = 4326,
                X = float.Parse(XCaller.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(YCaller.Text, CultureInfo.InvariantCulture)
            };
            var caller = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller
            {
                Number = NumberCaller.Text,
                FullName = NameCaller.Text,
                Geometry = point
            };
            // Eight points whose last repeats the first, closing the ring; these points carry no
            // EPSG while the caller point is EPSG 4326.
            var polygon = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Polygon
            {
                Ring = new List<GisPublicContracts.IntegrationDTOs.GeometryDTO.Point>
                {
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497854.53f, Y = -1087430.6f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -496224.7f, Y = -1087356.6f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -495891.3f, Y = -1088716.5f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497145.44f, Y = -1089362.1f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -498441.9f, Y = -1088467.9f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497854.53f, Y = -1088356.8f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497616.4f, Y = -1088097.4f },
                    new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497854.53f, Y = -1087430.6f }
                }
            };
            _ralriroAdapter.SetCallerPolygon(caller, polygon);
        }

        private void SetFilter_Click(object sender, RoutedEventArgs e)
        {
            // The text typed in FireUnitFilter is applied to the FireUnits layer;
            // ClearSpatialFilter_OnClick removes it.
            _ralriroAdapter.FilterFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.FireUnits, FireUnitFilter.Text);
        }

        private void SetIncToVeh_OnClick(object sender, RoutedEventArgs e)
        {
            var random = new Random();
            // Sends an update carrying ids, the link flag and a random point; IncidentId is read
            // from IdTB and Id from NewIncidentIdTextBox.
            var vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle
            {
                IncidentId = Convert.ToInt64(IdTB.Text),
                Id = Convert.ToInt64(NewIncidentIdTextBox.Text),
                IncidentIdSpecified = true,
                Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                }
            };
            _ralriroAdapter.UpdateVehicle(vehicle);
        }

        private void SetO2Caller_Click(object sender, RoutedEventArgs e)
        {
            var point = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                EPSG = 4326,
                X = float.Parse(XCaller.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(YCaller.Text, CultureInfo.InvariantCulture)
            };
            var caller = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller
            {
                Number = NumberCaller.Text,
                FullName = NameCaller.Text,
                Geometry = point
            };

            // Same combo logic as SetCaller_Click, with O2 as the default when no item is
            // selected.
            var item = CallerTypeComboBox.SelectedValue as ComboBoxItem;
            var typ = GisPublicContracts.IntegrationDTOs.Lokalizace.TypLokalizace.O2;
            if (item != null)
            {
                Enum.TryParse(item.Content as string, out typ);
            }

            // Apart from the type, every localisation value here is fixed; the typed coordinates
            // reach only the caller's point.
            var lokalizace = new GisPublicContracts.IntegrationDTOs.Lokalizace.Lokalizace
            {
                Typ = typ,
                Tm = new GisPublicContracts.IntegrationDTOs.Lokalizace.TM { S = 49.93323f, D = 17.898453f },
                Vf = new GisPublicContracts.IntegrationDTOs.Lokalizace.VF { S = 49.93323f, D = 17.898453f, AzStart = 70, AzStop = 190, Radius = 3000 },
                O2 = new GisPublicContracts.IntegrationDTOs.Lokalizace.O2 { Z = 72 },
                Info35 = new GisPublicContracts.IntegrationDTOs.Lokalizace.Info35
                {
                    Cxy = new GisPublicContracts.IntegrationDTOs.Lokalizace.Info35_cxy { X = 1088320, Y = 497128 }
                }
            };
            _ralriroAdapter.SetCaller(caller, lokalizace);
        }

        private void SetObjektFilter_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.FilterFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.IkisObjects, ObjektyFilter.Text);
        }

        private void SetPlannedRoute_OnClick(object sender, RoutedEventArgs e)
        {
            // Both values are parsed as invariant-culture longs and passed straight to
            // ShowPlannedRoute; ClearPlannedRoute_OnClick removes it.
            var id = long.Parse(PlannedRouteId.Text, CultureInfo.InvariantCulture);
            var typ = long.Parse(PlannedRouteTyp.Text, CultureInfo.InvariantCulture);
            _ralriroAdapter.ShowPlannedRoute(id, typ);
        }

        private void SetSpatialFilter_OnClick(object sender, RoutedEventArgs e)
        {
            // Centre and radius are parsed with the invariant culture; the filter goes on the
            // IkisObjects layer with an empty text filter and the final flag true.
            var center = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
            {
                X = float.Parse(FilterCenterX.Text, CultureInfo.InvariantCulture),
                Y = float.Parse(FilterCenterY.Text, CultureInfo.InvariantCulture)
            };
            var radius = double.Parse(FilterRadius.Text, CultureInfo.InvariantCulture);
            _ralriroAdapter.FilterFeatureLayer(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.IkisObjects, "", center, radius, true);
        }

        private void ShowHistoryTrack_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush brush;
            // Next(0, 3) returns 0, 1 or 2, picking one of the first three brushes.
            switch (_random.Next(0, 3))
            {
                case 0:
                    brush = Brushes.Yellow;
                    break;
                case 1:
                    brush = Brushes.Indigo;
                    break;
                case 2:
                    brush = Brushes.Green;
                    break;
                default:
                    brush = Brushes.IndianRed;
                    break;
            }

            var positions = new List<GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleHistoryPosition>();
            var trackId = int.Parse(TrackId.Text);
            // The start point is drawn the same way as in AddAmlButton_Click: 14.465 and 50.083
            // plus a random 0..99 divided by 200.
            var x = (float)(14.465 + _random.Next(0, 100) / 200d);
            var y = (float)(50.083 + _random.Next(0, 100) / 200d);
            // Fifty positions step 0.01 degrees on both axes, so the last, i = 49, lies 0.49 from
            // the start; bearing is i * 3 (up to 147), speed is i, and Beacon is true for i 31 to
            // 49, the final 19 positions.
            for (var i = 0; i < 50; i++)
            {
                positions.Add(new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleHistoryPosition
                {
                    Beacon = i > 30,
                    PositionTime = DateTime.Now,
                    Bearing = i * 3,
                    Speed = i,
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point
                    {
                        X = (float)(x + i * 0.01),
                        Y = (float)(y + i * 0.01),
                        EPSG = 4326
                    }
                });
            }

            // Drawn under the number from TrackId; ClearHistoryTrack_Click clears it by the same
            // number.
            _ralriroAdapter.ShowVehicleHistoryTrack(positions, trackId, brush, true);
        }

        private void TrackVehicleBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // Tracking is requested by vehicle id; ClearTrackedBtn_OnClick removes it.
            _ralriroAdapter.AddToTrack(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle));
        }

        private void UnselectFeature_Click(object sender, RoutedEventArgs e)
        {
            var id = long.Parse(FeatureIdTB.Text);
            // Counterpart of SelectFeature_Click, passing false for the same feature id.
            _ralriroAdapter.SelectFeature(id, false);
        }

        private void UnSellectIncBtn_Click(object sender, RoutedEventArgs e)
        {
            // RemoveFromSelect reports failure through its bool result, shown as a message box.
            if (!_ralriroAdapter.RemoveFromSelect(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident)))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void UnSellectVehBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!_ralriroAdapter.RemoveFromSelect(long.Parse(IdTB.Text), typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle)))
            {
                MessageBox.Show("Nepovedlo se");
            }
        }

        private void UpdateAedFrMrButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Same subtype switch and id rule as the add button, so this update reaches the
            // vehicle added with the same combo and text.
            GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle vehicle;
            switch (AedFrMrComboBox.SelectionBoxItem?.ToString())
            {
                case "AED":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleAED();
                    break;
                case "FR":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleFR();
                    break;
                case "MR":
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR();
                    break;
                default:
                    vehicle = new GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle();
                    break;
            }

            var random = new Random();
            vehicle.Id = Convert.ToInt64(10 + AedFrMrTextBox.Text);
            vehicle.IncidentId = long.Parse(NewIncidentIdTextBox.Text);
            vehicle.IncidentIdSpecified = true;
            // A new random point within the same ranges replaces the vehicle's position on each
            // update.
            vehicle.Geometry =
                new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point()
                {
                    X = random.Next(-806918, -685175),
                    Y = random.Next(-1131676, -1005964),
                    EPSG = 102067
                };
            vehicle.State = 4;
            // The "typ" entry gets an "_updated" suffix, e.g. "FR_updated", so an update is
            // visible in the vehicle's information.
            vehicle.AdditionalInfo = new List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information>
            {
                new()
                {
                    Key = "typ", Value = $"{AedFrMrComboBox.SelectionBoxItem}_updated"
                }
            };
            _ralriroAdapter.UpdateVehicle(vehicle);
        }

        private async void UpdateBtn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles selection, relabels, shifts the point 200 on X and 100 on Y in place and
            // lowers Order by one, e.g. Order 3 becomes 2. The label uses the current counter, so
            // after Add made feature 1 and a street button made feature 2, the label reads
            // "Updated Feature 2" while the id stays 1.
            _feature.IsSelected = !_feature.IsSelected;
            _feature.Label = "Updated Feature " + _featureId;
            var point = _feature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
            point.X += 200;
            point.Y += 100;
            // The point was changed through the same reference, so this assignment sets the same
            // object again.
            _feature.Geometry = point;
            _feature.Order -= 1;
            // The mutated _feature is sent with UpdateFeature and its task awaited.
            await _ralriroAdapter.UpdateFeature(_feature);
        }

        private void UpdateCasBoatButton_OnClick(object sender, RoutedEventArgs e)
        {
            (casBoat.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point).X += 1000;
            casBoat.Bearing += 10;
            casBoat.Note += $"_{DateTime.Now}";
            _ralriroAdapter.UpdateVehicle(casBoat);
        }

        private void UpdateIncBtn_OnClickIncBtn_Click(object sender, RoutedEventArgs e)
        {
            // The first click creates and adds the incident and returns; later clicks only update
            // it. The id, UUID and random extent 0..99 are therefore fixed at the first click.
            if (lucniIncident == null)
            {
                lucniIncident = new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
                {
                    Movable = false,
                    Id = long.Parse(IdTB.Text),
                    Address = "Luční 557",
                    NisUuid = IncUUID.Text,
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -711161f, Y = -1024189f, EPSG = 102067 },
                    Classification = "Technická pomoc",
                    Extent = new Random().Next(0, 100),
                    State = 21,
                    StateName = "Stav 21"
                };
                _ralriroAdapter.AddIncident(lucniIncident);
                return;
            }

            // The same address text is set on each later click, so repeated updates resend the
            // same values.
            lucniIncident.Address = "Luční 557 - update";
            _ralriroAdapter.UpdateIncident(lucniIncident);
        }

        private void VehicleLayerVisibility_OnClick(object sender, RoutedEventArgs e)
        {
            // Same visibility pattern as the fire unit checkbox, applied to the Vehicles layer.
            _ralriroAdapter.SetFeatureLayerVisibility(GisPublicContracts.IntegrationInterfaces.IntegrationMapLayers.Vehicles, VehicleLayerVisibilityChbx.IsChecked.GetValueOrDefault());
        }

        private void ZoomToFeaturesBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // Zooms the view to the features added by the feature buttons.
            _ralriroAdapter.ZoomToFeatures();
        }

        private void ZoomToIncidentBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The two trailing arguments are passed as null.
            _ralriroAdapter.ZoomToIncident(long.Parse(IdTB.Text, CultureInfo.InvariantCulture), null, null);
        }

        private void ZoomToSelectedBtn_Click(object sender, RoutedEventArgs e)
        {
            _ralriroAdapter.ZoomToSelectedItems();
        }

        private void ZoomToVehicleBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // Zooms to the map point of the vehicle whose id is in IdTB.
            _ralriroAdapter.ZoomToMapPoint(long.Parse(IdTB.Text, CultureInfo.InvariantCulture), typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle));
        }

        private void LoadConfigButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var path = ConfigFilePathTextBox.Text;
                // A missing file is logged as not found; reading and parsing errors fall to the
                // catch below and are logged with their message.
                if (File.Exists(path))
                {
                    var json = File.ReadAllText(path);
                    // The file is parsed as generic JSON and serialized back indented, so the box
                    // shows a reformatted copy; text that is not valid JSON throws and is logged.
                    ConfigOutputTextBox.Text = JsonConvert.SerializeObject(JsonConvert.DeserializeObject(json), Formatting.Indented);
                    LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Konfigurační soubor byl úspěšně načten{Environment.NewLine}");
                }
                else
                {
                    LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Konfigurační soubor nebyl nalezen{Environment.NewLine}");
                }
            }
            catch (Exception ex)
            {
                LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Chyba při načítání konfigurace: {ex.Message}{Environment.NewLine}");
            }
        }

        private void SendToGisButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configuration = ConfigOutputTextBox.Text;
                // The box text is sent as it stands, including any edits made after loading; any
                // exception from the adapter is logged.
                _ralriroAdapter.ApplyConfiguration(configuration);
                LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Konfigurace byla úspěšně odeslána do GIS{Environment.NewLine}");
            }
            catch (Exception ex)
            {
                LogTextBox.AppendText($"[{DateTime.Now:hh:mm:ss.fff}]: Chyba při odesílání konfigurace do GIS: {ex.Message}{Environment.NewLine}");
            }
        }

        private void BrowseConfigFileButton_Click(object sender, RoutedEventArgs e)
        {
            // Offers .izsn files first, with an all-files option.
            var dialog = new OpenFileDialog
            {
                Filter = "IZS-NG files (*.izsn)|*.izsn|All files (*.*)|*.*"
            };
            // ShowDialog returns a nullable bool; only a confirmed choice sets the path, and
            // loading still needs LoadConfigButton_Click.
            if (dialog.ShowDialog() == true)
            {
                ConfigFilePathTextBox.Text = dialog.FileName;
            }
        }

        private void AddThreeIncidents()
        {
            // Three fixed incidents with ids 1, 10 and 100 placed near each other in the 102067
            // system.
            var incidents = new[]
            {
                new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
                {
                    Movable = false,
                    Id = 1,
                    Address = "Incident 1",
                    Classification = "Technická pomoc",
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -498430.3f, Y = -1088165.2f, EPSG = 102067 }
                },
                new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
                {
                    Movable = false,
                    Id = 10,
                    Address = "Incident 10",
                    Classification = "Technická pomoc",
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -497549.8f, Y = -1088203.2f, EPSG = 102067 }
                },
                new GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident
                {
                    Movable = false,
                    Id = 100,
                    Address = "Incident 100",
                    Classification = "Technická pomoc",
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point { X = -496844.2f, Y = -1087781.2f, EPSG = 102067 }
                }
            };

            // Each incident is added on its own; a failed add shows a warning naming its id and
            // the loop goes on with the next.
            foreach (var incident in incidents)
            {
                if (!_ralriroAdapter.AddIncident(incident))
                {
                    MessageBox.Show($"Nepodařilo se přidat událost {incident.Id}", "Pozor", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void IncidentOpavaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Adds the three fixed incidents in one step.
            AddThreeIncidents();
        }
    }
}
