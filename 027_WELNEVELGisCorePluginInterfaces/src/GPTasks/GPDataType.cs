/*
 * Data types a geoprocessing parameter declares through IGPAttributes.DataType.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.GPTasks
{
  public enum GPDataType
  {
    GPBoolean,
    GPDataFile,
    GPDate,
    GPDouble,
    GPFeatureRecordSetLayer,
    GPItemID,
    GPLinearUnit,
    GPLong,
    GPMultiValue,
    GPRecordSet,
    GPString,
    GPRasterDataLayer
  }
}
