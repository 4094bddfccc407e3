/*
 * Caches HostingServer wrappers keyed by pkid, seeding them from the manager's HostingServer table
 * at construction. GetHostingServerById returns a cached wrapper when there is one. On a miss it
 * throws ConfigurationItemNotFoundException unless UseDynamicLoad is set; otherwise it loads the
 * single row through the data loader, imports it into the manager's table and caches a wrapper
 * around the imported copy.
 */
namespace VideoOS.Common.Integration.Configuration
{
    internal class HostingServerItems
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<int, HostingServer> dictionary;

        public HostingServerItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
            this.dictionary = new RollbackDictionary<int, HostingServer>(configurationManager, this);

            foreach (ConfigurationDataSet.HostingServerRow row in this.configurationManager.Dataset.HostingServer.Rows)
            {
                this.AddItem(row);
            }
        }

        /// <exception cref="ConfigurationItemNotFoundException" />
        public HostingServer GetHostingServerById(int id)
        {
            HostingServer value;
            if (this.dictionary.TryGetValue(id, out value))
            {
                return value;
            }
            else
            {
                if (!this.configurationManager.UseDynamicLoad)
                {
                    throw ConfigurationItemNotFoundException.CreateWithId(typeof(HostingServer), id);
                }
                using (ConfigurationDataSet configurationDataSet = this.configurationManager.dataLoader.GetHostingServersByIds(new int[] { id }))
                {
                    // An empty result means the source has no such server, which is reported the
                    // same way as a miss without dynamic load.
                    if (configurationDataSet.HostingServer.Rows.Count == 0)
                    {
                        throw ConfigurationItemNotFoundException.CreateWithId(typeof(HostingServer), id);
                    }
                    // Event handling is switched off while the row is imported and switched back
                    // on only after the wrapper is cached.
                    this.configurationManager.DisableEventHandling = true;
                    this.configurationManager.BeginLoadData(this.configurationManager.Dataset.HostingServer);
                    ConfigurationDataSet.HostingServerRow inRow = (ConfigurationDataSet.HostingServerRow)configurationDataSet.HostingServer.Rows[0];
                    this.configurationManager.Dataset.HostingServer.ImportRow(inRow);
                    // Found again by pkid so the wrapper refers to the manager-owned copy, not the
                    // row in the disposed loader dataset.
                    ConfigurationDataSet.HostingServerRow row = this.configurationManager.Dataset.HostingServer.FindBypkid(inRow.pkid);
                    value = this.AddItem(row);
                    this.configurationManager.EndLoadData(this.configurationManager.Dataset.HostingServer);
                    this.configurationManager.DisableEventHandling = false;
                }
                return value;
            }
        }

        /// <summary>
        /// Every cached wrapper is created here, so each dictionary key equals its row's pkid.
        /// </summary>
        private HostingServer AddItem(ConfigurationDataSet.HostingServerRow row)
        {
            HostingServer result = new HostingServer(configurationManager, row);
            this.dictionary.Add(result.Id, result);
            return result;
        }
    }
}
