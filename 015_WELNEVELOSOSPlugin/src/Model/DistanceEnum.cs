using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;

namespace WELNEVEL.OSOSPlugin.Model
{
    /// <summary>
    /// Enum for methods output in kilometers or meters.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DistanceEnum
    {
        /// <summary>
        /// Automatically calculated rounding
        /// </summary>
        [EnumDisplayName("auto")]
        Auto,

        /// <summary>
        /// Distance in metre
        /// </summary>
        [EnumDisplayName("m")]
        Metre,

        /// <summary>
        /// Distance in kilometre
        /// </summary>
        [EnumDisplayName("km")]
        Kilometre
    }
}
