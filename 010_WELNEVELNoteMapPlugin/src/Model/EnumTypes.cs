/*
 * Option enums for the note map's geometry styling and units. Each carries EnumDisplayName labels,
 * and most also have EnumTypeConverter attached as their type converter. ColorPickerType and
 * StatusEditorGeometry have neither.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;

namespace WELNEVEL.NoteMapPlugin.Model
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum LineType
    {
        [EnumDisplayName("Plná")]
        Solid,
        [EnumDisplayName("Čárkovaná")]
        Dash,
        [EnumDisplayName("Čerchovaná")]
        DashDot,
        [EnumDisplayName("Čerchovaná se dvěma tečkama")]
        DashDotDot,
        [EnumDisplayName("Tečkovaná")]
        Dot
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum PointType
    {
        [EnumDisplayName("Kruh")]
        Circle,
        [EnumDisplayName("Křížek")]
        Cross,
        [EnumDisplayName("Čtverec")]
        Square,
        [EnumDisplayName("Diamant")]
        Diamond,
        [EnumDisplayName("Trojúhelník")]
        Triagle,
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DistanceEnum
    {
        [EnumDisplayName("auto")]
        Auto,
        [EnumDisplayName("m")]
        Metre,
        [EnumDisplayName("km")]
        Kilometre,
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum SquareDistanceEnum
    {
        [EnumDisplayName("auto")]
        Auto,
        [EnumDisplayName("m²")]
        SquareMetre,
        [EnumDisplayName("a")]
        Acre,
        [EnumDisplayName("ha")]
        Hectare,
        [EnumDisplayName("km²")]
        SquareKilometre,
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum BufferDistanceEnum
    {
        [EnumDisplayName("Metr")]
        Metre,
        [EnumDisplayName("Kilometr")]
        Kilometre,
    }

    /// <summary>
    /// Tells which color a picker edits. It has no type converter or display names.
    /// </summary>
    public enum ColorPickerType
    {
        Fill,
        Stroke,
        Text,
    }

    /// <summary>
    /// Saved is 0, so a default value reads as saved.
    /// </summary>
    public enum StatusEditorGeometry
    {
        Saved,
        Unsaved,
    }
}
