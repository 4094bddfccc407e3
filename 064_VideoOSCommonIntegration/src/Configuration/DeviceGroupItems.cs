/*
 * Keeps one DeviceGroup wrapper per device-group row of the shared configuration dataset, keyed by
 * group ID, and answers lookups by ID or by parent. The constructor wraps every row already in the
 * dataset. In dynamic-load mode a miss is fetched from configurationManager.dataLoader, imported
 * into the shared DeviceGroups table and wrapped through AddItem. Child-group queries record in
 * childGroupsLoaded which parents have been fetched, so later calls for that parent read only the
 * cache. Remove clears both the cache entry and that record.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
	internal class DeviceGroupItems
	{
		private ConfigurationManager configurationManager;
		private RollbackDictionary<Guid, DeviceGroup> dictionary;
		/// <summary>
		/// Parent IDs whose children have already been fetched from the loader; Guid.Empty stands
		/// for the root level.
		/// </summary>
		private List<Guid> childGroupsLoaded;

		public DeviceGroupItems(ConfigurationManager configurationManager)
		{
			this.configurationManager = configurationManager;
			dictionary = new RollbackDictionary<Guid, DeviceGroup>(configurationManager, this);
			childGroupsLoaded = new List<Guid>();

			foreach (ConfigurationDataSet.DeviceGroupsRow item in this.configurationManager.Dataset.DeviceGroups.Rows)
			{
				AddItem(item);
			}
		}

		public DeviceGroup AddNew(Guid id, string name, string deviceType, DeviceGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent is stored as a null parent ID, which GetChildGroups treats as a root
			// group.
			string parentId = parent == null ? null : parent.ID.ToString();

			ConfigurationDataSet.DeviceGroupsRow row = configurationManager.Dataset.DeviceGroups.AddDeviceGroupsRow(
				DateTime.UtcNow, id.ToString(), parentId, deviceType, name, description, builtIn, autoInsertNew, isUserControlled);

			return AddItem(row);
		}

		public void Remove(Guid id)
		{
			// Throws ConfigurationItemNotFoundException when the group is neither cached nor, in
			// dynamic-load mode, returned by the loader.
			DeviceGroup item = GetDeviceGroupByDeviceGroupId(id);

			item.DataRow.Delete();

			dictionary.Remove(id);
			// Dropping the marker makes a later GetChildGroups for this ID query the loader again
			// instead of trusting the cache.
			childGroupsLoaded.Remove(id);
		}

		public DeviceGroup GetDeviceGroupByDeviceGroupId(Guid id)
		{
			DeviceGroup item;
			if (dictionary.TryGetValue(id, out item))
			{
				return item;
			}

			if (!configurationManager.UseDynamicLoad)
			{
				throw ConfigurationItemNotFoundException.CreateWithId(typeof(DeviceGroup), id);
			}
			else
			{
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceGroupByDeviceGroupId(id))
				{
					if (data.DeviceGroups.Rows.Count == 0)
						throw ConfigurationItemNotFoundException.CreateWithId(typeof(DeviceGroup), id);

					// Loader rows are merged with event handling turned off and the table in load
					// mode, and both are restored after AddItem. ImportRow copies the row, so the
					// copy is looked up again by ID. The wrapper holds that copy, which belongs to
					// the shared dataset rather than to the disposed temporary one.
					configurationManager.DisableEventHandling = true;
					configurationManager.BeginLoadData(configurationManager.Dataset.DeviceGroups);

					ConfigurationDataSet.DeviceGroupsRow row = (ConfigurationDataSet.DeviceGroupsRow)data.DeviceGroups.Rows[0];
					configurationManager.Dataset.DeviceGroups.ImportRow(row);

					ConfigurationDataSet.DeviceGroupsRow newRow = configurationManager.Dataset.DeviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
					item = AddItem(newRow);

					configurationManager.EndLoadData(configurationManager.Dataset.DeviceGroups);
					configurationManager.DisableEventHandling = false;
				}
			}
			return item;
		}

		public DeviceGroup[] GetChildGroups(Guid parentId)
		{
			List<DeviceGroup> result = new List<DeviceGroup>();

			// Without dynamic loading, or once this parent's children were fetched, the answer
			// comes from scanning every cached group. For example, parentId Guid.Empty returns
			// every group whose Parent is null.
			if (!configurationManager.UseDynamicLoad || childGroupsLoaded.Contains(parentId))
			{
				foreach (var item in dictionary.Values)
				{
					DeviceGroup itemParent = item.Parent;

					if ((item.Parent == null && parentId == Guid.Empty) ||		// Root for DeviceGroups
						(item.Parent != null && item.Parent.ID == parentId))	// has matching parentId
						result.Add(item);
				}
			}
			else
			{
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceGroupsByParentDeviceGroupId(parentId))
				{
					configurationManager.DisableEventHandling = true;
					configurationManager.BeginLoadData(configurationManager.Dataset.DeviceGroups);

					foreach (ConfigurationDataSet.DeviceGroupsRow row in data.DeviceGroups.Rows)
					{
						DeviceGroup item;

						Guid itemId = new Guid(row.IDDeviceGroup);
						// Groups already cached keep their existing wrapper, so fetching a parent
						// again adds no second dictionary entry.
						if (!dictionary.TryGetValue(itemId, out item))
						{
							configurationManager.Dataset.DeviceGroups.ImportRow(row);

							ConfigurationDataSet.DeviceGroupsRow newRow = configurationManager.Dataset.DeviceGroups.FindByIDDeviceGroup(row.IDDeviceGroup);
							item = AddItem(newRow);
						}
						result.Add(item);
					}

					configurationManager.EndLoadData(configurationManager.Dataset.DeviceGroups);
					configurationManager.DisableEventHandling = false;
					// Recorded only after the whole batch is merged, so the next call for this
					// parent takes the cache branch.
					childGroupsLoaded.Add(parentId);
				}
			}
			return result.ToArray();
		}

		private DeviceGroup AddItem(ConfigurationDataSet.DeviceGroupsRow row)
		{
			DeviceGroup item = new DeviceGroup(configurationManager, row);
			dictionary.Add(item.ID, item);
			return item;
		}
	}
}
