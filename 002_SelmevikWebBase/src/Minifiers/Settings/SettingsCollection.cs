using System;
using System.Collections;
using System.Collections.Generic;
using Selmevik.Web.Base.Minifiers.Common;
using Selmevik.Web.Base.Minifiers.Collections;

namespace Selmevik.Web.Base.Minifiers.Settings
{
    /// <summary>
    /// Typed lookups over an ISettingsSource. The parameterless constructor reads AppSettings.
    /// </summary>
    public class SettingsCollection : IEnumerable<ISetting>
    {
        private readonly ISettingsSource settingsSource;

        public SettingsCollection()
        {
            settingsSource = new SettingsSourceAppSettings();
        }

        /// <summary>
        /// The source is stored as given. A null source makes the first lookup throw.
        /// </summary>
        public SettingsCollection(ISettingsSource source)
        {
            settingsSource = source;
        }

        /// <summary>
        /// Retrieve a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        public string this[string settingName]
        {
            get { return GetString(settingName); }
        }

        /// <summary>
        /// Retrieve a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>        
        /// <param name="defaultValue">Default value</param>
        public string this[string settingName, string defaultValue]
        {
            get { return GetString(settingName, defaultValue); }
        }

        /// <summary>
        /// Retrieve a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>        
        /// <param name="defaultValue">Default value</param>
        public bool this[string settingName, bool defaultValue]
        {
            get { return GetBoolean(settingName, defaultValue); }
        }

        public decimal this[string settingName, decimal defaultValue]
        {
            get { return GetDecimal(settingName, defaultValue); }
        }

        public int this[string settingName, int defaultValue]
        {
            get { return GetInt(settingName, defaultValue); }
        }

        public DateTime this[string settingName, DateTime defaultValue]
        {
            get { return GetDate(settingName, defaultValue); }
        }

        /// <summary>
        /// Checks if a setting exists
        /// </summary>
        /// <param name="settingName">Setting name</param>
        public bool Contains(string settingName)
        {
            // This relies on the source returning null for unknown names. The AppSettings source
            // always returns a pair, so there this is always true.
            return Get(settingName) != null;
        }

        /// <summary>
        /// Get a boolean value
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Boolean value</returns>
        public bool GetBoolean(string settingName, bool defaultValue)
        {
            // A missing setting reaches the conversion as null.
            return Types.ToBoolean(GetValue(settingName), defaultValue);
        }

        /// <summary>
        /// Get a boolean value
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>Boolean value</returns>
        public bool GetBoolean(string settingName)
        {
            return GetBoolean(settingName, false);
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Decimal</returns>
        public decimal GetDecimal(string settingName, decimal defaultValue)
        {
            return Types.ToDecimal(GetValue(settingName), defaultValue);
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>Decimal</returns>
        public decimal GetDecimal(string settingName)
        {
            return GetDecimal(settingName, Decimal.Zero);
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Int</returns>
        public int GetInt(string settingName, int defaultValue)
        {
            return Types.ToInt(GetValue(settingName), defaultValue);
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>Int</returns>
        public int GetInt(string settingName)
        {
            return GetInt(settingName, 0);
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>DateTime</returns>
        public DateTime GetDate(string settingName, DateTime defaultValue)
        {
            try
            {
                // If the conversion yields no value, reading .Value throws
                // InvalidOperationException, and defaultValue is returned instead.
                return Types.ToDate(GetValue(settingName), defaultValue).Value;
            }
            catch (InvalidOperationException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>DateTime</returns>
        public DateTime GetDate(string settingName)
        {
            return GetDate(settingName, DateTime.MinValue);
        }

        /// <summary>
        /// Get the string value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>String</returns>
        public string GetString(string settingName, string defaultValue)
        {
            return GetValue<string>(settingName, defaultValue);
        }

        /// <summary>
        /// Get the string value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>String</returns>
        public string GetString(string settingName)
        {
            return GetString(settingName, null);
        }

        /// <summary>
        /// Get a configuration value
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>Object, or null if the value isn't found</returns>
        public object GetValue(string settingName)
        {
            return GetValue(settingName, null);
        }

        /// <summary>
        /// Get a configuration value
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Object or defaultValue</returns>
        public object GetValue(string settingName, object defaultValue)
        {
            // Unlike GetValue<T>, a setting that exists with a null Value returns null here, not
            // defaultValue. With AppSettings, a missing key therefore returns null.
            return Contains(settingName) ? Get(settingName).Value : defaultValue;
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <typeparam name="T">Value type</typeparam>
        /// <param name="settingName">Setting name</param>
        /// <returns>Value, or default(T) if the value isn't found</returns>
        public T GetValue<T>(string settingName)
        {
            return GetValue<T>(settingName, default(T));
        }

        /// <summary>
        /// Get the value of a setting
        /// </summary>
        /// <typeparam name="T">Value type</typeparam>
        /// <param name="settingName">Setting name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Value, or default if the value isn't found</returns>
        public T GetValue<T>(string settingName, T defaultValue)
        {
            ISetting setting = Get(settingName);
            if (setting == null || setting.Value == null)
                return defaultValue;
            // There is no fallback here: a value Convert.ChangeType cannot convert to T throws.
            return (T)Convert.ChangeType(setting.Value, typeof(T));
        }

        /// <summary>
        /// Set the value of a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <param name="value">New value</param>
        public void SetValue(string settingName, object value)
        {
            // Names the source does not know are ignored, and no setting is created.
            if (Contains(settingName))
                Get(settingName).Value = value;
        }

        /// <summary>
        /// Get the enumerator of all Settings
        /// </summary>
        public IEnumerator<ISetting> GetEnumerator()
        {
            // A source enumerates untyped: its settings, or (the AppSettings) only their names.
            foreach (var item in settingsSource)
            {
                // Items that are not settings are taken as names and looked up.
                yield return item as ISetting ?? Get(Convert.ToString(item));
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Get the enumerator of all settings
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator hands out the source's raw items, which for AppSettings
            // are key names and not settings.
            return settingsSource.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Retrieve a setting
        /// </summary>
        /// <param name="settingName">Setting name</param>        
        protected ISetting Get(string settingName)
        {
            return settingsSource.Get(settingName);
        }
    }
}
