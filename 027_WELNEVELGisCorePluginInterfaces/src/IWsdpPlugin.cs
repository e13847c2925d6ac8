/*
 * Requests a parcel or building PDF by id and reports completion through GenerationCompleted.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public enum WsdpTypeEnum
  {
    Parcel,
    Building
  }

  public interface IWsdpPlugin
  {
    void GenerateWsdpPdf(WsdpTypeEnum wsdpType, long id);
    event GenerationCompletedHandler GenerationCompleted;
  }
}
