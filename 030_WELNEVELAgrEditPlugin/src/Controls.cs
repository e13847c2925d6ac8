/*
 * Receives the editing ribbon group through constructor injection and exposes it as a read-only
 * property.
 */
using WELNEVEL.AgrEditPlugin.Buttons;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AgrEditPlugin
{
    public class Controls : ISingletonService
    {
        public AgrEditGroup AgrEditGroup { get; }

        public Controls(AgrEditGroup agrEditGroup)
        {
            AgrEditGroup = agrEditGroup;
        }
    }
}
