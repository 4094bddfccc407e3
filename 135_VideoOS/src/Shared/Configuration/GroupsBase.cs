using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// A collection of groups for some purpose (Client, Maps, Camera, ...)
    /// </summary>
    public abstract class GroupsBase : DictionaryBase, IConfigurationGroupCollection
    {
        protected DataTable _table;
        protected ConfigurationManager _manager;

        protected abstract IConfigurationItem GetInstance(ConfigurationManager manager,DataRow row);

        public GroupsBase() {}

        public GroupsBase(ConfigurationManager manager, DataTable table)
        {
            _table = table;
            _manager = manager;
            // Iterate through database and create instance objects
            DataView data = new DataView(_table);
            // Loads every row once at construction; later rows added straight to the table are not
            // picked up.
            foreach(DataRowView v in data) 
            {
                Add(v.Row);
            }
        }

        public IConfigurationGroup this[Guid ID] 
        {
            get { return (IConfigurationGroup)Dictionary[ID]; }
        }
        public ICollection Keys 
        {
            get { return this.Dictionary.Keys; }
        }
        public ICollection Values 
        {
            get { return this.Dictionary.Values; }
        }

        /// <summary>
        /// Gets all groups in the collection as an ArrayList sorted by the default display list. 
        /// </summary>
        public ICollection ValuesByName 
        {
            get
            {
                ArrayList list = new ArrayList(this.Dictionary.Values);
                list.Sort(new CollectionSortComparer());
                return list;
            }
        }

        /// <summary>
        /// Gets a reference to a group with a specific unique identifier.
        /// </summary>
        /// <param name="ID">The group's GUID</param>
        /// <returns>Group instance.</returns>
        public IConfigurationGroup GetItem(Guid ID)
        {
            return this[ID];
        }

        /// <summary>
        /// Adds a new item to the collection and to the underlying DataTable.
        /// </summary>
        /// <param name="row">The DataRow to be added to the DataTable</param>
        /// <returns></returns>
        public IConfigurationItem Add(DataRow row)
        {
            IConfigurationItem newItem = GetInstance(_manager,row);
            // A duplicate group ID throws from the dictionary add.
            this.Dictionary.Add(newItem.ID, newItem);
            return newItem;
        }

        /// <summary>
        /// Gets a reference to a group with a specific name.
        /// </summary>
        /// <param name="Name">The group's name</param>
        /// <returns>
        /// a reference to a group instance or null if no such group was found.
        /// </returns>
        public IConfigurationGroup ItemByName(string Name)
        {
            foreach (IConfigurationGroup g in Values)
            {
                // Only the stored name is trimmed, so a search name with surrounding spaces never
                // matches.
                if (g.Name.Trim() == Name)
                    return g;
            }
            return null;
        }

        /// <summary>
        /// Returns true if a group instance with the GUID ID is in the collection
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool Contains(Guid ID)
        {
            return this.Dictionary.Contains(ID);
        }

        /// <summary>
        /// Removes a specific group from the collection and from the database.
        /// </summary>
        /// <param name="ID">The GUID of the group to be removed</param>
        public void Remove(Guid ID)
        {
            if (this[ID] == null)
                return;
            // Members are cleared and children removed recursively before this group's row is
            // deleted, so no membership or child rows are left pointing at it.
            this[ID].Members.Clear();
            if (this[ID].GroupChildren != null)
                foreach(IConfigurationGroup g in this[ID].GroupChildren)
                    Remove(g.ID);
            // The row is marked deleted before the entry leaves the dictionary, while this[ID] can
            // still reach it.
            this[ID].DataRow.Delete();
            this.Dictionary.Remove(ID);
        }

        public void Clear()
        {
            // IDs are copied first because Remove changes the dictionary that Values enumerates.
            ArrayList list = new ArrayList();
            foreach (IConfigurationGroup g in Values)
            {
                list.Add(g.ID);
            }
            foreach (Guid id in list)
            {
                Remove(id);
            }
        }
    }
}
