namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Management.Common;

    /// <summary>
    /// Hardware Driver
    /// </summary>
    public sealed class HardwareDriver
    {
        /// <summary>
        /// Feature name passed to the zero-license check that decides whether Calvavel DRARIVEL drivers
        /// are shown.
        /// </summary>
        private const string CalvavelDriverName = "Calvavel";

        /// <summary>
        /// Id
        /// </summary>
        internal String Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        internal String Name { get; set; }

        /// <summary>
        /// Driver Number
        /// </summary>
        internal Int32 Number { get; set; }

        /// <summary>
        /// Group Name
        /// </summary>
        internal String GroupName { get; set; }

        /// <summary>
        /// Number of uses of the driver
        /// </summary>
        internal Int32 UseCount { get; set; }

        /// <summary>
        /// Driver Version
        /// </summary>
        internal String DriverVersion { get; set; }

        internal String DriverRevision { get; set; }

        internal DriverType DriverType { get; set; }

        /// <summary>
        /// Query for all active hardware drivers
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="recordingServerId">the recording server the drivers are used by</param>
        /// <returns>all active hardware drivers used by a recording server</returns>
        internal static HardwareDriver[] QueryActiveHardwareDrivers(IGeminiRequestContext requestContext, String recordingServerId)
        {
            // The id is checked before the permission check so that a malformed id fails
            // validation rather than reaching the security service.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            // Permission checks
            requestContext.GetSecurityManagerService().CheckObjectPermission
                (requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                SecurityServiceBase.GENERIC_READ,
                recordingServerId);

            using (IHardwareDriverComponent hdc = requestContext.CreateHardwareDriverComponent())
            {
                // Every driver is tested against the license cache one by one; a driver is added
                // only when it passes all three filters below.
                var drivers = hdc.QueryActiveHardwareDrivers(recordingServerId);
                var licensedDrivers = new List<HardwareDriver>();

                foreach (var driver in drivers)
                {
                    // Filter out VPS drivers if feature is not licensed
                    if (VideoOS.Common.Integration.DriverNumbering.IsVpsDriver(driver.Number) && !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "VPS"))
                    {
                        continue;
                    }

                    // Filter out Calvavel DRARIVEL drivers if not Zero licensed
                    if (VideoOS.Common.Integration.DriverNumbering.IsCalvavelDrarivelDriver(driver.Number) && !GeminiApplicationCore.FeatureCacheManager.IsZeroLicensed(requestContext, CalvavelDriverName))
                    {
                        continue;
                    }

                    // Filter out ICP drivers if feature is not licensed or does not have the driver in parameter
                    if (VideoOS.Common.Integration.DriverNumbering.IsIcpDriver(driver.Number))
                    {
                        // ICP drivers are hidden entirely when the InterconnectedProducts feature
                        // is missing, before any parameter is looked at.
                        if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "InterconnectedProducts"))
                        {
                            continue;
                        }
                        // if parameter check if driver number is valid, otherwise let through
                        if (GeminiApplicationCore.FeatureCacheManager.FeatureParameterCount(requestContext, "InterconnectedProducts") != 0)
                        {
                            string dummy = null;
                            // The driver number is formatted with the invariant culture so that
                            // the key matches the parameter name whatever the server culture is.
                            // Only the presence of the key matters, so the value is discarded.
                            if (!GeminiApplicationCore.FeatureCacheManager.TryGetFeatureParameterValue(requestContext, "InterconnectedProducts", driver.Number.ToString(System.Globalization.CultureInfo.InvariantCulture), out dummy))
                            {
                                continue;
                            }
                        }
                    }

                    licensedDrivers.Add(driver);
                }

                // An empty array is returned when no driver passes, never null.
                return licensedDrivers.ToArray();
            }
        }

        /// <summary>
        /// Query for a hardware driver
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="recordingServerId">the recording server the driver are used by</param>
        /// <param name="driverId">id of the driver to return</param>
        /// <returns>hardware driver used by a recording server</returns>
        internal static HardwareDriver QueryActiveHardwareDriver(IGeminiRequestContext requestContext, String recordingServerId, String driverId)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");
            Validation.CheckObjectId(ref driverId, "driverId");

            // Permission checks
            requestContext.GetSecurityManagerService().CheckObjectPermission
                (requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                SecurityServiceBase.GENERIC_READ,
                recordingServerId);

            using (IHardwareDriverComponent hdc = requestContext.CreateHardwareDriverComponent())
            {
                var driver = hdc.QueryActiveHardwareDriver(recordingServerId, driverId);
                // Unlike the list query, an ICP driver here must be listed as a feature parameter
                // even when no parameters exist at all. An unlicensed or unlisted driver is
                // reported as not found rather than as forbidden.
                if (VideoOS.Common.Integration.DriverNumbering.IsIcpDriver(driver.Number))
                {
                    // if not licensed throw error
                    if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "InterconnectedProducts"))
                        throw new HardwareDriverNotFoundException();
                    // check if driver number is valid; if not throw error
                    string dummy = null;
                    if (!GeminiApplicationCore.FeatureCacheManager.TryGetFeatureParameterValue(requestContext, "InterconnectedProducts", driver.Number.ToString(System.Globalization.CultureInfo.InvariantCulture), out dummy))
                        throw new HardwareDriverNotFoundException();
                }

                return driver;
            }
        }

        /// <summary>
        /// Query info about hardware driver
        /// </summary>
        /// <param name="requestContext">Gemini service context</param>
        /// <param name="recordingServerId">the recording server that holds the driver</param>
        /// <param name="usedOnly">only return the drivers that are used by any hardware</param>
        /// <returns>hardware driver used by a recording server</returns>
        internal static HardwareDriver[] QueryRecordingServerHardwareDrivers(IGeminiRequestContext requestContext, String recordingServerId, bool usedOnly)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            // Permission checks
            requestContext.GetSecurityManagerService().CheckObjectPermission
                (requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                SecurityServiceBase.GENERIC_READ,
                recordingServerId);

            using (IHardwareDriverComponent hdc = requestContext.CreateHardwareDriverComponent())
            {
                var drivers = hdc.QueryRecorderHardwareDrivers(recordingServerId, usedOnly);

                // The three license checks are made once before filtering instead of once per
                // driver. Unlike QueryActiveHardwareDrivers, ICP drivers are not matched against
                // feature parameters here.
                bool icpIsLicensed = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "InterconnectedProducts");
                bool vpsIsLicensed = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "VPS");
                bool calvavelIsLicensed = GeminiApplicationCore.FeatureCacheManager.IsZeroLicensed(requestContext, CalvavelDriverName);

                // A driver is kept when it belongs to no unlicensed category, so a driver matching
                // several categories needs all of them licensed.
                HardwareDriver[] retVal = drivers.Where(driver =>
                    (icpIsLicensed || !VideoOS.Common.Integration.DriverNumbering.IsIcpDriver(driver.Number))
                    && (vpsIsLicensed || !VideoOS.Common.Integration.DriverNumbering.IsVpsDriver(driver.Number))
                    && (calvavelIsLicensed || !VideoOS.Common.Integration.DriverNumbering.IsCalvavelDrarivelDriver(driver.Number))).ToArray();


                return retVal;
            }
        }

        /// <summary>
        /// Query info about hardware driver
        /// </summary>
        /// <param name="failoverServerId">the failover server id that holds the driver</param>
        /// <returns>hardware driver used by a failover server</returns>
        internal static HardwareDriver[] QueryFailoverServerHardwareDrivers(IGeminiRequestContext requestContext, String failoverServerId)
        {
            Validation.CheckObjectId(ref failoverServerId, "failoverServerId");

            // Permission check for generic read permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, SecurityServiceBase.GENERIC_READ);

            // Hardware drivers for failover server is read based on the failover server (not the recorder which should be disabled)
            using (IHardwareDriverComponent hdc = requestContext.CreateHardwareDriverComponent())
            {
                var drivers = hdc.QueryFailoverServerHardwareDrivers(failoverServerId);
                // Only ICP drivers are filtered for failover servers; VPS and Calvavel drivers are
                // returned whatever their license.
                if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "InterconnectedProducts"))
                {
                    return drivers.Where(driver => !VideoOS.Common.Integration.DriverNumbering.IsIcpDriver(driver.Number)).ToArray();
                }
                return drivers;
            }
        }
    }
}
