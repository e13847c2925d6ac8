/*
 * Contract for placing a phone call to a number with a description.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface IPhoneCall
  {
    void MakeCall(string number, string description);
  }
}
