/*
 * Turns coordinates typed in one of several systems into a point in the map's S-JTSK reference and
 * marks it with a pin. Changing the selected coordinate type resets the input, clears the pin
 * layer and sets the mask, placeholder and example text for that type. Each edit to the search
 * text starts a throttle timer, which runs DoFindCoords. DoFindCoords sends the text to the parser
 * for the current type, places the resulting point on the coordinates layer and zooms to it.
 * Dependencies are resolved in OnImportsSatisfied, which must run before the search, type change
 * or command paths, because they use the resolved visualizer and plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;
using Telerik.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.ViewModels
{
    public class FindCoordsViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<FindCoordsViewModel> _logger;

        /// <summary>
        /// Created in OnImportsSatisfied, so before that runs, setting SearchCoords stores the text
        /// but schedules no search.
        /// </summary>
        private ThrottleTimer _doFindCoordsThrottleTimer;
        private MapVisualizer _mapVisualizer;
        private readonly int _defaultSpatialReference = 5514; // SJTSK

        private ICommand _clearCoordsCommand;
        /// <summary>
        /// Holds the type that was selected before the latest change, copied in the
        /// SelectedCoordType setter.
        /// </summary>
        private CoordType _oldSelectedCoordType;
        private SpatialInfoPluginProperties _properties;
        private string _searchCoords;
        private string _searchCoordsExample;
        private string _selectedEmptyContent;
        /// <summary>
        /// Starts as WGSDMS, so the first SetCoordMask call in OnImportsSatisfied applies the
        /// degrees-minutes-seconds mask.
        /// </summary>
        private CoordType _selectedCoordType = CoordType.WGSDMS;
        private string _selectedMask = string.Empty;
        private ICommand _zoomToCoordsCommand;
        private SpatialInfoPlugin _spatialInfoPlugin;

        public FindCoordsViewModel(IServiceProvider serviceProvider, ILogger<FindCoordsViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }


        /// <summary>
        /// Bound search text; every assignment restarts the throttle, so a burst of keystrokes
        /// leads to one DoFindCoords call after the configured interval.
        /// </summary>
        public string SearchCoords
        {
            get => _searchCoords;
            set
            {
                _searchCoords = value;
                _doFindCoordsThrottleTimer?.Invoke();
                PropertyChanged.Raise(() => SearchCoords);
            }
        }

        public string SearchCoordsExample
        {
            get => _searchCoordsExample;
            set
            {
                _searchCoordsExample = value;
                PropertyChanged.Raise(() => SearchCoordsExample);
            }
        }

        public string SelectedEmptyContent
        {
            get => _selectedEmptyContent;
            set
            {
                _selectedEmptyContent = value;
                PropertyChanged.Raise(() => SelectedEmptyContent);
            }
        }

        public string SelectedMask
        {
            get => _selectedMask;
            set

            {
                // Writes the backing field directly, so changing the mask empties the search text
                // without starting a search and without raising a change for SearchCoords.
                _searchCoords = string.Empty;
                _selectedMask = value;
                PropertyChanged.Raise(() => SelectedMask);
            }
        }

        public CoordType SelectedCoordType
        {
            get => _selectedCoordType;
            set
            {
                // The previous value is captured before the field is overwritten; SetCoordMask
                // then clears the input and the pin layer and applies the new mask texts.
                OldSelectedCoordType = _selectedCoordType;
                _selectedCoordType = value;
                SetCoordMask();
                PropertyChanged.Raise(() => SelectedCoordType);
            }
        }

        public CoordType OldSelectedCoordType
        {
            get => _oldSelectedCoordType;
            set
            {
                _oldSelectedCoordType = value;
                PropertyChanged.Raise(() => OldSelectedCoordType);
            }
        }

        /// <summary>
        /// Clears earlier pins first, so a text that fails to parse leaves the layer empty, and the
        /// commands that need at least one graphic become disabled. Any parser that cannot read the
        /// text returns null, and then nothing is drawn or zoomed.
        /// </summary>
        private void DoFindCoords()
        {
            _mapVisualizer.CoordsGraphicsLayer.Graphics.Clear();
            if (SearchCoords != null)
            {
                MapPoint mapPoint = null;

                switch (SelectedCoordType)
                {
                    case CoordType.SJTSKN:
                    case CoordType.SJTSK:
                        mapPoint = GetSJTSK();
                        break;
                    case CoordType.WGSDMS:
                    case CoordType.WGSDM:
                    case CoordType.WGSD:
                        mapPoint = GetWGS();
                        break;
                    case CoordType.ETRS:
                        mapPoint = GetETRS();
                        break;
                    case CoordType.UTM:
                        mapPoint = GetUTM();
                        break;
                    case CoordType.MGRS:
                        mapPoint = GetMGRS();
                        break;
                    case CoordType.GEOREF:
                        mapPoint = GetGEOREF();
                        break;
                }

                var graphic = CreateGraphic(mapPoint);

                if (graphic != null)
                {
                    _mapVisualizer.SetCoordsLayerVisibility(true);
                    _mapVisualizer.CoordsGraphicsLayer.Graphics.Add(graphic);
                    _mapVisualizer.ZoomTo(mapPoint);
                }
            }
        }

        /// <summary>
        /// Removes spaces, commas and underscores and upper-cases the text, e.g. "pkae 5370945670"
        /// becomes "PKAE5370945670". A null from GeorefToWgs or fewer than two converted values
        /// gives null.
        /// </summary>
        private MapPoint GetGEOREF()
        {

            var regex = Regex.Replace(SearchCoords, "[ ,_]", string.Empty);
            var georefConvertValue = GeorefConverter.GeorefToWgs(regex.ToUpper());
            if (georefConvertValue == null)
            {
                return null;
            }

            // The geodetic result is converted to S-JTSK before it becomes a map point.
            var convertCoords = CoordinateConverter.Convert(georefConvertValue, CoordinateConverter.EPSGCodes.GEODETIC, CoordinateConverter.EPSGCodes.S_JTSK);

            return convertCoords.Length > 1 ? CreateMapPoint(new double[] { convertCoords[0], convertCoords[1] }) : null;
        }

        /// <summary>
        /// Strips underscores, spaces, dots and commas, then reads fixed positions: two zone
        /// digits, then three letters, then an even-length digit run split in half. For example,
        /// "33U WR 64478 12502" becomes "33UWR6447812502": zone 33, letters U, W, R, easting 64478,
        /// northing 12502.
        /// </summary>
        private MapPoint GetMGRS()
        {
            var regex = Regex.Replace(SearchCoords, "[_ .,]", string.Empty);

            // Needs more than 11 characters, i.e. at least 7 digits after the five leading
            // characters; shorter text returns null.
            if (regex.Length > 11)
            {
                var zone = regex.Substring(0, 2);
                var ch1 = Convert.ToChar(regex.Substring(2, 1));
                var ch2 = Convert.ToChar(regex.Substring(3, 1).ToUpper());
                var ch3 = Convert.ToChar(regex.Substring(4, 1).ToUpper());
                var coords = regex.Substring(5, regex.Length - 5);


                if (coords.Length % 2 == 0 && int.TryParse(zone, out var zoneNumber))
                {
                    var easting = coords.Substring(0, coords.Length / 2);
                    var northing = coords.Substring(coords.Length / 2, coords.Length / 2);

                    var mgrsUtm = MgrsConverter.MgrsToUtm(zoneNumber, ch1, ch2, ch3, Convert.ToInt32(easting), Convert.ToInt32(northing));

                    if (mgrsUtm != null)
                    {
                        // The UTM easting and northing from the MGRS conversion are projected from
                        // UTM_33N to S-JTSK.
                        var convertCoords = CoordinateConverter.Convert(new[] { mgrsUtm.Easting, mgrsUtm.Northing },
                            CoordinateConverter.EPSGCodes.UTM_33N, CoordinateConverter.EPSGCodes.S_JTSK);

                        return CreateMapPoint(new double[] { convertCoords[0], convertCoords[1] });
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps only digits and spaces, so "33U E 564528 N 5512429" becomes "33 564528 5512429",
        /// which splits into zone 33, easting 564528 and northing 5512429.
        /// </summary>
        private MapPoint GetUTM()
        {
            var cleanCoords = Regex.Replace(SearchCoords, "[^0-9 ]", string.Empty);
            var coords = cleanCoords.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            if (coords.Length > 2)
            {
                coords[0] = coords[0].Trim('.');
                coords[1] = coords[1].Trim('.');
                coords[2] = coords[2].Trim('.');

                if (int.TryParse(coords[0], NumberStyles.Any, CultureInfo.InvariantCulture, out var zoneNumber) &&
                    double.TryParse(coords[1], NumberStyles.Any, CultureInfo.InvariantCulture, out var easting) &&
                    double.TryParse(coords[2], NumberStyles.Any, CultureInfo.InvariantCulture, out var northing))
                {
                    // Easting and northing are converted from UTM_33N to S-JTSK.
                    var convertCoords = CoordinateConverter.Convert(new[] { easting, northing }, CoordinateConverter.EPSGCodes.UTM_33N, CoordinateConverter.EPSGCodes.S_JTSK);

                    return CreateMapPoint(new double[] { convertCoords[0], convertCoords[1] });
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the x, y, colon and underscore characters and splits on the comma. For example,
        /// "x: 565736, y: 5513093" gives " 565736" and "  5513093", which NumberStyles.Any parses
        /// despite the leading spaces.
        /// </summary>
        private MapPoint GetETRS()
        {
            var regex = Regex.Replace(SearchCoords, "[xy:_]", string.Empty);
            var coords = regex.Split(',');

            if (coords.Length > 1)
            {
                coords[0] = coords[0].Trim('.');
                coords[1] = coords[1].Trim('.');

                if (double.TryParse(coords[0], NumberStyles.Any, CultureInfo.InvariantCulture, out var valueX) &&
                    double.TryParse(coords[1], NumberStyles.Any, CultureInfo.InvariantCulture, out var valueY))
                {
                    // The parsed pair is converted from ETRS89 to S-JTSK before building the
                    // point.
                    var convertCoords = CoordinateConverter.Convert(new[] { valueX, valueY }, CoordinateConverter.EPSGCodes.ETRS89, CoordinateConverter.EPSGCodes.S_JTSK);
                    return CreateMapPoint(new double[] { convertCoords[0], convertCoords[1] });
                }
            }

            return null;
        }

        /// <summary>
        /// Parses the same "x:…, y:…" layout as ETRS; the values are already in the map's
        /// reference, so no projection is done.
        /// </summary>
        private MapPoint GetSJTSK()
        {
            var regex = Regex.Replace(SearchCoords, "[xy:_]", string.Empty);
            var coords = regex.Split(',');

            if (coords.Length > 1)
            {
                coords[0] = coords[0].Trim('.');
                coords[1] = coords[1].Trim('.');
                if (double.TryParse(coords[0], NumberStyles.Any, CultureInfo.InvariantCulture, out var valueX) &&
                    double.TryParse(coords[1], NumberStyles.Any, CultureInfo.InvariantCulture, out var valueY))
                {
                    // When both values are positive they are negated and swapped. For example,
                    // x:1089905, y:643922 becomes (-643922, -1089905), the same form the SJTSKN
                    // mask expects. A pair with a zero or negative value is kept unchanged.
                    if (valueX > 0 && valueY > 0)
                    {
                        var tmpValueX = -valueX;
                        valueX = -valueY;
                        valueY = tmpValueX;
                    }

                    return CreateMapPoint(new[] { valueX, valueY });
                }
            }

            return null;
        }

        /// <summary>
        /// Removes φ, λ, colon, underscore and the N and E letters, then needs a comma: the part
        /// before it is latitude, the part after it is longitude. Without a comma the method
        /// returns null.
        /// </summary>
        private MapPoint GetWGS()
        {
            var regex = Regex.Replace(SearchCoords, "[φλ:_NE]", string.Empty);
            var coords = regex.Split(',');

            if (coords.Length > 1)
            {
                var longitude = StringToWGS(coords[1]);
                var latitude = StringToWGS(coords[0]);

                if (longitude != null && latitude != null)
                {
                    // Longitude is passed first, and the result is already an S-JTSK map point.
                    return CoordinateNormalizer.ConvertToSjtskAsMapPoint(longitude.Value, latitude.Value);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for fewer than two values; the first value is used as X and the second as Y
        /// in the default spatial reference.
        /// </summary>
        private MapPoint CreateMapPoint(IList<double> convertCoords)
        {
            return convertCoords.Count <= 1 ? null : new MapPoint(convertCoords[0], convertCoords[1], SpatialReference.Create(_defaultSpatialReference));
        }

        /// <summary>
        /// The pin carries the Id "S" and the raw search text as attributes; a null point yields a
        /// null graphic, which DoFindCoords uses to skip drawing.
        /// </summary>
        private Graphic CreateGraphic(Geometry point)
        {
            if (point != null)
            {
                return new Graphic
                {
                    Geometry = point,
                    Symbol = Symbols.GetPinSymbol(Color.DodgerBlue, Color.Transparent, "S"),
                    Attributes = { { "Id", "S" }, { "SearchCoords", SearchCoords } }
                };
            }

            return null;
        }

        /// <summary>
        /// Splits one angle on the degree, minute and second marks and adds minutes/60 and
        /// seconds/3600 to the degrees. For example, 49°46'39.43" gives 49 + 0.766667 + 0.010953 =
        /// 49.77762. Decimal commas are turned into dots first.
        /// </summary>
        private double? StringToWGS(string coord)
        {
            _logger.LogDebug("+ {coord}", coord);

            coord = coord.Replace(',', '.');

            string deg = null;
            string min = null;
            string sec = null;
            double value = 0;

            if (coord.Length > 0)
            {
                var tmpDeg = coord.Split('°');
                if (tmpDeg.Length > 0)
                {
                    deg = tmpDeg[0];
                }

                if (tmpDeg.Length > 1)
                {
                    var tmpMin = tmpDeg[1].Split('\'');
                    if (tmpMin.Length > 0)
                    {
                        min = tmpMin[0];
                    }

                    if (tmpMin.Length > 1)
                    {
                        var tmpSec = tmpMin[1].Split('"');
                        if (tmpSec.Length > 0)
                        {
                            sec = tmpSec[0];
                        }
                    }
                }
            }

            // Only the degrees part decides the outcome: if it is empty or cannot be parsed, the
            // result is null. Minutes or seconds that cannot be parsed are skipped, so "49.7772° "
            // keeps 49.7772, because the blank minutes text fails to parse.
            if (deg != null && !string.IsNullOrEmpty(deg))
            {
                if (double.TryParse(deg, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    if (min != null && !string.IsNullOrEmpty(min))
                    {
                        if (double.TryParse(min, NumberStyles.Any, CultureInfo.InvariantCulture, out var tmp))
                        {
                            value += tmp / 60;
                        }
                    }
                }
                else
                {
                    return null;
                }

                // Seconds are added even when the minutes part was missing or could not be parsed.
                if (sec != null && !string.IsNullOrEmpty(sec))
                {
                    if (double.TryParse(sec, NumberStyles.Any, CultureInfo.InvariantCulture, out var tmp))
                    {
                        value += tmp / 3600;
                    }
                }

                return value;
            }

            return null;
        }

        /// <summary>
        /// Clearing runs first, so the old value cannot be read against the new mask. Each case
        /// sets the mask, the placeholder and the example hint; setting SelectedMask also empties
        /// the search text.
        /// </summary>
        private void SetCoordMask()
        {
            ConvertSelectedCoords();

            switch (SelectedCoordType)
            {
                case CoordType.SJTSK:
                    SelectedMask = "x:#######, y:######";
                    SelectedEmptyContent = "S-JTSK(X,Y)";
                    SearchCoordsExample = "x:1089905, y:643922";
                    break;
                case CoordType.SJTSKN:
                    SelectedMask = "x:-######, y:-#######";
                    SelectedEmptyContent = "S-JTSK(-X,-Y)";
                    SearchCoordsExample = "x:-643564, y:-1089349";
                    break;
                case CoordType.WGSDMS:
                    SelectedMask = "##°##'##.##\"N, ##°##'##.##\"E";
                    SelectedEmptyContent = "WGS(DMS)";
                    SearchCoordsExample = "49°46'39.43\" N 15°53'21.81\" E";
                    break;
                case CoordType.WGSDM:
                    SelectedMask = "##°##.####'N, ##°##.####'E";
                    SelectedEmptyContent = "WGS(DM)";
                    SearchCoordsExample = "49°46.9917' N 15°54.5463' E";
                    break;
                case CoordType.WGSD:
                    SelectedMask = "##.######°N, ##.######°E";
                    SelectedEmptyContent = "WGS(D)";
                    SearchCoordsExample = "49.7772° N 15.9076° E";
                    break;
                case CoordType.ETRS:
                    SelectedMask = "x: ######, y: ####### ";
                    SelectedEmptyContent = "ETRS";
                    SearchCoordsExample = "x: 565736, y: 5513093";
                    break;
                case CoordType.UTM:
                    SelectedMask = "33U E ###### N #######";
                    SelectedEmptyContent = "UTM";
                    SearchCoordsExample = "33U E 564528 N 5512429";
                    break;
                case CoordType.MGRS:
                    SelectedMask = "33U LL ##### #####";
                    SelectedEmptyContent = "MGRS";
                    SearchCoordsExample = "33U WR 64478 12502 (zóna čtverec E N)";
                    break;
                case CoordType.GEOREF:
                    SelectedMask = "LLLL##########";
                    SelectedEmptyContent = "GEOREF";
                    SearchCoordsExample = "PKAE5370945670";
                    break;
            }
        }

        /// <summary>
        /// The null-conditional on FindCoordsTab lets this run before the tab exists;
        /// _mapVisualizer must already be resolved.
        /// </summary>
        private void ConvertSelectedCoords()
        {
            _spatialInfoPlugin.FindCoordsTab?.CoordsMaskedTextInput.ClearValue(RadMaskedTextInput.ValueProperty);
            _mapVisualizer.CoordsGraphicsLayer?.Graphics.Clear();
        }

        /// <summary>
        /// Converts an S-JTSK point back to geodetic degrees and formats both values with up to six
        /// decimals. Commas are replaced with dots, so cultures with a decimal comma give the same
        /// text as the invariant culture.
        /// </summary>
        public string GetWgsString(MapPoint mapPoint)
        {
            var converted = CoordinateConverter.Convert(new[] { mapPoint.X, mapPoint.Y }, CoordinateConverter.EPSGCodes.S_JTSK, CoordinateConverter.EPSGCodes.GEODETIC);
            return $"{converted[0]:##.######}° {converted[1]:##.######}°".Replace(',', '.');
        }


        public ICommand ZoomToCoordsCommand
        {
            get
            {
                // Created once and cached; zooms to the first pin's geometry and is enabled only
                // while the layer holds at least one graphic.
                return _zoomToCoordsCommand ??= new RelayCommand(param =>

                        _mapVisualizer.ZoomTo(_mapVisualizer.CoordsGraphicsLayer.Graphics.FirstOrDefault()?.Geometry as MapPoint),
                    o => _mapVisualizer.CoordsGraphicsLayer.Graphics.Count > 0);
            }
        }

        public ICommand ClearCoordsCommand
        {
            get
            {
                // Clears the masked input and the pin layer; like the zoom command, it is enabled
                // only while a pin is shown.
                return _clearCoordsCommand ??= new RelayCommand(param =>
                    {
                        _spatialInfoPlugin.FindCoordsTab.CoordsMaskedTextInput.ClearValue(RadMaskedTextInput.ValueProperty);
                        _mapVisualizer.CoordsGraphicsLayer.Graphics.Clear();
                    },
                    o => _mapVisualizer.CoordsGraphicsLayer.Graphics.Count > 0);
            }
        }

        #region Implementation of IPartImportsSatisfiedNotification

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The order matters: _properties must be resolved before the throttle timer reads its
        /// interval, and SetCoordMask comes last because it uses the visualizer and the plugin's
        /// tab.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<SpatialInfoPluginProperties>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _spatialInfoPlugin = _serviceProvider.GetService<SpatialInfoPlugin>();
            _doFindCoordsThrottleTimer = new ThrottleTimer(_properties.FindCoordsInterval, DoFindCoords);
            SetCoordMask();
        }

        #endregion
    }
}
