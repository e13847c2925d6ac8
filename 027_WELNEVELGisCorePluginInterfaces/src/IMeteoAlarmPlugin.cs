/*
 * Contract for refreshing meteo alarm data and reporting an integer orpID through MouseOnOrpEvent.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void MouseOnOrpHandler(int orpID);

  public interface IMeteoAlarmPlugin
  {
    void RefreshMeteoAlarm();

    event MouseOnOrpHandler MouseOnOrpEvent;
  }
}
