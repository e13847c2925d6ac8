/*
 * Declares a disposable broker where handlers register by event name and are released per name or
 * as a whole, and senders raise events.
 */
using System;
using System.Windows;
using WELNEVEL.GisCore;

namespace WELNEVEL.GisCore.PluginComponents
{
    public interface IPluginEventManager : IDisposable
    {
        void RaiseEvent(object sender, PluginEvent e);

        void RegisterEvent(IEventHandler handler, string name);

        void ReleaseEvent(IEventHandler handler, string name);

        void ReleaseEventHandler(IEventHandler handler);
    }
}
