/*
 * Builds the loggers that write localized server log entries. The provider wraps a service's
 * ILoggerFactory together with the server log settings, and each logger it creates is a
 * LocalizedLogger over a level filter over a logger from that factory. A call to
 * LocalizedLogger.Log first asks the filter whether the level is on. Only then does the caller's
 * function build the items in the logger's culture, resource-backed values are swapped for their
 * localized text, and the list is passed on as the entry's state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.ServerLog.Config;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Common.ServerLog
{
    /// <summary>
    /// Makes the localized loggers of the server logs over a service's logger factory.
    /// </summary>
    public static class LocalizedLoggerFactoryProvider
    {
        public static ILocalizedLoggerFactory GetLocalizedLoggerFactory(ILoggerFactory loggerFactory, ServerLogSettings settings)
        {
            // Null settings fall back to a default ServerLogSettings, so the factory never reads a
            // null settings object.
            return new LocalizedLoggerFactory(loggerFactory, settings ?? new ServerLogSettings());
        }

        private sealed class LocalizedLoggerFactory : ILocalizedLoggerFactory
        {
            private readonly ILoggerFactory _loggerFactory;
            private readonly ServerLogSettings _settings;

            public LocalizedLoggerFactory(ILoggerFactory loggerFactory, ServerLogSettings settings)
            {
                _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
                _settings = settings;
            }

            public ILocalizedLogger CreateLocalizedLogger(string name)
            {
                // The culture is resolved on every call. A null or empty setting means the
                // invariant culture, and a name that is not a known culture makes GetCultureInfo
                // throw CultureNotFoundException.
                CultureInfo culture = string.IsNullOrEmpty(_settings.Culture) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(_settings.Culture);
                return new LocalizedLogger(new LevelFilteredLogger(_loggerFactory.CreateLogger(name), _settings.LogLevel), culture);
            }

            public void Dispose()
            {
                // Disposing this factory also disposes the ILoggerFactory it was given.
                _loggerFactory.Dispose();
            }
        }

        /// <summary>
        /// The factory's logger, with the levels below the settings' level turned off.
        /// </summary>
        private sealed class LevelFilteredLogger : ILogger
        {
            private readonly ILogger _logger;
            private readonly LogLevel _lowestLevel;

            public LevelFilteredLogger(ILogger logger, LogLevel lowestLevel)
            {
                _logger = logger;
                _lowestLevel = lowestLevel;
            }

            public IDisposable BeginScope<TState>(TState state) => _logger.BeginScope(state);

            /// <summary>
            /// With a lowest level of Warning, Information (2) is below Warning (3) and is off,
            /// while Error (4) is on if the wrapped logger also allows it. None is always off.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && logLevel >= _lowestLevel && _logger.IsEnabled(logLevel);

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (IsEnabled(logLevel))
                {
                    _logger.Log(logLevel, eventId, state, exception, formatter);
                }
            }
        }
    }

    /// <summary>
    /// Writes an entry's items, each value in the logger's culture (a value with a resource
    /// manager is the resource of that name), as the named properties of one log entry.
    /// </summary>
    public sealed class LocalizedLogger : ILocalizedLogger
    {
        public LocalizedLogger(ILogger baseLogger, CultureInfo culture)
        {
            BaseLogger = baseLogger;
            Culture = culture;
        }

        public ILogger BaseLogger { get; }

        public CultureInfo Culture { get; }

        public void Log(LogLevel logLevel, Func<CultureInfo, LogItem[]> parameterFunc)
        {
            // Returning early here means the item function, and any description delegate inside
            // it, never runs for a disabled level.
            if (!BaseLogger.IsEnabled(logLevel))
            {
                return;
            }
            // The pairs keep the caller's order and become the entry's state. The formatter
            // renders two items a and b as "a=1, b=x".
            List<KeyValuePair<string, object>> items = parameterFunc(Culture)
                .Select(item => new KeyValuePair<string, object>(item.Name, Localize(item)))
                .ToList();
            BaseLogger.Log(logLevel, default(EventId), items, null,
                (state, exception) => string.Join(", ", state.Select(i => i.Key + "=" + i.Value)));
        }

        private object Localize(LogItem item)
        {
            // Items without a resource manager, and null values, are returned unchanged, so only
            // items built with a resource manager are looked up.
            if (item.ResourceManager == null || item.Value == null)
            {
                return item.Value;
            }
            // An enum value's text is its Enum_<type>_<member> resource, the key pattern of the log tables.
            string key = item.Value is Enum ? "Enum_" + item.Value.GetType().Name + "_" + item.Value : item.Value.ToString();
            // A missing resource falls back to the raw value, so an enum that has no text is
            // logged through ToString as its member name.
            return item.ResourceManager.GetString(key, Culture) ?? item.Value;
        }
    }
}
