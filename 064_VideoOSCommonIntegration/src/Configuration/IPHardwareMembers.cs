/*
 * Keeps the IP hardware of one recorder as a Guid-keyed collection that mirrors the manager's
 * hardware items. The constructor loads that recorder's existing hardware into a
 * RollbackDictionary. AddNew, Remove and Clear then change both that dictionary and the manager's
 * HardwareItems, so the two stay in step. AddNew also makes sure a hardware definition exists for
 * the supplied XML before it creates hardware that refers to the definition by key.
 */
using System;
using VideoOS.Common.Integration.Definition;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Configuration
{
    public class IPHardwareMembers : IEnumerable<IPHardware>
    {
        private ConfigurationManager configurationManager;
        private Recorder recorder;
        private RollbackDictionary<Guid, IPHardware> dictionary;

        public IPHardwareMembers(ConfigurationManager configurationManager, Recorder recorder)
        {
            if (configurationManager == null) throw new ArgumentNullException("configurationManager");
            if (recorder == null) throw new ArgumentNullException("recorder");

            this.configurationManager = configurationManager;
            this.recorder = recorder;
            dictionary = new RollbackDictionary<Guid, IPHardware>(configurationManager, this);

            // Fill up dictionary
            foreach(IPHardware ipHardware in this.configurationManager.HardwareItems.GetHardwareByRecorderId(recorder.ID))
            {
                // Only hardware belonging to this recorder is loaded, each item under its own ID.
                dictionary.Add(ipHardware.ID, ipHardware);
            }          
        }

        public IPHardware this[Guid id]
        {
            [DebuggerStepThrough]
            get { return dictionary[id]; }
        }

        public IPHardware AddNew(Guid id, string name, string description, bool enabled, Uri uri, string logOnId, string password, Guid idHardwareDriver, string definitionXml,
            string settings, string eventSettings, string productId, int driverNumber, int? hostedHardwareId, string cameraData, string edgeSettings, Subtypes subtype)
        {
            // The key is derived from the definition XML. It is used both to look up an existing
            // definition and as the reference stored on the new hardware.
            string definitionKey = DefinitionUtility.CreateUniqueHardwareDefinitionKey(definitionXml);
            IPHardwareDefinition definition;
            if (!configurationManager.HardwareDefinitionItems.TryGetHardwareDefinitionByDigest(definitionKey, out definition))
                configurationManager.HardwareDefinitionItems.AddNew(definitionKey, definitionXml);
            else 
                if (definition.DataRow.RowState == System.Data.DataRowState.Unchanged)
                    definition.DataRow.SetAdded();

            // The hardware is created after its definition, so the key it stores already names a
            // definition row.
            IPHardware hw = configurationManager.HardwareItems.AddNew(id, name, description, enabled, uri, logOnId, password, recorder, idHardwareDriver,
                settings, eventSettings, productId,
                definitionKey, driverNumber, hostedHardwareId, cameraData, edgeSettings, subtype);

            // The item is registered locally under the ID the manager's item reports, which keeps
            // the dictionary in step with HardwareItems.
            dictionary.Add(hw.ID, hw);
            return hw;
        }

        public void Remove(IPHardware hardware)
        {
            if (hardware == null) throw new ArgumentNullException("hardware");

            // The item is removed from the local dictionary first, then from the manager's
            // hardware items.
            dictionary.Remove(hardware.ID);
            configurationManager.HardwareItems.Remove(hardware.ID);            
        }

        /// <summary>
        /// Gets the number of elements contained in the dictionary
        /// </summary>
        public int Count
        {
            get { return dictionary.Count; }
        }

        public void Clear()
        {
            // Each item is removed from the manager while the loop enumerates. The dictionary
            // itself is emptied only after the loop, so it is not changed during its own
            // enumeration.
            foreach (IPHardware hw in dictionary.Values)
            {
                configurationManager.HardwareItems.Remove(hw.ID);
            }

            dictionary.Clear();
        }

        public IEnumerator<IPHardware> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }
    }
}
