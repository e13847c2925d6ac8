/*
 * Comparison operators, each member carrying its symbol as both its description and its display
 * name.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.CatalogModel.Common;

[TypeConverter(typeof(EnumTypeConverter))]
public enum SignConditionsEnum
{
    /// <summary>
    /// Numbering starts at one, so the default value zero matches no member.
    /// </summary>
    [LocalizeDescription("=")]
    [EnumDisplayName("=")]
    Equal = 1,

    [LocalizeDescription("!=")]
    [EnumDisplayName("!=")]
    NotEqual = 2,

    [LocalizeDescription(">")]
    [EnumDisplayName(">")]
    GreaterThan = 3,

    [LocalizeDescription("<")]
    [EnumDisplayName("<")]
    LessThan = 4,

    [LocalizeDescription(">=")]
    [EnumDisplayName(">=")]
    GreaterThanOrEqual = 5,

    [LocalizeDescription("<=")]
    [EnumDisplayName("<=")]
    LessThanOrEqual = 6,
}
