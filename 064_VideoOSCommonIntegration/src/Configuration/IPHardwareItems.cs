/*
 * Keeps a map from hardware id to IPHardware items, each built over a row of the Hardware table in
 * the configuration manager's shared dataset. The constructor wraps the rows already in that
 * table, and AddNew adds a new row and wraps it. When UseDynamicLoad is on, the lookups fetch
 * missing rows through the manager's data loader. Every such load turns off event handling, calls
 * BeginLoadData, imports each row, finds the imported copy by IDHardware and wraps it. It then
 * calls EndLoadData and turns event handling back on. Remove also removes the hardware's blocks,
 * devices and some event types before deleting its row.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    internal class IPHardwareItems
    {
        ConfigurationManager configurationManager;
        /// <summary>
        /// Holds one item per hardware id, and every lookup here checks it before going to the data
        /// loader.
        /// </summary>
        RollbackDictionary<Guid, IPHardware> dictionary;
        
        public IPHardwareItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
            this.dictionary = new RollbackDictionary<Guid, IPHardware>(configurationManager, this);

            //foreach rows in DataSet
            foreach (ConfigurationDataSet.HardwareRow row in this.configurationManager.Dataset.Hardware.Rows)
            {
                //Create Infoitem
                this.AddItem(row);
            }
        }

        /// <summary>
        /// Adds the row to the manager's Hardware table before wrapping it, so the item is built
        /// over the row the dataset holds. The driver number is stored twice, as the int and as its
        /// invariant-culture string. Both timestamp columns at the end get the same UtcNow moment
        /// as the first column.
        /// </summary>
        public IPHardware AddNew(Guid id, string name, string description, bool enabled, Uri uri, string loginId, string password, Recorder recorder, Guid IDHardwareDriver, string settings, string eventSettings, string productId, string C14NDigest, int driverNumber, int? hostedHardwareId, string cameraData, string edgeSettings, Subtypes subtype)
        {
            ConfigurationDataSet.HardwareRow row;
			// The typed AddHardwareRow takes an int for the hosted hardware id, so it can't carry
			// null. A null id goes through a hand-built ItemArray in the same column order, with
			// DBNull.Value in that column.
			if (hostedHardwareId != null)
			{
				row = configurationManager.Dataset.Hardware.AddHardwareRow(DateTime.UtcNow, id.ToString(), IDHardwareDriver.ToString(), name, description, uri.ToString(), loginId, password, recorder.ID.ToString(), enabled, settings, eventSettings, productId, C14NDigest, driverNumber, Convert.ToString(driverNumber, CultureInfo.InvariantCulture), (int) hostedHardwareId, cameraData, edgeSettings, (int) subtype, DateTime.UtcNow, DateTime.UtcNow);
			}
            else 
            {
                row = configurationManager.Dataset.Hardware.NewHardwareRow();
                row.ItemArray = new object[] { DateTime.UtcNow, id.ToString(), IDHardwareDriver.ToString(), name, description, uri.ToString(), loginId, password, recorder.ID.ToString(), enabled, settings, eventSettings, productId, C14NDigest, driverNumber, Convert.ToString(driverNumber, CultureInfo.InvariantCulture), DBNull.Value, cameraData, edgeSettings, (int) subtype, DateTime.UtcNow, DateTime.UtcNow };
                // Only the null-hosted-id path marks CredentialsLastModified as null before the
                // row is added.
                row.SetCredentialsLastModifiedNull();
                configurationManager.Dataset.Hardware.Rows.Add(row);
            }
            return this.AddItem(row);
        }

        public IPHardware GetHardwareByHardwareId(Guid id)
        {
            IPHardware ip;
            if (dictionary.TryGetValue(id, out ip))
                return ip;
            // If the id isn't held and dynamic loading is off, the call throws and never returns
            // null.
            if (!configurationManager.UseDynamicLoad)
                throw ConfigurationItemNotFoundException.CreateWithId(typeof(IPHardware), id);
            using (ConfigurationDataSet configurationDataSet = configurationManager.dataLoader.GetHardwareByHardwareId(id))
            {
                if (configurationDataSet.Hardware.Rows.Count == 0)
                    throw ConfigurationItemNotFoundException.CreateWithId(typeof(IPHardware), id);
                configurationManager.DisableEventHandling = true;
                configurationManager.BeginLoadData(configurationManager.Dataset.Hardware);
                // Only the first returned row is imported. Importing copies it into the manager's
                // table, so the item is built over the copy that FindByIDHardware returns, not
                // over the loader's dataset, which is disposed at the end of the using block.
                ConfigurationDataSet.HardwareRow hardware = (ConfigurationDataSet.HardwareRow)configurationDataSet.Hardware.Rows[0];
                configurationManager.Dataset.Hardware.ImportRow(hardware);
                ConfigurationDataSet.HardwareRow row3 = configurationManager.Dataset.Hardware.FindByIDHardware(hardware.IDHardware);
                ip = this.AddItem(row3);
                configurationManager.EndLoadData(configurationManager.Dataset.Hardware);
                configurationManager.DisableEventHandling = false;
            }
            return ip;
        }

        public IPHardware GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            IPHardware ip = null;
            // Checks held items one by one, counting only those that have hosted hardware, before
            // asking the loader.
            foreach (IPHardware hw in dictionary.Values)
            {
                if (hw.HasHostedHardware && hw.HostedHardwareId == hostedHardwareId)
                {
                    return hw;
                }
            }
            if (!configurationManager.UseDynamicLoad)
                throw ConfigurationItemNotFoundException.CreateWithId(typeof(IPHardware), hostedHardwareId);
            using (ConfigurationDataSet configurationDataSet = configurationManager.dataLoader.GetHardwareByHostedHardwareId(hostedHardwareId))
            {
                if (configurationDataSet.Hardware.Rows.Count == 0)
                    throw ConfigurationItemNotFoundException.CreateWithId(typeof(IPHardware), hostedHardwareId);
                configurationManager.DisableEventHandling = true;
                configurationManager.BeginLoadData(configurationManager.Dataset.Hardware);
                ConfigurationDataSet.HardwareRow hardware = (ConfigurationDataSet.HardwareRow)configurationDataSet.Hardware.Rows[0];
                configurationManager.Dataset.Hardware.ImportRow(hardware);
                ConfigurationDataSet.HardwareRow row3 = configurationManager.Dataset.Hardware.FindByIDHardware(hardware.IDHardware);
                ip = this.AddItem(row3);
                configurationManager.EndLoadData(configurationManager.Dataset.Hardware);
                configurationManager.DisableEventHandling = false;
            }
            return ip;
        }

        /// <summary>
        /// Does the same as EnsureHardwareItemsLoaded.
        /// </summary>
        public void EnsureDefinitionLoaded(Guid[] hardwareIds)
        {
            EnsureHardwareItemsLoaded(hardwareIds);
        }

        public void EnsureHardwareItemsLoaded(Guid[] hardwareIds)
        {
            List<Guid> list = new List<Guid>();
            // Only ids not yet held are collected, each once. An empty array loads nothing and
            // never checks UseDynamicLoad.
            foreach (Guid id in hardwareIds)
            {
                IPHardware dummy;
                if (!dictionary.TryGetValue(id, out dummy) && !list.Contains(id))
                    list.Add(id);
            }
            if (list.Count > 0)
            {
                if (!configurationManager.UseDynamicLoad)
                    throw ConfigurationItemNotFoundException.Create(typeof(IPHardware));

                // Requests go out in batches. For example, 950 missing ids give rounds of 400, 400
                // and 150, with count going 0, 400, 800, 1200. The loop ends once count reaches or
                // passes the list size.
                int maxcount = 400; //only get 400 items at a time from server
                int count = 0;
                while (count < list.Count)
                {
                    int remainingItemsToLoad = list.Count - count;
                    int thisRound = (remainingItemsToLoad > maxcount) ? maxcount : remainingItemsToLoad;
                    Guid[] getGuidsThisRound = new Guid[thisRound];
                    list.CopyTo(count, getGuidsThisRound, 0, thisRound);
                    //load hardware from server
                    using (ConfigurationDataSet recorderHardwares = configurationManager.dataLoader.GetHardwareByHardwareIds(getGuidsThisRound))
                    {
                        // The loader must return exactly one row per requested id, or the call
                        // throws. Rows imported in earlier rounds stay loaded.
                        if (recorderHardwares.Hardware.Rows.Count != thisRound)
                            throw ConfigurationItemNotFoundException.Create(typeof(IPHardware));
                        configurationManager.DisableEventHandling = true;

                        configurationManager.BeginLoadData(configurationManager.Dataset.Hardware);
                        foreach (ConfigurationDataSet.HardwareRow row in recorderHardwares.Hardware.Rows)
                        {
                            configurationManager.Dataset.Hardware.ImportRow(row);
                            //create Item
                            this.AddItem(configurationManager.Dataset.Hardware.FindByIDHardware(row.IDHardware));
                        }
                        configurationManager.EndLoadData(configurationManager.Dataset.Hardware);
                        configurationManager.DisableEventHandling = false;
                    }
                    count += maxcount;
                }
            }
        }

        /// <summary>
        /// Works in this order: the hardware blocks go first, then the devices, then the event
        /// types. The dictionary entry and the row go last. GetHardwareByHardwareId may load the
        /// item first, or throw if it can't be found.
        /// </summary>
        public void Remove(Guid id)
        {
            IPHardware ip = GetHardwareByHardwareId(id);
            if (ip == null)
                return;
            
            configurationManager.HardwareBlocks.RemoveByHardware(ip);

            ip.Devices.Clear();

            if (ip.IsIcpOrDrarivelDriver)
            {
                // The event types are removed only for hardware where IsIcpOrDrarivelDriver is
                // true. Also, either dynamic loading must be on or the definition must already be
                // loaded.
                if (configurationManager.UseDynamicLoad || ip.IsDefinitionLoaded)
                {
                    IEnumerable<EventType> eventTypes = configurationManager.EventTypes.Values.Cast<EventType>();
                    // The ids to remove are collected first, and only then removed. This way
                    // EventTypes isn't changed while its Values are still being enumerated by the
                    // lazy eventTypes query.
                    List<Guid> removeList = new List<Guid>();
                    foreach (EventDefinition ev in ip.Definition.Events)
                    {
                        // Matches an event type whose GeneratorId equals the event definition's
                        // referenceid, ignoring case. For each event definition, only the first
                        // match is removed.
                        EventType eventType = eventTypes.FirstOrDefault(et => et.GeneratorId.Equals(ev.Base.referenceid, StringComparison.OrdinalIgnoreCase));
                        if (eventType != null)
                            removeList.Add(eventType.ID);
                    }
                    foreach (Guid idToRemove in removeList)
                    {
                        configurationManager.EventTypes.Remove(idToRemove);
                    }
                }
            }            

            dictionary.Remove(id);
            // DataRow.Delete marks the row as deleted, or removes it at once if it was added and
            // never accepted.
            ip.DataRow.Delete();
        }

        /// <summary>
        /// With dynamic loading on, this first merges in the recorder's rows from the server,
        /// skipping any id already held. The result is then filtered from all held items by
        /// IDRecorder. With dynamic loading off, only held items are returned, and the array may be
        /// empty.
        /// </summary>
        internal IPHardware[] GetHardwareByRecorderId(Guid recorderId)
        {
			if (configurationManager.UseDynamicLoad)
			{
				using (ConfigurationDataSet configurationDataSet = configurationManager.dataLoader.GetHardwareByRecorderId(recorderId))
				{
					configurationManager.DisableEventHandling = true;
					configurationManager.BeginLoadData (configurationManager.Dataset.Hardware);
					foreach (ConfigurationDataSet.HardwareRow row in configurationDataSet.Hardware.Rows)
					{
						Guid key = new Guid(row.IDHardware);
						IPHardware dummy;
						if (!dictionary.TryGetValue(key, out dummy))
						{
							this.configurationManager.Dataset.Hardware.ImportRow (row);
							dummy = AddItem (configurationManager.Dataset.Hardware.FindByIDHardware (row.IDHardware));
						}
					}
					configurationManager.EndLoadData (configurationManager.Dataset.Hardware);
					configurationManager.DisableEventHandling = false;
				}

			}
			return dictionary.Values.Where(h => h.IDRecorder == recorderId).ToArray();
        }

        /// <summary>
        /// Every item must be registered here, since the lookups find hardware only through the
        /// dictionary.
        /// </summary>
        private IPHardware AddItem(ConfigurationDataSet.HardwareRow row)
        {
            IPHardware item = new IPHardware(configurationManager, row);
            dictionary.Add(item.ID, item);
            return item;
        }

        /// <summary>
        /// Unlike the other loaders, this one calls the data loader without checking
        /// UseDynamicLoad. Rows for ids already held are skipped, so held items and their rows are
        /// kept as they are.
        /// </summary>
        internal void LoadHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            using (ConfigurationDataSet configurationDataSet = configurationManager.dataLoader.GetHardwareByDeviceGroupId(deviceGroupId))
            {
                configurationManager.DisableEventHandling = true;
				configurationManager.BeginLoadData(configurationManager.Dataset.Hardware);
                foreach (ConfigurationDataSet.HardwareRow row in configurationDataSet.Hardware.Rows)
                {
                    Guid key = new Guid(row.IDHardware);
                    IPHardware dummy;
                    if (!dictionary.TryGetValue(key, out dummy))
                    {
                        this.configurationManager.Dataset.Hardware.ImportRow(row);
                        dummy = AddItem(configurationManager.Dataset.Hardware.FindByIDHardware(row.IDHardware));
                    }
                }
				configurationManager.EndLoadData(configurationManager.Dataset.Hardware);
				configurationManager.DisableEventHandling = false;
			}
        }

    }
}
