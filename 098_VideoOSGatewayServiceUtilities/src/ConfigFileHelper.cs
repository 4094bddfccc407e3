/*
 * Reads and edits single values in a JSON config file addressed by a dotted path, and serializes
 * each read or read-modify-write under one static lock. The Update methods cast their value to a
 * JToken and pass a fixed path to UpdateConfigItem. They turn any exception into a debug log entry
 * and a false result, while the registration-id get and set let exceptions through. An IOException
 * is retried after a one-second pause, and a static counter shared by all instances decides when
 * to give up. JsonExtension.SetValue creates any intermediate objects missing on the path.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Class to provide read and write operations on json config files.
    /// </summary>
    public class ConfigFileHelper : IConfigFileHelper
    {
        /// <summary>
        /// Counts IOExceptions in a row across every instance and path. Any successful read or
        /// write resets it to 0.
        /// </summary>
        private static int _systemIoExceptionCounter = 0;

        private ILogger _logger;

        private readonly IFileService _fileService;

        /// <summary>
        /// Trace from 0: attempt 1 fails and the count becomes 1, wait, retry; attempt 2 makes it
        /// 2; attempt 3 makes it 3, which resets the count and throws the wrapped IOException.
        /// </summary>
        private const int MaxSystemIoExceptions = 3;

        /// <summary>
        /// The lock is static, so all instances in the process take turns on the file. The retry
        /// delay runs after the lock has been released.
        /// </summary>
        private static object _threadLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ConfigFileHelper() : this(NullLogger.Instance)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ConfigFileHelper(VideoOS.ServerConfigurator.CertificateRegistration.ILogger logger) : this(new ILoggerWrapper(logger))
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ConfigFileHelper(ILogger logcomponent) : this(logcomponent, new FileService())
        {
        }

        /// <summary>
        /// The other constructors end here. fileService performs the actual text reads and writes,
        /// so file access can be replaced.
        /// </summary>
        public ConfigFileHelper(ILogger logcomponent, IFileService fileService)
        {
            _logger = logcomponent;
            _fileService = fileService;
        }

        /// <summary>
        /// Update ManagementServer location in config file of gateway service
        /// </summary>
        /// <param name="gatewayConfigPath">Config file to update</param>
        /// <param name="managementServerUri">new value in Url format. Must not be null.</param>
        /// <returns>true if update was successful.</returns>
        public bool UpdateManagementServerUri(string gatewayConfigPath, Uri managementServerUri)
        {
            // Unreadable JSON, an exhausted IOException retry or a path blocked by a non-object
            // value are all logged at debug level and reported as false.
            try
            {
                UpdateConfigItem(gatewayConfigPath, "ReverseProxy.Clusters.managementserver.Destinations.hostname.Address", (JToken)managementServerUri);
            }
            catch (Exception ex)
            {
                _logger.LogDebug($"Error updating ManagementServer address in config file: {ex.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update search path for dlls used by iis handler.
        /// </summary>
        /// <param name="gatewayConfigPath"></param>
        /// <param name="dllPath"></param>
        /// <returns></returns>
        public bool UpdateDllSearchPath(string gatewayConfigPath, string dllPath)
        {
            try
            {
                UpdateConfigItem(gatewayConfigPath, "GatewayConfigurations.DllSearchPath", (JToken)dllPath);
            }
            catch (Exception ex)
            {
                _logger.LogDebug($"Error updating Path of dlls in config file: {ex.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update gateway location in config file of gateway service
        /// </summary>
        /// <param name="gatewayConfigPath">Config file to update</param>
        /// <param name="gatewayServiceUri">new value in Url format. Must not be null.</param>
        /// <returns>true if update was successful.</returns>
        public bool UpdateGatewayServiceUri(string gatewayConfigPath, Uri gatewayServiceUri)
        {
            try
            {
                UpdateConfigItem(gatewayConfigPath, "ReverseProxy.Clusters.apigateway.Destinations.hostname.Address", (JToken)gatewayServiceUri);
            }
            catch (Exception ex)
            {
                _logger.LogDebug($"Error updating GatewayService address in config file: {ex.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the whole file, sets one value and writes the whole text back. Other keys are
        /// kept, but the file is re-serialized in JObject.ToString's indented format.
        /// </summary>
        private void UpdateConfigItem(string configPath, string item, JToken newValue)
        {
            try
            {
                lock (_threadLock)
                {
                    JObject fileContent = JObject.Parse(_fileService.ReadAllText(configPath));
                    fileContent.SetValue(item, newValue);
                    string newContent = fileContent.ToString();
                    _fileService.WriteAllText(configPath, newContent);
                    _systemIoExceptionCounter = 0;
                }
            }
            catch (IOException e)
            {
                // Only IOException is retried. A JsonReaderException from bad JSON, for example,
                // reaches the caller at once.
                _systemIoExceptionCounter++;
                if (_systemIoExceptionCounter >= MaxSystemIoExceptions)
                {
                    _systemIoExceptionCounter = 0;
                    throw new IOException("Failed to UpdateConfigItem, due to System.IO.Exception", e);
                }
                
                // Blocks the thread for one second, then retries by recursion with the same
                // arguments.
                Task.Delay(1000).Wait();
                UpdateConfigItem(configPath, item, newValue);
            }


        }

        /// <summary>
        /// Uses the same retry scheme as UpdateConfigItem. SelectToken returns null when the dotted
        /// path does not exist.
        /// </summary>
        private JToken ReadConfigItem(string configPath, string item)
        {
            try
            {
                lock (_threadLock)
                {
                    JObject fileContent = JObject.Parse(_fileService.ReadAllText(configPath));
                    _systemIoExceptionCounter = 0;
                    return fileContent.SelectToken(item);
                }
            }
            catch (IOException e)
            {
                _systemIoExceptionCounter++;
                if (_systemIoExceptionCounter >= MaxSystemIoExceptions)
                {
                    _systemIoExceptionCounter = 0;
                    throw new IOException("Failed to ReadConfigItem, due to System.IO.Exception", e);
                }
                    
                Task.Delay(1000).Wait();
                return ReadConfigItem(configPath, item);
            }
        }

        public void SetClientRegistrationId(string appConfigFile, Guid id)
        {
            // Unlike the Update methods, this catches nothing. The Guid is written as a JSON
            // string.
            UpdateConfigItem(appConfigFile, "ClientRegistration.RegistrationId", (JToken)id);
        }

        public Guid? GetClientRegistrationId(string appConfigPath)
        {
            // A missing RegistrationId converts to null. A string that is not a GUID makes the
            // conversion throw.
            return (Guid?)ReadConfigItem(appConfigPath, "ClientRegistration.RegistrationId");
        }
    }

    public static class JsonExtension
    {
        /// <summary>
        /// Walks, or creates, one JObject per segment before the last, then sets the last segment
        /// on the innermost object. Example: "GatewayConfigurations.DllSearchPath" creates
        /// GatewayConfigurations if absent and sets its DllSearchPath. A path with no dot sets the
        /// value on the root.
        /// </summary>
        public static void SetValue(this JObject baseObject, string item, JToken value)
        {
            string[] itemParts = item.Split('.');
            // Reverse, Skip(1), Reverse yields every segment except the last, in the original
            // order.
            foreach (string part in Enumerable.Reverse(itemParts).Skip(1).Reverse())
            {
                if (!(baseObject[part] is JObject subObject))
                {
                    // An existing value that is not an object, such as a string, is not
                    // overwritten; the walk aborts instead.
                    if (baseObject[part] != null)
                    {
                        throw new InvalidOperationException($"Cannot set subitem {part} to a JObject because it already contains the element {baseObject[part]} of type {baseObject[part].GetType()}");
                    }

                    subObject = new JObject();
                    baseObject[part] = subObject;
                }

                baseObject = subObject;
            }

            string finalPart = itemParts.Last();
            // Replaces whatever value of any type already sits at the final key.
            baseObject[finalPart] = value;
        }
    }
}
