/*
 * Holds three nullable string codes named obecKod, castObceKod and zsjKod.
 */
namespace WELNEVEL.SpatialInfoPlugin.Models.NIS;

public class Address
{
    public string? obecKod { get; set; }

    public string? castObceKod { get; set; }

    public string? zsjKod { get; set; }
}
