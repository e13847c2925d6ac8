/*
 * Supplies the plugin's map symbols: line, text, fill and composite symbols built fresh on every
 * property read, plus picture markers loaded from embedded PNG resources. The raster getters store
 * the loaded PictureMarkerSymbol in a static field on the first call and hand out a clone each
 * time after that. Callers can therefore change a returned marker's size or rotation without
 * altering the cached original. GetCasBoatAsync is the exception: it loads the image anew on every
 * call and neither caches nor clones it.
 */
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Symbology;
using WELNEVEL.Commons.EsriUtils.Symbols;

namespace OrGisPlugin.Graphics;

public class OrGisSymbols
{
    /// <summary>
    /// The assembly whose embedded resources the SAP symbol loads read from; GetCasBoat and
    /// GetCasBoatAsync do not pass it.
    /// </summary>
    private static readonly Assembly Assembly = Assembly.GetAssembly(typeof(OrGisSymbols));

    /// <summary>
    /// Expression-bodied, so every read returns a new symbol; Color.Empty has zero alpha, so this
    /// line stays invisible until a caller assigns a color.
    /// </summary>
    public static SimpleLineSymbol CallerLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.DashDot, Color.Empty, 4);

    public static SimpleLineSymbol SelectedLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.DashDot, Color.Yellow, 4);

    public static SimpleLineSymbol SapSelectedLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.DashDot, Color.YellowGreen, 4);

    /// <summary>
    /// The text starts empty, so nothing shows until a caller sets it; the background has alpha 128
    /// of 255, which makes it half transparent.
    /// </summary>
    public static TextSymbol LineText =>
        new TextSymbol(string.Empty, Color.Black, 13, HorizontalAlignment.Left, VerticalAlignment.Top)
        {
            BackgroundColor = Color.FromArgb(128, 240, 248, 255)
        };

    public static SimpleLineSymbol HoveredLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.DashDot, Color.Gray, 4);

    /// <summary>
    /// Same style, color and width as DrawCircle; the two differ only by name.
    /// </summary>
    public static SimpleLineSymbol DrawLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.ShortDot, Color.Empty, 4);

    public static SimpleLineSymbol DrawCircle =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.ShortDot, Color.Empty, 4);

    public static SimpleLineSymbol StreetLine =>
        new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.FromArgb(255, 9, 243, 232), 4);

    /// <summary>
    /// A fill alpha of 25 of 255 (about 10%) keeps the area see-through, while the 2-wide outline
    /// stays fully opaque.
    /// </summary>
    public static SimpleFillSymbol Zsj =>
        new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, Color.FromArgb(25, 173, 255, 47),
            new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.GreenYellow, 2));

    public static SimpleFillSymbol Obec =>
        new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, Color.FromArgb(25, 187, 61, 224),
            new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.BlueViolet, 2));

    /// <summary>
    /// Both lines are 4 wide and follow the same geometry; the dashed gold-colored layer comes
    /// second and draws over the solid aqua one, so aqua shows in the gaps between dashes.
    /// </summary>
    public static CompositeSymbol FilterCircle
    {
        get
        {
            var renderer = new CompositeSymbol()
            {
                Symbols =
                {
                    new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Aqua, 4),
                    new SimpleLineSymbol(SimpleLineSymbolStyle.ShortDash, Color.FromArgb(204, 255, 215, 0), 4)
                }
            };
            return renderer;
        }
    }

    #region raster markers

    /// <summary>
    /// Cache for GetCasBoat, filled on its first call.
    /// </summary>
    private static PictureMarkerSymbol _casBoat;

    public static PictureMarkerSymbol GetCasBoat()
    {
        if (_casBoat == null)
        {
            _casBoat = SymbolsUtils.GetPictureMarkerSymbol("WELNEVEL.OrGISPlugin.Images.Symbols.boat_15.png");
        }
        // Cloning keeps the cached instance unchanged by callers; if the load produced null, ?.
        // returns null and the next call tries the load again.
        return _casBoat?.Clone() as PictureMarkerSymbol;
    }
    
    public static async Task<PictureMarkerSymbol> GetCasBoatAsync()
    {
        return await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.Symbols.boat_15.png");
    }

    /// <summary>
    /// One cache per SAP getter below, each filled on the first call of its own getter.
    /// </summary>
    private static PictureMarkerSymbol _sapHzs;
    private static PictureMarkerSymbol _sapPcr;
    private static PictureMarkerSymbol _sapZzs;
    private static PictureMarkerSymbol _sapDefault;
        
    /// <summary>
    /// HZS-SAP
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetHzsSapSymbol()
    {
        if (_sapHzs == null)
        {
            // The await sits inside the null check, so calls that overlap before the first load
            // finishes each start their own load, and whichever finishes last stays cached.
            _sapHzs = await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.Symbols.sap_hzs.png", Assembly);
        }
        return _sapHzs.Clone() as PictureMarkerSymbol;
    }

    /// <summary>
    /// HZS - PCR - SAP
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetPcrSapSymbol()
    {
        if (_sapPcr == null)
        {
            _sapPcr = await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.Symbols.sap_pcr.png", Assembly);
        }
        return _sapPcr.Clone() as PictureMarkerSymbol;
    }

    /// <summary>
    /// HZS - ZZS - SAP
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetZzsSapSymbol()
    {
        if (_sapZzs == null)
        {
            _sapZzs = await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.Symbols.sap_zzs.png", Assembly);
        }
        return _sapZzs.Clone() as PictureMarkerSymbol;
    }

    public static async Task<PictureMarkerSymbol> GetDefaultSapSymbol()
    {
        if (_sapDefault == null)
        {
            _sapDefault = await SymbolsUtils.GetPictureMarkerSymbolAsync("WELNEVEL.OrGISPlugin.Images.Symbols.sap.png", Assembly);
        }

        return _sapDefault.Clone() as PictureMarkerSymbol;
    }

    #endregion raster markers

    /// <summary>
    /// A large (size 30) blue-violet X marker, created anew on each read like the other properties.
    /// </summary>
    public static SimpleMarkerSymbol NewFeatureFromMapSymbol =>
        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.X, Color.BlueViolet, 30);
}
