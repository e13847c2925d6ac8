/*
 * Singleton that takes plugin windows for docking, one IWindow per call.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisCore
{
    public interface IDockManager : ISingletonService
    {
        void RegisterWindow(IWindow pluginWindow);
    }
}
