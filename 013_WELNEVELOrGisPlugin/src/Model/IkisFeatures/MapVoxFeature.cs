/*
 * Wraps a SirenFeature record as a bindable map feature, built empty, from an existing DTO, from a
 * point, from an Oracle reader row or from a map Graphic's attributes. Each property reads and
 * writes straight through to the wrapped DTO and its Point geometry, then raises PropertyChanged
 * through the base class handlers, so the DTO holds all the state. The reader and Graphic paths
 * read the same column names and apply the same coordinate conversion.
 */
#region

using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.SirenyDTO;
using Oracle.ManagedDataAccess.Client;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

#endregion

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class MapVoxFeature : MapFeature
{
    public MapVoxFeature()
    {
        DynamicFeature = new SirenFeature
        {
            Geometry = new Point()
        };
    }

    public MapVoxFeature(SirenFeature dto)
    {
        DynamicFeature = dto;
    }

    public MapVoxFeature(Point pnt)
    {
        DynamicFeature = new SirenFeature
        {
            Geometry = pnt
        };
    }

    public MapVoxFeature(OracleDataReader reader)
    {
        DynamicFeature = new SirenFeature();
        // A null reader leaves only an empty SirenFeature, and Id and the DTO fields keep their
        // defaults.
        if (reader == null) return;

        Id = reader.ToLong("K_VOX_DEVICE");
        Dto.Id = reader.ToLong("K_VOX_DEVICE");
        // ADDRESS is read as text and parsed with int.Parse, which throws if the text is not a
        // whole number in the int range; the Graphic path converts the same column to long
        // instead.
        Dto.Address = int.Parse(reader.ToString("ADDRESS"));
        Dto.Name = reader.ToString("NAME");
        Dto.Type = reader.ToString("TYPE_DESC");
        Dto.TypeId = reader.ToInt("TYPE");

        // Both JTSK values are negated and swapped: JTSK_Y becomes X and JTSK_X becomes Y. For
        // example, JTSK_Y 742000 and JTSK_X 1045000 give the point (-742000, -1045000) with EPSG
        // 102067.
        var yVal = -float.Parse(reader.ToString("JTSK_Y"));
        var xVal = -float.Parse(reader.ToString("JTSK_X"));
        DynamicFeature.Geometry = new Point
        {
            X = yVal,
            Y = xVal,
            EPSG = 102067
        };
    }

    public MapVoxFeature(Graphic feature)
    {
        DynamicFeature = new SirenFeature();
        if (feature == null) return;

        // Each Attributes lookup throws if its key is absent, and Convert turns a null attribute
        // into 0, or into an empty string for the text fields.
        Id = Convert.ToInt64(feature.Attributes["K_VOX_DEVICE"]);
        Dto.Id = Convert.ToInt64(feature.Attributes["K_VOX_DEVICE"]);
        Dto.Address = Convert.ToInt64(feature.Attributes["ADDRESS"]);
        Dto.Name = Convert.ToString(feature.Attributes["NAME"]);
        Dto.Type = Convert.ToString(feature.Attributes["TYPE_DESC"]);
        Dto.TypeId = Convert.ToInt32(feature.Attributes["TYPE"]);


        var yVal = -Convert.ToSingle(feature.Attributes["JTSK_Y"]);
        var xVal = -Convert.ToSingle(feature.Attributes["JTSK_X"]);

        DynamicFeature.Geometry = new Point
        {
            X = yVal,
            Y = xVal,
            EPSG = 102067
        };
    }

    public SirenFeature Dto
    {
        // Returns null when DynamicFeature is not a SirenFeature, for example after Update with
        // another DTO type, and the properties below then throw on access.
        get => DynamicFeature as SirenFeature;
        set
        {
            DynamicFeature = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => Dto);
        }
    }

    public long Address
    {
        get => Dto.Address;
        set
        {
            Dto.Address = value;
            PropertyChanged.Raise(() => Address);
        }
    }

    public string Name
    {
        get => Dto.Name;
        set
        {
            Dto.Name = value;
            PropertyChanged.Raise(() => Name);
        }
    }

    public int TypeId
    {
        get => Dto.TypeId;
        set
        {
            Dto.TypeId = value;
            PropertyChanged.Raise(() => TypeId);
        }
    }

    public string Type
    {
        get => Dto.Type;
        set
        {
            Dto.Type = value;
            PropertyChanged.Raise(() => Type);
        }
    }

    public float X
    {
        get => (DynamicFeature.Geometry as Point).X;
        set
        {
            (DynamicFeature.Geometry as Point).X = value;
            PropertyChanged.Raise(() => X);
        }
    }

    public float Y
    {
        get => (DynamicFeature.Geometry as Point).Y;
        set
        {
            (DynamicFeature.Geometry as Point).Y = value;
            PropertyChanged.Raise(() => Y);
        }
    }

    public override void Update(GisPublicContracts.IntegrationDTOs.GeneralDTO.DynamicFeature newObj)
    {
        // Replaces the whole DTO, then raises a change for each exposed property so that bound
        // views reread every value from newObj.
        DynamicFeature = newObj;
        PropertyChanged.Raise(() => Y);
        PropertyChanged.Raise(() => X);
        PropertyChanged.Raise(() => Address);
        PropertyChanged.Raise(() => Id);
        PropertyChanged.Raise(() => Name);
        PropertyChanged.Raise(() => TypeId);
        PropertyChanged.Raise(() => Type);
    }

    /// <summary>
    /// Raises on the MapFeature event, so handlers attached through any reference get these
    /// notifications.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
}
