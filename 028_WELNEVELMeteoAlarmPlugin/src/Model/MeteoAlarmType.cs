/*
 * Numbered weather-alert categories. The ribbon buttons build their icon file names from these
 * integer values, so renumbering a member changes which icon it shows.
 */
namespace WELNEVEL.MeteoAlarmPlugin.Model;

public enum MeteoAlarmType {
    Temperature = 1,
    Wind = 2,
    Snow = 3,
    Ice = 4,
    Storm = 5,
    Rain = 6,
    Water = 7,
    Fire = 8,
    Fog = 9,
    Other = 10,
    S02 = 11,
    PM10 = 12,
    O3 = 13,
    ViewDanger = 14,
    TemperatureUnderZero = 15,
    Snowfall = 16,
    SnowPhenomenon = 17,
    SlipperyIce = 18,
    IcePhenomenon = 19,
    NO2 = 20
}
