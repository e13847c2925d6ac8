using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;

/// <summary>
/// Enum that defines fill patterns
/// </summary>
[TypeConverter(typeof(EnumTypeConverter))]
public enum FillType
{
    /// <summary>
    /// Plná výplň
    /// </summary>
    [EnumDisplayName("Plná")]
    Full,
    /// <summary>
    /// Prázdná výplň
    /// </summary>
    [EnumDisplayName("Prázdná")]
    Empty,
    /// <summary>
    /// Diagonální výplň
    /// </summary>
    [EnumDisplayName("Diagonální")]
    Diagonal,
    /// <summary>
    /// Překřížená výplň
    /// </summary>
    [EnumDisplayName("Překřížěná")]
    Cross
}
