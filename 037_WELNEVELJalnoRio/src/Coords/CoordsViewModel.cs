/*
 * Keeps the map's current position and shows it in whichever of nine coordinate systems is active.
 * Points arrive through SetPosition in S-JTSK, the source system of every conversion here, and are
 * reformatted into the two strings LatOrY and LonOrX. ChangeCoordinateSystemTitle sets the labels,
 * tooltips and row order to match. Choosing a new ActiveCoords reruns both on the last stored
 * point, so the display switches without waiting for the next position. Clipboard commands copy
 * the shown coordinates or the extent stored by SetExtent, and InitializedControls attaches the
 * first of these to a context menu item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.Coords;

public class CoordsViewModel : INotifyPropertyChanged
{
    private readonly ILogger<CoordsViewModel> _logger;

    /// <summary>
    /// Each string is both a CoordsItem's Id and, through Name, its display name. SetPosition and
    /// ChangeCoordinateSystemTitle switch on these strings, so editing one here also changes which
    /// case matches.
    /// </summary>
    private const string SJTSKNXY = "S-JTSK(-X,-Y)";
    private const string SJTSKXY = "S-JTSK(X,Y)";
    private const string WGSDMS = "WGS(DMS)";
    private const string WGSDM = "WGS(DM)";
    private const string WGSD = "WGS(D)";
    private const string ETRS = "ETRS";
    private const string UTM = "UTM";
    private const string MGRS = "MGRS";
    private const string GEOREF = "GEOREF";
    
    /// <summary>
    /// Order matters: the constructor selects index 2, WGS(DMS), as the initial system.
    /// </summary>
    private readonly List<CoordsItem> _coordsItems = new()
    {
        new CoordsItem(SJTSKNXY),
        new CoordsItem(SJTSKXY),
        new CoordsItem(WGSDMS),
        new CoordsItem(WGSDM),
        new CoordsItem(WGSD),
        new CoordsItem(ETRS),
        new CoordsItem(UTM),
        new CoordsItem(MGRS),
        new CoordsItem(GEOREF)
    };
    public event PropertyChangedEventHandler? PropertyChanged;

    public List<CoordsItem> CoordsList => _coordsItems;

    private CoordsItem _activeCoord;

    public CoordsItem ActiveCoords
    {
        get => _activeCoord;
        // Titles are updated before SetPosition reformats the stored point. The value must not be
        // null, because both methods read its Id. While no point has been set yet, SetPosition
        // does nothing.
        set
        {
            _activeCoord = value;
            ChangeCoordinateSystemTitle();
            SetPosition(MapPoint);
            PropertyChanged.Raise(() => ActiveCoords);
        }
    }

    private ICommand _copyCoordsCmd;
    private ICommand _copyExtentCmd;

    /// <summary>
    /// Copies the latitude-or-Y string, a space, then the longitude-or-X string, such as
    /// 49°07'30.00" N 16°45'00.00" E. For UTM, MGRS and GEOREF, LatOrY is empty, so the text starts
    /// with a space.
    /// </summary>
    public ICommand CopyCoordsCmd
    {
        get => _copyCoordsCmd ??= new RelayCommand(p => { Clipboard.SetText($"{LatOrY} {LonOrX}"); });
    }



    /// <summary>
    /// Does nothing until SetExtent has stored a non-null envelope.
    /// </summary>
    public ICommand CopyExtentCmd
    {
        get => _copyExtentCmd ??= new RelayCommand(p =>
        {
            if (_extent != null)
            {
                Clipboard.SetText(FormatEnvelope(_extent));
            }
        });
    }
    
    /// <summary>
    /// Writes XMin, YMin, XMax and YMax with the invariant culture, so decimals always use a point
    /// and the comma separators stay unambiguous, as in 1.5, 2, 3.25, 4. A null envelope gives an
    /// empty string.
    /// </summary>
    public string FormatEnvelope(Envelope envelope)
    {
        if (envelope == null) return string.Empty;

        double xMin = envelope.XMin;
        double yMin = envelope.YMin;
        double xMax = envelope.XMax;
        double yMax = envelope.YMax;

        return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", xMin, yMin, xMax, yMax);
    }

    private string _latOrY;

    public string LonOrX
    {
        get => _lonOrX;
        set
        {
            _lonOrX = value;
            PropertyChanged.Raise(() => LonOrX);
        }
    }

    public string LatOrY
    {
        get => _latOrY;
        set
        {
            _latOrY = value;
            PropertyChanged.Raise(() => LatOrY);
        }
    }

    private string _titleLatOrY;
    private string _titleLonOrX;

    public string TitleLonOrX
    {
        get => _titleLonOrX;
        set
        {
            _titleLonOrX = value;
            PropertyChanged.Raise(() => TitleLonOrX);
        }
    }

    public string TitleLatOrY
    {
        get => _titleLatOrY;
        set
        {
            _titleLatOrY = value;
            PropertyChanged.Raise(() => TitleLatOrY);
        }
    }

    private string _tooltipLatOrY;
    private string _tooltipLonOrX;

    public string TooltipLonOrX
    {
        get => _tooltipLonOrX;
        set
        {
            _tooltipLonOrX = value;
            PropertyChanged.Raise(() => TooltipLonOrX);
        }
    }

    public string TooltipLatOrY
    {
        get => _tooltipLatOrY;
        set
        {
            _tooltipLatOrY = value;
            PropertyChanged.Raise(() => TooltipLatOrY);
        }
    }

    /// <summary>
    /// Only SetPosition assigns this, and no change notification is raised for it.
    /// </summary>
    public MapPoint MapPoint
    {
        get => _mapPoint;
        private set
        {
            _mapPoint = value;
        }
    }
    

    /// <summary>
    /// Converted anew on each read. SetPosition must have stored a point first, since ConvertToWgs
    /// reads its X and Y.
    /// </summary>
    public MapPoint MapPointWgs
    {
        get => ConvertToWgs(_mapPoint);
    }

    private int _latOrYRow;
    private string _lonOrX;
    private MapPoint _mapPoint;
    private Envelope _extent;

    public int LatOrYRow
    {
        get => _latOrYRow;
        set
        {
            _latOrYRow = value;
            PropertyChanged.Raise(() => LatOrYRow);
        }
    }


    private int _lonOrXRow;

    public int LonOrXRow
    {
        get => _lonOrXRow;
        set
        {
            _lonOrXRow = value;
            PropertyChanged.Raise(() => LonOrXRow);
        }
    }

    public CoordsViewModel()
    {
        ActiveCoords = _coordsItems[2];
    }

    /// <summary>
    /// Takes S-JTSK X and Y and returns a point with X from index 0 and Y from index 1 of the
    /// converted array. SetPosition treats these as longitude and latitude.
    /// </summary>
    private static MapPoint ConvertToWgs(MapPoint pntSjtsk)
    {
        var vysP = CoordinateConverter.Convert(new[] {pntSjtsk.X, pntSjtsk.Y}, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS_EPSG_4326);
        return new MapPoint(vysP[0], vysP[1]);
    }

    // The UTM zone of the point's longitude: 33 from 12° to 18° E, 34 east of 18° E.
    private static int UtmZone(MapPoint pntSjtsk) => (int)Math.Floor((ConvertToWgs(pntSjtsk).X + 180) / 6) + 1;

    public void SetExtent(Envelope extent)
    {
        _extent = extent;
    }
    
    /// <summary>
    /// Stores the point, then formats it by the active system's Id. An Id that matches no case
    /// leaves both strings as they were.
    /// </summary>
    public void SetPosition(MapPoint pnt)
    {
        // A null point is ignored, keeping the previous point and text.
        if (pnt != null)
        {
            MapPoint = pnt;
            double v1, v2;
            string f;
            switch (_activeCoord.Id)
            {
                // Both S-JTSK forms print one decimal in the current culture; this one shows the
                // stored Y and X unchanged.
                case SJTSKNXY:
                    LatOrY = $"{pnt.Y:0.0}";
                    LonOrX = $"{pnt.X:0.0}";
                    break;
                
                // Swaps and negates: a point at X -600000.0, Y -1100000.0 shows LatOrY 600000.0
                // and LonOrX 1100000.0.
                case SJTSKXY:
                    LatOrY = $"{-pnt.X:0.0}";
                    LonOrX = $"{-pnt.Y:0.0}";
                    break;
                
                // The three WGS cases convert the same way and differ only in the WgsToString
                // format; N and E are appended as fixed suffixes.
                case WGSDMS:
                    var vP = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS_EPSG_4326);
                    v1 = vP[0];
                    v2 = vP[1];
                    LatOrY = $"{WgsToString(v2, "S")}" + " N";
                    LonOrX = $"{WgsToString(v1, "S")}" + " E";
                    break;

                case WGSDM:
                    var vP2 = CoordinateConverter.Convert(new[] {pnt.X, pnt.Y}, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS_EPSG_4326);
                    v1 = vP2[0];
                    v2 = vP2[1];
                    LatOrY = $"{WgsToString(v2,"M")}"+" N";
                    LonOrX = $"{WgsToString(v1,"M")}"+" E";
                    break;
                
                case WGSD:
                    var vP3 = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS_EPSG_4326);
                    v1 = vP3[0];
                    v2 = vP3[1];
                    LatOrY = $"{WgsToString(v2, "D")}"+" N";
                    LonOrX = $"{WgsToString(v1, "D")}"+" E";
                    break;
                // Converts to the ETRS89 UTM code 25833 and rounds both values to whole units,
                // with index 1 going into LatOrY.
                case ETRS:
                    var vP4 = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.ETRS89_UTM_EPSG_25833);
                    v1 = vP4[0];
                    v2 = vP4[1];
                    LatOrY = $"{v2:0}";
                    LonOrX = $"{v1:0}";
                    break;
                // WKID 32600 plus the zone picks the northern WGS 84 UTM projection, such as 32633
                // for zone 33. Both values go into LonOrX, for example 33U 500000 5500000.
                case UTM:
                    var zone = UtmZone(pnt);
                    var vP5 = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, SpatialReference.Create(102067), SpatialReference.Create(32600 + zone));
                    v1 = vP5[0];
                    v2 = vP5[1];
                    
                    LatOrY = string.Empty;
                    // The latitude band is fixed at U (48° to 56° N), which holds the whole country.
                    LonOrX = $"{zone}U {v1:0} {v2:0}";
                    break;
                
                case MGRS:
                    var mgrsZone = UtmZone(pnt);
                    var vP6 = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, SpatialReference.Create(102067), SpatialReference.Create(32600 + mgrsZone));
                    v1 = vP6[0];
                    v2 = vP6[1];
                    // Northern hemisphere, in the zone used for the conversion.
                    var p2 = MgrsConverter.UtmToMgrs(mgrsZone, true, v1, v2);
                    LatOrY = string.Empty;
                    LonOrX = $"{p2}";
                    break;
                
                // GeorefConverter receives the converted array itself, longitude at index 0, and
                // its text goes into LonOrX alone.
                case GEOREF:
                    var vP7 = CoordinateConverter.Convert(new[] { pnt.X, pnt.Y }, CoordinateConverter.EPSGCodes.S_JTSK_EPSG_102067, CoordinateConverter.EPSGCodes.WGS_EPSG_4326);
                    f = GeorefConverter.WgsToGeoref(vP7);
                    LatOrY = string.Empty;
                    LonOrX = $"{f}";

                    break;
            }
        }
    }

    /// <summary>
    /// Formats decimal degrees: "M" gives degrees and decimal minutes, "S" gives degrees, minutes
    /// and seconds, and anything else gives decimal degrees. Degrees keep the sign of v, while
    /// minutes and seconds are taken as absolute values.
    /// </summary>
    private static string WgsToString(double v, string type)
    {
        string vysl = "";
        double deg;
        double min;
        switch (type)
        {
            // For v = 49.125, degrees 49 and minutes 7.5 give 49°07.5000'.
            case "M":
                deg = Math.Truncate(v);
                vysl += $"{deg}°";
                min = Math.Abs((v-deg)*60);
                vysl += $"{min:00.0000}'";
                break;
            // For v = 49.125, pom is 7.5, so minutes 7 and seconds 30 give 49°07'30.00".
            case "S":
                deg = Math.Truncate(v);
                vysl += $"{deg}°";
                double pom = Math.Abs((v-deg)*60);
                min = Math.Abs(Math.Truncate(pom));

                vysl += $"{min:00}'";
                double sec = (pom - min)*60;
                vysl += $"{sec:00.00}\"";
                break;
            case "D":
            default:
                vysl += $"{v:0.000000}°";
                break;
        }
        return vysl;
    }

    /// <summary>
    /// Resets the rows to LonOrX first and LatOrY second, then swaps them only for the WGS forms so
    /// latitude comes first. Without the reset, switching away from a WGS form would keep the swap.
    /// </summary>
    private void ChangeCoordinateSystemTitle()
    {
        LonOrXRow = 0;
        LatOrYRow = 1;

        switch (_activeCoord.Id)
        {
            case SJTSKNXY:
            case SJTSKXY:
                TitleLatOrY = "Y:";
                TitleLonOrX = "X:";
                TooltipLatOrY = "geodetické souřadnice osa Y";
                TooltipLonOrX = "geodetické souřadnice osa X";
                break;
            case WGSDMS:
            case WGSDM:
            case WGSD:
                TitleLatOrY = "";
                TitleLonOrX = "";
                TooltipLatOrY = "Zeměpisná šířka (Lat)";
                TooltipLonOrX = "Zeměpisná délka (Lon)";
                LonOrXRow = 1;
                LatOrYRow = 0;
                break;
            case ETRS:
                TitleLatOrY = "Y:";
                TitleLonOrX = "X:";
                TooltipLatOrY = "";
                TooltipLonOrX = "";
                break;
            // UTM, MGRS and GEOREF put their whole text in LonOrX, so both labels and tooltips are
            // blank.
            case UTM:
                TitleLatOrY = "";
                TitleLonOrX = "";
                TooltipLatOrY = "";
                TooltipLonOrX = "";
                break;
            case MGRS:
                TitleLatOrY = "";
                TitleLonOrX = "";
                TooltipLatOrY = "";
                TooltipLonOrX = "";
                break;
            case GEOREF:
                TitleLatOrY = "";
                TitleLonOrX = "";
                TooltipLatOrY = "";
                TooltipLonOrX = "";
                break;
                
        }
    }

    /// <summary>
    /// Attaches CopyCoordsCmd to the context menu item registered by CopyCoordsMenuItem. If that
    /// control is not a MenuItem, the as cast yields null and nothing is wired.
    /// </summary>
    public void InitializedControls(IControlManager controlManager)
    {
        var menuItem = controlManager.GetMenuControl(typeof(CopyCoordsMenuItem)).Control as MenuItem;
        if (menuItem != null)
        {
            menuItem.Command = CopyCoordsCmd;
        }
    }
}
