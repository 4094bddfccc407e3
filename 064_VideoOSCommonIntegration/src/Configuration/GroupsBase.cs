using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Container object of IRecorderGroup objects
    /// </summary>
    public abstract class GroupsBase : System.Collections.DictionaryBase, IConfigurationGroupCollection
    {
        /// <summary>
        /// Datatable
        /// </summary>
        protected DataTable _table;
        /// <summary>
        /// Manager
        /// </summary>
        protected ConfigurationManager _manager;


        /// <summary>
        /// Use this as ctor when calling base.method()
        /// </summary>
        public GroupsBase()
        {
        }

        /// <summary>
        /// Set up from dataset
        /// </summary>
        /// <param name="manager">ConfigurationManager instance</param>
        /// <param name="table">datatable containing all instances</param>
        public GroupsBase(ConfigurationManager manager, DataTable table)
        {
            // _table and _manager must be assigned before the loop, because Add passes _manager to
            // GetInstance.
            _table = table;
            _manager = manager;

            // An unfiltered DataView does not yield rows in the Deleted state, so those rows do
            // not become instances.
            DataView view = new DataView(_table);
            foreach (DataRowView rowview in view)
            {
                // Two rows with the same ID make Dictionary.Add throw ArgumentException while the
                // collection is being built.
                Add(rowview.Row);
            }
        }

        /// <summary>
        /// get a specific instance
        /// </summary>
        /// <param name="ID">instance ID</param>
        /// <returns>the instance</returns>
        public IConfigurationGroup this[Guid ID]
        {
            // An unknown ID returns null; DictionaryBase does not throw for a missing key.
            get
            {
                return (IConfigurationGroup)base.Dictionary[ID];
            }
        }

        /// <summary>
        /// Dictionary of ID's
        /// </summary>
        /// <returns>ID's in Dictionary</returns>
        public ICollection Keys
        {
            get
            {
                return base.Dictionary.Keys;
            }
        }

        /// <summary>
        /// Dictionary of values
        /// </summary>
        /// <returns>all values in Dictionary</returns>
        public ICollection Values
        {
            get
            {
                return base.Dictionary.Values;
            }
        }

        /// <summary>
        /// Sorted collection
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                // The values are copied into an ArrayList for each call, so sorting never reorders
                // the dictionary.
                ArrayList aValues = new ArrayList(base.Dictionary.Values);
                aValues.Sort(new CollectionSortComparer());
                return aValues;
            }
        }

        // Implements IConfigurationGroupCollection

        /// <summary>
        /// get a specific instance
        /// </summary>
        /// <param name="ID">instance ID</param>
        /// <returns>the instance</returns>
        public IConfigurationGroup GetItem(Guid ID)
        {
            return this[ID];
        }

        /// <summary>
        /// Implementation of abstract method for derived classes
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <param name="row">datarow</param>
        /// <returns>object instance</returns>
        protected abstract IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row);

        /// <summary>
        /// Add a row to the dictionary
        /// </summary>
        /// <param name="row">datarow object</param>
        /// <returns>resulting object instance</returns>
        public IConfigurationItem Add(DataRow row)
        {
            IConfigurationItem RI = this.GetInstance(_manager, row);
            // An ID already in the dictionary throws ArgumentException; by then the instance
            // exists but the dictionary is unchanged.
            base.Dictionary.Add(RI.ID, RI);
            return RI;
        }

        /// <summary>
        /// return device by name
        /// </summary>
        /// <param name="Name">device name</param>
        /// <returns>device instance</returns>
        public IConfigurationGroup ItemByName(string Name)
        {
            foreach (IConfigurationGroup g in Values)
            {
                // Only the stored name is trimmed, so a search value with spaces around it never
                // matches; the first match in hash order wins.
                if (g.Name.Trim() == Name)
                {
                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// check existence
        /// </summary>
        /// <param name="ID">instance id</param>
        /// <returns>true if an instance with given ID already exists</returns>
        public bool Contains(Guid ID)
        {
            return base.Dictionary.Contains(ID);
        }

        /// <summary>
        /// Remove from the table
        /// </summary>
        /// <param name="ID">instance id</param>
        public void Remove(Guid ID)
        {
            // Removing an unknown ID does nothing.
            if (this[ID] == null)
            {
                return;
            }
            // Members are cleared before the row is deleted, so membership links are removed while
            // the group is still whole.
            this[ID].Members.Clear();
            if (this[ID].GroupChildren != null)
            {
                foreach (IConfigurationGroup group in this[ID].GroupChildren)
                {
                    // Recursion removes the whole subtree, deepest groups first, before this
                    // group's row is deleted.
                    Remove(group.ID);
                }
            }
            // Delete marks the row for removal on the next AcceptChanges or update; it is not
            // persisted here.
            this[ID].DataRow.Delete();
            base.Dictionary.Remove(ID);
        }

        /// <summary>
        /// Remove all entries
        /// </summary>
        public void Clear()
        {
            // The IDs are copied first because Remove changes the dictionary, and changing it
            // while enumerating Values would throw.
            ArrayList items = new ArrayList();
            foreach (IConfigurationGroup group in Values)
            {
                items.Add(group.ID);
            }
            foreach (Guid ID in items)
            {
                // A group already removed as a child of an earlier group is skipped by the null
                // check in Remove.
                Remove(ID);
            }
        }
    }
}
