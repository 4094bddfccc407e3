/*
 * Wraps the device-group membership rows of the shared configuration dataset as DeviceGroupMember
 * objects and caches them in a rollback dictionary keyed by the (group, device) pair. The
 * constructor wraps the rows already present. In dynamic-load mode, lookups by group or by device
 * fetch rows from configurationManager.dataLoader and merge them through
 * CreateItemListFromDataSet, which reuses cached members and imports only new ones. groupsLoaded
 * records which groups were fully fetched, so later queries for those groups read just the cache;
 * Remove and RemoveByDeviceGroupId delete the rows and keep that record in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.Configuration
{
	public class DeviceGroupMember : IConfigurationItemRow
	{
		private ConfigurationManager configurationManager;
		private ConfigurationDataSet.DeviceGroupMembersRow row;

		public DataRow DataRow
		{
			[DebuggerStepThrough]
			get
			{
				return row;
			}
		}

		public DeviceGroupMember(ConfigurationManager configurationManager, ConfigurationDataSet.DeviceGroupMembersRow row)
		{
			this.configurationManager = configurationManager;
			this.row = row;
		}

		/// <summary>
		/// Parsed from the row's string column on every read, so it always reflects the current row
		/// value.
		/// </summary>
		public Guid DeviceGroupId
		{
			[DebuggerStepThrough]
			get
			{
				return new Guid(row.IDDeviceGroup);
			}
		}

		public Guid DeviceId
		{
			[DebuggerStepThrough]
			get
			{
				return new Guid(row.IDDevice);
			}
		}

		/// <summary>
		/// A fresh key is built on each call from the row, and it compares equal to any other key
		/// holding the same two IDs.
		/// </summary>
		internal DeviceGroupMemberKey Key
		{
			[DebuggerStepThrough]
			get
			{
				return new DeviceGroupMemberKey(DeviceGroupId, DeviceId);
			}
		}
	}

	/// <summary>
	/// Equality is the default field-by-field struct comparison, so two keys match only when both
	/// Guids match.
	/// </summary>
	internal struct DeviceGroupMemberKey
	{
		private Guid deviceGroupId;
		private Guid deviceId;

		public Guid DeviceGroupId
		{
			[DebuggerStepThrough]
			get
			{
				return deviceGroupId;
			}
		}

		public Guid Deviceid
		{
			[DebuggerStepThrough]
			get
			{
				return deviceId;
			}
		}

		public DeviceGroupMemberKey(Guid deviceGroupId, Guid deviceId)
		{
			this.deviceGroupId = deviceGroupId;
			this.deviceId = deviceId;
		}
		public override int GetHashCode()
		{
			// Sum of the two Guid hashes; in C#'s default unchecked context the addition wraps
			// instead of throwing.
			return deviceGroupId.GetHashCode() + deviceId.GetHashCode();
		}
	}

	internal class DeviceGroupMemberItems
	{
		private ConfigurationManager configurationManager;
		private RollbackDictionary<DeviceGroupMemberKey, DeviceGroupMember> dictionary;
		/// <summary>
		/// Group IDs whose full member list has already been fetched from the loader in
		/// dynamic-load mode.
		/// </summary>
		private List<Guid> groupsLoaded;

		public DeviceGroupMemberItems(ConfigurationManager configurationManager)
		{
			this.configurationManager = configurationManager;
			dictionary = new RollbackDictionary<DeviceGroupMemberKey, DeviceGroupMember>(configurationManager, this);
			groupsLoaded = new List<Guid>();

			foreach (ConfigurationDataSet.DeviceGroupMembersRow item in this.configurationManager.Dataset.DeviceGroupMembers.Rows)
			{
				AddItem(item);
			}
		}

		public DeviceGroupMember AddNew(Guid deviceGroupId, Guid deviceId)
		{
			ConfigurationDataSet.DeviceGroupMembersRow row = configurationManager.Dataset.DeviceGroupMembers.AddDeviceGroupMembersRow(
				DateTime.UtcNow, deviceGroupId.ToString(), deviceId.ToString());

			return AddItem(row);
		}

		public void Remove(Guid deviceGroupId, Guid deviceId)
		{
			DeviceGroupMemberKey key = new DeviceGroupMemberKey(deviceGroupId, deviceId);
			DeviceGroupMember item;
			// A miss loads the group's members, which in dynamic-load mode may fetch from the
			// loader, and then looks up the pair a second time. If the pair is still unknown, the
			// call returns without doing anything.
			if (!dictionary.TryGetValue(key, out item))
			{
				GetDeviceGroupMembersByDeviceGroup(deviceGroupId);

				if (!dictionary.TryGetValue(key, out item))
				{
					return;
				}
			}
			item.DataRow.Delete();

			dictionary.Remove(key);

		}

		public void RemoveByDeviceGroupId(Guid deviceGroupId)
		{
			// Listing the members first also brings them into the cache in dynamic-load mode, so
			// each Remove finds its key.
			DeviceGroupMember[] items = GetDeviceGroupMembersByDeviceGroup(deviceGroupId);

			foreach (DeviceGroupMember item in items)
			{
				Remove(item.DeviceGroupId, item.DeviceId);
			}

			// Clearing the marker makes the next group query ask the loader again rather than read
			// the now-emptied cache.
			groupsLoaded.Remove(deviceGroupId);
		}

		public DeviceGroupMember[] GetDeviceGroupMembersByDeviceGroup(Guid deviceGroupId)
		{
			List<DeviceGroupMember> result = new List<DeviceGroupMember>();

			if (!configurationManager.UseDynamicLoad || groupsLoaded.Contains(deviceGroupId))
			{
				foreach (DeviceGroupMember item in dictionary.Values)
				{
					if (item.DeviceGroupId == deviceGroupId)
						result.Add(item);
				}
			}
			else
			{
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId))
				{
					// In dynamic-load mode the result holds exactly the rows the loader returned,
					// reusing cached wrappers where they exist.
					result = CreateItemListFromDataSet(data);
				}
				groupsLoaded.Add(deviceGroupId);
			}
			return result.ToArray();
		}

		public DeviceGroupMember[] GetDeviceGroupMembersByDevice(Guid deviceId)
		{
			List<DeviceGroupMember> result = new List<DeviceGroupMember>();

			// Only the static case scans the cache. With dynamic loading every call queries the
			// loader, because no per-device loaded marker is kept.
			if (!configurationManager.UseDynamicLoad)
			{
				foreach (var item in dictionary.Values)
				{
					if (item.DeviceId == deviceId)
						result.Add(item);
				}
			}
			else
			{
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceGroupMembersByDeviceId(deviceId))
				{
					result = CreateItemListFromDataSet(data);
				}
			}
			return result.ToArray();
		}

		private List<DeviceGroupMember> CreateItemListFromDataSet(ConfigurationDataSet dataset)
		{
			List<DeviceGroupMember> result = new List<DeviceGroupMember>();
			configurationManager.DisableEventHandling = true;
			configurationManager.BeginLoadData(configurationManager.Dataset.DeviceGroupMembers);

			foreach (ConfigurationDataSet.DeviceGroupMembersRow row in dataset.DeviceGroupMembers.Rows)
			{
				DeviceGroupMember item;
				DeviceGroupMemberKey key = new DeviceGroupMemberKey(new Guid(row.IDDeviceGroup), new Guid(row.IDDevice));
				if (!dictionary.TryGetValue(key, out item))
				{
					// ImportRow copies the loader row into the shared table, so the copy is found
					// again by its two IDs and that row is the one wrapped.
					configurationManager.Dataset.DeviceGroupMembers.ImportRow(row);

					ConfigurationDataSet.DeviceGroupMembersRow newRow = configurationManager.Dataset.DeviceGroupMembers.FindByIDDeviceGroupIDDevice(row.IDDeviceGroup, row.IDDevice);
					item = AddItem(newRow);
				}
				result.Add(item);
			}

			configurationManager.DisableEventHandling = false;
			configurationManager.EndLoadData(configurationManager.Dataset.DeviceGroupMembers);
			return result;
		}

		private DeviceGroupMember AddItem(ConfigurationDataSet.DeviceGroupMembersRow row)
		{
			DeviceGroupMember item = new DeviceGroupMember(configurationManager, row);
			// A second row with the same pair is not stored: the warning is logged and the
			// unstored wrapper is still returned to the caller.
			if (!dictionary.ContainsKey(new DeviceGroupMemberKey(item.DeviceGroupId, item.DeviceId)))
				dictionary.Add(new DeviceGroupMemberKey(item.DeviceGroupId, item.DeviceId), item);
			else
				LogManager.GetLogger("MainApplication").LogWarning("[Duplicate DeviceGroupMember]: DeviceId: {0}, DeviceGroupId: {1}", item.DeviceId, item.DeviceGroupId);
			return item;
		}
	}
}
