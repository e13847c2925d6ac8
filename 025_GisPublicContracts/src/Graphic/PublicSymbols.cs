/*
 * Builds ArcGIS map symbols: plain markers, a fill, and pictures loaded from images embedded in
 * this assembly. GetFeatureSymbol maps a feature type and a selection flag to one of ten picture
 * symbols. It loads each picture the first time it is requested and keeps it in a static field for
 * reuse. It then pairs the picture with a white text label showing the order number. The simple
 * symbols and the Aed/Fr/Mr pictures are created anew on every access and are not cached.
 */
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using Esri.ArcGISRuntime.Symbology;

namespace GisPublicContracts.Graphic;

public class PublicSymbols
{
    /// <summary>
    /// These ten static fields are caches filled only by GetFeatureSymbol. Each one stays null
    /// until its type and selection pair is first requested, and the same instance is reused after
    /// that.
    /// </summary>
    private static PictureMarkerSymbol _featureSymbolDefaultSelected;
    private static PictureMarkerSymbol _featureSymbolDefault;
    private static PictureMarkerSymbol _featureSymbolLinieSelected;
    private static PictureMarkerSymbol _featureSymbolLinie;
    private static PictureMarkerSymbol _featureSymbolObjektSelected;
    private static PictureMarkerSymbol _featureSymbolObjekt;
    private static PictureMarkerSymbol _featureSymbolSidloSelected;
    private static PictureMarkerSymbol _featureSymbolSidlo;
    private static PictureMarkerSymbol _featureSymbolAdresaSelected;
    private static PictureMarkerSymbol _featureSymbolAdresa;

