/*
 * Declares a singleton that is told when properties change and raises PropertiesStateChanged,
 * passing one string to each subscriber.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.CommonProperties
{
    public interface ICommonPropertiesSaver : ISingletonService
    {
        void PropertiesChanged();

        void InvokePropertiesStateChanged(string name);

        event PropertiesStateChangedHandler PropertiesStateChanged;
    }

    public delegate void PropertiesStateChangedHandler(string text);
}
