/*
 * Caches HostedHardware wrappers keyed by pkid, seeded from every row already in the manager's
 * dataset when it is constructed. Lookups go to the cache first. On a miss they either throw
 * ConfigurationItemNotFoundException or, when the manager has UseDynamicLoad set, fetch the rows
 * through the manager's data loader, copy them into the manager's HostedHardware table and wrap
 * the copies. Each import is bracketed by DisableEventHandling and by BeginLoadData/EndLoadData on
 * that table.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    internal class HostedHardwareItems
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<int, HostedHardware> dictionary;

        public HostedHardwareItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
            this.dictionary = new RollbackDictionary<int, HostedHardware>(configurationManager, this);

            foreach (ConfigurationDataSet.HostedHardwareRow row in this.configurationManager.Dataset.HostedHardware.Rows)
            {
                this.AddItem(row);
            }
        }

        /// <exception cref="ConfigurationItemNotFoundException" />
        public HostedHardware GetHostedHardwareById(int id)
        {
            HostedHardware value;
            if (this.dictionary.TryGetValue(id, out value))
            {
                return value;
            }
            else
            {
                if (!this.configurationManager.UseDynamicLoad)
                {
                    throw ConfigurationItemNotFoundException.CreateWithId(typeof(HostedHardware), id);
                }
                // The loader result is a separate dataset that is disposed at the end of this
                // block, so its row serves only as a source to copy from.
                using (ConfigurationDataSet configurationDataSet = this.configurationManager.dataLoader.GetHostedHardwareByIds(new int[] { id }))
                {
                    if (configurationDataSet.HostedHardware.Rows.Count == 0)
                    {
                        throw ConfigurationItemNotFoundException.CreateWithId(typeof(HostedHardware), id);
                    }
                    this.configurationManager.DisableEventHandling = true;
                    this.configurationManager.BeginLoadData(this.configurationManager.Dataset.HostedHardware);
                    ConfigurationDataSet.HostedHardwareRow inRow = (ConfigurationDataSet.HostedHardwareRow)configurationDataSet.HostedHardware.Rows[0];
                    // ImportRow copies the row into the manager's table. FindBypkid then fetches
                    // that copy, so the wrapper holds a row that outlives the temporary dataset.
                    this.configurationManager.Dataset.HostedHardware.ImportRow(inRow);
                    ConfigurationDataSet.HostedHardwareRow row = this.configurationManager.Dataset.HostedHardware.FindBypkid(inRow.pkid);
                    value = this.AddItem(row);
                    this.configurationManager.EndLoadData(this.configurationManager.Dataset.HostedHardware);
                    this.configurationManager.DisableEventHandling = false;
                }
                return value;
            }
        }

        /// <exception cref="ConfigurationItemNotFoundException" />
        public HostedHardware[] GetHostedHardwareByIds(int[] ids)
        {
            // Collects the distinct ids missing from the cache. Removing repeats keeps each
            // chunk's row count comparable with the number of ids requested.
            List<int> idsNotFound = new List<int>();
            foreach (int id in ids)
            {
                HostedHardware value;
                if (!this.dictionary.TryGetValue(id, out value) && !idsNotFound.Contains(id))
                {
                    idsNotFound.Add(id);
                }
            }
            if (idsNotFound.Count > 0)
            {
                if (!this.configurationManager.UseDynamicLoad)
                {
                    throw ConfigurationItemNotFoundException.Create(typeof(HostedHardware));
                }
                // Missing ids are fetched at most 400 per loader call. For example, 950 missing
                // ids give chunks of 400, 400 and 150 as idsLeft steps through 0, 400 and 800; the
                // loop ends when it reaches 1200.
                int stride = 400;
                int idsLeft = 0;
                while (idsLeft < idsNotFound.Count)
                {
                    int elementsInThisChunk = idsNotFound.Count - idsLeft;
                    int chunkSize = elementsInThisChunk > stride ? stride : elementsInThisChunk;

                    int[] thisChunk = new int[chunkSize];
                    idsNotFound.CopyTo(idsLeft, thisChunk, 0, chunkSize);

                    using (ConfigurationDataSet configurationDataSet = this.configurationManager.dataLoader.GetHostedHardwareByIds(thisChunk))
                    {
                        // Any id in the chunk that the loader could not return fails the whole
                        // call, though rows from earlier chunks stay imported and cached.
                        if (configurationDataSet.HostedHardware.Rows.Count != chunkSize)
                        {
                            throw ConfigurationItemNotFoundException.Create(typeof(HostedHardware));
                        }
                        this.configurationManager.DisableEventHandling = true;
                        this.configurationManager.BeginLoadData(this.configurationManager.Dataset.HostedHardware);
                        foreach (ConfigurationDataSet.HostedHardwareRow inRow in configurationDataSet.HostedHardware.Rows)
                        {
                            this.configurationManager.Dataset.HostedHardware.ImportRow(inRow);
                            ConfigurationDataSet.HostedHardwareRow row = this.configurationManager.Dataset.HostedHardware.FindBypkid(inRow.pkid);
                            this.AddItem(row);
                        }
                        this.configurationManager.EndLoadData(this.configurationManager.Dataset.HostedHardware);
                        this.configurationManager.DisableEventHandling = false;
                    }

                    idsLeft = idsLeft + stride;
                }

            }
            // Results follow the order of ids, repeats included. An empty ids array returns an
            // empty array without calling the loader.
            List<HostedHardware> items = new List<HostedHardware>();
            foreach (int id in ids)
            {
                HostedHardware value;
                if (!this.dictionary.TryGetValue(id, out value))
                {
                    throw ConfigurationItemNotFoundException.Create(typeof(HostedHardware));
                }
                items.Add(value);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Wraps a row already in the manager's table and registers it under its pkid. It is
        /// reached only from the initial table scan or after a cache miss.
        /// </summary>
        private HostedHardware AddItem(ConfigurationDataSet.HostedHardwareRow row)
        {
            HostedHardware result = new HostedHardware(configurationManager, row);
            this.dictionary.Add(result.Id, result);
            return result;
        }
    }
}
