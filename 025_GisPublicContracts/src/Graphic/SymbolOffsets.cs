/*
 * Holds fixed X and Y offset pairs as double constants, one pair per kind of map symbol; most
 * pairs are zero, and only the vehicle, features, fire unit, incident and object pairs are
 * non-zero.
 */
namespace GisPublicContracts.Graphic;

/// <summary>
/// These are const, so their values are copied into calling assemblies at compile time, and a
/// change takes effect only after those callers are rebuilt.
/// </summary>
public static class SymbolOffsets
{
    public const double CampOffsetX = 0;
    public const double CampOffsetY = 0;

    /// <summary>
    /// The vehicle and incident pairs have the same size on both axes, with Y negated.
    /// </summary>
    public const double VehicleOffsetX = 16.25;
    public const double VehicleOffsetY = -16.25;

    public const double FeaturesOffsetX = 30;
    public const double FeaturesOffsetY = 48;

    public const double FireUnitOffsetX = 10;
    public const double FireUnitOffsetY = 20;

    public const double IncidentOffsetX = 15;
    public const double IncidentOffsetY = -15;

    public const double ObjectOffsetX = 0;
    public const double ObjectOffsetY = 30;

    public const double PegasOffsetX = 0;
    public const double PegasOffsetY = 0;

    public const double SapOffsetX = 0;
    public const double SapOffsetY = 0;

    public const double TermActionOffsetX = 0;
    public const double TermActionOffsetY = 0;

    public const double ZpvOffsetX = 0;
    public const double ZpvOffsetY = 0;

    public const double AedOffsetX = 0;
    public const double AedOffsetY = 0;

    public const double FrOffsetX = 0;
    public const double FrOffsetY = 0;

    public const double MrOffsetX = 0;
    public const double MrOffsetY = 0;

}
