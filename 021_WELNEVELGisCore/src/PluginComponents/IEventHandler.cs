/*
 * Receives plugin events together with the sending plugin's info.
 */
namespace WELNEVEL.GisCore.PluginComponents
{
    public interface IEventHandler
    {
        void NotifyEvent(IPluginInfo sender, PluginEvent e);
    }
}
