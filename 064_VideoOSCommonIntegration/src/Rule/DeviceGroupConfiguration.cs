/*
 * Keeps a private copy of the device group tables and answers hierarchy queries over it: which
 * groups hold a device, which groups sit above or below a group, and which devices a group
 * contains, directly or through nested groups. Groups form a tree through a parent group id
 * column, and memberships are rows pairing a group id with a device id. SetConfiguration loads the
 * copy and must run before any query or update, because the tables start out null.
 * UpdateConfiguration applies incremental group and membership changes to the copy and raises
 * member events. Every read and write takes the same lock on the instance.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Data;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes when a device group's memberships change.
    /// </summary>
    internal sealed class DeviceGroupMemberChangeEventArgs : System.EventArgs
    {
        private Guid deviceGroupId;
        private Guid deviceId;

        /// <summary>
        /// Creates a new <see cref="DeviceGroupMemberChangeEventArgs"/> object.
        /// </summary>
        /// <param name="deviceGroupId">Device group id.</param>
        /// <param name="deviceId">Device id.</param>
        public DeviceGroupMemberChangeEventArgs(Guid deviceGroupId, Guid deviceId)
        {
            this.deviceGroupId = deviceGroupId;
            this.deviceId = deviceId;
        }

        /// <summary>
        /// Gets the group Id.
        /// </summary>
        /// <value>The group Id.</value>
        public Guid DeviceGroupId
        {
            get { return deviceGroupId; }
        }

        /// <summary>
        /// Gets the device Id.
        /// </summary>
        /// <value>The device Id.</value>
        public Guid DeviceId
        {
            get { return deviceId; }
        }
    }
    
    /// <summary>
    /// Provides access to parts of the rule engine's
    /// current configuration.
    /// </summary>
    public sealed class DeviceGroupConfiguration : IGroupConfiguration
    {
        /// <summary>
        /// Both events are raised inside UpdateConfiguration while the instance lock is held. A
        /// handler on the same thread may call the Find methods because the lock is re-entrant,
        /// while queries from other threads wait until the update ends.
        /// </summary>
        internal event DeviceGroupChangeEventHandler DeviceGroupMemberAdded;
        internal event DeviceGroupChangeEventHandler DeviceGroupMemberDeleted;

        private void OnDeviceGroupMemberAdded(DeviceGroupMemberChangeEventArgs e)
        {
            if (DeviceGroupMemberAdded != null)
                DeviceGroupMemberAdded(this, e);
        }

        private void OnDeviceGroupMemberDeleted(DeviceGroupMemberChangeEventArgs e)
        {
            if (DeviceGroupMemberDeleted != null)
                DeviceGroupMemberDeleted(this, e);
        }

        /// <summary>
        /// Working copies of the member and group tables, searched through the typed Find methods
        /// on their primary keys; both are null until SetConfiguration runs.
        /// </summary>
        private VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersDataTable deviceGroupMembers;
        private VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable deviceGroups;

        /// <summary>
        /// Creates a new <see cref="DeviceGroupConfiguration"/> object.
        /// </summary>
        public DeviceGroupConfiguration()
        {
            deviceGroupMembers = null;
            deviceGroups = null;
        }

        public void SetConfiguration(VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataset)
        {
            lock (this)
            {
                // Copy duplicates structure and rows, so later edits to the passed dataset do not
                // reach these tables; after this, only UpdateConfiguration changes them.
                this.deviceGroupMembers = (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersDataTable)dataset.DeviceGroupMembers.Copy();
                this.deviceGroups = (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable)dataset.DeviceGroups.Copy();
            }
        }
        /// <summary>
        /// Finds the ancestor device groups for a specific device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>An array of group identifiers.</returns>
        public Guid[] FindAncestorGroupsByDevice(Guid deviceId)
        {
            // Results keep insertion order: for each membership row of the device, first the group
            // itself, then its chain of parents.
            ArrayList arrayList = new ArrayList();
            //find all groups containing this device
            lock (this)
            {
                string propagantFilter = String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'",
                                                       VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, deviceId);
                // Example: device D belongs to group G, whose parent P has no parent; G's row adds
                // G, then the walk adds P, giving [G, P].
                foreach (DataRow row in deviceGroupMembers.Select(propagantFilter))
                {
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow deviceGRow = (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow)row;
                    Guid deviceGroupId = new Guid(deviceGRow.IDDeviceGroup);
                    if (!arrayList.Contains(deviceGroupId))
                        arrayList.Add(deviceGroupId);

                    FindAncestorGroupsByGroup(deviceGroupId.ToString(), arrayList);
                }

                // An unknown device matches no rows and yields an empty array.
                return (Guid[])arrayList.ToArray(typeof(Guid));
            }
        }

        /// <summary>
        /// Finds all immediate member devices of a specific device group, without recursion into nested groups.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns>An array of device identifiers.</returns>
        public Guid[] FindChildDevicesByGroup(Guid deviceGroupId)
        {
            ArrayList arrayList = new ArrayList();
            ArrayList resultList = new ArrayList();
            //find all groups amongst propagant device groups
            lock (this)
            {
                FindDescendantGroupsByGroup(deviceGroupId.ToString(), arrayList);

                // Only rows whose group id equals the given group are read, so devices held only
                // by nested groups are not returned.
                string propagantFilter = String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'",
                                                       VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, deviceGroupId);
                //add the devices that are in these groups
                foreach (DataRow row in deviceGroupMembers.Select(propagantFilter))
                {
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow deviceGroupMemberRow = (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow)row;
                    Guid deviceId = new Guid(deviceGroupMemberRow.IDDevice);
                    // Duplicates are dropped by a linear Contains check, which keeps the
                    // first-seen order.
                    if (!resultList.Contains(deviceId))
                        resultList.Add(deviceId);
                }

                return (Guid[])resultList.ToArray(typeof(Guid));
            }
        }

        /// <summary>
        /// Finds all immediate member devices of a specific device group, including all devices in nested groups.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns>An array of device identifiers.</returns>
        public Guid[] FindAllDescendantDevicesByGroup(Guid deviceGroupId)
        {
            ArrayList arrayList = new ArrayList();
            ArrayList resultList = new ArrayList();
            //find all groups amongst propagant device groups
            lock (this)
            {
                // Fills arrayList with every nested group id below the given one, depth first.
                FindDescendantGroupsByGroup(deviceGroupId.ToString(), arrayList);

                //add the devices that are in these groups
                StringBuilder filter = new StringBuilder(arrayList.Count + 10);
                filter.Append(ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup);
                filter.AppendFormat(" IN ('{0}'", deviceGroupId.ToString());
                foreach (Guid id in arrayList)
                {
                    filter.AppendFormat(", '{0}'", id.ToString());
                }
                filter.Append(")");

                foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow row in deviceGroupMembers.Select(filter.ToString()))
                {
                    Guid deviceId = new Guid(row.IDDevice);
                    // A device held by several of these groups is returned once.
                    if (!resultList.Contains(deviceId))
                        resultList.Add(deviceId);
                }

                return (Guid[])resultList.ToArray(typeof(Guid));
            }
        }

        /// <summary>
        /// Finds the ancestor device groups for a specific device group.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns>An array of group identifiers.</returns>
        public Guid[] FindAncestorGroupsByGroup(Guid deviceGroupId)
        {
            ArrayList arrayList = new ArrayList();
            // The result lists the parent, then the grandparent and so on up to the root, and
            // leaves out the group itself.
            FindAncestorGroupsByGroup(deviceGroupId.ToString(), arrayList);
            return (Guid[])arrayList.ToArray(typeof(Guid));
        }

        private void FindAncestorGroupsByGroup(string deviceGroupId, ArrayList deviceGroupIdList)
        {
            lock (this)
            {
                //find all ancestor groups recursively
                VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow deviceGroupsRow = deviceGroups.FindByIDDeviceGroup(deviceGroupId);
                while (deviceGroupsRow != null)
                {
                    // A row with a null parent is a root, so the walk stops there.
                    if (deviceGroupsRow.IsIDParentDeviceGroupNull())
                        break;

                    deviceGroupIdList.Add(new Guid(deviceGroupsRow.IDParentDeviceGroup));
                    // Each step looks up the parent's own row; if the parent id has no row, the
                    // walk ends after that id has been added.
                    deviceGroupsRow = deviceGroups.FindByIDDeviceGroup(deviceGroupsRow.IDParentDeviceGroup);
                }
            }
        }

        /// <summary>
        /// Finds the descendant device groups for a specific device group.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns>An array of group identifiers.</returns>
        public Guid[] FindAllDescendantGroupsByGroup(Guid deviceGroupId)
        {
            ArrayList arrayList = new ArrayList();
            // Results are depth first: each child is followed by all of its descendants before the
            // next child comes. The group itself is not included.
            FindDescendantGroupsByGroup(deviceGroupId.ToString(), arrayList);
            return (Guid[])arrayList.ToArray(typeof(Guid));
        }

        private void FindDescendantGroupsByGroup(string deviceGroupId, ArrayList deviceGroupIdList)
        {
            lock (this)
            {
                // Direct children are the rows whose parent group column equals this id.
                string propagantFilter = String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'",
                                                       VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames.DeviceGroups.IDParentDeviceGroup, deviceGroupId);

                //find all descendant groups recursively
                //due to the readonly behavior of the DataRelation property 'Nested',
                //strong data-typed methods cannot be used to retrieve children rows
                //instead, a homemade style of retrieval based on ordinary data row objects applies

                VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow[] rows =
                    (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow[])deviceGroups.Select(propagantFilter);

                foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow row in rows)
                {
                    Guid descendantGroupId = new Guid(row.IDDeviceGroup);
                    deviceGroupIdList.Add(descendantGroupId);
                    //we do not care of the loop problem again, it is database's responsibility
                    FindDescendantGroupsByGroup(row.IDDeviceGroup, deviceGroupIdList);
                }
            }
        }

        /// <summary>
        /// Updates the group configuration based on new values for groups and/or groupmembers.
        /// </summary>
        /// <param name="rulesInfo">The changes for groups and group members (added, deleted or modified).
        /// A set of changes is null if no updates are needed.</param>
        public void UpdateConfiguration(ConfigureRulesInfo rulesInfo)
        {
            // Changes are applied in three passes: added or modified groups, then membership
            // changes with their events, then group deletions. Each pass ends with AcceptChanges,
            // so the working tables hold only committed rows between calls.
            lock (this)
            {
                if (rulesInfo.DeviceGroupChanges != null)
                {
                    // GetChanges returns a new table with only the rows in the requested states,
                    // or null when there are none.
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable addedGroupMemberSet =
                             (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable)rulesInfo.DeviceGroupChanges.GetChanges(DataRowState.Added | DataRowState.Modified);
                    if (addedGroupMemberSet != null)    //add or update
                    {
                        foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow newRow in addedGroupMemberSet.Rows)
                        {
                            // An incoming group whose id is already stored replaces the stored
                            // row, after a warning is logged.
                            VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow oldRow = deviceGroups.FindByIDDeviceGroup(newRow.IDDeviceGroup);
                            if (oldRow != null) // already exists
                            {
                                RuleEngine.Logger.LogWarning("GroupConfiguration.UpdateConfiguration: Trying to update an existing row in DeviceGroups, groupID={0}", newRow.IDDeviceGroup);
                                deviceGroups.RemoveDeviceGroupsRow(oldRow); // this is not devious. Instead it means wrongfully processed changes
                            }
                            // ImportRow copies the row with its values and row state, and the
                            // AcceptChanges below turns the imported Added or Modified copies into
                            // Unchanged rows.
                            deviceGroups.ImportRow(newRow);
                        }
                        deviceGroups.AcceptChanges();
                    }
                }

                if (rulesInfo.DeviceGroupMemberChanges != null)
                {
                    // Member changes arrive as rows that keep their row state; that state decides
                    // both how the table is edited and which events fire.
                    DataRow[] rows = rulesInfo.DeviceGroupMemberChanges;
                    foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow row in rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            // A modified membership may have moved to another group or device, so
                            // the row stored under its original key pair is removed before the new
                            // one is imported.
                            if (row.RowState == DataRowState.Modified)
                            {
                                VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow originalRow =
                                    deviceGroupMembers.FindByIDDeviceGroupIDDevice(
                                        (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original],
                                        (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original]);
                                if (originalRow != null)
                                    deviceGroupMembers.RemoveDeviceGroupMembersRow(originalRow);
                            }
                            // Any row already stored under the new key pair is replaced, so after
                            // the import exactly one row exists for that pair.
                            VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow oldRow =
                                deviceGroupMembers.FindByIDDeviceGroupIDDevice(row.IDDeviceGroup, row.IDDevice);
                            if (oldRow != null) // already exists
                            {
                                RuleEngine.Logger.LogWarning("GroupConfiguration.UpdateConfiguration: Trying to update an existing row in DeviceGroupMembers, groupID={0}, deviceID={1}", row.IDDeviceGroup, row.IDDevice);
                                deviceGroupMembers.RemoveDeviceGroupMembersRow(oldRow); // this is not devious. Instead it means wrongfully processed changes
                            }
                            deviceGroupMembers.ImportRow(row);
                        }
                        else
                        {
                            // A deleted row exposes its values only through the Original version;
                            // reading its current values would throw.
                            string groupId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                            string deviceId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                            VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupMembersRow delRow =
                                deviceGroupMembers.FindByIDDeviceGroupIDDevice(groupId, deviceId);
                            if (delRow != null)
                            {
                                // Delete only marks the stored row, which leaves the table at the
                                // AcceptChanges after the loop. A missing row is skipped, but the
                                // Deleted event below still fires.
                                delRow.Delete();
                            }
                        }
                        // Events fire for each row right after its table edit, so handlers already
                        // see the new membership. Example: a row moved from group A to group B
                        // fires Deleted for (A, device), then Added for (B, device).
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                                {
                                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow deviceGroupRow =
                                        this.deviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
                                    OnDeviceGroupMemberAdded(new DeviceGroupMemberChangeEventArgs(new Guid(row.IDDeviceGroup), new Guid(row.IDDevice)));
                                    break;
                                }
                            case DataRowState.Modified:
                                {
                                    string rowId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                                    string deviceId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow deviceGroupRow = deviceGroups.FindByIDDeviceGroup(rowId);
                                    OnDeviceGroupMemberDeleted(new DeviceGroupMemberChangeEventArgs(new Guid(rowId), new Guid(deviceId)));
                                    deviceGroupRow = deviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
                                    OnDeviceGroupMemberAdded(new DeviceGroupMemberChangeEventArgs(new Guid(row.IDDeviceGroup), new Guid(row.IDDevice)));
                                    break;
                                }
                            case DataRowState.Deleted:
                                {
                                    string rowId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                                    string deviceId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow deviceGroupRow = deviceGroups.FindByIDDeviceGroup(rowId);
                                    OnDeviceGroupMemberDeleted(new DeviceGroupMemberChangeEventArgs(new Guid(rowId), new Guid(deviceId)));
                                    break;
                                }
                        }
                    }
                    // Commits every edit of the member pass at once; rows marked Deleted leave the
                    // table here.
                    deviceGroupMembers.AcceptChanges();
                }

                // handle the groupmember modifications after group modifications to avoid event hook of groupmembers before existence of the group.
                if (rulesInfo.DeviceGroupChanges != null)
                {
                    // Deleted groups are found by their original id, because deleted rows hide
                    // their current values.
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable deletedGroupMemberSet =
                                                                 (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsDataTable)rulesInfo.DeviceGroupChanges.GetChanges(DataRowState.Deleted);
                    if (deletedGroupMemberSet != null) // delete
                    {
                        foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow delRow in deletedGroupMemberSet)
                        {
                            string rowId = (string)delRow[ConfigurationDataSetNames.DeviceGroups.IDDeviceGroup, DataRowVersion.Original];
                            VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceGroupsRow oldRow =
                                deviceGroups.FindByIDDeviceGroup(rowId);

                            // Group ids that are not stored are ignored.
                            if (oldRow != null)
                            {
                                oldRow.Delete();
                            }
                        }
                        deviceGroups.AcceptChanges();
                    }
                }
            }
        }

        private void WriteContentToFile(string filename)
        {
        }

        /// <summary>
        /// These explicit interface members map the general group terms onto the device methods,
        /// with devices as the members.
        /// </summary>
        Guid[] IGroupConfiguration.FindAllDescendantMembersByGroup(Guid groupId)
        {
            return FindAllDescendantDevicesByGroup(groupId);
        }

        Guid[] IGroupConfiguration.FindAllDescendantGroupsByGroup(Guid groupId)
        {
            return FindAllDescendantGroupsByGroup(groupId);
        }

        Guid[] IGroupConfiguration.FindAncestorGroupsByMember(Guid memberId)
        {
            return FindAncestorGroupsByDevice(memberId);
        }

        Guid[] IGroupConfiguration.FindAncestorGroupsByGroup(Guid groupId)
        {
            return FindAncestorGroupsByGroup(groupId);
        }

        Guid[] IGroupConfiguration.FindChildMembersByGroup(Guid groupId)
        {
            return FindChildDevicesByGroup(groupId);
        }
    }
}
