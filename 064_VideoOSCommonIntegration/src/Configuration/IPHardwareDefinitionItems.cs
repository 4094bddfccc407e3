/*
 * Caches IPHardwareDefinition wrappers keyed by their C18N digest string, seeded from the
 * manager's HardwareDefinition table. New definitions are added as rows to that table and wrapped
 * at once. Lookups use the cache first and, when UseDynamicLoad is set, fetch a missing digest
 * through the data loader and import it. The Try lookup reports a miss as false, while
 * GetHardwareDefinitionByDigest and Remove turn a miss into ConfigurationItemNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    internal class IPHardwareDefinitionItems
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<string, IPHardwareDefinition> dictionary;

        public IPHardwareDefinitionItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
            this.dictionary = new RollbackDictionary<string, IPHardwareDefinition>(configurationManager, this);

            foreach (ConfigurationDataSet.HardwareDefinitionRow row in this.configurationManager.Dataset.HardwareDefinition.Rows)
            {
                this.AddItem(row);
            }
        }

        /// <summary>
        /// Add a IPHardwareDefinition
        /// </summary>
        /// <param name="id"></param>
        /// <param name="definition"></param>
        /// <returns></returns>
        public IPHardwareDefinition AddNew(String id, String definition)
        {
            // The row is added to the manager's table first, so the wrapper's cache key comes from
            // that row's C18NDigest column.
            ConfigurationDataSet.HardwareDefinitionRow row = configurationManager.Dataset.HardwareDefinition.AddHardwareDefinitionRow(id, definition);
            return AddItem(row);
        }

        public bool TryGetHardwareDefinitionByDigest(String id, out IPHardwareDefinition definition)
        {
            // Set first so that every false return leaves definition null.
            definition = null;
            if (this.dictionary.TryGetValue(id, out definition))
            {
                return true;
            }
            else
            {
                if (!this.configurationManager.UseDynamicLoad)
                {
                    // Without dynamic load a cache miss is final, and no loader call is made.
                    return false;
                }
                using (ConfigurationDataSet dataset = this.configurationManager.dataLoader.GetHardwareDefinitionByDigest(id))
                {
                    if (dataset.HardwareDefinition.Rows.Count == 0)
                    {
                        return false;
                    }
                    this.configurationManager.DisableEventHandling = true;
                    this.configurationManager.BeginLoadData(this.configurationManager.Dataset.HardwareDefinition);
                    ConfigurationDataSet.HardwareDefinitionRow row = (ConfigurationDataSet.HardwareDefinitionRow)dataset.HardwareDefinition.Rows[0];
                    this.configurationManager.Dataset.HardwareDefinition.ImportRow(row);
                    // The imported copy is located by the digest read from the loaded row, not by
                    // id, so the cache key follows the stored digest.
                    ConfigurationDataSet.HardwareDefinitionRow loadedRow = this.configurationManager.Dataset.HardwareDefinition.FindByC18NDigest(row.C18NDigest);
                    definition = this.AddItem(loadedRow);
                    this.configurationManager.EndLoadData(this.configurationManager.Dataset.HardwareDefinition);
                    this.configurationManager.DisableEventHandling = false;
                }
                return true;
            }
        }

        /// <summary>
        /// Get the IP hardware definition associated with the specified id. 
        /// </summary>
        /// <param name="id">Id of the IP hardware definition to get.</param>
        /// <returns>IP hardware definition with the specified id.</returns>
        /// <exception cref="ConfigurationItemNotFoundException" />
        public IPHardwareDefinition GetHardwareDefinitionByDigest(String id)
        {
            IPHardwareDefinition definition;
            // Differs from the Try form only in throwing; the same dynamic load can happen here.
            if (!TryGetHardwareDefinitionByDigest(id, out definition))
                throw ConfigurationItemNotFoundException.CreateWithId(typeof(IPHardwareDefinition), id);

            return definition;
        }

        /// <summary>
        /// Remove IP hardware definition
        /// </summary>
        /// <param name="id"></param>
        public void Remove(String id)
        {
            // Throws ConfigurationItemNotFoundException if the digest is neither cached nor
            // loadable. It may import the row only so that it can then be deleted.
            IPHardwareDefinition ipHardwareDefinition = GetHardwareDefinitionByDigest(id);
            if(ipHardwareDefinition == null)
            {
                return;
            }

            dictionary.Remove(id);
            // The wrapper leaves the cache before its row is marked deleted in the manager's
            // table. DataRow.Delete removes a row that is still in the Added state outright.
            ipHardwareDefinition.DataRow.Delete();
        }

        /// <summary>
        /// Keyed by the row's C18NDigest. AddNew, the constructor scan and dynamic load all pass
        /// through here.
        /// </summary>
        private IPHardwareDefinition AddItem(ConfigurationDataSet.HardwareDefinitionRow row)
        {
            IPHardwareDefinition ipHardwareDefinition = new IPHardwareDefinition(this.configurationManager, row);
            dictionary.Add(ipHardwareDefinition.C18NDigest, ipHardwareDefinition);
            return ipHardwareDefinition;
        }
    }
}
