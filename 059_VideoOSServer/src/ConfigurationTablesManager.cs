/*
 * Builds and holds the set of table adapters used to read and write the configuration data set,
 * and pushes shared settings onto them as a group. A factory method creates each adapter, stores
 * it in the matching TableAdapterManager property and records the same instance in a private list.
 * SetConnection, SetUserSid, ClearUserSid, Encrypt and Decrypt then walk that list in registration
 * order. Only the adapters that implement the optional user-context or encryption interfaces are
 * touched by those calls. SetUserSid and ClearUserSid must alternate, and the sid field guards
 * that order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters;

namespace VideoOS.Server
{
    /// <summary>
    /// Class that encapsulates a <see cref="TableAdapterManager"/> for the <see cref="ConfigurationDataSet"/>. Used to read table data 
    /// from and write data for the configuration schema.
    /// </summary>
    internal sealed class ConfigurationTablesManager
    {
        /// <summary>
        /// Every adapter created by a factory method, in creation order, which is also the order
        /// all group operations visit them. After Create it also holds five adapters that are not
        /// assigned to any TableAdapterManager property, so this list, not the manager, is the full
        /// set reached by SetConnection, the sid calls and encryption.
        /// </summary>
        private List<ITableAdapter> tableAdapters;
        /// <summary>
        /// Non-null exactly between a successful SetUserSid and the matching ClearUserSid. Both
        /// methods check it to enforce that they are called in turn.
        /// </summary>
        private string currentSid;

        /// <summary>
        /// Access to the manager for the tables.
        /// </summary>
        public TableAdapterManager TableAdapterManager { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public ConfigurationTablesManager()
        {
            // An instance built directly with this public constructor starts with an empty list,
            // so SetConnection, the sid methods, Encrypt and Decrypt do nothing until adapters are
            // added through Create or CreateForcedUpdater.
            tableAdapters = new List<ITableAdapter>();

            // The manager starts with no adapter properties assigned; the factory methods fill
            // them in.
            TableAdapterManager = new TableAdapterManager();
        }

        /// <summary>
        /// Gets all table adapters.
        /// </summary>
        public ICollection<ITableAdapter> AllAdapters
        {
            // Returns the backing list itself rather than a copy, so adapters a caller adds or
            // removes through this collection change what the group operations reach.
            get { return tableAdapters; }
        }

        /// <summary>
        /// Set the current user sid for all table adapters.
        /// </summary>
        /// <param name="sid">The sid to set.</param>
        public void SetUserSid(string sid)
        {
            // Null is checked before emptiness so that null raises ArgumentNullException while an
            // empty string raises ArgumentException.
            if (sid == null)
            {
                throw new ArgumentNullException("sid");
            }
            if (string.IsNullOrEmpty(sid))
            {
                throw new ArgumentException("No security identifier was specified.", "sid");
            }
            // A second SetUserSid without an intervening ClearUserSid throws, even when the same
            // sid is passed again. The previous sid stays in force on the adapters in that case.
            if (currentSid != null)
            {
                throw new InvalidOperationException("The current sid value has not been cleared after the last use of the table adapter.");
            }

            // Recorded before any adapter is visited. If an adapter throws partway through the
            // loop, the manager still counts as holding a sid, so ClearUserSid must be called
            // before SetUserSid will succeed again.
            currentSid = sid;

            // Adapters that do not implement IUserContextAdapter are skipped without error, so the
            // sid reaches only those that opt in.
            foreach (ITableAdapter tableAdapter in AllAdapters)
            {
                if (tableAdapter is IUserContextAdapter userTableAdapter)
                {
                    userTableAdapter.SetUserSid(sid);
                }
            }
        }

        /// <summary>
        /// Clears the user sid in all table adapters.
        /// </summary>
        public void ClearUserSid()
        {
            // Calling ClearUserSid twice in a row, or before any SetUserSid, throws here because
            // the guard field is already null.
            if (currentSid == null)
            {
                throw new InvalidOperationException("There is no current sid.");
            }

            // Cleared before the adapters are visited, so a failure in one adapter's ClearUserSid
            // still leaves the manager ready for a new SetUserSid, while later adapters in the
            // list keep the old sid.
            currentSid = null;

            foreach (ITableAdapter tableAdapter in AllAdapters)
            {
                if (tableAdapter is IUserContextAdapter userTableAdapter)
                {
                    userTableAdapter.ClearUserSid();
                }
            }
        }

        /// <summary>
        /// Create new instance of <see cref="TableAdapterManager"/> for the configuration data set.
        /// </summary>
        public static ConfigurationTablesManager Create(SqlConnection connection)
        {
            // Builds the standard adapter set first and only then assigns the connection, because
            // SetConnection reaches only adapters already in the list; swapping the two steps
            // would leave every adapter without a connection.
            ConfigurationTablesManager result = Create();

            // The same connection object is handed to every adapter, so all of them share it.
            result.SetConnection(connection);

            return result;
        }


        /// <summary>
        /// Create new instance of <see cref="TableAdapterManager"/> for the configuration data set.
        /// </summary>
        public static ConfigurationTablesManager Create()
        {
            // Uses the standard adapter types, except for device groups, which use a sorted-update
            // type. Compare CreateForcedUpdater, which uses forcing types for most tables.
            ConfigurationTablesManager result = new ConfigurationTablesManager();

            using (var dataSet = new ConfigurationDataSet())
            {
                // Each adapter is first stored in its TableAdapterManager property and then read
                // back from that property into the list, so the manager and the list refer to the
                // same instance. Settings applied through the list are therefore visible to the
                // manager.
                result.TableAdapterManager.CompressorsTableAdapter = new CompressorsTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.CompressorsTableAdapter);
                result.TableAdapterManager.DeviceDataDistributionTableAdapter = new DeviceDataDistributionTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceDataDistributionTableAdapter);
                result.TableAdapterManager.DevicePrivacyMaskTableAdapter = new DevicePrivacyMaskTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DevicePrivacyMaskTableAdapter);
                result.TableAdapterManager.DevicesTableAdapter = new DevicesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DevicesTableAdapter);
                result.TableAdapterManager.DeviceTrackTableAdapter = new DeviceTrackTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceTrackTableAdapter);
                result.TableAdapterManager.DeviceTrackDefinitionTableAdapter = new DeviceTrackDefinitionTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceTrackDefinitionTableAdapter);
                // The only slot here whose assigned type does not carry the property's plain name.
                // The instance is still stored in the DeviceGroupsTableAdapter property and added
                // to the list like the others.
                result.TableAdapterManager.DeviceGroupsTableAdapter = new DeviceGroupsTableAdapterWithSortedUpdate();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceGroupsTableAdapter);
                result.TableAdapterManager.DeviceGroupMembersTableAdapter = new DeviceGroupMembersTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceGroupMembersTableAdapter);
                result.TableAdapterManager.DeviceLinksTableAdapter = new DeviceLinksTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceLinksTableAdapter);
                result.TableAdapterManager.RegisteredServersTableAdapter = new RegisteredServersTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RegisteredServersTableAdapter);
                result.TableAdapterManager.EventTypesTableAdapter = new EventTypesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.EventTypesTableAdapter);
                result.TableAdapterManager.ExternalPluginsTableAdapter = new ExternalPluginsTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ExternalPluginsTableAdapter);
                result.TableAdapterManager.HardwareDriverRecorderTableAdapter = new HardwareDriverRecorderTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareDriverRecorderTableAdapter);
                result.TableAdapterManager.HardwareTableAdapter = new HardwareTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareTableAdapter);
                result.TableAdapterManager.HardwareBlockTableAdapter = new HardwareBlockTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareBlockTableAdapter);
                result.TableAdapterManager.HardwareDefinitionTableAdapter = new HardwareDefinitionTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareDefinitionTableAdapter);
                result.TableAdapterManager.LicenseTableAdapter = new LicenseTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.LicenseTableAdapter);
                result.TableAdapterManager.MatrixTableAdapter = new MatrixTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.MatrixTableAdapter);
                result.TableAdapterManager.NotificationProfilesTableAdapter = new NotificationProfilesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationProfilesTableAdapter);
                result.TableAdapterManager.NotificationSettingsTableAdapter = new NotificationSettingsTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationSettingsTableAdapter);
                result.TableAdapterManager.NotificationTypesTableAdapter = new NotificationTypesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationTypesTableAdapter);
                result.TableAdapterManager.PatrollingProfilesTableAdapter = new PatrollingProfilesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.PatrollingProfilesTableAdapter);
                result.TableAdapterManager.RecordersTableAdapter = new RecordersTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordersTableAdapter);
                // The three recording server service adapters are also the standard types in
                // CreateForcedUpdater, so they behave the same under both factory methods.
                result.TableAdapterManager.RecordingServerServiceRecorderTableAdapter = new RecordingServerServiceRecorderTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceRecorderTableAdapter);
                result.TableAdapterManager.RecordingServerServiceTableAdapter = new RecordingServerServiceTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceTableAdapter);
                result.TableAdapterManager.RecordingServerServiceConfigurableTableAdapter = new RecordingServerServiceConfigurableTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceConfigurableTableAdapter);
                result.TableAdapterManager.RecorderPluginDeviceTableAdapter = new RecorderPluginDeviceTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecorderPluginDeviceTableAdapter);
                result.TableAdapterManager.RecorderPluginsTableAdapter = new RecorderPluginsTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecorderPluginsTableAdapter);
                result.TableAdapterManager.RegisteredDeviceTypesTableAdapter = new RegisteredDeviceTypesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RegisteredDeviceTypesTableAdapter);
                result.TableAdapterManager.RulesTableAdapter = new RulesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RulesTableAdapter);
                result.TableAdapterManager.RuleVariablesTableAdapter = new RuleVariablesTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RuleVariablesTableAdapter);
                result.TableAdapterManager.SystemSettingsTableAdapter = new SystemSettingsTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.SystemSettingsTableAdapter);
                result.TableAdapterManager.TimeProfileTableAdapter = new TimeProfileTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.TimeProfileTableAdapter);
                result.TableAdapterManager.RecordingStorageDeviceTableAdapter = new RecordingStorageDeviceTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingStorageDeviceTableAdapter);
                result.TableAdapterManager.RecordingStorageTableAdapter = new RecordingStorageTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingStorageTableAdapter);
                result.TableAdapterManager.ArchiveStorageTableAdapter = new ArchiveStorageTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ArchiveStorageTableAdapter);
                // From here to the end of the group, the same six standard types are also used
                // unchanged in CreateForcedUpdater.
                result.TableAdapterManager.HostingServerTableAdapter = new HostingServerTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HostingServerTableAdapter);
                result.TableAdapterManager.HostedHardwareTableAdapter = new HostedHardwareTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HostedHardwareTableAdapter);
                result.TableAdapterManager.DRARIVELObjectTableAdapter = new DRARIVELObjectTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DRARIVELObjectTableAdapter);
                result.TableAdapterManager.ServerGroupTableAdapter = new ServerGroupTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ServerGroupTableAdapter);
                result.TableAdapterManager.ServerGroupMembershipTableAdapter = new ServerGroupMembershipTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ServerGroupMembershipTableAdapter);
                result.TableAdapterManager.AudioMessageTableAdapter = new AudioMessageTableAdapter();
                // At this point the list holds 42 adapters, one for each TableAdapterManager
                // property assigned above.
                result.tableAdapters.Add(result.TableAdapterManager.AudioMessageTableAdapter);

                //
                // Other adapters, not handled by the above group.
                //
                RecorderInfoTableAdapter recorderInfoTableAdapter = new RecorderInfoTableAdapter();
                // These five adapters are added to the list only and never assigned to a
                // TableAdapterManager property. They still receive the connection, the sid and the
                // encryption calls through the list.
                result.tableAdapters.Add(recorderInfoTableAdapter);
                FailoverInfoTableAdapter failoverInfoTableAdapter = new FailoverInfoTableAdapter();
                result.tableAdapters.Add(failoverInfoTableAdapter);
                DeviceTrackEvidenceLockTableAdapter deviceTrackEvidenceLockTableAdapter = new DeviceTrackEvidenceLockTableAdapter();
                result.tableAdapters.Add(deviceTrackEvidenceLockTableAdapter);
                DeviceRestrictedMediaTableAdapter deviceRestrictedMediaTableAdapter = new DeviceRestrictedMediaTableAdapter();
                result.tableAdapters.Add(deviceRestrictedMediaTableAdapter);
                DeviceTrackInfoTableAdapter deviceTrackInfoTableAdapter = new DeviceTrackInfoTableAdapter();
                result.tableAdapters.Add(deviceTrackInfoTableAdapter);
            }
            // The returned manager has 47 adapters in its list but no connection set; callers
            // using this overload must call SetConnection themselves before any adapter touches
            // the database.
            return result;
        }

        /// <summary>
        /// Sets a open <see cref="SqlConnection"/> on all table adapters.
        /// </summary>
        public void SetConnection(SqlConnection connection)
        {
            // Assigns whatever is passed, including null, to every listed adapter. This class
            // neither opens nor disposes the connection, so its lifetime stays with the caller.
            foreach (ITableAdapter tableAdapter in tableAdapters)
            {
                tableAdapter.Connection = connection;
            }
        }

        /// <summary>
        /// Lets each adapter implementing ITableAdapterEncryption encrypt its own part of the data
        /// set in place, in list order, with the same encryption instance. Unlike Decrypt, it does
        /// not call AcceptChanges, so the encrypted values remain pending changes in the data set.
        /// </summary>
        public void Encrypt(ConfigurationDataSet ds, ISymmetricEncryption symmetricEncryption)
        {
            foreach (var tableAdapter in tableAdapters)
            {
                if (tableAdapter is ITableAdapterEncryption encryption)
                    encryption.Encrypt(ds, symmetricEncryption);
            }
        }

        /// <summary>
        /// Mirrors Encrypt: each adapter implementing ITableAdapterEncryption decrypts its own part
        /// of the data set in place; adapters without that interface leave their tables untouched.
        /// </summary>
        public void Decrypt(ConfigurationDataSet ds, ISymmetricEncryption symmetricEncryption)
        {
            foreach (var tableAdapter in tableAdapters)
            {
                if (tableAdapter is ITableAdapterEncryption encryption)
                    encryption.Decrypt(ds, symmetricEncryption);
            }
            // AcceptChanges commits every pending row change in the data set, so the values
            // written by decryption are marked unchanged. A later update through the adapters will
            // not treat them as edits, and any changes made before Decrypt are committed along
            // with them.
            ds.AcceptChanges();
        }

        /// <summary>
        /// Create new TableAdapterManager with forcing table adapters.
        /// </summary>
        public static ConfigurationTablesManager CreateForcedUpdater()
        {
            // Like Create, but most slots receive a type with the Force suffix. Nine slots keep
            // the same standard types used by Create, and none of Create's five list-only adapters
            // is added.
            ConfigurationTablesManager result = new ConfigurationTablesManager();

            using (var dataSet = new ConfigurationDataSet())
            {
                // Each forcing adapter is stored in the same TableAdapterManager property that
                // Create fills and is added to the list in the same order. Code that uses the
                // manager's properties therefore works the same with either factory.
                result.TableAdapterManager.CompressorsTableAdapter = new CompressorsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.CompressorsTableAdapter);
                result.TableAdapterManager.DeviceDataDistributionTableAdapter = new DeviceDataDistributionTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceDataDistributionTableAdapter);
                result.TableAdapterManager.DevicePrivacyMaskTableAdapter = new DevicePrivacyMaskTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DevicePrivacyMaskTableAdapter);
                result.TableAdapterManager.DevicesTableAdapter = new DevicesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DevicesTableAdapter);
                result.TableAdapterManager.DeviceTrackTableAdapter = new DeviceTrackTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceTrackTableAdapter);
                result.TableAdapterManager.DeviceTrackDefinitionTableAdapter = new DeviceTrackDefinitionTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceTrackDefinitionTableAdapter);
                // Device groups get a forcing type here instead of the sorted-update type used by
                // Create.
                result.TableAdapterManager.DeviceGroupsTableAdapter = new DeviceGroupsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceGroupsTableAdapter);
                result.TableAdapterManager.DeviceGroupMembersTableAdapter = new DeviceGroupMembersTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceGroupMembersTableAdapter);
                result.TableAdapterManager.DeviceLinksTableAdapter = new DeviceLinksTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.DeviceLinksTableAdapter);
                result.TableAdapterManager.RegisteredServersTableAdapter = new RegisteredServersTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RegisteredServersTableAdapter);
                result.TableAdapterManager.EventTypesTableAdapter = new EventTypesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.EventTypesTableAdapter);
                result.TableAdapterManager.ExternalPluginsTableAdapter = new ExternalPluginsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.ExternalPluginsTableAdapter);
                result.TableAdapterManager.HardwareDriverRecorderTableAdapter = new HardwareDriverRecorderTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareDriverRecorderTableAdapter);
                result.TableAdapterManager.HardwareTableAdapter = new HardwareTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareTableAdapter);
                result.TableAdapterManager.HardwareBlockTableAdapter = new HardwareBlockTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareBlockTableAdapter);
                result.TableAdapterManager.HardwareDefinitionTableAdapter = new HardwareDefinitionTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.HardwareDefinitionTableAdapter);
                result.TableAdapterManager.LicenseTableAdapter = new LicenseTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.LicenseTableAdapter);
                result.TableAdapterManager.MatrixTableAdapter = new MatrixTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.MatrixTableAdapter);
                result.TableAdapterManager.NotificationProfilesTableAdapter = new NotificationProfilesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationProfilesTableAdapter);
                result.TableAdapterManager.NotificationSettingsTableAdapter = new NotificationSettingsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationSettingsTableAdapter);
                result.TableAdapterManager.NotificationTypesTableAdapter = new NotificationTypesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.NotificationTypesTableAdapter);
                result.TableAdapterManager.PatrollingProfilesTableAdapter = new PatrollingProfilesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.PatrollingProfilesTableAdapter);
                result.TableAdapterManager.RecordersTableAdapter = new RecordersTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RecordersTableAdapter);
                // These three recording server service slots keep the standard types, so both
                // factory methods treat them alike.
                result.TableAdapterManager.RecordingServerServiceRecorderTableAdapter = new RecordingServerServiceRecorderTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceRecorderTableAdapter);
                result.TableAdapterManager.RecordingServerServiceTableAdapter = new RecordingServerServiceTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceTableAdapter);
                result.TableAdapterManager.RecordingServerServiceConfigurableTableAdapter = new RecordingServerServiceConfigurableTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingServerServiceConfigurableTableAdapter);
                result.TableAdapterManager.RecorderPluginDeviceTableAdapter = new RecorderPluginDeviceTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RecorderPluginDeviceTableAdapter);
                result.TableAdapterManager.RecorderPluginsTableAdapter = new RecorderPluginsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RecorderPluginsTableAdapter);
                result.TableAdapterManager.RegisteredDeviceTypesTableAdapter = new RegisteredDeviceTypesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RegisteredDeviceTypesTableAdapter);
                result.TableAdapterManager.RulesTableAdapter = new RulesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RulesTableAdapter);
                result.TableAdapterManager.RuleVariablesTableAdapter = new RuleVariablesTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RuleVariablesTableAdapter);
                result.TableAdapterManager.SystemSettingsTableAdapter = new SystemSettingsTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.SystemSettingsTableAdapter);
                result.TableAdapterManager.TimeProfileTableAdapter = new TimeProfileTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.TimeProfileTableAdapter);
                result.TableAdapterManager.RecordingStorageDeviceTableAdapter = new RecordingStorageDeviceTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingStorageDeviceTableAdapter);
                result.TableAdapterManager.RecordingStorageTableAdapter = new RecordingStorageTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.RecordingStorageTableAdapter);
                result.TableAdapterManager.ArchiveStorageTableAdapter = new ArchiveStorageTableAdapterForce();
                result.tableAdapters.Add(result.TableAdapterManager.ArchiveStorageTableAdapter);
                // The last six slots also keep the standard types used by Create.
                result.TableAdapterManager.HostingServerTableAdapter = new HostingServerTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HostingServerTableAdapter);
                result.TableAdapterManager.HostedHardwareTableAdapter = new HostedHardwareTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.HostedHardwareTableAdapter);
                result.TableAdapterManager.DRARIVELObjectTableAdapter = new DRARIVELObjectTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.DRARIVELObjectTableAdapter);
                result.TableAdapterManager.ServerGroupTableAdapter = new ServerGroupTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ServerGroupTableAdapter);
                result.TableAdapterManager.ServerGroupMembershipTableAdapter = new ServerGroupMembershipTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.ServerGroupMembershipTableAdapter);
                result.TableAdapterManager.AudioMessageTableAdapter = new AudioMessageTableAdapter();
                result.tableAdapters.Add(result.TableAdapterManager.AudioMessageTableAdapter);
            }
            // The list here holds the 42 adapters assigned to TableAdapterManager properties and
            // nothing else. SetConnection, the sid calls and encryption on this manager never
            // reach the five list-only adapters that Create adds, and no connection is set until
            // the caller calls SetConnection.
            return result;
        }
    }
}
