/*
 * Wraps a PegasFeature DTO as a bindable map feature whose properties write into the DTO held in
 * DynamicFeature and raise change notifications. An instance is built empty, from an existing DTO,
 * from a point, from an Oracle reader row or from a map Graphic. The last two copy the same
 * columns into the DTO and keep the coordinates as text. They then parse those strings and pass
 * them through CoordinateNormalizer.ConvertToSjtsk to build the point geometry, so both the text
 * and the converted point are held.
 */
using System.Globalization;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.PegasDTO;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;
using Esri.ArcGISRuntime.UI;
using Oracle.ManagedDataAccess.Client;
using System.ComponentModel;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class MapPegasFeature : MapFeature
{
    public MapPegasFeature()
    {
        DynamicFeature = new PegasFeature {Geometry = new Point()};
    }

    public MapPegasFeature(PegasFeature dto)
    {
        DynamicFeature = dto;
    }

    public MapPegasFeature(Point pnt)
    {
        DynamicFeature = new PegasFeature {Geometry = pnt};
    }

    public MapPegasFeature(OracleDataReader reader)
    {        
        DynamicFeature = new PegasFeature();
        // A null reader yields a PegasFeature with nothing read into it.
        if (reader == null) return;

        Dto.KSp = reader.ToInt("K_SP");
        Dto.NSp = reader.ToString("N_SP");
        Dto.BsmRn = reader.ToInt("BSM_RN");
        Dto.BsmSwitch = reader.ToInt("BSM_SWITCH");
        Dto.BsmCell = reader.ToInt("BSM_CELL");
        Dto.BsmOs = reader.ToInt("BSM_OS");       
        Dto.SWgsX = reader.ToString("S_WGS_X");
        Dto.SWgsY = reader.ToString("S_WGS_Y");

        // KSp serves both as the DTO field and as the base identifier.
        Id = Dto.KSp;
        // Commas become dots before an invariant-culture parse, so "14,42" and "14.42" both give
        // 14.42. A string that still fails to parse leaves the value at 0 instead of throwing.
        double.TryParse(Dto.SWgsX.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var x);        
        double.TryParse(Dto.SWgsY.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var y);

        // The converted values are narrowed to float and tagged with the same EPSG code that
        // MapObjektFeature uses for its points.
        CoordinateNormalizer.ConvertToSjtsk(x, y, out var x1, out var y1);
        DynamicFeature.Geometry = new Point { X = (float)x1, Y = (float)y1, EPSG = 102067 };            
    }

    public MapPegasFeature(Graphic feature)
    {
        DynamicFeature = new PegasFeature();
        if (feature == null) return;

        // Convert.ToInt32 gives 0 for a null attribute. Convert.ToString gives an empty string for
        // one, which the parse below turns into 0.
        Dto.KSp = Convert.ToInt32(feature.Attributes["K_SP"]);        
        Dto.NSp = Convert.ToString(feature.Attributes["N_SP"]);
        Dto.BsmRn = Convert.ToInt32(feature.Attributes["BSM_RN"]);
        Dto.BsmSwitch = Convert.ToInt32(feature.Attributes["BSM_SWITCH"]);
        Dto.BsmCell = Convert.ToInt32(feature.Attributes["BSM_CELL"]);
        Dto.BsmOs = Convert.ToInt32(feature.Attributes["BSM_OS"]);        
        Dto.SWgsX = Convert.ToString(feature.Attributes["S_WGS_X"]);
        Dto.SWgsY = Convert.ToString(feature.Attributes["S_WGS_Y"]);

        Id = Dto.KSp;                
        double.TryParse(Dto.SWgsX.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var x);        
        double.TryParse(Dto.SWgsY.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var y);

        CoordinateNormalizer.ConvertToSjtsk(x, y, out var x1, out var y1);
        DynamicFeature.Geometry = new Point { X = (float)x1, Y = (float)y1, EPSG = 102067 };        
    }

     /// <summary>
     /// Returns null when DynamicFeature is not a PegasFeature, and the wrapped properties below
     /// then throw.
     /// </summary>
     public PegasFeature Dto
    {
        get { return DynamicFeature as PegasFeature; }
        set
        {
            DynamicFeature = value;
            PropertyChanged.Raise(() => Dto);
        }
    }

    public string NSp
    {
        get { return Dto.NSp; }
        set
        {
            Dto.NSp = value;
            PropertyChanged.Raise(() => NSp);
        }
    }

    public int BsmRn
    {
        get { return Dto.BsmRn; }
        set
        {
            Dto.BsmRn = value;
            PropertyChanged.Raise(() => BsmRn);
        }
    }

    public int BsmSwitch
    {
        get { return Dto.BsmSwitch; }
        set
        {
            Dto.BsmSwitch = value;
            PropertyChanged.Raise(() => BsmSwitch);
        }
    }

    public int BsmCell
    {
        get { return Dto.BsmCell; }
        set
        {
            Dto.BsmCell = value;
            PropertyChanged.Raise(() => BsmCell);
        }
    }

    public int BsmOs
    {
        get { return Dto.BsmOs; }
        set
        {
            Dto.BsmOs = value;
            PropertyChanged.Raise(() => BsmOs);
        }
    }    
    public float X
    {
        // Requires the geometry to be a Point. Setting X moves only the point and leaves the SWgsX
        // text as it was.
        get { return (DynamicFeature.Geometry as Point ).X; }
        set
        {
            (DynamicFeature.Geometry as Point ).X = value;
            PropertyChanged.Raise(() => X);
        }
    }

    public float Y
    {
        get { return (DynamicFeature.Geometry as Point ).Y; }
        set
        {
            (DynamicFeature.Geometry as Point ).Y = value;
            PropertyChanged.Raise(() => Y);
        }
    }

    public override void Update(DynamicFeature newObj)
    {
        // Replaces the DTO reference and raises notifications for Y, X and BsmOs, so views bound
        // to those three reread them.
        DynamicFeature = newObj;
        PropertyChanged.Raise(() => Y);
        PropertyChanged.Raise(() => X);
        PropertyChanged.Raise(() => BsmOs);
    }

    /// <summary>
    /// Exposes the base class's handler delegate under the event's name, so the Raise calls in this
    /// class invoke the subscribers.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
}
