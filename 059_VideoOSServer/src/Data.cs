using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server
{
    /// <summary>
    /// The management server's data layer: the common integration's Data (its table adapters, the
    /// cached configuration and security sets and the transactional saves) with the loaders the
    /// server hands to its components. Each loader copies the matching rows of the cached sets into
    /// a new data set, so a caller can change its copy and hand the changes back to the Write
    /// methods, which save them through the adapters and merge them into the cache.
    /// </summary>
    internal class Data : VideoOS.Common.Integration.Data, IConfigurationDataLoader, IConfigurationDataSetComponent, ILicenseDataSetComponent
    {
        private readonly ReaderWriterLockSlim _configurationDataSetCacheLock = new ReaderWriterLockSlim();
        private readonly ReaderWriterLockSlim _licenseCacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly Licensing.LicenseStore _licenseStore = new Licensing.LicenseStore();

        public ReaderWriterLockSlim LicenseCacheLock => _licenseCacheLock;

        /// <summary>
        /// A licence snapshot of the current configuration; never a cached one, so the caller
        /// recalculates it.
        /// </summary>
        public VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot LoadLicenseDataSet(out bool isObtainedFromCache)
        {
            isObtainedFromCache = false;
            return LoadLicenseSnapshot(null);
        }

        public VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot LoadLicenseDataSetByEnabled(bool enabled) => LoadLicenseSnapshot(enabled);

        public void WriteLicenseDataSetChangesToDatabase(VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot) => licenseSnapshot.SaveChanges();

        private VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot LoadLicenseSnapshot(bool? enabled)
        {
            using (var configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(this)))
            {
                return new Licensing.LicenseSnapshot(configurationManager, _licenseStore, enabled);
            }
        }

        /// <summary>
        /// Held by callers around a read-modify-write of the configuration, so that two changes
        /// are never built from the same state.
        /// </summary>
        public ReaderWriterLockSlim ConfigurationDataSetCacheLock => _configurationDataSetCacheLock;

        public ConfigurationDataSet LoadConfigurationDataSetByRecorder(Guid recorderId, Guid recorderServiceId)
        {
            return GetConfigurationByRecorder(recorderId);
        }

        public ConfigurationDataSet LoadConfigurationDataSetByHardware(Guid hardwareId)
        {
            ConfigurationDataSet result = LoadHardwareByHardwareId(hardwareId);
            result.Merge(LoadDevicesByHardwareId(hardwareId));
            return result;
        }

        public void WriteConfigurationDataSetChangesToDatabase(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
        {
            ConfigurationDataSet = changes;
        }

        public void WriteConfigurationDataSetChangesToDatabaseForced(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
        {
            ConfigurationDataSet = changes;
        }

        public void WriteConfigurationDataSetChangesForReplaceHardware(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
        {
            ConfigurationDataSet = changes;
        }

        public void WriteSecurityDataSetChangesToDatabase(SecurityDataSet changes)
        {
            SecurityDataSet = changes;
        }

        public SecurityDataSet LoadSecurityDataSetByHardware(Guid hardwareId)
        {
            return LoadSecurityDataSetByRecorder(Guid.Empty);
        }

        /// <summary>
        /// A recorder gets the whole security configuration, as the older loaders hand it.
        /// </summary>
        public SecurityDataSet LoadSecurityDataSetByRecorder(Guid recorderId)
        {
            return LoadSecurityDataSetTables(SecurityDatasetCache.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray());
        }

        /// <summary>
        /// The rows of every security table that has a role column and names this role.
        /// </summary>
        public SecurityDataSet LoadSecurityDataSetByRole(Guid roleId)
        {
            var result = new SecurityDataSet { EnforceConstraints = false };
            lock (SecurityDatasetCacheLock)
            {
                foreach (DataTable table in SecurityDatasetCache.Tables)
                {
                    CopyRows(table, result, "IDRole", new[] { roleId.ToString() });
                }
            }
            return result;
        }

        public SecurityDataSet LoadSecurityDataSetTables(string[] tableNames)
        {
            var result = new SecurityDataSet { EnforceConstraints = false };
            lock (SecurityDatasetCacheLock)
            {
                foreach (string tableName in tableNames)
                {
                    CopyRows(SecurityDatasetCache.Tables[tableName], result, null, null);
                }
            }
            return result;
        }

        public ConfigurationDataSet LoadConfigurationDataSetTables(string[] tableNames)
        {
            var result = new ConfigurationDataSet { EnforceConstraints = false };
            lock (ConfigurationDatasetCacheLock)
            {
                foreach (string tableName in tableNames)
                {
                    CopyRows(ConfigurationDataSetCache.Tables[tableName], result, null, null);
                }
            }
            return result;
        }

        public ConfigurationDataSet LoadLicenseByLicenseId(Guid licenseId) => Load("License", "IDLicense", licenseId);
        public ConfigurationDataSet LoadLicensesByLicenseIds(Guid[] licenseIds) => Load("License", "IDLicense", licenseIds);
        public ConfigurationDataSet LoadDeviceByDeviceId(Guid deviceId) => Load("Devices", "IDDevice", deviceId);
        public ConfigurationDataSet LoadDevicesByDeviceIds(Guid[] deviceIds) => Load("Devices", "IDDevice", deviceIds);
        public ConfigurationDataSet LoadDevicesByHardwareId(Guid hardwareId) => Load("Devices", "IDHardware", hardwareId);
        public ConfigurationDataSet LoadDevicesByRecorderId(Guid recorderId) => Load("Devices", "IDHardware", Ids("Hardware", "IDRecorder", "IDHardware", recorderId.ToString()));
        public ConfigurationDataSet LoadDeviceGroupByDeviceGroupId(Guid deviceGroupId) => Load("DeviceGroups", "IDDeviceGroup", deviceGroupId);
        public ConfigurationDataSet LoadDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId) => Load("DeviceGroups", "IDParentDeviceGroup", parentDeviceGroupId);
        public ConfigurationDataSet LoadDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId) => Load("DeviceGroupMembers", "IDDeviceGroup", deviceGroupId);
        public ConfigurationDataSet LoadDeviceGroupMembersByDeviceId(Guid deviceId) => Load("DeviceGroupMembers", "IDDevice", deviceId);
        public ConfigurationDataSet LoadDeviceRecorderPluginsByDeviceId(Guid deviceId) => Load("RecorderPluginDevice", "IDDevice", deviceId);
        public ConfigurationDataSet LoadDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId) => LoadDeviceRecorderPlugins(recorderPluginID, new[] { deviceId });
        public ConfigurationDataSet LoadDevicePrivacyMaskByDeviceIds(Guid[] deviceIds) => Load("DevicePrivacyMask", "IDDevice", deviceIds);
        public ConfigurationDataSet LoadDeviceTracksByDeviceIds(Guid[] deviceIds) => Load("DeviceTrack", "IDDevice", deviceIds);
        public ConfigurationDataSet LoadHardwareByHardwareId(Guid hardwareId) => Load("Hardware", "IDHardware", hardwareId);
        public ConfigurationDataSet LoadHardwareByHardwareIds(Guid[] hardwareIds) => Load("Hardware", "IDHardware", hardwareIds);
        public ConfigurationDataSet LoadHardwareByRecorderId(Guid recorderId) => Load("Hardware", "IDRecorder", recorderId);
        public ConfigurationDataSet LoadHardwareByHostedHardwareId(int hostedHardwareId) => Load("Hardware", "HostedHardware_id", new[] { hostedHardwareId.ToString() });
        public ConfigurationDataSet LoadHardwareByDeviceGroupId(Guid deviceGroupId) => Load("Hardware", "IDHardware", Ids("Devices", "IDDevice", "IDHardware", Ids("DeviceGroupMembers", "IDDeviceGroup", "IDDevice", deviceGroupId.ToString()).ToArray()));
        public ConfigurationDataSet LoadHardwareDefinitionByDigest(string digest) => Load("HardwareDefinition", "C18NDigest", new[] { digest });
        public ConfigurationDataSet LoadHostedHardwareByIds(int[] ids) => Load("HostedHardware", "pkid", ids.Select(id => id.ToString()));
        public ConfigurationDataSet LoadHostingServersByIds(int[] ids) => Load("HostingServer", "pkid", ids.Select(id => id.ToString()));
        public ConfigurationDataSet LoadRecordingStorageDevicesByRecorderId(Guid recorderId) => Load("RecordingStorageDevice", "recordingstorage_id", Ids("RecordingStorage", "recordingserver_id", "pkid", recorderId.ToString()));

        public ConfigurationDataSet LoadDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            ConfigurationDataSet result = Load("RecorderPluginDevice", "IDDevice", deviceIds);
            foreach (DataRow row in result.Tables["RecorderPluginDevice"].Select().Where(r => !SameId(r["IDRecorderPlugin"], recorderPluginID.ToString())))
            {
                result.Tables["RecorderPluginDevice"].Rows.Remove(row);
            }
            return result;
        }

        /// <summary>
        /// The hardware definitions that no hardware refers to by its digest.
        /// </summary>
        public ConfigurationDataSet LoadHardwareDefinitionsUnused()
        {
            var used = new HashSet<string>(Ids("Hardware", null, "C18NDigest"), StringComparer.OrdinalIgnoreCase);
            return Load("HardwareDefinition", "C18NDigest", Ids("HardwareDefinition", null, "C18NDigest").Where(digest => !used.Contains(digest)));
        }

        private ConfigurationDataSet Load(string tableName, string columnName, params Guid[] ids)
        {
            return Load(tableName, columnName, ids.Select(id => id.ToString()));
        }

        private ConfigurationDataSet Load(string tableName, string columnName, IEnumerable<string> values)
        {
            var result = new ConfigurationDataSet { EnforceConstraints = false };
            lock (ConfigurationDatasetCacheLock)
            {
                CopyRows(ConfigurationDataSetCache.Tables[tableName], result, columnName, values);
            }
            return result;
        }

        /// <summary>
        /// The values of one column of the cached rows whose key column holds one of the keys (all
        /// rows when no key column is given).
        /// </summary>
        private List<string> Ids(string tableName, string keyColumnName, string valueColumnName, params string[] keys)
        {
            var result = new List<string>();
            lock (ConfigurationDatasetCacheLock)
            {
                DataTable table = ConfigurationDataSetCache.Tables[tableName];
                if (table == null || !table.Columns.Contains(valueColumnName) || (keyColumnName != null && !table.Columns.Contains(keyColumnName)))
                {
                    return result;
                }
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && (keyColumnName == null || keys.Any(key => SameId(row[keyColumnName], key))))
                    {
                        result.Add(Convert.ToString(row[valueColumnName]));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the rows of a cached table into the same table of the result, all of them or only
        /// those whose column holds one of the values. A table without that column gives no rows.
        /// </summary>
        private static void CopyRows(DataTable source, DataSet result, string columnName, IEnumerable<string> values)
        {
            DataTable target = source == null ? null : result.Tables[source.TableName];
            if (target == null || (columnName != null && !source.Columns.Contains(columnName)))
            {
                return;
            }
            string[] wanted = values?.ToArray();
            foreach (DataRow row in source.Rows)
            {
                if (row.RowState != DataRowState.Deleted && (columnName == null || wanted.Any(value => SameId(row[columnName], value))))
                {
                    target.ImportRow(row);
                }
            }
        }

        /// <summary>
        /// Ids are kept as text in the data sets, in either case.
        /// </summary>
        private static bool SameId(object cell, string value)
        {
            return string.Equals(Convert.ToString(cell), value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
