using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// DriverFactory delivers a fully working driver instance.
    /// </summary>
    internal sealed class DriverFactory : IDriverFactory
    {
        /// <summary>
        /// Contains information about drivers.
        /// </summary>
        public IDriverList Drivers { get; set; }

        /// <summary>
        /// Contains path information on where to find drivers
        /// </summary>
        public string DriversPath { get; set; }

        /// <summary>
        /// Contains path information on where to find native drivers
        /// </summary>
        public string NativeDriversPath { get; set; }

        /// <summary>
        /// Contains path information on where to find managed drivers
        /// </summary>
        public string DRARIVELDriversPath { get; set; }

        public DriverFactory()
        {
            DriversPath = @"./Drivers";
            DRARIVELDriversPath = @"../DRARIVELDrivers";
        }

        /// <summary>
        /// Creates the IDriver object that can be used by the recorderService layer.
        /// </summary>
        /// <param name="definitionXml">Driver definition for the driver as delivered by the loaded driver</param>
        /// <returns>A driver object</returns>
        public IDriver CreateObject(
            IDeviceMetaDataLookup lookup,
            Guid hardwareId, 
            Guid driverId, 
            Uri uri, 
            string username, 
            string password,
            string driverProxyName,
            string customDriverData,
            string productId, 
            string definitionXml, 
            string hardwareSettingsXml, 
            string eventSettingsXml,
            IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            // We need to updates the implementation details pathnames to reflect that the path names may be different to what was defined by the original driver.
            MainDefinition driverDefinition = MainDefinition.LoadXml(definitionXml);
            // Drivers built on the DRARIVEL framework take absolute paths from the managed-driver
            // directory; all others are resolved against the native driver path.
            if (driverDefinition.HardwareDefinition.Base.implementation.assemblyfilename.Contains("DRARIVELDriverFramework"))
                driverDefinition.UpdateImplementationDetailPathNamesToAbsolute(DriversPath, DRARIVELDriversPath);
            else
                driverDefinition.UpdateImplementationDetailPathNames(DriversPath, NativeDriversPath);
            definitionXml = driverDefinition.SaveAsXml();

            IDriverReference driverReference;
            // Locked so that Refresh cannot swap the driver list during the lookup; driver
            // creation itself runs outside the lock.
            lock (this)
            {
                // Find the driver in the driver list..
                driverReference = Drivers.GetByDriverId(driverId);
                if (driverReference == null)
                {
                    throw new DriverNotFoundApplicationException("Unable to find driver information for driverId = " + driverId.ToString());
                }
            }

            ObjectHandle objectHandle = Activator.CreateInstanceFrom(driverReference.DriverActivationInformation.AssemblyFileLocation, driverReference.DriverActivationInformation.AssemblyClassName, true, BindingFlags.Instance | BindingFlags.Public, null, new Object[] { }, null, null);
            // If the created type does not implement IDriver, the "as" cast returns null and the
            // next line throws NullReferenceException.
            IDriver driver = objectHandle.Unwrap() as IDriver;
            // The proxy manager is assigned before Load, so it is already available while the
            // driver loads.
            driver.DriverProxyInstanceManager = RecorderEnvironment.Instance.DriverProxyInstanceManager;
            driver.Load(
                hardwareId, uri, username, password,
                driverProxyName,
                customDriverData,
                productId, 
                definitionXml, 
                hardwareSettingsXml, 
                eventSettingsXml,
                deviceSetupInfoCollection);
            // The metadata lookup is only assigned after Load, so it is not available during
            // loading.
            driver.MetaDataLookup = lookup;

            return driver;
        }

        public IDriver CreateSetupNewDriverInstance(int driverNumber, Uri uri, string userName, string password, string customDriverData, string initialDriverSettings, Action stillAlive)
        {
            DriverReference driverReference = GetDriverReferenceFromDriverNumber(driverNumber);

            IDriver driver = driverReference.CreateSetupNewDriverInstance(uri, userName, password, customDriverData, initialDriverSettings, stillAlive, RecorderEnvironment.Instance.DriverProxyInstanceManager);
            return driver;
        }

        public IDriver CreateSetupNewIsolatedDriverInstance(int driverNumber, Uri uri, string userName, string password, string customDriverData, string initialDriverSettings, string isolationIdentifier, Action stillAlive)
        {
            DriverReference driverReference = GetDriverReferenceFromDriverNumber(driverNumber);

            IDriver driver = driverReference.CreateSetupNewIsolatedDriverInstance(uri, userName, password, customDriverData, initialDriverSettings, isolationIdentifier, stillAlive, RecorderEnvironment.Instance.DriverProxyInstanceManager);
            return driver;
        }

        public IDriver CreateSetupNewTransientDriverInstance(int driverNumber, Uri uri, string userName, string password, string customDriverData, string initialDriverSettings)
        {
            DriverReference driverReference = GetDriverReferenceFromDriverNumber(driverNumber);

            IDriver driver = driverReference.CreateSetupNewTransientDriverInstance(uri, userName, password, customDriverData, initialDriverSettings, RecorderEnvironment.Instance.DriverProxyInstanceManager);
            return driver;
        }

        public IDriverAttachmentDecoder CreateDriverAttachmentDecoder()
        {
            DriverActivationInformation activation;
            lock (this)
            {
                activation = Drivers.GetAttachmentDecoderActivationInformation();
                if (activation == null)
                {
                    throw new DriverNotFoundApplicationException("Unable to find an attachment decoder in the driver list");
                }
            }

            ObjectHandle objectHandle = Activator.CreateInstanceFrom(activation.AssemblyFileLocation, activation.AssemblyClassName, true, BindingFlags.Instance | BindingFlags.Public, null, new Object[] { }, null, null);
            return (IDriverAttachmentDecoder)objectHandle.Unwrap();
        }

        private DriverReference GetDriverReferenceFromDriverNumber(int driverNumber)
        {
            DriverReference driverReference;
            lock (this)
            {
                // The cast assumes the list holds DriverReference instances; any other
                // implementation throws InvalidCastException.
                driverReference = (DriverReference)Drivers.GetByDriverNumber(driverNumber);

                if (driverReference == null)
                {
                    throw new DriverNotFoundApplicationException("Unable to find driver information for driver. Driver number" + driverNumber.ToString(CultureInfo.InvariantCulture));
                }
            }
            return driverReference;
        }

        /// <summary>
        /// Refresh the driver list.
        /// </summary>
        public void Refresh()
        {
            lock (this)
            {
                string drvCacheDir = RecorderConfig.Instance.Files.DriverCacheDirectory;
                string ddCacheDir = RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory;
                // A new list is built and then refreshed while the lock is held, so lookups wait
                // until the refresh completes.
                Drivers = new DriverList(DriversPath, NativeDriversPath, drvCacheDir, ddCacheDir, DRARIVELDriversPath);
                Drivers.Refresh();
            }
        }

        /// <summary>
        /// Update the driver numbers of the drivers in the list.
        /// These are used in the internal communication and each driver must have an unique number
        /// </summary>
        /// <param name="driverNumberUpdates">Driver id with driver numbers to update</param>
        public void UpdateDriverNumbers(IDictionary<Guid, int> driverNumberUpdates)
        {
            // Runs without the lock, so a concurrent Refresh can replace the list and the new
            // numbers can be lost. Unknown driver ids are skipped without error.
            foreach (KeyValuePair<Guid, int> kvp in driverNumberUpdates)
            {
                var driverReference = Drivers.GetByDriverId(kvp.Key);
                if (driverReference != null)
                    driverReference.UpdateDriverNumber(kvp.Value);

            }
        }
    }
}
