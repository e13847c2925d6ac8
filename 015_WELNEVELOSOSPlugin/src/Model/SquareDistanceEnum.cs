using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;

namespace WELNEVEL.OSOSPlugin.Model
{
    /// <summary>
    /// Enum for methods output in square meters, acres or hectares.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum SquareDistanceEnum
    {
        /// <summary>
        /// Automatically calculated rounding
        /// </summary>
        [EnumDisplayName("auto")]
        Auto,

        /// <summary>
        /// Distance in square metre
        /// </summary>
        [EnumDisplayName("m²")]
        SquareMetre,

        /// <summary>
        /// Distance in acre
        /// </summary>
        [EnumDisplayName("a")]
        Acre,

        /// <summary>
        /// Distance in hectare
        /// </summary>
        [EnumDisplayName("ha")]
        Hectare,

        /// <summary>
        /// Distance in square kilometre
        /// </summary>
        [EnumDisplayName("km²")]
        SquareKilometre
    }
}
