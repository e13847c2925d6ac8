/*
 * Marks a geoprocessing parameter as required, optional or derived.
 */
namespace WELNEVEL.GisCore.PluginInterfaces.GPTasks
{
  public enum GPParameterType
  {
    EsriGPParameterTypeRequired,
    EsriGPParameterTypeOptional,
    EsriGPParameterTypeDerived
  }
}
