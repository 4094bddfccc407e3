using System;
using System.Data;
using System.Collections;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Security;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Contains a collection of <see cref="VideoOS.Shared.Configuration.ViewGroup">ViewGroups</see>.
    /// </summary>
    public class ViewGroups : DictionaryBase
    {
        /// <summary>
        /// Keyed by view group Guid; each entry wraps a row of the ViewGroups table and the two are
        /// kept in step by Add and Remove.
        /// </summary>
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.ViewGroupsDataTable _table;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Shared.Configuration.ViewGroups"/> class.
        /// </summary>
        /// <param name="manager">The Configuration Manager managing these view groups.</param>
        public ViewGroups(ConfigurationManager manager)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.ViewGroups;
            // Loads every existing row once; rows added to the table later through other paths are
            // not picked up.
            foreach (DataRow row in _table )
            {
                this.Add((ConfigurationDataSet.ViewGroupsRow)row);
            }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Shared.Configuration.ViewGroups"/> that has the specified ID.
        /// </summary>
        public ViewGroup this[Guid IDViewGroup]
        {
            get
            {
                return (ViewGroup)Dictionary[IDViewGroup];
            }
        }

        /// <summary>
        /// Gets a collection of viewGroup ids
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Gets a collection of viewGroups
        /// </summary>
        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        /// <summary>
        /// Gets all values sorted by name
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                // Copies the values before sorting so the dictionary itself is not reordered.
                ArrayList list = new ArrayList(Values);
                list.Sort(new CollectionSortComparer());
                return list;
            }
        }

        private bool Contains(Guid IDViewGroup)
        {
            return Dictionary.Contains(IDViewGroup);
        }

        /// <summary>
        /// Adds the specified row as ViewGroup to the collection.
        /// </summary>
        /// <param name="row">The row containing the data necessary to build a <see cref="VideoOS.Shared.Configuration.ViewGroup"/>.</param>
        /// <returns>The added <see cref="VideoOS.Shared.Configuration.ViewGroup"/>.</returns>
        public ViewGroup Add(ConfigurationDataSet.ViewGroupsRow row)
        {
            ViewGroup viewGroup = new ViewGroup(_configurationManager, row);
            // Dictionary.Add throws on a duplicate id, so reloading an existing row fails here.
            Dictionary.Add(viewGroup.IDViewGroup, viewGroup);
            return viewGroup;
        }

        /// <summary>
        /// Add a ViewGroup based on ID and name. Do not set OwnerSID.
        /// </summary>
        /// <param name="IDViewGroup">ID of view</param>
        /// <param name="name">Name of view</param>
        /// <returns>The ViewGroup</returns>
        public ViewGroup Add(Guid IDViewGroup, string name)
        {
            return Add(IDViewGroup, name, 0, null);
        }

        /// <summary>
        /// Add a ViewGroup based on ID and name. Set OwnerSID.
        /// </summary>
        /// <param name="IDViewGroup">ID of view</param>
        /// <param name="name">Name of view</param>
        /// <param name="userSid">Overriden OwnerSID, null means that user has not been overriden</param>
        /// <returns>The ViewGroup</returns>
        public ViewGroup Add(Guid IDViewGroup, string name, string userSid)
        {
            return Add(IDViewGroup, name, 0, userSid);
        }

        /// <summary>
        /// Add a ViewGroup based on ID and name. Set OwnerSID.
        /// </summary>
        /// <param name="IDViewGroup">ID of view</param>
        /// <param name="name">Name of view</param>
        /// <param name="type">Type of view</param>
        /// <param name="userSid">Overriden OwnerSID, null means that user has not been overriden</param>
        /// <returns>The ViewGroup</returns>
        public ViewGroup Add(Guid IDViewGroup, string name, int type, string userSid)
        {
            // The row is added to the table before the dictionary; if the id is already a key, the
            // dictionary throws and the new table row stays behind.
            ViewGroup viewGroup = new ViewGroup(_configurationManager, _table.AddViewGroupsRow(DateTime.UtcNow, IDViewGroup.ToString(), name, type, userSid));
            Dictionary.Add(viewGroup.IDViewGroup, viewGroup);
            return viewGroup;
        }

        /// <summary>
        /// Removes the ViewGroup with the specified id.
        /// </summary>
        /// <param name="IDViewGroup">The ID.</param>
        public void Remove(Guid IDViewGroup)
        {
            if (!Contains(IDViewGroup))
            {
                // Unknown ids are ignored rather than treated as an error.
                return;
            }
            // The row is read before the entry is removed, because this[...] can no longer find it
            // afterwards.
            ConfigurationDataSet.ViewGroupsRow row = this[IDViewGroup].DataRow;
            Dictionary.Remove(IDViewGroup);
            // Delete marks the row deleted in the dataset; it is removed for good only when
            // changes are accepted.
            row.Delete();
        }

        /// <summary>
        /// Add missing "Private" Viewgroup.
        /// </summary>
        /// <param name="securityManager">SecurityManager to validate against</param>
        public void Syncronize(SecurityManager securityManager)
        {
            DataView view;
            // Gives each user with no view group owned by their SID one group named "Private".
            foreach (User user in securityManager.Users.Values)
            {
                view = new DataView(_configurationManager.Dataset.ViewGroups);
                // Single quotes are doubled so a SID containing one cannot break the filter; a
                // null SID is matched as an empty string.
                view.RowFilter = String.Format("OwnerSID = '{0}'", (user.SID ?? String.Empty).Replace("'", "''"));
                if (view.Count == 0)
                {
                    // Automatically create private view
                    Add(Guid.NewGuid(), "Private", user.SID);
                }
            }
        }
    }
}
