using System;
using System.Collections;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Represents a collection of <see cref="ViewGroup">ViewGroups</see>.
	/// </summary>
    public class ViewGroups : DictionaryBase
    {

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.ViewGroupsDataTable _table;


        /// <summary>
        /// Create empty ViewGroups object
        /// </summary>
        public ViewGroups(ConfigurationManager manager)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.ViewGroups;
            // Every existing row is loaded up front, and a duplicate IDViewGroup in the table
            // makes this constructor throw.
            foreach (DataRow row in _table)
            {
                Add(row as ConfigurationDataSet.ViewGroupsRow);
            }
        }

        /// <summary>
        /// Returns an enumeration of the keys of the stored references.
        /// </summary>
        public new ICollection Keys
        {
            get
            {
                return base.Dictionary.Keys;
            }
        }

        /// <summary>
        /// Returns an enumeration of the values of the stored references.
        /// </summary>
        public new ICollection Values
        {
            get
            {
                return base.Dictionary.Values;
            }
        }

		/// <summary>
		/// Returns an enumeration of the values of the stored references sorted by the items Name.
		/// </summary>
		public ICollection ValuesByName
		{
			get
			{
				// Copies the values into a new list, so sorting does not change the dictionary;
				// the order is by DisplaySortKey, which is the Name.
				ArrayList dictionaryList = new ArrayList(Values);
				dictionaryList.Sort(new CollectionSortComparer());
				return dictionaryList;
			}
		}

        /// <summary>
        /// Get a ViewGroup object based on an existing DataRow in the ConfigurationDataSet.
        /// </summary>
        /// <param name="IDViewGroup"></param>
        /// <returns></returns>
        public ViewGroup this[Guid IDViewGroup]
        {
            get
            {
                // Returns null for an unknown ID, because Hashtable indexing does not throw.
                return (ViewGroup)base.Dictionary[IDViewGroup];
            }
        }

        private bool Contains(Guid IDViewGroup)
        {
            return this.Dictionary.Contains(IDViewGroup);
        }

        /// <summary>
        /// Adds the specified DataRow to the collection.
        /// </summary>
        /// <param name="row"></param>
        public ViewGroup Add(ConfigurationDataSet.ViewGroupsRow row)
        {
            ViewGroup viewGroup = new ViewGroup(this._configurationManager, row);
            // Keyed by the parsed Guid, so lookups must use a Guid and not the string form of the
            // ID.
            this.Dictionary.Add(viewGroup.IDViewGroup, viewGroup);
            return viewGroup;
        }

        /// <summary>
        /// Adds a new ViewGroup with a specified name to the collection.
        /// </summary>
        /// <param name="IDViewGroup"></param>
        /// <param name="name"></param>
        public ViewGroup Add(Guid IDViewGroup, string name)
        {
            // With no owner given, the group is owned by the well-known Everyone (World) SID.
            System.Security.Principal.SecurityIdentifier autUsersSid = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
            return Add(IDViewGroup, name, 0, autUsersSid.Value);
        }

        /// <summary>
        /// Adds a new ViewGroup with a specified name and owner User to the collection.
        /// </summary>
        /// <param name="IDViewGroup"></param>
        /// <param name="name"></param>
        /// <param name="userSid"></param>
		public ViewGroup Add(Guid IDViewGroup, string name, string userSid)
        {
            return Add(IDViewGroup, name, 0, userSid);
        }

		/// <summary>
		/// Adds a new ViewGroup with a specified name, type and owner User to the collection.
		/// </summary>
		/// <param name="IDViewGroup"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="userSid"></param>
		public ViewGroup Add(Guid IDViewGroup, string name, int type, string userSid)
		{
			// The row is added before the dictionary entry, so a duplicate ID leaves an extra row
			// behind when Dictionary.Add throws.
			ViewGroup viewGroup = new ViewGroup(_configurationManager, _table.AddViewGroupsRow(System.DateTime.UtcNow, IDViewGroup.ToString(), name, type, userSid));
			this.Dictionary.Add(viewGroup.IDViewGroup, viewGroup);
			return viewGroup;
		}

        /// <summary>
        /// Remove a ViewGroup object based on its ID.
        /// </summary>
		/// <remarks>The record is actually deleted in the XML configuration file when calling <see cref="ConfigurationManager.AcceptChanges"/></remarks>
        /// <param name="IDViewGroup"></param>
        public void Remove(Guid IDViewGroup)
        {
            // Removing an unknown ID does nothing and does not throw.
            if (!this.Contains(IDViewGroup))
            {
                return;
            }

            // The row must be taken before the entry is removed, because after that the indexer no
            // longer finds it.
            ConfigurationDataSet.ViewGroupsRow row = this[IDViewGroup].DataRow;
            this.Dictionary.Remove(IDViewGroup);

            // Now get rid of the record...
	        row.Delete();
        }
    }
}
