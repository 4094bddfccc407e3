/*
 * Keeps a private copy of the device group table and the group membership table, and answers
 * hierarchy questions over it: which groups hold a device or a group, and which subgroups and
 * devices sit below a group. SetConfiguration must run before any query, because both tables stay
 * null until it copies them in. UpdateConfiguration then merges the change sets carried by a
 * ConfigureRulesInfo into that copy and raises member added and deleted events. Each public entry
 * point takes lock(this), and the private recursive helpers lock again. This works because Monitor
 * locks are reentrant on the same thread. The IGroupConfiguration members only forward to the
 * device-named methods.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;

using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Commands;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Carries the single group and device pair of one membership change to DeviceGroupMemberAdded
    /// and DeviceGroupMemberDeleted handlers.
    /// </summary>
    internal sealed class DeviceGroupMemberChangeEventArgs: EventArgs
    {
        private Guid deviceGroupId;
        private Guid deviceId;

        public DeviceGroupMemberChangeEventArgs(Guid deviceGroupId, Guid deviceId)
        {
            this.deviceGroupId = deviceGroupId;
            this.deviceId = deviceId;
        }

        public Guid DeviceGroupId
        {
            get
            {
                return this.deviceGroupId;
            }
        }

        public Guid DeviceId
        {
            get
            {
                return this.deviceId;
            }
        }
    }

    public sealed class DeviceGroupConfiguration : IGroupConfiguration
    {
        /// <summary>
        /// These tables are owned by this instance. Queries filter them by their string ID columns,
        /// so a match depends on the stored IDs having the same text form that Guid.ToString()
        /// produces.
        /// </summary>
        private ConfigurationDataSet.DeviceGroupMembersDataTable deviceGroupMembers;
        private ConfigurationDataSet.DeviceGroupsDataTable deviceGroups;

        /// <summary>
        /// Both events are raised synchronously from UpdateConfiguration while lock(this) is held,
        /// so handlers run under that lock.
        /// </summary>
        internal event DeviceGroupChangeEventHandler DeviceGroupMemberAdded;
        internal event DeviceGroupChangeEventHandler DeviceGroupMemberDeleted;

        public DeviceGroupConfiguration()
        {
            deviceGroupMembers = null;
            deviceGroups = null;
        }

        private void OnDeviceGroupMemberAdded(DeviceGroupMemberChangeEventArgs e)
        {
            if(DeviceGroupMemberAdded!=null)
            {
                DeviceGroupMemberAdded(this, e);
            }
        }

        private void OnDeviceGroupMemberDeleted(DeviceGroupMemberChangeEventArgs e)
        {
            if(DeviceGroupMemberDeleted!=null)
            {
                DeviceGroupMemberDeleted(this, e);
            }
        }

        /// <summary>
        /// DataTable.Copy duplicates structure and data. Later edits to the passed dataset do not
        /// reach these tables; they change only through another SetConfiguration or through
        /// UpdateConfiguration.
        /// </summary>
        public void SetConfiguration(ConfigurationDataSet dataset)
        {
            lock(this)
            {
                deviceGroupMembers = (ConfigurationDataSet.DeviceGroupMembersDataTable)dataset.DeviceGroupMembers.Copy();
                deviceGroups = (ConfigurationDataSet.DeviceGroupsDataTable)dataset.DeviceGroups.Copy();
            }
        }

        /// <summary>
        /// The result lists each group that directly holds the device, and after each one the
        /// parent chain of that group. A device that is in no group gives an empty array.
        /// </summary>
        public Guid[] FindAncestorGroupsByDevice(Guid deviceId)
        {
            ArrayList deviceGroupIdList = new ArrayList();
            lock(this)
            {
                // For a device g the filter reads "<IDDevice column> = 'g'", with g in
                // Guid.ToString() form.
                string filterString = String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, deviceId);
                foreach(DataRow row in deviceGroupMembers.Select(filterString))
                {
                    ConfigurationDataSet.DeviceGroupMembersRow drow= (ConfigurationDataSet.DeviceGroupMembersRow) row;
                    Guid groupId = new Guid(drow.IDDeviceGroup);
                    if(!deviceGroupIdList.Contains(groupId))
                    {
                        deviceGroupIdList.Add(groupId);
                    }
                    // Appends the parents of this group, nearest first, right after the group
                    // itself.
                    FindAncestorGroupsByGroup(groupId.ToString(), deviceGroupIdList);
                }
                // ToArray returns a new array, so callers cannot change the working list.
                return (Guid[])deviceGroupIdList.ToArray(typeof(Guid));
            }
        }

        /// <summary>
        /// Returns all the immediate sub members for a group.
        /// </summary>
        /// <param name="deviceGroupId"></param>
        /// <returns></returns>
        public Guid[] FindChildDevicesByGroup(Guid deviceGroupId)
        {
            ArrayList deviceGroupIdList = new ArrayList();
            ArrayList deviceIdList = new ArrayList();
            lock(this)
            {
                FindDescendantGroupsByGroup(deviceGroupId.ToString(), deviceGroupIdList);
                // Only rows whose group column equals this exact group are read, so devices that
                // belong only to subgroups are left out. The Contains check keeps each device ID
                // once.
                string filterString = String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, deviceGroupId);
                foreach(DataRow row in deviceGroupMembers.Select(filterString))
                {
                    ConfigurationDataSet.DeviceGroupMembersRow drow= (ConfigurationDataSet.DeviceGroupMembersRow) row;
                    Guid deviceId = new Guid(drow.IDDevice);
                    if(!deviceIdList.Contains(deviceId))
                    {
                        deviceIdList.Add(deviceId);
                    }
                }
            }
            return (Guid[])deviceIdList.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Returns all the sub members for a group. This is the transitive colsure of Members.
        /// </summary>
        /// <param name="deviceGroupId"></param>
        /// <returns></returns>
        public Guid[] FindAllDescendantDevicesByGroup(Guid deviceGroupId)
        {
            // Gathers the devices of the group and of every subgroup that
            // FindDescendantGroupsByGroup finds. Each device appears once, in the order its rows
            // are returned.
            ArrayList deviceGroupIdList = new ArrayList();
            ArrayList deviceIdList = new ArrayList();
            lock(this)
            {
                FindDescendantGroupsByGroup(deviceGroupId.ToString(), deviceGroupIdList);

                // This is only a starting capacity; the StringBuilder grows as the IDs are
                // appended.
                StringBuilder filterSB = new StringBuilder(deviceGroupIdList.Count+10);

                filterSB.Append(ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup);
                // Builds one IN filter that lists the group itself followed by each descendant.
                // For group A with subgroups B and C it reads "<IDDeviceGroup column> IN ('A',
                // 'B', 'C')". With no subgroups the list holds only A.
                filterSB.AppendFormat(" IN ('{0}'", deviceGroupId.ToString());
                foreach(Guid groupId in deviceGroupIdList)
                {
                    filterSB.AppendFormat(", '{0}'", groupId.ToString());
                }
                filterSB.Append(")");

                // The cast relies on the typed table creating its Select result arrays with its
                // own row type.
                ConfigurationDataSet.DeviceGroupMembersRow[] rows = (ConfigurationDataSet.DeviceGroupMembersRow[])deviceGroupMembers.Select(filterSB.ToString());

                foreach(ConfigurationDataSet.DeviceGroupMembersRow row in rows)
                {
                    Guid deviceId = new Guid(row.IDDevice);
                    if(!deviceIdList.Contains(deviceId))
                    {
                        deviceIdList.Add(deviceId);
                    }
                }
            }
            return (Guid[])deviceIdList.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Walks upward from the group. The result starts with its parent and ends at the topmost
        /// group found, and never includes the group itself. A root group, or an ID with no row,
        /// gives an empty array.
        /// </summary>
        public Guid[] FindAncestorGroupsByGroup(Guid deviceGroupId)
        {
            ArrayList deviceGroupIdList= new ArrayList();
            FindAncestorGroupsByGroup(deviceGroupId.ToString(), deviceGroupIdList);
            return (Guid[])deviceGroupIdList.ToArray(typeof(Guid));
        }

        private void FindAncestorGroupsByGroup(string deviceGroupId, ArrayList deviceGroupIdList)
        {
            lock(this)
            {
                ConfigurationDataSet.DeviceGroupsRow drow = deviceGroups.FindByIDDeviceGroup(deviceGroupId);
                // The loop stops at a row whose parent is null, or at a parent ID that has no row
                // in the copy. For D under B under A, the list gains B and then A.
                while(drow != null && !drow.IsIDParentDeviceGroupNull())
                {
                    deviceGroupIdList.Add(new Guid(drow.IDParentDeviceGroup));
                    drow = deviceGroups.FindByIDDeviceGroup(drow.IDParentDeviceGroup);
                }
            }
        }

        /// <summary>
        /// Returns all the sub groups for a group. This is the transitive closure of ChildGroups.
        /// </summary>
        /// <param name="deviceGroupId"></param>
        /// <returns></returns>
        public Guid[] FindAllDescendantGroupsByGroup(Guid deviceGroupId)
        {
            ArrayList deviceGroupIdList = new ArrayList();
            FindDescendantGroupsByGroup(deviceGroupId.ToString(), deviceGroupIdList);
            return (Guid[])deviceGroupIdList.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Searches depth-first, adding each child before searching that child's own children. If A
        /// has children B and C and B has child D, the list becomes B, D, C, provided Select
        /// returns B before C.
        /// </summary>
        private void FindDescendantGroupsByGroup(string deviceGroupId, ArrayList deviceGroupIdList)
        {
            lock(this)
            {
                string filterString= String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", ConfigurationDataSetNames.DeviceGroups.IDParentDeviceGroup, deviceGroupId);
                ConfigurationDataSet.DeviceGroupsRow[] rows = (ConfigurationDataSet.DeviceGroupsRow[])deviceGroups.Select(filterString);
                foreach(ConfigurationDataSet.DeviceGroupsRow row in rows)
                {
                    Guid groupId= new Guid(row.IDDeviceGroup);
                    deviceGroupIdList.Add(groupId);
                    FindDescendantGroupsByGroup(row.IDDeviceGroup, deviceGroupIdList);
                }
            }
        }

        /// <summary>
        /// Applies the changes in three passes: added or modified groups, then membership rows
        /// together with their events, then deleted groups. Groups that the last pass removes are
        /// therefore still in the copy while their membership events are raised.
        /// </summary>
        public void UpdateConfiguration(ConfigureRulesInfo rulesInfo)
        {
            lock(this)
            {
                if(rulesInfo.DeviceGroupChanges!=null)
                {
                    // GetChanges returns null when no row is in the requested states, which is why
                    // the result is checked before use.
                    ConfigurationDataSet.DeviceGroupsDataTable newRows = (ConfigurationDataSet.DeviceGroupsDataTable)rulesInfo.DeviceGroupChanges.GetChanges(DataRowState.Added|DataRowState.Modified);
                    if(newRows != null)
                    {
                        foreach(ConfigurationDataSet.DeviceGroupsRow row in newRows.Rows)
                        {
                            ConfigurationDataSet.DeviceGroupsRow existingRow = deviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
                            if(existingRow != null)
                            {
                                // The old row with the same ID is removed first so that ImportRow
                                // does not clash on the key. ImportRow keeps the incoming row's
                                // state, and AcceptChanges then commits it.
                                deviceGroups.Rows.Remove(existingRow);
                            }
                            deviceGroups.ImportRow(row);
                        }

                        deviceGroups.AcceptChanges();
                    }
                }

                if(rulesInfo.DeviceGroupMemberChanges != null)
                {
                    foreach(ConfigurationDataSet.DeviceGroupMembersRow row in rulesInfo.DeviceGroupMemberChanges)
                    {
                        // A row in the Deleted state exposes its values only through
                        // DataRowVersion.Original. Reading its current version throws.
                        if(!row.RowState.Equals(DataRowState.Deleted))
                        {
                            if(row.RowState == DataRowState.Modified)
                            {
                                // An edit may have changed the key, so the local row is looked up
                                // by the original group and device IDs. It is dropped before the
                                // current version is imported.
                                ConfigurationDataSet.DeviceGroupMembersRow oldRow = deviceGroupMembers.FindByIDDeviceGroupIDDevice(
                                    (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original],
                                    (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original]);
                                if(oldRow != null)
                                {
                                    deviceGroupMembers.Rows.Remove(oldRow);
                                }
                            }
                            deviceGroupMembers.ImportRow(row);
                        }
                        else
                        {
                            string deviceGroupId = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                            string deviceId = (string) row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                            ConfigurationDataSet.DeviceGroupMembersRow dataRow= deviceGroupMembers.FindByIDDeviceGroupIDDevice(deviceGroupId, deviceId);
                            if(dataRow != null)
                            {
                                // Delete only marks the local row. The AcceptChanges call after
                                // the loop removes it.
                                dataRow.Delete();
                            }
                        }
                        // A modified membership is reported as a deletion of the old pair followed
                        // by an addition of the new pair. Moving device d from group g1 to g2
                        // raises Deleted(g1, d) and then Added(g2, d).
                        switch(row.RowState)
                        {
                            case DataRowState.Added:
                                {
                                    deviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
                                    OnDeviceGroupMemberAdded(new DeviceGroupMemberChangeEventArgs(new Guid(row.IDDeviceGroup), new Guid(row.IDDevice)));
                                    break;
                                }

                            case DataRowState.Modified:
                                {
                                    string idOldDeviceGroup = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                                    string idOldDevice = (string) row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                                    deviceGroups.FindByIDDeviceGroup(idOldDeviceGroup);
                                    OnDeviceGroupMemberDeleted(new DeviceGroupMemberChangeEventArgs(new Guid(idOldDeviceGroup), new Guid(idOldDevice)));
                                    deviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
                                    OnDeviceGroupMemberAdded(new DeviceGroupMemberChangeEventArgs(new Guid(row.IDDeviceGroup), new Guid(row.IDDevice)));
                                    break;
                                }

                            case DataRowState.Deleted:
                                {
                                    string idDeviceGroup = (string)row[ConfigurationDataSetNames.DeviceGroupMembers.IDDeviceGroup, DataRowVersion.Original];
                                    string idDevice = (string) row[ConfigurationDataSetNames.DeviceGroupMembers.IDDevice, DataRowVersion.Original];
                                    deviceGroups.FindByIDDeviceGroup(idDeviceGroup);
                                    OnDeviceGroupMemberDeleted(new DeviceGroupMemberChangeEventArgs(new Guid(idDeviceGroup), new Guid(idDevice)));
                                    break;
                                }
                        }
                    }
                    // Commits the imported rows and the rows marked deleted together, after every
                    // event for this batch has been raised.
                    deviceGroupMembers.AcceptChanges();
                }

                if(rulesInfo.DeviceGroupChanges != null)
                {
                    // Group deletions run only after all member changes are applied. Their IDs
                    // come from the Original version because these rows are in the Deleted state.
                    ConfigurationDataSet.DeviceGroupsDataTable deletedRows = (ConfigurationDataSet.DeviceGroupsDataTable)rulesInfo.DeviceGroupChanges.GetChanges(DataRowState.Deleted);
                    if(deletedRows != null)
                    {
                        foreach(ConfigurationDataSet.DeviceGroupsRow row in deletedRows)
                        {
                            string deviceGroupId = (string)row[ConfigurationDataSetNames.DeviceGroups.IDDeviceGroup, DataRowVersion.Original];
                            ConfigurationDataSet.DeviceGroupsRow dataRow= deviceGroups.FindByIDDeviceGroup(deviceGroupId);
                            if(dataRow != null)
                            {
                                dataRow.Delete();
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


        #region IGroupConfiguration Members

        /// <summary>
        /// Each explicit interface member maps a generic member or group query onto the device
        /// method of the same meaning; here, members are devices.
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
        #endregion
    }
}
