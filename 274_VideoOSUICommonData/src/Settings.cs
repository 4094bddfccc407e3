using System;
using System.Collections.Generic;
using System.Configuration;

namespace VideoOS.UI.Common.Data
{
    public class Settings
    {
        /// <summary>
        /// One shared instance serves all callers, so values cached or set through it are seen
        /// application-wide.
        /// </summary>
        public static ISettings Instance = new SettingsManager();
    }

    /// <summary>
    /// Handles reading of settings for a VideoOS Client using App.config.
    /// </summary>
    /// <remarks>
    /// To get an instance of this class, use Common.Data.Settings.Instance.
    /// </remarks>
    public class SettingsManager : ISettings
    {
        /// <summary>
        /// Maps each key to its raw text. A null entry means the key was looked up and not found,
        /// and it still counts as cached.
        /// </summary>
        protected Dictionary<string, string> SettingsCache = new Dictionary<string, string>();

        /// <summary>
        /// Gets the configuration value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The configuration value. Null if the key isn't found.</returns>
        protected virtual string GetConfigString(string key)
        {
            return ConfigurationManager.AppSettings.Get(key);
        }

        /// <summary>
        /// Gets the configuration value, as a string, and store it in the cache so following requests 
        /// to read it can get it from the cache instead of going to the ConfigurationManager again.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The configuration value stored as a string. Null if the key isn't found in AppSettings.</returns>
        protected virtual string GetAndCacheConfigString(string key)
        {
            // The lock is released before the configuration read, so the read does not block other
            // lookups. Two threads asking for the same new key may both read it, and the last
            // write stores the result.
            lock (SettingsCache)
            {
                string value;
                // A cached null is returned here too, so a missing key is looked up in the
                // configuration file only once.
                if (SettingsCache.TryGetValue(key, out value))
                    return value;
            }

            string newValue = GetConfigString(key);
            
            lock (SettingsCache)
                    SettingsCache[key] = newValue;

            return newValue;
        }

        /// <summary>
        /// Stores a configuration value in the cache, and not in the persistent configuration file.
        /// </summary>
        /// <remarks>
        /// If the value should be stored persistently it is up to the implementation (i.e. override) to do that.
        /// </remarks>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public virtual void SetConfigString(string key, string value)
        {
            // This replaces the cached text, so later typed reads parse the new value instead of
            // the file's. Storing null makes the key read as missing, so callers get their
            // default.
            lock (SettingsCache)
                SettingsCache[key] = value;
        }

        /// <summary>
        /// Gets the bool config value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">If the key isn't found etc the defaultValue will be returned.</param>
        /// <returns>True or False depending on the configuration value.</returns>
        public virtual bool GetBool(string key, bool defaultValue)
        {
            string stringValue = GetAndCacheConfigString(key);
            bool boolValue;
            // Anything other than "true" or "false" (case-insensitive, surrounding spaces allowed)
            // falls back to the default.
            if (stringValue != null && Boolean.TryParse(stringValue, out boolValue))
                return boolValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the int config value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">If the key isn't found etc the defaultValue will be returned.</param>
        /// <returns>An int depending on the configuration value.</returns>
        public virtual int GetInt(string key, int defaultValue)
        {
            string stringValue = GetAndCacheConfigString(key);
            int intValue;
            // Values outside the Int32 range fail to parse and give the default rather than an
            // error.
            if (stringValue != null && Int32.TryParse(stringValue, out intValue))
                return intValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the double config value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">If the key isn't found etc the defaultValue will be returned.</param>
        /// <returns>A double depending on the configuration value.</returns>
        public virtual double GetDouble(string key, double defaultValue)
        {
            string stringValue = GetAndCacheConfigString(key);
            double doubleValue;
            // Parsing uses the current culture, so a value such as "1.5" may be read differently,
            // or fall back to the default, depending on the machine's decimal separator.
            if (stringValue != null && Double.TryParse(stringValue, out doubleValue))
                return doubleValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the TimeSpan config value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">If the key isn't found etc the defaultValue will be returned.</param>
        /// <returns>A TimeSpan depending on the configuration value.</returns>
        public virtual TimeSpan GetTimeSpan(string key, TimeSpan defaultValue)
        {
            string stringValue = GetAndCacheConfigString(key);
            TimeSpan timeSpanValue;
            // Text in the form "00:00:30" gives 30 seconds, while a plain "30" is read as 30 days.
            if (stringValue != null && TimeSpan.TryParse(stringValue, out timeSpanValue))
                return timeSpanValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the string config value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">If the key isn't found etc the defaultValue will be returned.</param>
        /// <returns>A string depending on the configuration value.</returns>
        public virtual string GetString(string key, string defaultValue)
        {
            string stringValue = GetAndCacheConfigString(key);

            // An empty string is returned as it is. Only a missing key gives the default.
            if (stringValue != null)
                return stringValue;

            return defaultValue;
        }
    }
}
