using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Exceptions;
using System.Linq;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Managers
{
    /// <summary>
    ///     Class for retrieving driver configuration
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        /// Built once on first fetch and cached. Changes to the Build* overrides after that are not
        /// seen.
        /// </summary>
        private HardwareDefinition _hardwareDefinition;

        public ConfigurationManager(Container container)
        {
            Container = container;
        }

        /// <summary>
        ///     The Container
        /// </summary>
        public Container Container { get; private set; }

        public ProductInformation FetchProductInformationCorporate()
        {
            ProductInformation productInformation = FetchProductInformation();
            // Need to override the id with the driver id for "corporate" driver that
            // has a dynamic id.
            productInformation.HardwareId = Container.Definition.DriverInfo.Id;
            return productInformation;
        }

        /// <summary>
        /// Returns a hardware definition
        /// </summary>
        /// <returns>The hardware definition</returns>
        public HardwareDefinition FetchHardwareDefinition()
        {
            // The null check and assignment are not locked, so concurrent first calls may build
            // the definition more than once.
            if (_hardwareDefinition == null)
            {
                _hardwareDefinition = new HardwareDefinition
                {
                    Events = BuildHardwareEvents(),
                    Fields = BuildFields(),
                    HardwareSettings = BuildHardwareSettings(),
                    Devices = Indexate(BuildDevices()),
                };
            }

            return _hardwareDefinition;
        }

        /// <summary>
        /// Returns product information
        /// </summary>
        protected virtual ProductInformation FetchProductInformation()
        {
            throw new DRARIVELDriverException(string.Format(CultureInfo.InvariantCulture, "No product information available. Driver specific {0} implementation missing.", nameof(ConfigurationManager)));
        }

        /// <summary>
        /// Returns devices and their configurations. Override unless the type of driver provides no
        /// devices. (Grouping criteria and DeviceIndex is set property in this method.)
        /// </summary>
        /// <returns>The device definitions</returns>
        protected virtual ICollection<DeviceDefinitionBase> BuildDevices()
        {
            // An empty default keeps Indexate and the definition valid for drivers with no
            // devices.
            return new DeviceDefinitionBase[0];
        }

        /// <summary>
        /// Returns settings changable by the administrator of the driver, typically
        /// not bound to a particular device.
        /// </summary>
        /// <returns>Settings changable by the administrator</returns>
        protected virtual IDictionary<string, string> BuildHardwareSettings()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns a collection of all the setup fields associated with the driver.
        /// </summary>
        protected virtual ICollection<ISetupField> BuildFields()
        {
            return new ISetupField[0];
        }

        /// <summary>
        /// Returns event definitions used by the drivers event handling
        /// </summary>
        /// <returns>Array of event definitions</returns>
        protected virtual ICollection<EventDefinition> BuildHardwareEvents()
        {
            return new EventDefinition[0];
        }

        /// <summary>
        /// Numbers devices from 0 within each DeviceType, in input order. For example, camera, mic,
        /// camera gives the indexes 0, 0, 1. Groups appear in order of first occurrence. This
        /// changes the DeviceIndex of the passed objects.
        /// </summary>
        private static List<DeviceDefinitionBase> Indexate(ICollection<DeviceDefinitionBase> devices)
        {
            var result = new List<DeviceDefinitionBase>();
            foreach (var group in devices
                .GroupBy(d => d.DeviceType, group => group)
                .Select(group => new { Key = group.Key, Devices = group.ToList()})
                .ToList())
            {
                int i = 0;
                foreach (var device in group.Devices)
                {
                    device.DeviceIndex = i;
                    result.Add(device);
                    i++;
                }
            }
            return result;
        }

    }
}
