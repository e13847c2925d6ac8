/*
 * Holds every registered settings object in one place and moves their values to and from JSON
 * text. Each object is keyed by its full type name, and the saved text is a two-level map from
 * that name to property-name/value pairs. The Browsable attribute splits properties into two sets.
 * Displayed configuration covers properties without the attribute or with Browsable(true); user
 * configuration covers only those marked Browsable(false). Loading routes each object's inner map
 * to its UpdateCommonProperties or UpdateUserProperties, and saving reads properties by
 * reflection, encrypting string properties whose name contains "password".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using WELNEVEL.Commons.CryptoUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using TelerikUtils.PredefinedDialogs;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.GisCore.CommonProperties
{
    public class CommonPropertiesManager : ICommonPropertiesManager, ISingletonService
    {
        private readonly ILogger<CommonPropertiesManager> _logger;

        private readonly List<ICommonProperties> _properties;
        private Dictionary<string, ICommonProperties> _propertiesDictionary;

        public CommonPropertiesManager(
            IServiceProvider serviceProvider, ILogger<CommonPropertiesManager> logger)
        {
            _logger = logger;

            // Distinct drops the same instance registered more than once; two distinct objects
            // whose types share a full name make the dictionary Add below throw.
            _properties = serviceProvider.GetServices<ICommonProperties>().ToList().Distinct().ToList();
            _propertiesDictionary = new Dictionary<string, ICommonProperties>();
            _properties.ForEach(p =>
            {
                _propertiesDictionary.Add(p.GetName(), p);
            });
        }
        
        /// <summary>
        /// Applies a displayed configuration in fixed order: optional decryption, old-format check,
        /// reset to defaults, per-object update, then change notifications.
        /// </summary>
        public void LoadDisplayedProperties(string value, IContractResolver contractResolver = null, bool encrypt = false)
        {
            // With encrypt set, the whole text is decrypted before the format check and parse,
            // mirroring the encryption in SaveDisplayedProperties.
            if (encrypt && !string.IsNullOrWhiteSpace(value))
            {
                value = AesUtils.Decrypt(value);
            }

            try
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Quoted booleans or nulls after a colon and space, e.g. "Visible": "true"
                    // rather than "Visible": true, identify the older format; the user is asked
                    // whether to continue, and declining returns before any values are reset.
                    if (value.Contains(": \"true\"") ||
                        value.Contains(": \"false\"") ||
                        value.Contains(": \"null\"")
                    )
                    {
                        bool ok = RadWindowHelper.ShowQuestionMB("Nejspíše načítáte konfiguraci ve starém formátu (*.izs). Konfigurace musí být v novém formátu (*.izsn). Mapový klient nebude funkční. Chcete přesto pokračovat ?",
                            "Načtení konfigurace");

                        if (!ok)
                        {
                            return;
                        }
                    }
                }
            }
            catch //v pripade chybejici konfigurace apod.
            {

            }
            // Every object is reset before applying the text, so properties absent from it end up
            // at their defaults rather than keeping earlier values.
            _properties.ForEach(p => { p.SetDefaultValues(); });


            try
            {
                Dictionary<String, Dictionary<String, Object>> dictionary;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    string v = value;
                    // A JSON literal null deserializes to null and is replaced by an empty map,
                    // leaving only the defaults.
                    dictionary =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(v) ??
                        new Dictionary<string, Dictionary<string, object>>();
                }
                else
                {
                    dictionary = new Dictionary<string, Dictionary<string, object>>();
                }

                dictionary.ForEach(p =>
                {
                    // Keys that name no registered object are skipped; a parse failure lands in
                    // the catch before ConfigurationLoaded is raised.
                    if (_propertiesDictionary.ContainsKey(p.Key))
                    {
                        _propertiesDictionary[p.Key].UpdateCommonProperties(p.Value, contractResolver);
                    }
                });

                ConfigurationLoaded?.Invoke();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message, e.StackTrace);
                RadWindowHelper.ShowErrorMB("Nepovedlo se načíst uživatelská data.", "Uložení uživatelských dat");
                // Besides the dialog, the exception text and stack trace are shown in a separate
                // window owned by the application's main window.
                var popup = new Telerik.Windows.Controls.RadRibbonWindow();
                popup.Content = new TextBox() { Text = e.Message + "\n" + e.StackTrace };
                popup.Owner = Application.Current.MainWindow;
                popup.Show();
            }

            // Runs whether or not loading succeeded; each object is notified in its own try so one
            // throwing handler does not stop the rest.
            _properties.ForEach(p =>
            {
                try
                {
                    p.CallCommonPropertiesUpdated();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                }
            });
        }

        /// <summary>
        /// Unlike LoadDisplayedProperties, this neither resets defaults nor checks the format, so
        /// properties absent from the text keep their current values, and failures are only logged.
        /// </summary>
        public void LoadUserProperties(string value, IContractResolver contractResolver = null)
        {
            try
            {
                Dictionary<String, Dictionary<String, Object>> dictionary;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    string v = value;
                    // Same two-level layout as the displayed configuration, parsed with type names
                    // ignored.
                    dictionary =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(v,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None,
                                TypeNameAssemblyFormat = FormatterAssemblyStyle.Full
                            }) ?? new Dictionary<string, Dictionary<string, object>>();
                }
                else
                {
                    dictionary = new Dictionary<string, Dictionary<string, object>>();
                }

                dictionary.ForEach(p =>
                {
                    if (_propertiesDictionary.ContainsKey(p.Key))
                    {
                        _propertiesDictionary[p.Key].UpdateUserProperties(p.Value, contractResolver);
                    }
                });
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Builds the displayed configuration from the current values of every object; returns null
        /// if anything throws.
        /// </summary>
        public string SaveDisplayedProperties(IContractResolver contractResolver = null, bool encrypt = false)
        {
            try
            {
                Dictionary<String, Dictionary<String, Object>> serializedCommonPropertiesDict =
                    new Dictionary<string, Dictionary<string, object>>();

                _propertiesDictionary.ForEach(commonProp =>
                {
                    Dictionary<String, Object> propertiesDict = new Dictionary<string, object>();

                    // Displayed set: properties with no Browsable attribute or with
                    // Browsable(true), the complement of what SaveUserProperties writes.
                    commonProp.Value.GetType().GetProperties().Where(property =>
                    {
                        object[] attributes = property.GetCustomAttributes(typeof(BrowsableAttribute), false);
                        return attributes.Length == 0 || !(attributes[0] is BrowsableAttribute) ||
                               (attributes[0] as BrowsableAttribute).Browsable;
                    }).ForEach(property =>
                    {
                        // Password strings are encrypted, and blank ones are left out entirely, so
                        // a later load leaves that property at its default.
                        if (property.Name.ToLower().Contains("password") && property.PropertyType == typeof(string))
                        {
                            //  ENCRYPT 
                            var val = property.GetValue(commonProp.Value)?.ToString();
                            if (!string.IsNullOrWhiteSpace(val))
                            {
                                propertiesDict.Add(property.Name,
                                    AesUtils.Encrypt(val));
                            }
                        }
                        else
                        {
                            propertiesDict.Add(property.Name, property.GetValue(commonProp.Value));
                        }
                    });


                    // Objects contributing no properties are omitted, so e.g. a class whose
                    // properties are all Browsable(false) has no key in the displayed
                    // configuration.
                    if (propertiesDict.Count > 0)
                    {
                        serializedCommonPropertiesDict.Add(commonProp.Key, propertiesDict);
                    }
                });

                string ret = JsonConvert.SerializeObject(serializedCommonPropertiesDict,
                    Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                        ContractResolver = contractResolver
                    });

                // The whole indented JSON is encrypted as one string when requested;
                // LoadDisplayedProperties must then be called with encrypt set.
                if (encrypt)
                {
                    ret = AesUtils.Encrypt(ret);
                }

                return ret;
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB("Nepovedlo se uložit uživatelská data.", "Uložení uživatelských dat");

                _logger.LogError(e.Message, e.StackTrace);
            }

            // Reached only after a failure, once the error dialog was shown.
            return null;
        }

        /// <summary>
        /// Builds the user configuration; returns null after an error dialog if anything throws.
        /// </summary>
        public string SaveUserProperties(IContractResolver contractResolver = null)
        {
            try
            {
                Dictionary<String, Dictionary<String, Object>> serializedCommonPropertiesDict =
                    new Dictionary<string, Dictionary<string, object>>();
                foreach (var commonProp in _propertiesDictionary)
                {
                    Dictionary<String, Object> propertiesDict = new Dictionary<string, object>();
                    foreach (var property in commonProp.Value.GetType().GetProperties())
                    {
                        object[] attributes = property.GetCustomAttributes(typeof(BrowsableAttribute), false);

                        // User set: only properties explicitly marked Browsable(false), read from
                        // the same objects that feed the displayed set.
                        if (attributes.Length != 0 &&
                            attributes[0] is BrowsableAttribute browsableAttribute && !browsableAttribute.Browsable)
                        {
                            if (property.Name.ToLower().Contains("password") && property.PropertyType == typeof(string))
                            {
                                //  ENCRYPT 
                                var val = property.GetValue(commonProp.Value)?.ToString();
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    propertiesDict.Add(property.Name,
                                        AesUtils.Encrypt(val));
                                }
                            }
                            else
                            {
                                propertiesDict.Add(property.Name, property.GetValue(commonProp.Value));
                            }
                        }
                    }

                    if (propertiesDict.Count > 0)
                    {
                        serializedCommonPropertiesDict.Add(commonProp.Key, propertiesDict);
                    }
                }

                // Written without indentation, unlike the displayed configuration.
                return JsonConvert.SerializeObject(serializedCommonPropertiesDict,
                    Formatting.None,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        TypeNameAssemblyFormat = FormatterAssemblyStyle.Full,
                        ContractResolver = contractResolver
                    });
            }
            catch (Exception e)
            {
                RadWindowHelper.ShowErrorMB("Nepovedlo se uložit uživatelská data.", "Uložení uživatelských dat");
                _logger.LogError(e.Message, e.StackTrace);
            }

            return null;
        }
        
        public event PropertiesHandler ConfigurationLoaded;

        public void PreparePropertiesForSave()
        {
            // Raises PrepareForSave on each object in registration order, so handlers can update
            // properties before a save method reads them.
            _properties.ForEach(p => p.CallPrepareForSave());
        }

        public void CallCommonPropertiesChanged()
        {
            // Raises CommonPropertiesUpdated on every object regardless of whether any value
            // changed.
            _properties.ForEach(p => p.CallCommonPropertiesUpdated());
        }

        /// <summary>
        /// Gets all CommonProperties objects in manager
        /// </summary>
        public List<ICommonProperties> CommonProperties => _properties;

        /// <summary>
        /// Supplies the filler characters for EncryptValue; DecryptValue does not need it.
        /// </summary>
        private static readonly Random Rand = new Random();
        
        /// <summary>
        /// Decrypts string value for user config
        /// </summary>
        [Obsolete]
        public static string DecryptValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                // Inverse of EncryptValue: keeps the bytes at even positions and subtracts one
                // from each, e.g. "bxcq" gives "ab". An odd byte count overruns the result array
                // and returns null through the catch.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);

                byte[] result = new byte[bytes.Length / 2];
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    result[i / 2] = --bytes[i];
                }

                return System.Text.Encoding.UTF8.GetString(result);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Encrypts string value for user config
        /// </summary>
        [Obsolete]
        public static string EncryptValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);

                // Each byte is incremented and followed by a random filler byte from 97 to 121, so
                // "ab" (0x61 0x62) becomes e.g. "bxcq". An exact round trip is only assured for
                // printable ASCII, since other bytes may not survive the UTF-8 decode.
                byte[] result = new byte[bytes.Length * 2];
                for (int i = 0; i < result.Length; i++)
                {
                    if (i % 2 == 0)
                        result[i] = ++bytes[i / 2];
                    else
                        result[i] = (byte)Rand.Next(97, 122);
                }

                return System.Text.Encoding.UTF8.GetString(result);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
