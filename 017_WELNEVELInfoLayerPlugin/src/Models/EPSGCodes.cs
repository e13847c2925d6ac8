/*
 * Coordinate systems for stored geometry. Each value equals its EPSG number, so a cast to int
 * yields the code, and Auto is 0 for interpreting coordinates by their values. EnumTypeConverter
 * supplies the localized descriptions and short display names.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.InfoLayerPlugin.Models;

[TypeConverter(typeof(EnumTypeConverter))]
public enum EPSGCodes
{
    [LocalizeDescription("Auto - Interpretace souřadnice podle hodnoty")]
    [EnumDisplayName("Auto")]
    Auto = 0,

    [LocalizeDescription("EPSG 4326 - WGS 84 ")]
    [EnumDisplayName("EPSG 4326")]
    WGS84 = 4326,

    [LocalizeDescription("EPSG 5514 - S-JTSK / Krovak East North (Esri 102067)")]
    [EnumDisplayName("EPSG 5514")]
    SJTSK = 5514,

    [LocalizeDescription("EPSG 2065 - S-JTSK (Ferro) / Krovak South West")]
    [EnumDisplayName("EPSG 2065 (používá Spojař!)")]
    NSJTSK = 2065
}
