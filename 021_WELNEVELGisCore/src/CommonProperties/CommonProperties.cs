/*
 * Base class for settings objects that apply incoming name/value maps to their own public
 * properties by reflection and raise change events afterward. UpdateCommonProperties(dictionary)
 * and UpdateUserProperties each take one object's slice of a JSON configuration. They convert each
 * value to the target property's type and assign it, logging and skipping any entry that fails.
 * UpdateCommonProperties(ICommonProperties) copies differing browsable values from another
 * instance and reports whether anything changed. GetName supplies the key under which
 * CommonPropertiesManager stores the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using WELNEVEL.Commons.CryptoUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.GisCore.CommonProperties
{
    public abstract class CommonProperties : ICommonProperties, ISingletonService, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Marked JsonIgnore so serializing the object does not attempt to write the service
        /// provider.
        /// </summary>
        [JsonIgnore] public IServiceProvider ServiceProvider;
        private readonly ILogger<CommonProperties> _logger;

        public abstract UserControl GetControl();

        public abstract void SetDefaultValues();

        public abstract event PropertyChangedEventHandler PropertyChanged;

        public CommonProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            _logger = logger;
        }

        public void CallCommonPropertiesUpdated()
        {
            if (CommonPropertiesUpdated != null)
                CommonPropertiesUpdated();
        }

        public event EventHandler PrepareForSave;

        public void CallPrepareForSave()
        {
            PrepareForSave?.Invoke(this, EventArgs.Empty);
        }

        public event PropertiesHandler CommonPropertiesUpdated;

        public virtual IPluginInfo GetPluginInfo()
        {
            return null;
        }

        public string GetName()
        {
            // The full type name is this object's key in saved configuration, so renaming or
            // moving the class leaves previously saved values unmatched.
            return GetType().FullName;
        }

        public void UpdateCommonProperties(Dictionary<string, object> dictionary, IContractResolver contractResolver = null)
        {
            _logger.LogDebug($"+ {ToString()}");

            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full,
                ContractResolver = contractResolver
            };

            dictionary.ForEach((property) =>
            {
                try
                {
                    // Lookup is by exact, case-sensitive public property name; keys that match no
                    // property, or match a read-only one, are ignored silently.
                    PropertyInfo propertyInfo = GetType().GetProperties().FirstOrDefault(p => p.Name.Equals(property.Key));
                    if (propertyInfo != null && propertyInfo.CanWrite)
                    {
                        // For enum properties Enum.Parse runs first, so text naming no member
                        // throws and the entry is skipped via the catch; the branches below then
                        // assign the final value.
                        dynamic value = property.Value != null
                            ? propertyInfo.PropertyType.IsEnum
                                ? Enum.Parse(propertyInfo.PropertyType, property.Value.ToString())
                                : null
                            : null;

                        // A string property whose name contains "password" in any case arrives
                        // encrypted with AesUtils, the counterpart of the encryption in
                        // CommonPropertiesManager's save methods.
                        if (propertyInfo.Name.ToLower().Contains("password") &&
                            propertyInfo.PropertyType == typeof(string))
                        {
                            //  DECRYPT 
                            value = AesUtils.Decrypt(property.Value?.ToString());
                        }
                        else if (propertyInfo.PropertyType.IsPrimitive || propertyInfo.PropertyType == typeof(string))
                        {
                            // Json.NET reads whole numbers into object as long, so e.g. 5L becomes
                            // an int 5 here for an int property; a null value for a value type
                            // throws and is logged.
                            value = Convert.ChangeType(property.Value, propertyInfo.PropertyType);
                        }
                        else
                        {
                            // Other types arrive as Json.NET tokens or plain values; serializing
                            // them back to text and deserializing into the property type builds
                            // the real object, using the caller's contract resolver.
                            value = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(property.Value),
                                propertyInfo.PropertyType, settings);
                        }

                        propertyInfo.SetValue(this, value);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError($"Cannot deserialize property {property.Key} : {property.Value}");
                    _logger.LogError(e, e.Message);
                }
            });

            _logger.LogDebug("-");
        }

        public bool UpdateCommonProperties(ICommonProperties property)
        {
            _logger.LogDebug($"+ {ToString()}");

            var value = false;

            // Properties come from the other object's type but are read and written on this one,
            // so both must be instances of that type; only properties without a Browsable
            // attribute or with Browsable(true) take part.
            property.GetType().GetProperties().Where(p =>
            {
                object[] attributes = p.GetCustomAttributes(typeof(BrowsableAttribute), false);
                return attributes.Length == 0 || !(attributes[0] is BrowsableAttribute) ||
                       (attributes[0] as BrowsableAttribute).Browsable;
            }).ForEach(p =>
            {
                // A value is copied when it differs by Equals, including non-null to null; both
                // null counts as equal, and reference types without an Equals override compare by
                // identity.
                if (p.GetValue(this) == null && p.GetValue(property) != null ||
                    p.GetValue(this) != null && !p.GetValue(this).Equals(p.GetValue(property)))
                {
                    p.SetValue(this, p.GetValue(property));
                    value = true;
                }
            });

            // Listeners hear about the copy only when at least one value actually changed,
            // matching the returned flag.
            if (CommonPropertiesUpdated != null && value)
                CommonPropertiesUpdated();

            _logger.LogDebug("-");

            return value;
        }

        public void UpdateUserProperties(Dictionary<string, object> dictionary, IContractResolver contractResolver = null)
        {
            _logger.LogDebug($"+ {ToString()}");

            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full,
                ContractResolver = contractResolver
            };

            // Same conversion rules as UpdateCommonProperties(dictionary): exact-name lookup,
            // password decryption, primitive conversion, JSON round trip for other types,
            // per-entry error logging.
            dictionary.ForEach((property) =>
            {
                try
                {
                    PropertyInfo propertyInfo = GetType().GetProperties().FirstOrDefault(p => p.Name.Equals(property.Key));
                    if (propertyInfo != null && propertyInfo.CanWrite)
                    {
                        dynamic value = property.Value != null
                            ? propertyInfo.PropertyType.IsEnum
                                ? Enum.Parse(propertyInfo.PropertyType, property.Value.ToString())
                                : null
                            : null;

                        if (propertyInfo.Name.ToLower().Contains("password") &&
                            propertyInfo.PropertyType == typeof(string))
                        {
                            //  DECRYPT 
                            value = AesUtils.Decrypt(property.Value?.ToString());
                        }
                        else if (propertyInfo.PropertyType.IsPrimitive || propertyInfo.PropertyType == typeof(string))
                        {
                            value = Convert.ChangeType(property.Value, propertyInfo.PropertyType);
                        }
                        else
                        {
                            value = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(property.Value),
                                propertyInfo.PropertyType, settings);
                        }

                        propertyInfo.SetValue(this, value);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError($"Cannot deserialize property {property.Key} : {property.Value}");
                    _logger.LogError(e, e.Message);
                }
            });

            // Raised after every call, even when the dictionary was empty or each entry failed.
            if (UserPropertiesUpdated != null)
                UserPropertiesUpdated();

            _logger.LogDebug("-");
        }

        public event PropertiesHandler UserPropertiesUpdated;

        public virtual void OnImportsSatisfied()
        {
        }
    }
}
