/*
 * Declares the component that loads configuration data sets per recorder or per hardware, loads
 * security data per hardware, and writes changed data sets back to the database. It also exposes a
 * ReaderWriterLockSlim that guards its data set cache.
 */
using System;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server
{
    interface IConfigurationDataSetComponent
    {
        ReaderWriterLockSlim ConfigurationDataSetCacheLock { get; }

        ConfigurationDataSet LoadConfigurationDataSetByRecorder(Guid recorderId, Guid recorderServiceId);
        ConfigurationDataSet LoadConfigurationDataSetByHardware(Guid hardwareId);

        void WriteConfigurationDataSetChangesToDatabase(ConfigurationDataSet changes, ICallContextInfo callContextInfo);
        /// <summary>
        /// A forced write and a replace-hardware write exist next to the plain write, and each
        /// takes the caller's context.
        /// </summary>
        void WriteConfigurationDataSetChangesToDatabaseForced(ConfigurationDataSet changes, ICallContextInfo callContextInfo);
        void WriteConfigurationDataSetChangesForReplaceHardware(ConfigurationDataSet changes, ICallContextInfo callContextInfo);
        SecurityDataSet LoadSecurityDataSetByHardware(Guid hardwareId);
    }
}
