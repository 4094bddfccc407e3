/*
 * Supplies search-agent option lists. License plate match lists, country codes and video sources
 * are read from the shared ConfigurationSettingsCache, after spinning until the server
 * communication reports that loading has finished. Vehicle property choices are built from static
 * constant tables. Disposing closes the cache instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.Communication;
using VideoOS.LPR.Common.Communication.Info;
using static VideoOS.LPR.Common.VehicleProperties.Constants;

// ReSharper disable PossibleMultipleEnumeration

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public class LPRDataProvider : ILPRDataProvider, IDisposable
    {
        private readonly ServerCommunication _serverCommunication;

        public LPRDataProvider(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        public void Dispose()
        {
            ConfigurationSettingsCache.CloseInstance();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Busy-waits on the calling thread with an empty loop until the match lists are loaded.
        /// There is no timeout or sleep, so the call does not return before the flag turns true.
        /// </summary>
        public ICollection<ListModel> GetLicensePlateListsParams()
        {
            while (!_serverCommunication.IsLicensePlateListsComplete)
            {
            }

            return ConfigurationSettingsCache.Instance.LicensePlateLists;
        }

        public ICollection<string> GetCountryCodes()
        {
            // Waits on the all-completed flag before reading country codes, the same flag the
            // video source getter waits on.
            while (!_serverCommunication.IsAllCompleted)
            {
            }

            return ConfigurationSettingsCache.Instance.CountryCodes;
        }

        /// <summary>
        /// Each vehicle property getter returns a new list holding the common property values
        /// first, then the values of one category table.
        /// </summary>
        public ICollection<string> GetVehiclePropertyTypes()
        {
            return CommonVehicleProperties.Values.Concat(VehicleTypes.Values).ToList();
        }

        public ICollection<string> GetVehiclePropertyModels()
        {
            return CommonVehicleProperties.Values.Concat(VehicleModels.Values).ToList();
        }

        public ICollection<string> GetVehiclePropertyMakes()
        {
            return CommonVehicleProperties.Values.Concat(VehicleMakes.Values).ToList();
        }

        public ICollection<string> GetVehiclePropertyColors()
        {
            return CommonVehicleProperties.Values.Concat(VehicleColors.Values).ToList();
        }

        public ICollection<string> GetVehiclePropertySides()
        {
            return CommonVehicleProperties.Values.Concat(VehicleSides.Values).ToList();
        }

        public ICollection<VideoSourceInfo> GetVideoSources()
        {
            while (!_serverCommunication.IsAllCompleted)
            {
            }

            return ConfigurationSettingsCache.Instance.VideoSources;
        }
    }
}
