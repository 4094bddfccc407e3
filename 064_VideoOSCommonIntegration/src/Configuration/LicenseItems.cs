/*
 * Keeps License wrappers for the dataset's License rows in a dictionary keyed by license ID. Rows
 * present at construction are wrapped at once. When a license is missing and the manager uses
 * dynamic loading, it is fetched through the manager's data loader, imported into the shared
 * dataset and wrapped. Without dynamic loading, a lookup miss throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	internal class LicenseItems
	{
		private ConfigurationManager configurationManager;
		private Dictionary<Guid, License> dictionary;

		public LicenseItems(ConfigurationManager configurationManager)
		{
			this.configurationManager = configurationManager;
			this.dictionary = new Dictionary<Guid, License>();

			// fill internal dictionary based on rows
			foreach (ConfigurationDataSet.LicenseRow row in this.configurationManager.Dataset.License.Rows)
			{
				this.AddItem(row);
			}
		}

		#region public methods
		public License AddNew(Guid id, string data)
		{
			// insert the new row
			ConfigurationDataSet.LicenseRow row = this.configurationManager.Dataset.License.AddLicenseRow(DateTime.UtcNow, id.ToString(), data);

			// add item to collection
			return AddItem(row);
		}

		public void Remove(Guid id)
		{
			// Goes through the lookup, so an unknown id throws not-found, or is loaded first under
			// dynamic loading, before anything is removed.
			License license = this.GetLicenseByLicenseId(id);
			this.dictionary.Remove(id);
			// delete row from dataset
			license.DataRow.Delete();
        }

		public License GetLicenseByLicenseId(Guid id)
		{
			License license;
			if (this.dictionary.TryGetValue(id, out license))
				return license;
			if (!this.configurationManager.UseDynamicLoad)
				throw ConfigurationItemNotFoundException.CreateWithId(typeof(License), id);
			// try to load it on-demand
			using (var idataSet = this.configurationManager.dataLoader.GetLicenseByLicenseId(id))
			{
				if (idataSet.License.Rows.Count == 0)
					throw ConfigurationItemNotFoundException.CreateWithId(typeof(License), id);
				// While the fetched row is imported, event handling is off and the table is in
				// load mode; both are restored afterwards.
				this.configurationManager.DisableEventHandling = true;
				this.configurationManager.BeginLoadData(this.configurationManager.Dataset.License);
				var sourceRow = (ConfigurationDataSet.LicenseRow)idataSet.License.Rows[0];
				this.configurationManager.Dataset.License.ImportRow(sourceRow);
				// ImportRow copies the row, so the copy in the manager's table is found by key in
				// order to wrap the row that belongs to the shared dataset.
				var searchRow = this.configurationManager.Dataset.License.FindByIDLicense(sourceRow.IDLicense);
				license = this.AddItem(searchRow);
				this.configurationManager.EndLoadData(this.configurationManager.Dataset.License);
				this.configurationManager.DisableEventHandling = false;
			}

			return license;
		}

		#endregion



		#region private methods
		private License AddItem(ConfigurationDataSet.LicenseRow row)
		{
			License license = new License(this.configurationManager, row);
			// Indexer assignment replaces an existing entry with the same ID instead of throwing.
			this.dictionary[license.IDLicense] = license;
			return license;
		}
		#endregion
	}
}
