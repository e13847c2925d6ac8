/*
 * Disposable plugin with an id, called once initialized and again once content is rendered.
 */
using System;

namespace WELNEVEL.GisCore.PluginComponents
{
    public interface IPlugin : IDisposable
    {
        string Id { get; }

        void Initialized();

        void ContentRendered();
    }
}
