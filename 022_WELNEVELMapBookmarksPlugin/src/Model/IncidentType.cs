using System.ComponentModel;
using WELNEVEL.Commons.Extensions.EnumExtensions;

namespace WELNEVEL.MapBookmarksPlugin.Model;

/// <summary>
/// Druhy mimořádných událostí
/// </summary>
[TypeConverter(typeof(EnumTypeConverter))]
public enum IncidentType
{
    /// <summary>
    /// Žádný
    /// </summary>
    [EnumDisplayName("-")]
    None = 0,

    /// <summary>
    /// Požár
    /// </summary>
    [EnumDisplayName("Požár")]
    Fire = 3100,

    /// <summary>
    /// Dopravní nehoda
    /// </summary>
    [EnumDisplayName("Dopravní nehoda")]
    TrafficAccident = 3200,

    /// <summary>
    /// Únik nebezpečných látek
    /// </summary>
    [EnumDisplayName("Unik nebezpečných látek")]
    HazardousSubstances = 3400,

    /// <summary>
    /// Technická pomoc
    /// </summary>
    [EnumDisplayName("Technická pomoc")]
    TechnicalAssistance = 3500,

    /// <summary>
    /// Záchrana osob a zvířat
    /// </summary>
    [EnumDisplayName("Záchrana osob a zvířat")]
    RescuePeopleAnimals = 3550,

    /// <summary>
    /// Formálně založená událost
    /// </summary>
    [EnumDisplayName("Formálně založená událost")]
    FormalIncident = 3600,

    /// <summary>
    /// Ostatní mimořádná událost
    /// </summary>
    [EnumDisplayName("Ostatní mimořádná událost")]
    OtherSpecialIncident = 3700,

    /// <summary>
    /// Planý poplach
    /// </summary>
    [EnumDisplayName("Planý poplach")]
    FalseAlarm = 3800,

    /// <summary>
    /// Ostatní a zatím neurčeno
    /// </summary>
    [EnumDisplayName("Jiné, zatím neurčeno")]
    OthersAndNot = 3900,
}
