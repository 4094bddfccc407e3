using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Collection of <see cref="License"/>s
	/// </summary>
    public class Licenses : DictionaryBase
    {
        #region Private variables

        private ConfigurationDataSet.LicenseDataTable _table;
        private readonly ConfigurationManager _configurationManager;

	    #endregion

		/// <summary>
		/// Creates a list of licenses based on the passed in configuration manager
		/// </summary>
		/// <param name="manager">Configuration Manager</param>
        public Licenses(ConfigurationManager manager)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.License;
            // The default DataView shows only current rows, so rows already marked deleted are not
            // loaded into the dictionary.
            DataView v = new DataView(_table);
            foreach (DataRowView row in v)
            {
                Add((ConfigurationDataSet.LicenseRow) row.Row);
            }
        }

        /// <summary>
        /// Property to return a specific <see cref="License"/> item based on a GUID
        /// </summary>
        public License this[System.Guid IDLicense] =>
	        (License)Dictionary[IDLicense];

	    /// <summary>
        /// List of GUIDs in the hashtable
        /// </summary>
        /// <value>List of GUIDs in the hashtable</value>
        public ICollection Keys => Dictionary.Keys;

	    /// <summary>
        /// Returns a collection of the licenses.
        /// </summary>
        /// <value>A list of licenses.
        /// <seealso cref="License"/></value>
        public ICollection Values => Dictionary.Values;

	    /// <summary>
		/// Method to add a new <see cref="License"/> to the collection
		/// </summary>
		/// <param name="row">Row</param>
		/// <returns>The newly created <see cref="License"/></returns>
		public License Add(ConfigurationDataSet.LicenseRow row)
        {
            License t = new License(_configurationManager, row);
            // A GUID already in the collection makes Dictionary.Add throw ArgumentException.
            Dictionary.Add(t.IDLicense, t);
            return t;
        }

        /// <summary>
        /// Method to add a new <see cref="License"/> to the collection
        /// </summary>
        /// <param name="IDLicense">GUID</param>
        /// <param name="data">License data</param>
        /// <returns>The newly created <see cref="License"/></returns>
        public License Add(System.Guid IDLicense, string data)
        {
            // The GUID is stored in the row in its string form, and the row is stamped with the
            // current UTC time.
            License t = new License(_configurationManager,
                _table.AddLicenseRow(System.DateTime.UtcNow, IDLicense.ToString(), data));
            Dictionary.Add(t.IDLicense, t);
            return t;
        }

        /// <summary>
        /// Method to see if the collection contains the specified GUID
        /// </summary>
        /// <param name="IDLicense">GUID</param>
        /// <returns>True if collection contains the GUID</returns>
        public bool Contains(System.Guid IDLicense)
        {
            return Dictionary.Contains(IDLicense);
        }

        /// <summary>
        /// Marks the license for deletion. Only removed when item is saved
        /// </summary>
        /// <param name="IDLicense">GUID of license to remove</param>
        public void Remove(System.Guid IDLicense)
        {
            // An unknown GUID returns here, because the Hashtable indexer gives null for a missing
            // key.
            if (this[IDLicense] == null)
                return;

            // The row is taken before the entry leaves the dictionary. Delete marks it for removal
            // on save, but a row that was never saved is dropped at once.
            ConfigurationDataSet.LicenseRow row = this[IDLicense].DataRow;
            Dictionary.Remove(IDLicense);
            // Mark to remove on save
            row.Delete();
        }

        /// <summary>
        /// Clears the license from the collection
        /// </summary>
        public void Clear()
        {
            // Keys are copied first because Remove changes the dictionary, and removing while
            // enumerating Values would throw.
            ArrayList toRemove = new ArrayList();
            foreach (License ar in Values)
            {
                toRemove.Add(ar.IDLicense);
            }
            foreach (System.Guid s in toRemove)
            {
                Remove(s);
            }
        }
	}
}
