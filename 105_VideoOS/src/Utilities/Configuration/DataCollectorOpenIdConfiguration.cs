/*
 * Reads and writes the data collector web service's settings in an executable's configuration,
 * always through an IConfigurationFileController. BaseAddress and RequireHttps work on the WCF
 * service element named by DataCollectorServiceName, while the two server addresses are kept as
 * appSettings entries. Nothing is cached: every getter and setter loads the configuration anew, so
 * a read reflects what is stored at that moment. The service setters save only modified sections
 * before returning, so setting several properties causes several separate loads and saves.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel.Configuration;
using VideoOS.Utilities.Validation;

namespace VideoOS.Utilities.Configuration
{
    using Configuration = System.Configuration.Configuration;

    /// <summary>
    /// <para>
    /// This type provides access to the configuration settings for the data collector service.
    /// </para>
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1702:CompoundWordsShouldBeCasedCorrectly",
        MessageId = "DataCollector",
        Justification = "spelled correct")]
    public class DataCollectorOpenIdConfiguration : IOpenIdServiceConfiguration
    {
        /// <summary>
        /// Must equal the name attribute of the service element in the configuration; BaseAddress
        /// and RequireHttps both look up that element by this name.
        /// </summary>
        private const string DataCollectorServiceName = @"VideoOS.DataCollector.Service.DataCollectorWebService";
        private readonly IConfigurationFileController _configurationFileController;
        /// <summary>
        /// Keys of the appSettings entries that hold the authorization server and management server
        /// addresses.
        /// </summary>
        private readonly string _authorizationServerUri = "AuthorizationServerUri";
        private readonly string _managementServerAddress = "ManagementServerAddress";
        /// <summary>
        /// Only the endpoint with this name is read or switched, and its binding toggles between
        /// the two binding names below.
        /// </summary>
        private readonly string _endpointName = "DataCollector";
        private readonly string _httpBinding = "basicHttpBinding";
        private readonly string _httpsBinding = "basicHttpsBinding";

        /// <summary>
        /// Creates an instance of <see cref="DataCollectorOpenIdConfiguration"/> using the default IConfigurationFileController to access the configuration file.
        /// </summary>
        /// <param name="exeConfigName">Name of the executebale file to access the config file.</param>
        public DataCollectorOpenIdConfiguration([ValidatedNotNull] string exeConfigName)
        {
            // The controller is created here for the given executable and kept for the object's
            // lifetime, and every property goes through it.
            _configurationFileController = new ConfigurationFileController(exeConfigName);
        }

        /// <summary>
        /// For testing.
        /// </summary>
        /// <param name="configurationFileController"></param>
        public DataCollectorOpenIdConfiguration([ValidatedNotNull] IConfigurationFileController configurationFileController)
        {
            _configurationFileController = configurationFileController;
        }

        /// <summary>
        /// Base address of the service.
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        /// <exception cref="InvalidOperationException">If no base address is configured for the service.</exception>
        public Uri BaseAddress
        {
            get
            {
                Configuration configuration = _configurationFileController.CreateConfiguration();

                // Only the first base address is used, because the loop returns on its first
                // element, so any extra addresses are ignored. The Uri constructor throws if that
                // text cannot be parsed.
                foreach (BaseAddressElement address in _configurationFileController.GetServiceElementConfiguration(configuration, DataCollectorServiceName).Host.BaseAddresses)
                {
                    return new Uri(address.BaseAddress);
                }

                // Reached only when the collection is empty, which is also the state that setting
                // BaseAddress to null leaves behind.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No base address has been configured for the service {0}.", DataCollectorServiceName));
            }
            set
            {
                Configuration configuration = _configurationFileController.CreateConfiguration();
                ServiceElement serviceElement = _configurationFileController.GetServiceElementConfiguration(configuration, DataCollectorServiceName);
                // All existing base addresses are removed first, so after a set there is exactly
                // one, or none when value is null.
                serviceElement.Host.BaseAddresses.Clear();
                if (value != null)
                {
                    serviceElement.Host.BaseAddresses.Add(new BaseAddressElement { BaseAddress = value.ToString() });
                }
                configuration.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>
        /// Indication wether to require Https.
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        /// <exception cref="InvalidOperationException">If no dataCollector endpoint is configured for the service.</exception>
        public bool RequireHttps
        {
            get
            {
                Configuration configuration = _configurationFileController.CreateConfiguration();

                foreach (ServiceEndpointElement endpoint in _configurationFileController.GetServiceElementConfiguration(configuration, DataCollectorServiceName).Endpoints)
                {
                    if (endpoint.Name == _endpointName)
                    {
                        // Any binding other than the exact https binding name, including a custom
                        // one, reads as false.
                        return endpoint.Binding == _httpsBinding;
                    }
                }

                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No DataCollector endpoint found for the service {0}.", DataCollectorServiceName));
            }
            set
            {
                Configuration configuration = _configurationFileController.CreateConfiguration();

                foreach (ServiceEndpointElement endpoint in _configurationFileController.GetServiceElementConfiguration(configuration, DataCollectorServiceName).Endpoints)
                {
                    if (endpoint.Name == _endpointName)
                    {
                        // Writing false always stores the plain http binding, replacing whatever
                        // binding was there, and the file is saved only once the endpoint has been
                        // found.
                        endpoint.Binding = value ? _httpsBinding : _httpBinding;
                        configuration.Save(ConfigurationSaveMode.Modified);
                        return;
                    }
                }


                // When no endpoint matches, nothing is saved and the stored configuration is left
                // untouched.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No DataCollector endpoint found for the service {0}.", DataCollectorServiceName));
            }
        }

        /// <summary>
        /// OpenId Authorization Server Uri
        /// </summary>
        public Uri AuthorizationServerAddress
        {
            get
            {
                return _configurationFileController.GetUriAppSetting(_authorizationServerUri);
            }
            set
            {
                // The address is stored as the Uri's ToString text, and a null Uri is passed on as
                // null rather than as an empty string.
                _configurationFileController.SetOrUpdateAppSetting(_authorizationServerUri, value == null ? null : value.ToString());
            }
        }

        /// <summary>
        /// Base address of the Management Server.
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        public Uri ManagementServerAddress
        {
            get
            {
                return _configurationFileController.GetUriAppSetting(_managementServerAddress);
            }
            set
            {
                _configurationFileController.SetOrUpdateAppSetting(_managementServerAddress, value == null ? null : value.ToString());
            }
        }
    } 
}
