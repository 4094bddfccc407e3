using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.ServerConfigurator.CertificateRegistration;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Loads a registrar in the application domain of its own folder and calls its Initialize and
    /// CleanUp by the names it is given, so a registrar built against another version of the
    /// contracts can be cleaned up. Results cross back as strings: one line a pair, the status
    /// code first, then the log entries written during the call.
    /// </summary>
    public class CleanUpWrapper : MarshalByRefObject, IWrapperCleanup
    {
        private const string LogPrefix = "Log";
        private object _innerItem;

        /// <see cref="IWrapperCleanup.InterfaceName"/>
        public string InterfaceName { get; set; }

        /// <see cref="IWrapperCleanup.InitializeName"/>
        public string InitializeName { get; set; }

        /// <see cref="IWrapperCleanup.CleanupName"/>
        public string CleanupName { get; set; }

        /// <see cref="IWrapperCleanup.StatusCodeName"/>
        public string StatusCodeName { get; set; }

        /// <summary>
        /// Creates the registrar "Type, Assembly, ..." from Assembly.dll in the folder.
        /// </summary>
        public void CreateInnerImplementation(string assemblyQualifiedName, string folder)
        {
            if (assemblyQualifiedName == null) throw new ArgumentNullException(nameof(assemblyQualifiedName));
            var parts = assemblyQualifiedName.Split(',').Select(x => x.Trim()).ToArray();
            var assembly = Assembly.LoadFrom(Path.Combine(folder, parts[1] + ".dll"));
            _innerItem = System.Activator.CreateInstance(assembly.GetType(parts[0], true));
        }

        /// <see cref="IWrapperCleanup.Initialize"/>
        public string Initialize(IWrapperLogger logger)
        {
            return Call(InitializeName, logger);
        }

        /// <see cref="IWrapperCleanup.CleanUp"/>
        public string CleanUp()
        {
            return Call(CleanupName, null);
        }

        /// <summary>
        /// A logger argument is handed on when the registrar's method takes this version's
        /// logger; the entries go to the given logger, or into the result when there is none.
        /// </summary>
        private string Call(string methodName, IWrapperLogger logger)
        {
            var buffer = new BufferLogger(logger);
            StatusCode statusCode;
            try
            {
                var method = _innerItem.GetType().GetInterfaces().Where(x => x.Name == InterfaceName)
                    .Select(x => x.GetMethod(methodName)).First(x => x != null);
                var arguments = method.GetParameters().Select(x => x.ParameterType.IsInstanceOfType(buffer) ? buffer : null).ToArray();
                var status = method.Invoke(_innerItem, arguments);
                var code = status?.GetType().GetProperty(StatusCodeName)?.GetValue(status);
                statusCode = code != null && Enum.TryParse(code.ToString(), out StatusCode parsed) ? parsed : StatusCode.UnspecifiedError;
            }
            catch (Exception e)
            {
                buffer.LogError($"{InterfaceName}.{methodName} failed: {e}");
                statusCode = StatusCode.UnhandledException;
            }

            return string.Join("\n", new[] { Pair(StatusCodeName, statusCode.ToString()) }.Concat(buffer.Entries));
        }

        private static string Pair(string key, string value)
        {
            return Uri.EscapeDataString(key ?? string.Empty) + "=" + Uri.EscapeDataString(value ?? string.Empty);
        }

        /// <summary>
        /// Splits a result string into its status code and the pairs that follow it.
        /// </summary>
        public static (StatusCode result, IEnumerable<KeyValuePair<string, string>> propertyValuePairs) UnwrapResult(string statusResult)
        {
            var pairs = (statusResult ?? string.Empty).Split('\n').Where(x => x.Contains("="))
                .Select(x => x.Split(new[] { '=' }, 2))
                .Select(x => new KeyValuePair<string, string>(Uri.UnescapeDataString(x[0]), Uri.UnescapeDataString(x[1])))
                .ToList();
            var result = pairs.Count > 0 && Enum.TryParse(pairs[0].Value, out StatusCode parsed) ? parsed : StatusCode.UnspecifiedError;
            return (result, pairs.Skip(1).ToList());
        }

        /// <summary>
        /// Writes the log entries of a result to the logger, each at its own level.
        /// </summary>
        public static void LogFromBuffer(ILogger logger, IEnumerable<KeyValuePair<string, string>> propertyValuePairs)
        {
            if (logger == null || propertyValuePairs == null) return;
            foreach (var pair in propertyValuePairs)
            {
                switch (pair.Key)
                {
                    case LogPrefix + nameof(ILogger.LogDebug): logger.LogDebug(pair.Value); break;
                    case LogPrefix + nameof(ILogger.LogError): logger.LogError(pair.Value); break;
                    case LogPrefix + nameof(ILogger.LogWarning): logger.LogWarning(pair.Value); break;
                    default: logger.LogInfo(pair.Value); break;
                }
            }
        }

        private class BufferLogger : ILogger
        {
            private readonly IWrapperLogger _logger;
            internal List<string> Entries { get; } = new List<string>();

            internal BufferLogger(IWrapperLogger logger)
            {
                _logger = logger;
            }

            public void LogDebug(string entry) { if (_logger != null) _logger.LogDebug(entry); else Entries.Add(Pair(LogPrefix + nameof(LogDebug), entry)); }
            public void LogError(string entry) { if (_logger != null) _logger.LogError(entry); else Entries.Add(Pair(LogPrefix + nameof(LogError), entry)); }
            public void LogInfo(string entry) { if (_logger != null) _logger.LogInfo(entry); else Entries.Add(Pair(LogPrefix + nameof(LogInfo), entry)); }
            public void LogWarning(string entry) { if (_logger != null) _logger.LogWarning(entry); else Entries.Add(Pair(LogPrefix + nameof(LogWarning), entry)); }
        }
    }
}
