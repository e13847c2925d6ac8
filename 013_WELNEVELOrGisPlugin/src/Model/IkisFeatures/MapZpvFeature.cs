/*
 * Wraps a ZpvFeature record as a bindable map feature, built empty, from a DTO, from a point, from
 * an Oracle reader row or from a Graphic's attributes. Properties pass straight through to the DTO
 * and its Point geometry and raise PropertyChanged through the base class handlers. On the
 * constructor paths a null or absent TLAK or VYDATNOST becomes -1, and the setters turn null into
 * -1. SymbolType derives a renderer type from whatever DTO is current.
 */
#region

using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using Oracle.ManagedDataAccess.Client;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using static GisPublicContracts.Graphic.Zpv.ZpvRenderer;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

#endregion

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class MapZpvFeature : MapFeature
{
    public MapZpvFeature()
    {
        DynamicFeature = new ZpvFeature
        {
            Geometry = new Point()
        };
    }

    public MapZpvFeature(ZpvFeature dto)
    {
        DynamicFeature = dto;
    }

    public MapZpvFeature(Point pnt)
    {
        DynamicFeature = new ZpvFeature
        {
            Geometry = pnt
        };
    }

    /// <summary>
    /// Computed on every read from the current DTO through the renderer's GetZpvType, so it follows
    /// Update or a Dto swap, but it raises no change notification of its own.
    /// </summary>
    public string SymbolType => GetZpvType(DynamicFeature as ZpvFeature).ToString();

    public MapZpvFeature(OracleDataReader reader)
    {
        DynamicFeature = new ZpvFeature();
        // A null reader leaves only an empty ZpvFeature with default field values.
        if (reader == null) return;

        Id = reader.ToLong("K_ZDROJ_PV");
        Dto.KcZdrojPv = reader.ToInt("KC_ZDROJ_PV");
        Dto.NcZdrojPv = reader.ToString("NC_ZDROJ_PV");
        Dto.NastupniPlocha = reader.ToString("NASTUPNI_PLOCHA");
        Dto.IZdrojPv = reader.ToString("I_ZDROJ_PV");
        Dto.NZdrojPv = reader.ToString("N_ZDROJ_PV");

        // TLAK and VYDATNOST are checked for database null before conversion and stored as -1 when
        // null, so -1 marks an absent value in the DTO.
        var attIndex = reader.GetOrdinal("TLAK");
        if (reader.IsDBNull(attIndex))
            Dto.Tlak = -1;
        else
            Dto.Tlak = reader.ToInt("TLAK");

        attIndex = reader.GetOrdinal("VYDATNOST");
        if (reader.IsDBNull(attIndex))
            Dto.Vydatnost = -1;
        else
            Dto.Vydatnost = reader.ToInt("VYDATNOST");
        Dto.Dostupnost = reader.ToBool("DOSTUPNOST");
        Dto.VydatnostVyznam = reader.ToString("VYDATNOST_VYZNAM");
        Dto.Garantovany = reader.ToBool("GARANTOVANY");

        // Adresa is assigned through the property setter, so it is stored on the DTO and raises a
        // change notification even during construction.
        Adresa = reader.ToString("ADRESA");
        // Read with ToFloat, then negated and swapped as in the siren feature: JTSK_Y 742000
        // becomes X -742000.
        var yVal = -reader.ToFloat("JTSK_Y");
        var xVal = -reader.ToFloat("JTSK_X");
        DynamicFeature.Geometry = new Point
        {
            X = yVal,
            Y = xVal,
            EPSG = 102067
        };
    }

    public MapZpvFeature(Graphic feature)
    {
        DynamicFeature = new ZpvFeature();
        if (feature == null) return;

        Id = Convert.ToInt64(feature.Attributes["K_ZDROJ_PV"]);
        Dto.KcZdrojPv = Convert.ToInt32(feature.Attributes["KC_ZDROJ_PV"]);
        Dto.NcZdrojPv = Convert.ToString(feature.Attributes["NC_ZDROJ_PV"]);
        // Only these two attributes are optional. Every other lookup throws KeyNotFoundException
        // when its key is absent, and the "as string" casts give null for values that are not
        // strings.
        if (feature.Attributes.ContainsKey("VYDATNOST"))
            Dto.Vydatnost = Convert.ToInt32(feature.Attributes["VYDATNOST"]);
        else
            Dto.Vydatnost = -1;
        if (feature.Attributes.ContainsKey("TLAK"))
            Dto.Tlak = Convert.ToInt32(feature.Attributes["TLAK"]);
        else
            Dto.Tlak = -1;
        Dto.NastupniPlocha = feature.Attributes["NASTUPNI_PLOCHA"] as string;
        Dto.IZdrojPv = feature.Attributes["I_ZDROJ_PV"] as string;
        Dto.NZdrojPv = feature.Attributes["N_ZDROJ_PV"] as string;
        Dto.Dostupnost = Convert.ToBoolean(feature.Attributes["DOSTUPNOST"]);
        Adresa = feature.Attributes["ADRESA"] as string;
        Dto.VydatnostVyznam = feature.Attributes["VYDATNOST_VYZNAM"] as string;
        Dto.Garantovany = Convert.ToBoolean(feature.Attributes["GARANTOVANY"]);

        // Same conversion as the reader constructor: JTSK_Y is negated into X and JTSK_X is
        // negated into Y.
        var yVal = -Convert.ToSingle(feature.Attributes["JTSK_Y"]);
        var xVal = -Convert.ToSingle(feature.Attributes["JTSK_X"]);

        DynamicFeature.Geometry = new Point
        {
            X = yVal,
            Y = xVal,
            EPSG = 102067
        };
    }

    public ZpvFeature Dto
    {
        // Returns null when DynamicFeature is not a ZpvFeature, and the properties below then
        // throw on access.
        get => DynamicFeature as ZpvFeature;
        set
        {
            DynamicFeature = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => Dto);
        }
    }

    public string NcZdrojPv
    {
        get => Dto.NcZdrojPv;
        set
        {
            Dto.NcZdrojPv = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => NcZdrojPv);
        }
    }

    public int? Vydatnost
    {
        get => Dto.Vydatnost;
        set
        {
            // A null value is stored as -1, the same marker the constructors use for a missing
            // value.
            Dto.Vydatnost = value ?? -1;
            PropertyChangedExtensions.Raise(PropertyChanged, () => Vydatnost);
        }
    }

    public string IZdrojPv
    {
        get => Dto.IZdrojPv;
        set
        {
            Dto.IZdrojPv = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => IZdrojPv);
        }
    }

    public string NZdrojPv
    {
        get => Dto.NZdrojPv;
        set
        {
            Dto.NZdrojPv = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => NZdrojPv);
        }
    }

    public bool Dostupnost
    {
        get => Dto.Dostupnost;
        set
        {
            Dto.Dostupnost = value;
            PropertyChangedExtensions.Raise(PropertyChanged, () => Dostupnost);
        }
    }

    public int? Tlak
    {
        get => Dto.Tlak;
        set
        {
            Dto.Tlak = value ?? -1;
            PropertyChangedExtensions.Raise(PropertyChanged, () => Tlak);
        }
    }

    public string Adresa
    {
        get => Dto.Adresa;
        set
        {
            Dto.Adresa = value;
            PropertyChanged.Raise(() => Adresa);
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
        // Replaces the DTO but raises changes only for Y, X, Adresa and Id, not for the other
        // properties.
        DynamicFeature = newObj;
        PropertyChanged.Raise(() => Y);
        PropertyChanged.Raise(() => X);
        PropertyChanged.Raise(() => Adresa);
        PropertyChanged.Raise(() => Id);
    }

    /// <summary>
    /// Raises on the MapFeature event, which every subscriber attaches to.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
}
