/*
 * Wraps an ObjectFeature DTO as a bindable map feature, so views can read and edit its fields
 * through properties that raise change notifications. An instance is built empty, from an existing
 * DTO, from a point, from an Oracle reader row or from a map Graphic. The last two read the same
 * column names and store the point with its two axes swapped and negated. Every setter writes
 * straight into the DTO held in DynamicFeature, so the wrapper and the DTO share one state. Update
 * swaps that DTO and re-announces each wrapped property.
 */
using System.ComponentModel;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.ObjectDTO;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;
using Esri.ArcGISRuntime.UI;
using Oracle.ManagedDataAccess.Client;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class MapObjektFeature : MapFeature
{
    public MapObjektFeature()
    {
        DynamicFeature = new ObjectFeature {Geometry = new Point()};
    }

    public MapObjektFeature(ObjectFeature dto)
    {
        DynamicFeature = dto;
    }

    public MapObjektFeature(Point pnt)
    {
        DynamicFeature = new ObjectFeature {Geometry = pnt};
    }

    public MapObjektFeature(OracleDataReader reader)
    {        
        DynamicFeature = new ObjectFeature();
        // A null reader yields an ObjectFeature with nothing read into it.
        if (reader == null) return;
    
        Id = reader.ToLong("K_O_PTS");
        Name = reader.ToString("N_O_PTS");    
        // X is the negated JTSK_Y column and Y the negated JTSK_X, so JTSK_Y 700000 and JTSK_X
        // 1100000 give X -700000 and Y -1100000. The Graphic constructor applies the same mapping.
        DynamicFeature.Geometry = new Point { X = -reader.ToFloat("JTSK_Y"), Y = -reader.ToFloat("JTSK_X"), EPSG = 102067 };
        Dzp = reader.ToLong("DZP");
        GroupId = reader.ToString("SKUPID");
        Spojar = reader.ToBool("PRO_VYJEZD");
        Document = reader.ToString("DOC");
        Address = reader.ToString("ADRESA");         
    }

    public MapObjektFeature(Graphic feature)
    {
        DynamicFeature = new ObjectFeature();
        if (feature == null) return;

        // Convert.ToUInt32 returns 0 for a null attribute and throws OverflowException for a
        // negative value. A key missing from the attribute dictionary throws.
        Id = Convert.ToUInt32(feature.Attributes["K_O_PTS"]);   
        Name = feature.Attributes["N_O_PTS"] as string;        
        DynamicFeature.Geometry = new Point { X = -Convert.ToSingle(feature.Attributes["JTSK_Y"]), Y = -Convert.ToSingle(feature.Attributes["JTSK_X"]), EPSG = 102067 };
        Dzp = Convert.ToUInt32(feature.Attributes["DZP"]);
        GroupId = feature.Attributes["SKUPID"] as string;
        Spojar = Convert.ToBoolean(feature.Attributes["PRO_VYJEZD"]);        
        Document = feature.Attributes["DOC"] as string;
        Address = feature.Attributes["ADRESA"] as string;
    }        

    /// <summary>
    /// Assigning a positive value also sets DzpSpecified to true, and zero or a negative value sets
    /// it to false, so the flag follows the last value written. The reader constructor goes through
    /// this setter too.
    /// </summary>
    public long Dzp
    {
        get { return Dto.Dzp; }
        set
        {
            Dto.Dzp = value;
            DzpSpecified = value > 0;
            PropertyChanged.Raise(() => Dzp);
        }
    }

    public bool DzpSpecified
    {
        get { return Dto.DzpSpecified; }
        set
        {
            Dto.DzpSpecified = value;
            PropertyChanged.Raise(() => DzpSpecified);
        }
    }

    public bool Spojar
    {
        get { return Dto.Spojar; }
        set
        {
            Dto.Spojar = value;
            PropertyChanged.Raise(() => Spojar);
        }
    }    

    public string GroupId
    {
        get { return Dto.GroupId; }
        set
        {
            Dto.GroupId = value;
            PropertyChanged.Raise(() => GroupId);
        }
    }    

    public string Name
    {
        get { return Dto.Name; }
        set
        {
            Dto.Name = value;
            PropertyChanged.Raise(() => Name);
        }
    }    

    public string Document
    {
        get { return Dto.Document; }
        set
        {
            Dto.Document = value;
            PropertyChanged.Raise(() => Document);
        }
    }

    public string Address
    {
        get { return Dto.Address; }
        set
        {
            Dto.Address = value;
            PropertyChanged.Raise(() => Address);
        }
    }

    public float X
    {
        // Assumes the geometry is a Point. With any other geometry type the cast yields null and
        // the access throws.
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

    public ObjectFeature Dto
    {
        // Returns null when DynamicFeature holds something other than an ObjectFeature, and every
        // wrapped property then throws.
        get { return DynamicFeature as ObjectFeature; }
        set
        {
            DynamicFeature = value;
            PropertyChanged.Raise(() => Dto);
        }
    }

    public override void Update(DynamicFeature newObj)
    {
        // Replaces the whole DTO reference rather than copying fields. It then raises a
        // notification for each wrapped property and Id, so bound views reread them.
        DynamicFeature = newObj;
        PropertyChanged.Raise(() => Y);
        PropertyChanged.Raise(() => X);
        PropertyChanged.Raise(() => Document);
        PropertyChanged.Raise(() => GroupId);
        PropertyChanged.Raise(() => Spojar);
        PropertyChanged.Raise(() => DzpSpecified);
        PropertyChanged.Raise(() => Dzp);
        PropertyChanged.Raise(() => Address);
        PropertyChanged.Raise(() => Name);
        PropertyChanged.Raise(() => Id);
    }


    /// <summary>
    /// Hides the base event behind the handler delegate kept by the base class, so the Raise calls
    /// in this class can invoke subscribers directly.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
}
