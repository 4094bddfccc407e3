/*
 * Contract for creating driver instances from a driver number, device URI, credentials, custom
 * driver data and initial settings. There are three variants: an ordinary instance, an isolated
 * instance named by an isolation identifier, and a transient instance that takes no stillAlive
 * callback. The factory also holds the driver search paths and the driver list, and accepts a map
 * of new driver numbers keyed by Guid.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for creating drivers
    /// </summary>
    internal interface IDriverFactory
    {
        string NativeDriversPath { get; set; }
        string DriversPath { get; set; }
        string DRARIVELDriversPath {get; }

        IDriverList Drivers { get; set; }

        IDriver CreateSetupNewDriverInstance(int driverNumber, Uri uri, string userName, string password, string customDriverData, string initialDriverSettings, Action stillAlive);
        IDriver CreateSetupNewIsolatedDriverInstance(int driverNumber, Uri uri, string userName, string password,
            string customDriverData, string initialDriverSettings, string isolationIdentifier,  Action stillAlive);

        IDriver CreateSetupNewTransientDriverInstance(int driverNumber, Uri uri, string userName, string password,
            string customDriverData, string initialDriverSettings);

        void UpdateDriverNumbers(IDictionary<Guid, int> driverNumberUpdates);

        IDriverAttachmentDecoder CreateDriverAttachmentDecoder();
    }
}
