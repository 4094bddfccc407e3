/*
 * Keeps a caller-owned map of installed service entries in step with what the registry lists under
 * the installation key. UpdateInstallerServices reads the registry through
 * GetInstalledServicesList, drops tracked entries whose key no longer appears, and adds the new
 * ones. Each added entry is turned into a counter value using the service control manager. The map
 * is changed in place, so the caller's own dictionary holds the result, while only newly added
 * entries come back as counter values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;
using IServiceControlManager =
    VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration.IServiceControlManager;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshInstalledServices
{
    public class InstallerServicesService : IInstallerServicesService
    {
        private readonly ILogger<InstallerServicesService> _logger;
        private readonly IServiceControlManager _serviceControlManager;

        public InstallerServicesService(IServiceControlManager serviceControlManager,
            ILogger<InstallerServicesService> logger)
        {
            _serviceControlManager = serviceControlManager;
            _logger = logger;
        }

        /// <summary>
        /// Example: tracked {A, B} and registry {B, C} remove A, leave B untouched and add C,
        /// returning one value for C. A changed value under an existing key is neither removed nor
        /// added again. If the registry read fails or the key is absent, the registry list is empty
        /// and every tracked entry is removed.
        /// </summary>
        public List<PerformanceCounterValue> UpdateInstallerServices(
            ConcurrentDictionary<string, string> installedServices)
        {
            var counterValues = new List<PerformanceCounterValue>();
            var installedInRegistry = GetInstalledServicesList();
            
            // Left join of tracked entries against the registry keeps the ones with no match; it
            // runs lazily inside the loop below, which ConcurrentDictionary allows while entries
            // are being removed.
            var toRemoveFromInstalledServices =
                from o in installedServices
                join t in installedInRegistry on o.Key equals t.Key into ot
                from od in ot.DefaultIfEmpty()
                where od.Key == null
                select o;

            foreach (var removed in toRemoveFromInstalledServices)
            {
                // The key-value overload removes the entry only if its value is still the one that
                // was enumerated.
                installedServices.TryRemove(removed);
                _logger.LogInformation("Service removed: " + removed.Key + " for " + removed.Value);
            }

            foreach (var addedService in installedInRegistry)
            {
                //short-circuits to looking only at the names, not evaluating if the name is the same, but the value has changed.
                if (!installedServices.ContainsKey(addedService.Key))
                {
                    // A running service reports 0, and any service for which IsRunning is false
                    // reports 1, stored as both the raw and the calculated value.
                    int value = _serviceControlManager.IsRunning(addedService.Value) ? 0 : 1;
                    counterValues.Add(new PerformanceCounterValue(addedService.Key, addedService.Value,
                        "Windows Services")
                    {
                        CalculatedValue = value,
                        CollectionTime = DateTime.UtcNow,
                        RawValue = value
                    });
                    installedServices.TryAdd(addedService.Key, addedService.Value);
                    _logger.LogInformation("Service added: " + addedService.Key + " for " + addedService.Value);
                }
            }

            return counterValues;
        }

        /// <summary>
        /// Builds a map from value name to value using the 32-bit registry view, and returns an
        /// empty map when the key is missing or access is denied. Value names are parsed as GUIDs,
        /// so a name that is not one throws FormatException, which is not among the exceptions
        /// caught here.
        /// </summary>
        private Dictionary<string, string> GetInstalledServicesList()
        {
            var apiGatewayUriKey = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");

            try
            {
                using (RegistryKey localKey =
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey registryKey = localKey.OpenSubKey(@"SOFTWARE\\VideoOS\\Installation"))
                {
                    if (registryKey != null)
                    {
                        var installedServicesDictionary = new Dictionary<string, string>();
                        string[] valueNames = registryKey.GetValueNames();

                        foreach (var valueName in valueNames)
                        {
                            //replace the Gateway URI with the REST call
                            if (apiGatewayUriKey.Equals(new Guid(valueName)))
                            {
                                installedServicesDictionary.Add(valueName, GetAPIGatewayURI());
                            }
                            else
                            {
                                // The as cast yields null for registry data that is not a string,
                                // so such entries are skipped.
                                string subkeyName = registryKey.GetValue(valueName) as string;
                                if (subkeyName != null)
                                    installedServicesDictionary.Add(valueName, subkeyName);

                            }

                        }

                        return installedServicesDictionary;
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                _logger.LogWarning(ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                _logger.LogInformation(ex.Message);
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Reads ServiceUrl from the 64-bit registry view and appends '.well-known/uris' directly,
        /// so the stored value must end in a slash for the result to form a path segment. Returns
        /// an empty string when the key or value is missing or access is denied.
        /// </summary>
        private string GetAPIGatewayURI()
        {
            try
            {
                using (RegistryKey localKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey registryKey = localKey.OpenSubKey(@"SOFTWARE\\VideoOS\\GatewayService"))
                {
                    if (registryKey != null)
                    {
                        var serviceURI = registryKey.GetValue("ServiceUrl")?.ToString();
                        if (serviceURI != null)
                        {
                            return serviceURI + ".well-known/uris";
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                _logger.LogWarning(ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                _logger.LogInformation(ex.Message);
            }

            return System.String.Empty;
        }
    }
}
