/*
 * Writes a new Management Server address into the Data Collector's JSON config file. Execute
 * throws on a null address. Otherwise it finds the config one folder above the assembly, sets the
 * top-level ManagementServerAddress key and writes the file back indented. A missing file or any
 * read, parse or write failure returns a logged ErrorUpdateMgmtSrvAddressFailed status instead of
 * throwing. The service and web request factories and the timeout are passed to the base class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Reflection;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.DataCollector.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;
using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;

using static VideoOS.ServerConfigurator.CertificateRegistration.Status;

namespace VideoOS.DataCollector.CertificateRegistration
{
    public class DataCollectorSetManagementServerRegistrar : SetManagementServerRegistrarBase
    {
        /// <summary>
        /// Default wiring uses a three-minute timeout and real service controller and web request
        /// factories.
        /// </summary>
        public  DataCollectorSetManagementServerRegistrar()
            : this(DataCollectorOemResource.Instance.DataCollectorServiceName,
                        new TimeSpan(0, 3, 0),
                        new ServiceControllerFactory(),
                        new WebRequestFactory())
        {
        }

        internal DataCollectorSetManagementServerRegistrar(string serviceName,
                                                    TimeSpan timeout,
                                                    IServiceControllerFactory serviceControllerFactory,
                                                    IWebRequestFactory webRequestFactory)
                            : base(serviceName, timeout, serviceControllerFactory, webRequestFactory)
        {
        }

        protected override Status Execute(Uri newManagementServerAddress)
        {
            // Null is the one case that throws, and it is checked before the try so that it is not
            // turned into a status.
            if (newManagementServerAddress == null)
            {
                throw new ArgumentNullException(nameof(newManagementServerAddress));
            }

            try
            {
                Logger?.LogInfo(FormattableString.Invariant($"Updating Management Server Address, setting server host name: {newManagementServerAddress.Host}"));

                // working directory is: VMSInstallationFolder/DataCollectorService
                var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var configFile = string.Empty;
                if (executingPath != null)
                {
                    configFile = Path.Combine(executingPath, "..", GetConfigFileName());
                }

                // If Data Collector isn't installed in default location, this might be null
                if (string.IsNullOrEmpty(configFile) || !FileExists(configFile))
                {
                    // Also reached when the assembly directory is unknown, since configFile then
                    // stays empty.
                    return LoggedStatus(ErrorStatus(StatusCode.ErrorUpdateMgmtSrvAddressFailed), "Configuration file not found.");
                }

                var jAppSettings = JObject.Parse(FileReadAllText(configFile));

                // The indexer sets the key whether or not it already exists, and the value stored
                // is the full Uri text rather than just the host logged above.
                jAppSettings["ManagementServerAddress"] = newManagementServerAddress.ToString();

                FileWriteAllText(configFile, jAppSettings.ToString(Formatting.Indented));
            }
            catch (Exception e)
            {
                return LoggedErrorStatus(e, StatusCode.ErrorUpdateMgmtSrvAddressFailed, "Updating configuration file failed.");
            }

            // Success is reported through ErrorStatus with StatusCode.Ok and is logged in the same
            // way as the failures.
            return LoggedStatus(ErrorStatus(StatusCode.Ok), 
                FormattableString.Invariant($"Management Server Address section successfully updated ({nameof(Execute)})"));
        }

        /// <summary>
        /// The virtual file access and config-name members let a derived class avoid the real disk.
        /// </summary>
        internal virtual bool FileExists(string file)
        {
            return File.Exists(file);
        }

        internal virtual string FileReadAllText(string file)
        {
            return File.ReadAllText(file);
        }

        internal virtual void FileWriteAllText(string file, string content)
        {
            File.WriteAllText(file, content);
        }

        internal virtual string GetConfigFileName() // not a static call to DataCollectorOemResource.Instance.ConfigFileName to allow for mocking
        {
            return DataCollectorOemResource.Instance.ConfigFileName;
        }
    }
}
