/*
 * Maps configuration data set table names to the table adapter types that serve them, and creates
 * adapter instances on request. The map is built once, from the table names of a temporary
 * ConfigurationDataSet, when the class is first used. Callers ask for adapters by table name, or
 * for every registered table, filtered by an interface type T. Each matching type is created
 * through Activator, and names or types that do not qualify are skipped silently, so the result
 * can be shorter than the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters;

namespace VideoOS.Server
{
    internal sealed class TableAdapterTypeManager
    {
        /// <summary>
        /// Filled by the static initializer and only read afterwards. It uses the default ordinal,
        /// case-sensitive string comparer, so requested names must match the data set's table names
        /// exactly.
        /// </summary>
        private static Dictionary<string, Type> _tableAdapterTypes = InitializeTableAdapterTypes();

        private static Dictionary<string, Type> InitializeTableAdapterTypes()
        {
            // The data set is created only to read each typed table's TableName, so the keys
            // follow the data set's own naming. It is disposed as soon as the dictionary is built.
            using (ConfigurationDataSet dataSet = new ConfigurationDataSet())
            {
                // The collection initializer calls Add for each entry, so a repeated table name
                // would throw ArgumentException. Thrown here, that surfaces as a
                // TypeInitializationException on first use of the class.
                return new Dictionary<string, Type>
                {
                    {dataSet.Compressors.TableName, typeof(CompressorsTableAdapter)},
                    {dataSet.DeviceDataDistribution.TableName, typeof(DeviceDataDistributionTableAdapter)},
                    {dataSet.DeviceTrackEvidenceLock.TableName, typeof(DeviceTrackEvidenceLockTableAdapter)},
                    {dataSet.DeviceRestrictedMedia.TableName, typeof(DeviceRestrictedMediaTableAdapter)},
                    {dataSet.DeviceTrackInfo.TableName, typeof(DeviceTrackInfoTableAdapter)},
                    {dataSet.DeviceTrack.TableName, typeof(DeviceTrackTableAdapter)},
                    {dataSet.DeviceTrackDefinition.TableName, typeof(DeviceTrackDefinitionTableAdapter)},
                    {dataSet.Devices.TableName, typeof(DevicesTableAdapter)},
                    {dataSet.DeviceGroups.TableName, typeof(DeviceGroupsTableAdapterWithSortedUpdate)},
                    {dataSet.DeviceGroupMembers.TableName, typeof(DeviceGroupMembersTableAdapter)},
                    {dataSet.DeviceLinks.TableName, typeof(DeviceLinksTableAdapter)},
                    {dataSet.DevicePrivacyMask.TableName, typeof(DevicePrivacyMaskTableAdapter)},
                    {dataSet.RegisteredServers.TableName, typeof(RegisteredServersTableAdapter)},
                    {dataSet.EventTypes.TableName, typeof(EventTypesTableAdapter)},
                    {dataSet.ExternalPlugins.TableName, typeof(ExternalPluginsTableAdapter)},
                    {dataSet.HardwareDriverRecorder.TableName, typeof(HardwareDriverRecorderTableAdapter)},
                    {dataSet.Hardware.TableName, typeof(HardwareTableAdapter)},
                    {dataSet.HardwareBlock.TableName, typeof(HardwareBlockTableAdapter)},
                    {dataSet.HardwareDefinition.TableName, typeof(HardwareDefinitionTableAdapter)},
                    {dataSet.License.TableName, typeof(LicenseTableAdapter)},
                    {dataSet.Matrix.TableName, typeof(MatrixTableAdapter)},
                    {dataSet.NotificationProfiles.TableName, typeof(NotificationProfilesTableAdapter)},
                    {dataSet.NotificationSettings.TableName, typeof(NotificationSettingsTableAdapter)},
                    {dataSet.NotificationTypes.TableName, typeof(NotificationTypesTableAdapter)},
                    {dataSet.PatrollingProfiles.TableName, typeof(PatrollingProfilesTableAdapter)},
                    {dataSet.Recorders.TableName, typeof(RecordersTableAdapter)},
                    {dataSet.RecordingServerServiceRecorder.TableName, typeof(RecordingServerServiceRecorderTableAdapter)},
                    {dataSet.RecordingServerService.TableName, typeof(RecordingServerServiceTableAdapter)},
                    {dataSet.RecordingServerServiceConfigurable.TableName, typeof(RecordingServerServiceConfigurableTableAdapter)},
                    {dataSet.RecorderPluginDevice.TableName, typeof(RecorderPluginDeviceTableAdapter)},
                    {dataSet.RecorderPlugins.TableName, typeof(RecorderPluginsTableAdapter)},
                    {dataSet.RegisteredDeviceTypes.TableName, typeof(RegisteredDeviceTypesTableAdapter)},
                    {dataSet.Rules.TableName, typeof(RulesTableAdapter)},
                    {dataSet.RuleVariables.TableName, typeof(RuleVariablesTableAdapter)},
                    {dataSet.SystemSettings.TableName, typeof(SystemSettingsTableAdapter)},
                    {dataSet.TimeProfile.TableName, typeof(TimeProfileTableAdapter)},
                    {dataSet.RecordingStorageDevice.TableName, typeof(RecordingStorageDeviceTableAdapter)},
                    {dataSet.RecordingStorage.TableName, typeof(RecordingStorageTableAdapter)},
                    {dataSet.ArchiveStorage.TableName, typeof(ArchiveStorageTableAdapter)},
                    {dataSet.HostingServer.TableName, typeof(HostingServerTableAdapter)},
                    {dataSet.HostedHardware.TableName, typeof(HostedHardwareTableAdapter)},
                    {dataSet.DRARIVELObject.TableName, typeof(DRARIVELObjectTableAdapter)},
                    {dataSet.ServerGroup.TableName, typeof(ServerGroupTableAdapter)},
                    {dataSet.ServerGroupMembership.TableName, typeof(ServerGroupMembershipTableAdapter)},
                    {dataSet.AudioMessage.TableName, typeof(AudioMessageTableAdapter)},
                    {dataSet.RecorderInfo.TableName, typeof(RecorderInfoTableAdapter)},
                    {dataSet.FailoverInfo.TableName, typeof(FailoverInfoTableAdapter)},
                    {dataSet.DriverNumbers.TableName, typeof(DriverNumbersTableAdapter)}
                };
            }
        }

        /// <summary>
        /// Requests every registered table name, taken in the dictionary's enumeration order, and
        /// then applies the same filtering as the overload below.
        /// </summary>
        public static T[] CreateTableAdapters<T>() where T : class
        {
            return CreateTableAdapters<T>(_tableAdapterTypes.Keys.ToArray());
        }

        /// <summary>
        /// A null or empty tableNames gives an empty array, never null. A name listed twice yields
        /// two separate instances. For example, {"Devices", "Unknown"} with an interface that
        /// DevicesTableAdapter implements returns one adapter.
        /// </summary>
        public static T[] CreateTableAdapters<T>(string[] tableNames) where T : class
        {
            List<T> tableAdapterList = new List<T>();
            if (tableNames != null && tableNames.Length > 0)
            {
                foreach (string tableName in tableNames)
                {
                    Type tableAdapterType;
                    // GetInterfaces lists only interfaces, including inherited ones, so a class
                    // type for T never matches and every lookup would be skipped.
                    if (_tableAdapterTypes.TryGetValue(tableName, out tableAdapterType) && tableAdapterType.GetInterfaces().Contains(typeof(T)))
                    {
                        // Activator needs a public parameterless constructor, and any exception it
                        // throws is not caught here. The "as" cast yields null instead of
                        // throwing, and the check below drops such a result.
                        T tableAdapter = Activator.CreateInstance(tableAdapterType) as T;
                        if (tableAdapter != null)
                        {
                            tableAdapterList.Add(tableAdapter);
                        }
                    }
                }
            }
            // Always returns a new array, which is empty when nothing matched.
            return tableAdapterList.ToArray();
        }
    }
}