    /// <summary>
    /// A new symbol is returned on every read. The green fill has alpha 32 of 255, so it is mostly
    /// transparent, and the outline is a solid green 3-unit line.
    /// </summary>
    public static SimpleFillSymbol CallerSector => new(SimpleFillSymbolStyle.Solid,
        Color.FromArgb(32, 0, 255, 0),
        new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Green, 3));

    /// <summary>
    /// The diamond is size 12 and is shifted 6 units in X and in Y, which is half its size.
    /// </summary>
    public static SimpleMarkerSymbol IncidentSimpleSymbol => new(SimpleMarkerSymbolStyle.Diamond, Color.Red, 12) { OffsetX = 6*1, OffsetY = 6*1 };

    /// <summary>
    /// Same size and offset as IncidentSimpleSymbol. Only the colour differs, so switching between
    /// the two changes nothing but the colour.
    /// </summary>
    public static SimpleMarkerSymbol SelectedIncidentSimpleSymbol => new(SimpleMarkerSymbolStyle.Diamond, Color.Green, 12) { OffsetX = 6*1, OffsetY = 6*1 };

    /// <summary>
    /// A single red circle of size 50, wrapped in a CompositeSymbol. Its alpha is 50 of 255.
    /// </summary>
    public static CompositeSymbol TargetPoint => new(new[]
    {
        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(50, Color.Red), 50)
    });

    /// <summary>
    /// Each call reads the embedded resource again and creates a new symbol.
    /// GetManifestResourceStream returns null if the resource name does not match an embedded
    /// resource.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetAedAsync() => 
        await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Graphic.Aed.Images.aed_sign28px_red.png"));

    public static async Task<PictureMarkerSymbol> GetFrAsync() =>
        await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Graphic.Fr.Images.person.png"));

    public static async Task<PictureMarkerSymbol> GetMrAsync() =>
        await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Graphic.Mr.Images.mr_hora.png"));

    /// <summary>
    /// Loads default.png and sets OffsetY to 22.5. Every feature picture loader here uses that same
    /// value, and GetFeatureSymbol reads it back to place the label.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolDefault()
    {
        var assembly = Assembly.GetAssembly(typeof(PublicSymbols));
        string[] manifestResourceNames = assembly.GetManifestResourceNames();
            
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(assembly.GetManifestResourceStream($"GisPublicContracts.Images.default.png"));

            returnedPictureMarkerSymbol.OffsetY = 22.5;

            return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// The selected variant of the default picture. It uses the same 22.5 offset, so the label
    /// position stays the same when selection changes.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolDefaultSelected()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.default_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// Pictures for line-like types; GetFeatureSymbol uses this for both Superusek and RuianUlice.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolLinieSelected()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.linie_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    public static async Task<PictureMarkerSymbol> GetFeatureSymbolLinie()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.linie.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// Pictures for Objekt features, in selected and unselected form. Both use the same offset.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolObjektSelected()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.objekt_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    public static async Task<PictureMarkerSymbol> GetFeatureSymbolObjekt()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.objekt.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    public static async Task<PictureMarkerSymbol> GetFeatureSymbolSidloSelected()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.sidlo_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// The resource name here is the same as in GetFeatureSymbolSidloSelected.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolSidlo()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.sidlo_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// Pictures for RuianStavebniObjekt features, in selected and unselected form.
    /// </summary>
    public static async Task<PictureMarkerSymbol> GetFeatureSymbolAdresaSelected()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.adresa_s.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    public static async Task<PictureMarkerSymbol> GetFeatureSymbolAdresa()
    {
        var returnedPictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(Assembly.GetAssembly(typeof(PublicSymbols)).GetManifestResourceStream("GisPublicContracts.Images.adresa.png"));

        returnedPictureMarkerSymbol.OffsetY = 22.5;

        return returnedPictureMarkerSymbol;
    }

    /// <summary>
    /// Returns a composite of a picture and a label. The picture is chosen by type and selection,
    /// and the label shows order as text. Example: type RuianZsj with selected false goes to the
    /// sidlo branch. If _featureSymbolSidlo is still null, GetFeatureSymbolSidlo is awaited, the
    /// result is stored, and it is reused on later calls. The label's OffsetY is then -8 + 22.5 =
    /// 14.5.
    /// </summary>
    public static async Task<Symbol> GetFeatureSymbol(FeatureTypes type, bool selected, int order)
    {
        PictureMarkerSymbol featurePictureSymbol;

        // In each arm, the loader is awaited only when the cache field on the left of ?? is null.
        // Any FeatureTypes value not listed falls to the last arm, which behaves like Default.
        featurePictureSymbol = type switch
        {
            FeatureTypes.Default => selected ? _featureSymbolDefaultSelected ?? (_featureSymbolDefaultSelected = await GetFeatureSymbolDefaultSelected()) : _featureSymbolDefault ?? (_featureSymbolDefault = await GetFeatureSymbolDefault()),
            FeatureTypes.Superusek or FeatureTypes.RuianUlice => selected ? _featureSymbolLinieSelected ??
                                                                            (_featureSymbolLinieSelected =
                                                                                await GetFeatureSymbolLinieSelected()) : _featureSymbolLinie ?? (_featureSymbolLinie = await GetFeatureSymbolLinie()),
            FeatureTypes.Objekt => selected ? _featureSymbolObjektSelected ??
                                              (_featureSymbolObjektSelected = await GetFeatureSymbolObjektSelected()) : _featureSymbolObjekt ?? (_featureSymbolObjekt = await GetFeatureSymbolObjekt()),
            FeatureTypes.RuianObec or FeatureTypes.RuianCastObce or FeatureTypes.RuianZsj => selected
                ? _featureSymbolSidloSelected ?? (_featureSymbolSidloSelected = await GetFeatureSymbolSidloSelected())
                : _featureSymbolSidlo ?? (_featureSymbolSidlo = await GetFeatureSymbolSidlo()),
            FeatureTypes.RuianStavebniObjekt => selected
                ? _featureSymbolAdresaSelected ?? (_featureSymbolAdresaSelected = await GetFeatureSymbolAdresaSelected())
                : _featureSymbolAdresa ?? (_featureSymbolAdresa = await GetFeatureSymbolAdresa()),
            _ => selected ? _featureSymbolDefaultSelected ?? (_featureSymbolDefaultSelected = await GetFeatureSymbolDefaultSelected()) : _featureSymbolDefault ?? (_featureSymbolDefault = await GetFeatureSymbolDefault())
        };

        // A new composite is built on every call. The picture is added first, and the text is
        // added after it.
        var result = new CompositeSymbol
        {
            Symbols =
            {
                featurePictureSymbol
            }
        };
        // The label is white, size 10, left-aligned and vertically centred. It is moved 1 unit
        // left. Its vertical offset is the picture's OffsetY minus 8, so it follows any change to
        // the picture offset. order.ToString() gives a leading minus sign for negative values.
        result.Symbols.Add(new TextSymbol(order.ToString(), Color.White, 10,
            Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle)
        {
            OffsetX = -1*1,
            OffsetY = -1 * 8 + featurePictureSymbol.OffsetY,
            FontWeight = Esri.ArcGISRuntime.Symbology.FontWeight.Normal
        });
            
        return result;
    }
}
