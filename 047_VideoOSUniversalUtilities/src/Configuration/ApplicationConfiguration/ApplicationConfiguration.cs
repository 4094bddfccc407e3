using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace VideoOS.Universal.Utilities.Configuration.ApplicationConfiguration
{
    /// <summary>
    /// Cached content of the applications config file.
    /// Basic main functionality is to reduces  the amount of time spent parsing application config strings.
    /// If an application config setting is accessed with different data types (string, int, double), a separate cache entry is kept for each type.
    /// </summary>
    public class ApplicationConfiguration
    {
        /// <summary>
        /// Read only on a cache miss. Later changes to this collection reach an already cached key
        /// only after ClearCache.
        /// </summary>
        private readonly NameValueCollection _appSettings;
        /// <summary>
        /// Each cache dictionary is also the lock that guards it. A cached null means the setting
        /// was missing or unparsable. The caller's default is applied on each call and never
        /// stored, so callers that pass different defaults or ranges for one key each get their own
        /// result.
        /// </summary>
        private Dictionary<string, string> _stringCache = new Dictionary<string, string>();
        private Dictionary<string, bool?> _boolCache = new Dictionary<string, bool?>();
        private Dictionary<string, int?> _intCache = new Dictionary<string, int?>();
        private Dictionary<string, double?> _doubleCache = new Dictionary<string, double?>();
        private Dictionary<string, TimeSpan?> _timeSpanCache = new Dictionary<string, TimeSpan?>();
        private Dictionary<string, Enum> _enumCache = new Dictionary<string, Enum>();

        /// <summary>
        /// ApplicationConfiguration class
        /// </summary>
        /// <param name="appSettings">
        /// Pass in the call system.confing.AppSettings 
        /// example: new ApplicationConfiguration(system.configuration.ConfigurationManager.AppSettings)
        /// Passing in appSettings is used to allow this code to be shared in a library
        /// Using <see cref="NameValueCollection"/> because that is what is passed back.
        /// </param>
        public ApplicationConfiguration(NameValueCollection appSettings)
        {
            _appSettings = appSettings;
        }

        /// <summary>
        /// Clear cached data
        /// </summary>
        public void ClearCache()
        {
            // Each cache is cleared under its own lock, one after another. A concurrent reader can
            // briefly see some types cleared and others not. The next read of a cleared key goes
            // back to the settings.
            lock (_stringCache) _stringCache.Clear();
            lock (_boolCache) _boolCache.Clear();
            lock (_intCache) _intCache.Clear();
            lock (_doubleCache) _doubleCache.Clear();
            lock (_timeSpanCache) _timeSpanCache.Clear();
            lock (_enumCache) _enumCache.Clear();
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, string, IEnumerable{string})"/>
        public string GetAppConfigValueOrDefault(string key, string defaultValue)
        {
            // A null allowedValues list accepts any value.
            return GetAppConfigValueOrDefault(key, defaultValue, null);
        }

        /// <summary>
        /// Get an app config setting and see if it is an allowed value, otherwise return the default value.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is invalid or not found</param>
        /// <param name="allowedValues">Allowed values are returned, otherwise the default value is used</param>
        /// <returns></returns>
        public string GetAppConfigValueOrDefault(string key, string defaultValue, IEnumerable<string> allowedValues)
        {
            lock (_stringCache)
            {
                // This uses ContainsKey rather than a null test because a cached null is a valid
                // hit and must not trigger another settings read.
                if (!_stringCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];
                    _stringCache[key] = valueFromAppSettings;    // Note: caching null too, so calling with null will always translate to default value.
                }

                // Only null falls back to the default. An empty or whitespace string from the
                // settings is returned as it is.
                string value = _stringCache[key] ?? defaultValue;

                // Contains uses default string equality, so the match is case-sensitive. The
                // default value itself is never checked against allowedValues.
                if (allowedValues != null && !allowedValues.Contains(value))
                {
                    value = defaultValue;
                }

                return value;
            }
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, int, int, int)"/>
        public bool GetAppConfigValueOrDefault(string key, bool defaultValue)
        {
            lock (_boolCache)
            {
                if (!_boolCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];
                    bool? value = null;

                    // Missing, empty or whitespace-only values cache null.
                    if (!string.IsNullOrWhiteSpace(valueFromAppSettings))
                    {
                        // Trimming lets " Yes " match.
                        valueFromAppSettings = valueFromAppSettings.Trim();
                        // Only false/no/0 and true/yes/1 are recognised, ignoring case. Anything
                        // else, such as "on", caches null and yields the default.
                        if (valueFromAppSettings.Equals("false", StringComparison.InvariantCultureIgnoreCase) || valueFromAppSettings.Equals("no", StringComparison.InvariantCultureIgnoreCase) || valueFromAppSettings.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                        {
                            value = false;
                        }
                        else if (valueFromAppSettings.Equals("true", StringComparison.InvariantCultureIgnoreCase) || valueFromAppSettings.Equals("yes", StringComparison.InvariantCultureIgnoreCase) || valueFromAppSettings.Equals("1", StringComparison.InvariantCultureIgnoreCase))
                        {
                            value = true;
                        }
                    }

                    _boolCache[key] = value;   // Note: caching null too, so calling with null will always translate to default value.
                }

                return _boolCache[key] ?? defaultValue;
            }
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, int, int, int)"/>
        public int GetAppConfigValueOrDefault(string key, int defaultValue)
        {
            // The full int range means no value is rejected for range.
            return GetAppConfigValueOrDefault(key, defaultValue, int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Get an app config setting and see if it is an allowed value, otherwise return the default value.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is invalid or not found</param>
        /// <param name="allowedValues">Allowed values are returned, otherwise the default value is used</param>
        /// <returns></returns>
        public int GetAppConfigValueOrDefault(string key, int defaultValue, IEnumerable<int> allowedValues)
        {
            // The range check is disabled here, so only the allowedValues filter applies.
            int value = GetAppConfigValueOrDefault(key, defaultValue, int.MinValue, int.MaxValue);

            if (allowedValues != null && !allowedValues.Contains(value))
            {
                value = defaultValue;
            }

            return value;
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, int, int, int)"/>
        public int GetAppConfigValueOrDefault(string key, int defaultValue, int minValue)
        {
            return GetAppConfigValueOrDefault(key, defaultValue, minValue, int.MaxValue);
        }
        
        /// <summary>
        /// Get an app config setting and see if it is within the given value range.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is out of range or not found</param>
        /// <param name="minValue">Minimum value, inclusive.</param>
        /// <param name="maxValue">Maximum value, inclusive.</param>
        /// <returns></returns>
        public int GetAppConfigValueOrDefault(string key, int defaultValue, int minValue, int maxValue)
        {
            lock (_intCache)
            {
                if (!_intCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];
                    // NumberStyles.Any with the invariant culture accepts group separators, signs
                    // and parentheses, so "1,000" reads as 1000. A value outside the int range
                    // fails to parse and caches null.
                    if (!string.IsNullOrWhiteSpace(valueFromAppSettings) && int.TryParse(valueFromAppSettings, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
                    {
                        _intCache[key] = value;
                    }
                    else
                    {
                        _intCache[key] = null;
                    }
                }

                // The raw parsed value is cached and the range is applied on every call, so one
                // key can be read with different limits.
                int intValue = _intCache[key] ?? defaultValue;

                // Both limits are inclusive. The default is returned without being checked against
                // the range.
                if (intValue < minValue || intValue > maxValue)
                {
                    intValue = defaultValue;
                }

                return intValue;
            }
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, double, double, double)"/>
        public double GetAppConfigValueOrDefault(string key, double defaultValue)
        {
            return GetAppConfigValueOrDefault(key, defaultValue, double.MinValue, double.MaxValue);
        }

        /// <summary>
        /// Get an app config setting and see if it is an allowed value, otherwise return the default value.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is invalid or not found</param>
        /// <param name="allowedValues">Allowed values are returned, otherwise the default value is used</param>
        /// <returns></returns>
        public double GetAppConfigValueOrDefault(string key, double defaultValue, IEnumerable<double> allowedValues)
        {
            double value = GetAppConfigValueOrDefault(key, defaultValue, double.MinValue, double.MaxValue);

            // This is exact double equality, so a listed value matches only a setting that parses
            // to the identical double.
            if (allowedValues != null && !allowedValues.Contains(value))
            {
                value = defaultValue;
            }

            return value;
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, double, double, double)"/>
        public double GetAppConfigValueOrDefault(string key, double defaultValue, double minValue)
        {
            return GetAppConfigValueOrDefault(key, defaultValue, minValue, double.MaxValue);
        }

        /// <summary>
        /// Get an app config setting and see if it is within the given value range.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is out of range or not found</param>
        /// <param name="minValue">Minimum value, inclusive.</param>
        /// <param name="maxValue">Maximum value, inclusive.</param>
        /// <returns></returns>
        public double GetAppConfigValueOrDefault(string key, double defaultValue, double minValue, double maxValue)
        {
            lock (_doubleCache)
            {
                if (!_doubleCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];
                    // With NumberStyles.Any the invariant comma is a group separator, so "1,5"
                    // reads as 15, not 1.5. Only a point marks decimals.
                    if (!string.IsNullOrWhiteSpace(valueFromAppSettings) && double.TryParse(valueFromAppSettings, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
                    {
                        _doubleCache[key] = value;
                    }
                    else
                    {
                        _doubleCache[key] = null;
                    }
                }

                double doubleValue = _doubleCache[key] ?? defaultValue;

                // Both limits are inclusive. The default is not range-checked.
                if (doubleValue < minValue || doubleValue > maxValue)
                {
                    doubleValue = defaultValue;
                }

                return doubleValue;
            }
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, TimeSpan, TimeSpan, TimeSpan)"/>
        public TimeSpan GetAppConfigValueOrDefault(string key, TimeSpan defaultValue)
        {
            // MinValue to MaxValue means no value is rejected for range.
            return GetAppConfigValueOrDefault(key, defaultValue, TimeSpan.MinValue, TimeSpan.MaxValue);
        }

        /// <summary>
        /// Get an app config setting and see if it is an allowed value, otherwise return the default value.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is invalid or not found</param>
        /// <param name="allowedValues">Allowed values are returned, otherwise the default value is used</param>
        /// <returns></returns>
        public TimeSpan GetAppConfigValueOrDefault(string key, TimeSpan defaultValue, IEnumerable<TimeSpan> allowedValues)
        {
            TimeSpan value = GetAppConfigValueOrDefault(key, defaultValue, TimeSpan.MinValue, TimeSpan.MaxValue);

            if (allowedValues != null && !allowedValues.Contains(value))
            {
                value = defaultValue;
            }

            return value;
        }

        /// <inheritdoc cref="GetAppConfigValueOrDefault(string, TimeSpan, TimeSpan, TimeSpan)"/>
        public TimeSpan GetAppConfigValueOrDefault(string key, TimeSpan defaultValue, TimeSpan minValue)
        {
            return GetAppConfigValueOrDefault(key, defaultValue, minValue, TimeSpan.MaxValue);
        }

        /// <summary>
        /// Get an app config setting and see if it is within the given value range.
        /// </summary>
        /// <param name="key">Name of setting to retrieve</param>
        /// <param name="defaultValue">Value to use it retrieved value is out of range or not found</param>
        /// <param name="minValue">Minimum value, inclusive.</param>
        /// <param name="maxValue">Maximum value, inclusive.</param>
        /// <returns></returns>
        public TimeSpan GetAppConfigValueOrDefault(string key, TimeSpan defaultValue, TimeSpan minValue, TimeSpan maxValue)
        {
            lock (_timeSpanCache)
            {
                if (!_timeSpanCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];
                    // The invariant TimeSpan format reads "00:00:30" as 30 seconds and
                    // "1.02:00:00" as one day and two hours. A bare "30" is 30 days, not seconds.
                    if (!string.IsNullOrWhiteSpace(valueFromAppSettings) && TimeSpan.TryParse(valueFromAppSettings, CultureInfo.InvariantCulture, out var value))
                    {
                        _timeSpanCache[key] = value;
                    }
                    else
                    {
                        _timeSpanCache[key] = null;
                    }
                }

                TimeSpan timeSpanValue = _timeSpanCache[key] ?? defaultValue;

                // Both limits are inclusive. The default is not range-checked.
                if (timeSpanValue < minValue || timeSpanValue > maxValue)
                {
                    timeSpanValue = defaultValue;
                }

                return timeSpanValue;
            }
        }

        /// <summary>
        /// Note that enums are cached by key only, not by the enum TYPE.   If the same key is read as two different enum types, this could get mixed up.
        /// It should be fairly rare, it does not seem worth it risking do the work necessary to make sure the enum is the right type.
        /// </summary>
        /// <typeparam name="T">The type of enum to return</typeparam>
        /// <param name="key">The settings key name to retieve</param>
        /// <param name="defaultValue">The value to return if it cannot be parsed correctly or does not exist.</param>
        /// <returns></returns>
        public T GetAppConfigValueOrDefault<T>(string key, T defaultValue) where T : struct, Enum
        {
            lock (_enumCache)
            {
                if (!_enumCache.ContainsKey(key))
                {
                    string valueFromAppSettings = _appSettings[key];

                    // Names match ignoring case. A numeric string also parses even when no member
                    // has that value, and comma-separated names combine as flags.
                    if (!string.IsNullOrWhiteSpace(valueFromAppSettings) && Enum.TryParse(valueFromAppSettings, true, out T value))
                    {
                        // The value is stored boxed as Enum, so the cache keeps no record of which
                        // T produced it.
                        _enumCache[key] = value;
                    }
                    else
                    {
                        _enumCache[key] = null;
                    }
                }

                // The cast to object gives both sides of ?? the same type. A cached null yields
                // the boxed default, which is then unboxed back to T.
                return (T)(_enumCache[key] ?? (object)defaultValue);
            }
        }
    }
}
