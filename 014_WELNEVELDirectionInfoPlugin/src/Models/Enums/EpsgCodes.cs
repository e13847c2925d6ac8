/*
 * Spatial reference options whose values equal their EPSG numbers, so casting one to int gives the
 * code directly.
 */
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.DirectionInfoPlugin.Models.Enums
{
    public enum EpsgCodes
    {
        [LocalizeDescription("EPSG 4326")] WGS84 = 4326,
        [LocalizeDescription("EPSG 5514")] SJTSK = 5514,
        [LocalizeDescription("EPSG 2065")] NSJTSK = 2065,
    }
}
