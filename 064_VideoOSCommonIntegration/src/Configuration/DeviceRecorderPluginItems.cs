/*
 * Caches the recorder-plugin settings of devices, one DeviceRecorderPlugin wrapper per
 * RecorderPluginDevice row, keyed by the plugin and device IDs. Lookups read the rollback
 * dictionary first. In static mode a miss throws ConfigurationItemNotFoundException. In
 * dynamic-load mode the rows are fetched from configurationManager.dataLoader, imported into the
 * shared table and wrapped through AddItem. EnsureRecorderPluginDeviceLoaded prefetches many
 * devices for one plugin in batches, so the other lookups then find them in the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Integration.Configuration
{
	internal class DeviceRecorderPluginItems
	{
		private ConfigurationManager configurationManager;
		private RollbackDictionary<DeviceRecorderPluginKey, DeviceRecorderPlugin> dictionary;

		/// <summary>
		/// Key order is (plugin, device) throughout. Equality is the default field-by-field struct
		/// comparison, and the hash is the wrapping sum of the two Guid hashes.
		/// </summary>
		private struct DeviceRecorderPluginKey
		{
			private Guid recorderPluginId;
			private Guid deviceId;

			public Guid RecorderPluginId
			{
				[DebuggerStepThrough]
				get
				{
					return recorderPluginId;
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

			public DeviceRecorderPluginKey(Guid recorderPluginId, Guid deviceId)
			{
				this.recorderPluginId = recorderPluginId;
				this.deviceId = deviceId;
			}
			public override int GetHashCode()
			{
				return recorderPluginId.GetHashCode() + deviceId.GetHashCode();
			}
			/// <summary>
			/// Used in not-found exceptions. The doubled braces in the format print literal braces,
			/// giving text such as {RecorderPluginId: &lt;guid&gt;; DeviceId: &lt;guid&gt;}.
			/// </summary>
			public override string ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, "{{RecorderPluginId: {0}; DeviceId: {1}}}", recorderPluginId.ToString(), deviceId.ToString());
			}
		}

		public DeviceRecorderPluginItems(ConfigurationManager configurationManager)
		{
			this.configurationManager = configurationManager;
			dictionary = new RollbackDictionary<DeviceRecorderPluginKey, DeviceRecorderPlugin>(configurationManager, this);

			foreach (ConfigurationDataSet.RecorderPluginDeviceRow item in this.configurationManager.Dataset.RecorderPluginDevice.Rows)
			{
				AddItem(item);
			}
		}

		public DeviceRecorderPlugin AddNew(Guid IDDevice, Guid IDRecorderPlugin, int processOrder, string activeSettings, bool enabled)
		{
			ConfigurationDataSet.RecorderPluginDeviceRow row = configurationManager.Dataset.RecorderPluginDevice.AddRecorderPluginDeviceRow(
				DateTime.UtcNow, IDDevice.ToString(), processOrder, IDRecorderPlugin.ToString(), activeSettings, enabled);

			return AddItem(row);
		}

		internal bool Contains(Guid recorderPluginID, Guid deviceId)
		{
			try
			{
				// The lookup may load from the loader in dynamic mode. Only a not-found exception
				// is turned into false; any other exception still propagates.
				return GetDeviceRecorderPlugin(recorderPluginID, deviceId) != null;
			}
			catch (ConfigurationItemNotFoundException)
			{
				return false;
			}
		}

		public void RemoveByDevice(Guid deviceId)
		{
			DeviceRecorderPlugin[] deviceRecorderPlugins;

			// In dynamic-load mode this queries the loader, so rows not yet cached are imported
			// first and then deleted along with the cached ones.
			deviceRecorderPlugins = GetDeviceRecorderPluginsByDevice(deviceId);

			foreach (DeviceRecorderPlugin item in deviceRecorderPlugins)
			{
				DeviceRecorderPluginKey key = new DeviceRecorderPluginKey(item.IDRecorderPlugin, item.IDDevice);
				// Each row is marked deleted in the shared table, and its wrapper leaves the cache
				// under the same (plugin, device) key that AddItem used.
				item.DataRow.Delete();
				dictionary.Remove(key);
			}
		}


		private DeviceRecorderPlugin AddItem(ConfigurationDataSet.RecorderPluginDeviceRow row)
		{
			DeviceRecorderPlugin item = new DeviceRecorderPlugin(configurationManager, row);
			dictionary.Add(new DeviceRecorderPluginKey(item.IDRecorderPlugin, item.IDDevice), item);
			return item;
		}

		internal DeviceRecorderPlugin GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
		{
			DeviceRecorderPlugin item;
			DeviceRecorderPluginKey key = new DeviceRecorderPluginKey(recorderPluginID, deviceId);
			if (!dictionary.TryGetValue(key, out item))
			{
				if (!configurationManager.UseDynamicLoad)
					throw ConfigurationItemNotFoundException.CreateWithKey(typeof(DeviceRecorderPlugin), key.ToString());

				// The loader result is disposed at the end of the block, so the imported copy is
				// looked up by its two IDs and that copy is wrapped instead of the temporary row.
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceRecorderPlugin(recorderPluginID, deviceId))
				{
					if (data.RecorderPluginDevice.Rows.Count == 0)
						throw ConfigurationItemNotFoundException.CreateWithKey(typeof(DeviceRecorderPlugin), key.ToString());

					// Event handling stays off and the table stays in load mode only while the
					// single row is merged; both are restored afterwards.
					configurationManager.DisableEventHandling = true;
					configurationManager.BeginLoadData(configurationManager.Dataset.RecorderPluginDevice);

					ConfigurationDataSet.RecorderPluginDeviceRow row = (ConfigurationDataSet.RecorderPluginDeviceRow)data.RecorderPluginDevice.Rows[0];
					configurationManager.Dataset.RecorderPluginDevice.ImportRow(row);

					ConfigurationDataSet.RecorderPluginDeviceRow newRow = configurationManager.Dataset.RecorderPluginDevice.FindByIDDeviceIDRecorderPlugin(row.IDDevice, row.IDRecorderPlugin);
					item = AddItem(newRow);

					configurationManager.EndLoadData(configurationManager.Dataset.RecorderPluginDevice);
					configurationManager.DisableEventHandling = false;
				}
			}
			return item;
		}

		public DeviceRecorderPlugin[] GetDeviceRecorderPluginsByDevice(Guid deviceId)
		{
			List<DeviceRecorderPlugin> result = new List<DeviceRecorderPlugin>();

			// Static mode scans all cached entries. Dynamic mode always asks the loader, because
			// no per-device loaded marker is kept, and reuses wrappers already cached.
			if (!configurationManager.UseDynamicLoad)
			{
				foreach (var item in dictionary.Values)
				{
					if (item.IDDevice == deviceId)
						result.Add(item);
				}
			}
			else
			{
				using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceRecorderPluginsByDeviceId(deviceId))
				{
					configurationManager.DisableEventHandling = true;
					configurationManager.BeginLoadData(configurationManager.Dataset.RecorderPluginDevice);

					foreach (ConfigurationDataSet.RecorderPluginDeviceRow row in data.RecorderPluginDevice.Rows)
					{
						DeviceRecorderPlugin item;

						DeviceRecorderPluginKey key = new DeviceRecorderPluginKey(new Guid(row.IDRecorderPlugin), new Guid(row.IDDevice));
						if (!dictionary.TryGetValue(key, out item))
						{
							configurationManager.Dataset.RecorderPluginDevice.ImportRow(row);

							ConfigurationDataSet.RecorderPluginDeviceRow newRow = configurationManager.Dataset.RecorderPluginDevice.FindByIDDeviceIDRecorderPlugin(row.IDDevice, row.IDRecorderPlugin);
							item = AddItem(newRow);

						}
						result.Add(item);
					}

					configurationManager.EndLoadData(configurationManager.Dataset.RecorderPluginDevice);
					configurationManager.DisableEventHandling = false;
				}
			}
			return result.ToArray();
		}

		internal void EnsureRecorderPluginDeviceLoaded(Guid recorderPluginId, Guid[] deviceIds)
		{
			// Device IDs missing from the cache for this plugin, each listed once even if it
			// appears several times in deviceIds.
			List<Guid> notCachedIds = new List<Guid>();
			foreach (Guid deviceId in deviceIds)
			{
				DeviceRecorderPlugin item;

				DeviceRecorderPluginKey key = new DeviceRecorderPluginKey(recorderPluginId, deviceId);
				if (!dictionary.TryGetValue(key, out item) && !notCachedIds.Contains(deviceId))
				{
					notCachedIds.Add(deviceId);
				}
			}

			if (notCachedIds.Count > 0)
			{
				// In static mode nothing can be fetched, so any missing pair throws.
				if (!configurationManager.UseDynamicLoad)
					throw ConfigurationItemNotFoundException.Create(typeof(DeviceRecorderPlugin));


				// Misses are fetched in batches of at most 250 IDs. For example, 600 misses give
				// chunks at offsets 0, 250 and 500, of sizes 250, 250 and 100.
				int maxChunkSize = 250;
				int chunkOffset = 0;
				while (chunkOffset < notCachedIds.Count)
				{
					int remaining = notCachedIds.Count - chunkOffset;
					int chunkSize = remaining > maxChunkSize ? maxChunkSize : remaining;
					Guid[] notCachedIdsChunk = new Guid[chunkSize];
					notCachedIds.CopyTo(chunkOffset, notCachedIdsChunk, 0, chunkSize);
					using (ConfigurationDataSet data = configurationManager.dataLoader.GetDeviceRecorderPlugins(recorderPluginId, notCachedIdsChunk))
					{
						// Every requested ID must come back as exactly one row, and any other
						// count throws. Rows merged from earlier chunks stay in the cache.
						if (data.RecorderPluginDevice.Rows.Count != notCachedIdsChunk.Length)
							throw ConfigurationItemNotFoundException.Create(typeof(DeviceRecorderPlugin));

						configurationManager.DisableEventHandling = true;
						configurationManager.BeginLoadData(configurationManager.Dataset.RecorderPluginDevice);
						foreach (ConfigurationDataSet.RecorderPluginDeviceRow row in data.RecorderPluginDevice.Rows)
						{
							// No cache check is needed here, because only uncached IDs were
							// requested.
							configurationManager.Dataset.RecorderPluginDevice.ImportRow(row);

							ConfigurationDataSet.RecorderPluginDeviceRow newRow = configurationManager.Dataset.RecorderPluginDevice.FindByIDDeviceIDRecorderPlugin(row.IDDevice, row.IDRecorderPlugin);
							AddItem(newRow);
						}

						configurationManager.EndLoadData(configurationManager.Dataset.RecorderPluginDevice);
						configurationManager.DisableEventHandling = false;
					}
					// Advancing by the full maximum works because only the last chunk can be
					// short, and after it the offset passes the count.
					chunkOffset += maxChunkSize;
				}
			}
		}
	}
}
