/*
 * Tracks the device-to-device link rows of the shared configuration dataset as DeviceLink objects.
 * They are held in an indexed linked list that can be queried by composite key, by device ID and
 * by linked device ID. Adding and deleting change both the dataset row and the list and set a
 * modified flag, and deleted items are kept aside in deletedItems. When the ConfigurationManager
 * raises ChangesAccepted the kept items are discarded. On ChangesRejected the list is brought back
 * in line with the restored row states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
	public class DeviceLink : IConfigurationItemString, IConfigurationItemRow
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.DeviceLinksRow _datarow;

		public string ID { get; private set; }
		public Guid IDDevice { get; private set; }
		public Guid IDDeviceLink { get; private set; }

		public DeviceLink(ConfigurationManager manager, ConfigurationDataSet.DeviceLinksRow row)
		{
			if (manager == null)
				throw new ArgumentNullException("manager");
			if (row == null)
				throw new ArgumentNullException("row");
			_configurationManager = manager;
			_datarow = row;

			// The ID, device and linked-device values are read once here, so the index keys built
			// from them do not change while the object is in the list.
			this.ID = Key(_datarow.IDDevice, _datarow.IDDeviceLinked);
			this.IDDevice = new Guid(_datarow.IDDevice);
			this.IDDeviceLink = new Guid(_datarow.IDDeviceLinked);
		}

		public DataRow DataRow
		{
			get { return _datarow; }
		}

		public static string Key(Guid deviceId, Guid deviceLinkId)
		{
			return Key(deviceId.ToString(), deviceLinkId.ToString());
		}

		public static string Key(string deviceId, string deviceLinkId)
		{
			if (deviceId == null)
				throw new ArgumentNullException("deviceId");
			if (deviceLinkId == null)
				throw new ArgumentNullException("deviceLinkId");

			// Plain concatenation of the two IDs. With the Guid overload both parts are
			// 36-character strings, so two Guids give a 72-character key whose first half is
			// always the device ID.
			return deviceId + deviceLinkId;
		}
	}

	/// <summary>
	/// The <see cref="DeviceLinks"/> class contains a collection of all <see cref="DeviceLink"/> items defined by <see cref="ConfigurationManager"/>.
	/// </summary>
	public class DeviceLinks : IEnumerable<DeviceLink>
	{
		private ConfigurationManager configurationManager;
		private DataTable table;
		private bool modified;
		private List<DeviceLink> deletedItems;
		private DeviceLinkEntries items;

		/// <summary>
		/// Internal use only.
		/// </summary>
		public DeviceLinks(ConfigurationManager manager)
		{
			if (manager == null)
				throw new ArgumentNullException("manager");

			this.items = new DeviceLinkEntries();
			this.configurationManager = manager;
			deletedItems = new List<DeviceLink>();
			configurationManager.ChangesAccepted += ConfigurationManager_ChangesAccepted;
			configurationManager.ChangesRejected += ConfigurationManager_ChangesRejected;
			table = manager.Dataset.DeviceLinks;
			// EnsureTableDataLoaded runs before the rows are read, and each row already present is
			// then wrapped through Add.
			configurationManager.EnsureTableDataLoaded(table);
			foreach (ConfigurationDataSet.DeviceLinksRow row in table.Rows)
			{
				Add(row);
			}
			// Add marks the collection modified, so the flag is reset here: wrapping the existing
			// rows is not a change.
			modified = false;
		}

		/// <summary>
		/// Add a new item to the collection of items.
		/// </summary>
		/// <param name="deviceId">Id of the device that is attached to the Item</param>
		/// <param name="linkedDeviceId">Id of the linked device</param>
		/// <returns>Returns the <see cref="DeviceLink"/> object that was just created.</returns>
		public DeviceLink Add(Guid deviceId, Guid linkedDeviceId)
		{
			ConfigurationDataSet.DeviceLinksRow row = configurationManager.Dataset.DeviceLinks.AddDeviceLinksRow(
				DateTime.UtcNow, deviceId.ToString(), linkedDeviceId.ToString(), 0);
			return Add(row);
		}

		private DeviceLink Add(ConfigurationDataSet.DeviceLinksRow row)
		{
			DeviceLink item = new DeviceLink(configurationManager, row);
			items.Add(item);

			modified = true;

			return item;
		}

		/// <summary>
		/// Remove an item identified by the device and the linked device ids.
		/// </summary>
		/// <param name="deviceId">Id of the device that is linked with the linked device id</param>
		/// <param name="linkedDeviceId">Id of the linked device</param>
		public void Remove(Guid deviceId, Guid linkedDeviceId)
		{
			string key = DeviceLink.Key(deviceId, linkedDeviceId);
			// Unknown pairs are ignored, so removing a link that does not exist does nothing.
			DeviceLink item = items.QueryByKey(key);
			if (item != null)
				DeleteItem(item);
		}

		public bool Contains(Guid deviceId, Guid linkedDeviceId)
		{
			string key = DeviceLink.Key(deviceId, linkedDeviceId);
			return items.QueryByKey(key) != null;
		}

		private void DeleteItem(DeviceLink item)
		{
			items.Remove(item);

			// DataRow.Delete marks an existing row as Deleted but detaches a row added since the
			// last accept. Either way the item is kept in deletedItems so that a rejection can
			// restore it.
			item.DataRow.Delete();
			deletedItems.Add(item);

			modified = true;
		}

		public void DeviceDeleted(Guid deviceId)
		{
			IEnumerable<DeviceLink> linked = items.QueryByDeviceId(deviceId);
			// Count and ElementAt re-run the index query each time. Walking from the last position
			// down keeps each position pointing at an entry still present while DeleteItem shrinks
			// the index. The device is removed both as the linking side and as the linked side.
			for (int ix = linked.Count() - 1; ix >= 0; ix--)
			{
				DeleteItem(linked.ElementAt(ix));
			}

			linked = items.QueryByLinkedDeviceId(deviceId);
			for (int ix = linked.Count() - 1; ix >= 0; ix--)
			{
				DeleteItem(linked.ElementAt(ix));
			}
		}

		private void ConfigurationManager_ChangesRejected(object sender, EventArgs e)
		{
			if (modified)
			{
				List<DeviceLink> removed = new List<DeviceLink>();
				foreach (var i in items)
				{
					// After a rejection, rows that had been added become Detached, so their items
					// leave the list.
					if (i.DataRow.RowState == DataRowState.Detached)
					{
						removed.Add(i);
					}
				}
				removed.ForEach(i => { items.Remove(i); });
				// Rows deleted since the last accept come back to a live state on rejection and
				// are re-added. A deleted row that had itself been new is still Detached and stays
				// out.
				deletedItems.ForEach(i => { if (i.DataRow.RowState != DataRowState.Detached) items.Add(i); });
				deletedItems.Clear();
				modified = false;
			}
		}

		private void ConfigurationManager_ChangesAccepted(object sender, EventArgs e)
		{
			if (modified)
			{
				// Accepted deletions are final, so the kept items are no longer needed.
				deletedItems.Clear();
				modified = false;
			}
		}

		public IEnumerator<DeviceLink> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>
		/// Keeps three indexes over the same linked-list nodes; the overrides below add a node to,
		/// or remove it from, all three together.
		/// </summary>
		private class DeviceLinkEntries : LinkedListWithIndexesBase<DeviceLink>
		{
			private LinkedListIndex<string, DeviceLink> indexOnKey;
			private LinkedListIndex<Guid, DeviceLink> indexOnDeviceId;
			private LinkedListIndex<Guid, DeviceLink> indexOnLinkedDeviceId;

			public DeviceLinkEntries()
			{
				indexOnKey = new LinkedListIndex<string, DeviceLink>(d => d.ID);
				indexOnDeviceId = new LinkedListIndex<Guid, DeviceLink>(d => d.IDDevice);
				indexOnLinkedDeviceId = new LinkedListIndex<Guid, DeviceLink>(d => d.IDDeviceLink);
			}

			public DeviceLink QueryByKey(string key)
			{
				// Returns the first node's value for the key, or null when the key is absent.
				return indexOnKey.GetItemsByKey(key).Select(e => e.Value).FirstOrDefault();
			}

			public IEnumerable<DeviceLink> QueryByDeviceId(Guid deviceId)
			{
				return indexOnDeviceId.GetItemsByKey(deviceId).Select(e => e.Value);
			}

			public IEnumerable<DeviceLink> QueryByLinkedDeviceId(Guid linkedDeviceId)
			{
				return indexOnLinkedDeviceId.GetItemsByKey(linkedDeviceId).Select(e => e.Value);
			}

			protected override LinkedListNode<DeviceLink> FindEntry(DeviceLink item)
			{
				if (item == null)
					throw new ArgumentNullException("item");

				// Finds the node through the composite-key index, so the match is on the two IDs
				// rather than on object identity.
				return indexOnKey.GetItemsByKey(item.ID).FirstOrDefault();
			}

			protected override void AddEntryToIndexes(LinkedListNode<DeviceLink> entry)
			{
				indexOnKey.AddItem(entry);
				indexOnDeviceId.AddItem(entry);
				indexOnLinkedDeviceId.AddItem(entry);
			}

			protected override void RemoveEntryFromIndexes(LinkedListNode<DeviceLink> entry)
			{
				indexOnKey.RemoveItem(entry);
				indexOnDeviceId.RemoveItem(entry);
				indexOnLinkedDeviceId.RemoveItem(entry);
			}
		}
	}
}
