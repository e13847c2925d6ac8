/*
 * Declares the singleton that holds the list of ICommonProperties and turns user properties and
 * displayed properties into strings and back, each with an optional Newtonsoft contract resolver.
 * Only the displayed pair takes an encrypt flag. ConfigurationLoaded lets listeners react to a
 * load, and PreparePropertiesForSave is a separate step callers can run before saving.
 */
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.CommonProperties
{
    public interface ICommonPropertiesManager : ISingletonService
    {
        string SaveUserProperties(IContractResolver contractResolver = null);

        string SaveDisplayedProperties(IContractResolver contractResolver = null, bool encrypt = false);

        void LoadUserProperties(string value, IContractResolver contractResolver = null);

        void LoadDisplayedProperties(string value, IContractResolver contractResolver = null, bool encrypt = false);

        void CallCommonPropertiesChanged();

        List<ICommonProperties> CommonProperties { get; }

        event PropertiesHandler ConfigurationLoaded;

        public void PreparePropertiesForSave();
    }
}
