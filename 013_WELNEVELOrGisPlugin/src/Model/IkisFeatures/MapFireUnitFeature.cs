/*
 * Adapts a fire-unit DTO to the map-feature model and builds it from a database row, a map
 * graphic, a bare point or an existing DTO. Each property reads and writes through the wrapped DTO
 * and raises a change notification. Both row-based constructors read the same column names and
 * derive the map point the same way. Update swaps in a whole new DTO and then notifies every
 * property, so bound views reload all of their values.
 */
using Esri.ArcGISRuntime.UI;

using GisPublicContracts.IntegrationDTOs.FireUnitDTO;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Microsoft.Extensions.Logging;

using Oracle.ManagedDataAccess.Client;

using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.LogHelpers;

using System;
using System.ComponentModel;
using System.Linq.Expressions;

using static WELNEVEL.Commons.Extensions.PropertyChangedExtensions.PropertyChangedExtensions;
using static WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao.DataReaderExtensions;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class MapFireUnitFeature : MapFeature
{
    public MapFireUnitFeature()
    {
        DynamicFeature = new FireUnitFeature { Geometry = new Point() };
    }

    public MapFireUnitFeature(FireUnitFeature dto)
    {
        DynamicFeature = dto;
    }

    public MapFireUnitFeature(Point pnt)
    {
        DynamicFeature = new FireUnitFeature { Geometry = pnt };
    }

    /// <summary>
    /// A null reader yields a DTO with no geometry, unlike the parameterless constructor, which
    /// always sets an empty Point.
    /// </summary>
    public MapFireUnitFeature(OracleDataReader reader)
    {
        DynamicFeature = new FireUnitFeature();
        if (reader is not null)
        {
            Id = reader.ToLong("K_JPO");
            Name = reader.ToString("N_JPO");
            Address = reader.ToString("ADRESA");
            ParentId = reader.ToLong("K_JPO_MATKA");
            ParentName = reader.ToString("N_JPO_MATKA");
            TypeId = reader.ToLong("KC_JPO");
            TypeName = reader.ToString("ZC_JPO");
            // The point axes come from swapped, negated columns. For example, JTSK_Y = 740000 and
            // JTSK_X = 1045000 give X = -740000 and Y = -1045000, tagged with EPSG 102067.
            DynamicFeature.Geometry = new Point
            {
                X = -reader.ToFloat("JTSK_Y"),
                Y = -reader.ToFloat("JTSK_X"),
                EPSG = 102067
            };
        }
    }

    public MapFireUnitFeature(Graphic feature)
    {
        DynamicFeature = new FireUnitFeature();
        if (feature is not null)
        {
            // The ids go through Convert.ToUInt32, so a negative attribute value throws
            // OverflowException instead of being stored.
            Id = Convert.ToUInt32(feature.Attributes["K_JPO"]);
            Name = feature.Attributes["N_JPO"] as string;
            Address = feature.Attributes["ADRESA"] as string;
            ParentId = Convert.ToUInt32(feature.Attributes["K_JPO_MATKA"]);
            ParentName = feature.Attributes["N_JPO_MATKA"] as string;
            TypeId = Convert.ToUInt32(feature.Attributes["KC_JPO"]);
            TypeName = feature.Attributes["ZC_JPO"] as string;
            DynamicFeature.Geometry = new Point
            {
                X = -Convert.ToSingle(feature.Attributes["JTSK_Y"]),
                Y = -Convert.ToSingle(feature.Attributes["JTSK_X"]),
                EPSG = 102067
            };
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

    public string Address
    {
        get => Dto.Address;
        set
        {
            Dto.Address = value;
            PropertyChanged.Raise(() => Address);
        }
    }

    private long ParentId
    {
        get => Dto.ParentId;
        set
        {
            Dto.ParentId = value;
            // Keeps the specified flag tied to the id: any positive id sets it, and 0 or a
            // negative id clears it.
            ParentIdSpecified = value > 0;
            PropertyChanged.Raise(() => ParentId);
        }
    }

    private bool ParentIdSpecified
    {
        get => Dto.ParentIdSpecified;
        set
        {
            Dto.ParentIdSpecified = value;
            PropertyChanged.Raise(() => ParentIdSpecified);
        }
    }

    private string ParentName
    {
        get => Dto.ParentName;
        set
        {
            Dto.ParentName = value;
            PropertyChanged.Raise(() => ParentName);
        }
    }

    private long TypeId
    {
        get => Dto.TypeId;
        set
        {
            Dto.TypeId = value;
            PropertyChanged.Raise(() => TypeId);
        }
    }

    private string TypeName
    {
        get => Dto.TypeName;
        set
        {
            Dto.TypeName = value;
            PropertyChanged.Raise(() => TypeName);
        }
    }

    /// <summary>
    /// X and Y assume the geometry is a Point. With any other geometry type, the cast yields null
    /// and access throws.
    /// </summary>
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

    /// <summary>
    /// Returns null when the held DynamicFeature is not a FireUnitFeature, and every property that
    /// forwards to it then fails.
    /// </summary>
    public FireUnitFeature Dto 
    {
        get => DynamicFeature as FireUnitFeature;
        set
        {
            DynamicFeature = value;
            PropertyChanged.Raise(() => Dto);
        }
    }

    /// <summary>
    /// The new object replaces the DTO without a type check. Every listed property is raised so
    /// bindings re-read from it.
    /// </summary>
    public override void Update(DynamicFeature newObj)
    {
        DynamicFeature = newObj;
        PropertyChanged.Raise(() => Y);
        PropertyChanged.Raise(() => X);
        PropertyChanged.Raise(() => TypeName);
        PropertyChanged.Raise(() => TypeId);
        PropertyChanged.Raise(() => ParentName);
        PropertyChanged.Raise(() => ParentIdSpecified);
        PropertyChanged.Raise(() => ParentId);
        PropertyChanged.Raise(() => Address);
        PropertyChanged.Raise(() => Name);
        PropertyChanged.Raise(() => Id);
    }

    /// <summary>
    /// Hides the inherited event under a property that returns the base PropertyChangedHandlers
    /// delegate, so the Raise calls in this class invoke the base's subscribers.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
}
