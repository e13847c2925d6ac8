/*
 * Defines CoordType, the coordinate formats with fixed numbers and display-name attributes, and
 * LocatorProfile, the locator sources with implicit numbers, description attributes and two alias
 * names.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.SpatialInfoPlugin.Models
{
    /// <summary>
    /// TypeDescriptor-based conversions of CoordType, such as to and from strings, go through
    /// EnumTypeConverter instead of the default enum converter.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum CoordType
    {
        /// <summary>
        /// Explicit numbers stay fixed if members are reordered, and SJTSK, as 0, is the value of
        /// an unset field.
        /// </summary>
        [EnumDisplayName("S-JTSK(X,Y)")]
        SJTSK = 0,

        [EnumDisplayName("S-JTSK(-X,-Y)")]
        SJTSKN = 1,

        [EnumDisplayName("WGS(DMS)")]
        WGSDMS = 2,

        [EnumDisplayName("WGS(DM)")]
        WGSDM = 3,

        [EnumDisplayName("WGS(D)")]
        WGSD = 4,

        [EnumDisplayName("ETRS")]
        ETRS = 5,

        [EnumDisplayName("UTM")]
        UTM = 6,

        [EnumDisplayName("MGRS")]
        MGRS = 7,

        [EnumDisplayName("GEOREF")]
        GEOREF = 8,
    }

    /// <summary>
    /// Values run implicitly from Normal = 0 to GeocodeArcGis = 9, so inserting a member shifts
    /// every later value.
    /// </summary>
    public enum LocatorProfile
    {
        [LocalizeDescription("Geocode")]
        Normal,

        [LocalizeDescription("Geocode NISIZS")]
        Nisizs,

        [LocalizeDescription("Geocode T-MAPY")]
        Welnevel,

        [LocalizeDescription("SQL tabulka")]
        Database,

        [LocalizeDescription("MapServer (Find)")]
        MapServer,

        [LocalizeDescription("MapServer (Query)")]
        MapServerQuery,

        [LocalizeDescription("Fulltext layer (Postgres)")]
        FulltextLayerPostgres,

        [LocalizeDescription("System Data Collection")]
        SystemDataCollection,

        [LocalizeDescription("Json služba")]
        Json,

        [LocalizeDescription("geocode.arcgis.com")]
        GeocodeArcGis,

        // Names the administration (016) uses for the same sources.
        DbTable = Database,
        /// <summary>
        /// The aliases share numbers, Database and DbTable being 3 and MapServer and MapService 4,
        /// so either name parses to the same value, but ToString on it may return either name.
        /// </summary>
        MapService = MapServer,
    }
}
