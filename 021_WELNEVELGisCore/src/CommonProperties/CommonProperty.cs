using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.Windows.Controls;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.CommonProperties
{
    /// <summary>
    /// One group of settings with user-specific and shared values, shown through its own control.
    /// </summary>
    public interface ICommonProperties : ISingletonService
    {
        /// <summary>
        /// Pro DEBUG
        /// </summary>
        IPluginInfo GetPluginInfo();

        /// <summary>
        /// Returns the editor control for these settings.
        /// </summary>
        UserControl GetControl();

        string GetName();

        /// <summary>
        /// Resets the settings to their defaults.
        /// </summary>
        void SetDefaultValues();

        /// <summary>
        /// Nahraje specifické vlastnosti pro tuto property
        /// </summary>
        void UpdateUserProperties(Dictionary<string, object> dictionary, IContractResolver contractResolver = null);

        /// <summary>
        /// Loads the shared values from a deserialized dictionary; the optional resolver controls
        /// JSON property mapping.
        /// </summary>
        void UpdateCommonProperties(Dictionary<string, object> dictionary, IContractResolver contractResolver = null);

        /// <summary>
        /// Aktualizuje běžné properties. Pokud třída přenese třídu typu ICommonProperties nikoliv třídu použitou pro serializaci, je nutno toto přetížit.
        /// </summary>
        bool UpdateCommonProperties(ICommonProperties property);

        /// <summary>
        /// Raised after user-specific values are updated.
        /// </summary>
        event PropertiesHandler UserPropertiesUpdated;

        /// <summary>
        /// Raised after shared values are updated.
        /// </summary>
        event PropertiesHandler CommonPropertiesUpdated;

        void CallCommonPropertiesUpdated();

        /// <summary>
        /// Raised just before saving so the values can be brought up to date first.
        /// </summary>
        event global::System.EventHandler PrepareForSave;

        void CallPrepareForSave();
    }

    public delegate void PropertiesHandler();
}
