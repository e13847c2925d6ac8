/*
 * Labelled query method choices: two Esri defaults (circle, rectangle) as 0 and 1, then
 * PostgreSQL/PostGIS and Oracle/SDO, implicitly 2 and 3.
 */
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.DirectionInfoPlugin.Models.Enums
{
    public enum SDEDatabaseVendor
    {
        [LocalizeDescription("Esri default - circle")] EsriDefault,//0
        [LocalizeDescription("Esri default - rectangle")] EsriDefaultRectangle,//1
        [LocalizeDescription("PostgreSQL/Postgis")] PostgreSQL,
        [LocalizeDescription("Oracle/SDO")] Oracle

    }
}
