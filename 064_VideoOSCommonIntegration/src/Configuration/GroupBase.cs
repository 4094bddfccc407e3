/*
 * Abstract base for a configuration group whose state is a single DataRow. Each property reads or
 * writes a column of that row directly, so changes land in the DataTable and only the members
 * object is cached. The hierarchy lives in the same table: Parent resolves the parent-ID column
 * through the supplied group collection. GroupChildren selects rows whose parent-ID column equals
 * this group's ID and wraps each one with the subclass factory. AllChildren walks that tree and
 * merges every group's Members keyed by ID, while CollectionSortComparer orders ICollectionSort
 * items by DisplaySortKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Base class for configuration groups.
    /// </summary>
    public abstract class GroupBase : ICollectionSort, IConfigurationGroup, IConfigurationItem
    {
        /// <summary>
        /// The datarow
        /// </summary>
        private DataRow _datarow;
        /// <summary>
        /// The name of the column in the datarow, that represent the ID
        /// </summary>
        private string _IDGroupColumnName;
        /// <summary>
        /// The name of the column in the datarow, that represent the ID of the parent
        /// </summary>
        private string _IDGroupParentColumnName;
        /// <summary>
        /// The members of this group
        /// </summary>
        private IConfigurationGroupMembers _members;
        /// <summary>
        /// The collection of all groups of this kind, where the parent is looked up
        /// </summary>
        private IConfigurationGroupCollection _coll;
        /// <summary>
        /// Handed to the subclass factories GetInstanceMembers and GetGroupInstance.
        /// </summary>
        protected ConfigurationManager _configurationManager;

        public GroupBase(ConfigurationManager configurationManager, DataRow row, IConfigurationGroupCollection coll, string IDGroupColumnName, string IDGroupParentColumnName)
        {
            _configurationManager = configurationManager;
            _datarow = row;
            _coll = coll;
            _IDGroupColumnName = IDGroupColumnName;
            _IDGroupParentColumnName = IDGroupParentColumnName;
        }

        /// <summary>
        /// The DataRow holding this group.
        /// </summary>
        public System.Data.DataRow DataRow
        {
            [DebuggerStepThrough]
            get
            {
                return _datarow;
            }
        }

        /// <summary>
        /// Gets the instance ID.
        /// </summary>
        /// <value>The instance ID.</value>
        public Guid ID
        {
            [DebuggerStepThrough]
            get
            {
                // The ID column holds text. A DBNull or non-string value makes as return null, and
                // the Guid constructor then throws ArgumentNullException.
                return new Guid(_datarow[_IDGroupColumnName] as string);
            }
            [DebuggerStepThrough]
            set
            {
                // The ID is stored as Guid.ToString() text, the same format GroupChildren puts
                // into its row filter, so child lookups match.
                _datarow[_IDGroupColumnName] = value.ToString();
            }
        }

        public String Name
        {
            [DebuggerStepThrough]
            get
            {
                return _datarow["Name"] as string;
            }
            [DebuggerStepThrough]
            set
            {
                _datarow["Name"] = value;
            }
        }

        public String Description
        {
            [DebuggerStepThrough]
            get
            {
                return _datarow["Description"] as string;
            }
            [DebuggerStepThrough]
            set
            {
                _datarow["Description"] = value;
            }
        }

        public Boolean BuiltIn
        {
            [DebuggerStepThrough]
            get
            {
                // A DBNull in this column throws InvalidCastException; AutoInsertNew and
                // IsUserControlled behave the same way.
                return (Boolean)_datarow["BuiltIn"];
            }
            [DebuggerStepThrough]
            set
            {
                _datarow["BuiltIn"] = value;
            }
        }

        public Boolean AutoInsertNew
        {
            [DebuggerStepThrough]
            get
            {
                return (Boolean)_datarow["AutoInsertNew"];
            }
            [DebuggerStepThrough]
            set
            {
                _datarow["AutoInsertNew"] = value;
            }
        }

        public Boolean IsUserControlled
        {
            [DebuggerStepThrough]
            get
            {
                return (Boolean)_datarow["IsUserControlled"];
            }
            [DebuggerStepThrough]
            set
            {
                _datarow["IsUserControlled"] = value;
            }
        }

        public IConfigurationGroup Parent
        {
            get
            {
                // A DBNull parent ID marks a top-level group.
                if (_datarow[_IDGroupParentColumnName] is DBNull)
                    return null;

                return _coll.GetItem(new Guid(_datarow[_IDGroupParentColumnName] as string));
            }
        }

        // Must be implemented in deriving classes
        // Returns a type specific members class
        protected abstract IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager);

        public IConfigurationGroupMembers Members
        {
            get
            {
                // The members object is created on first use and then reused for the lifetime of
                // this group object.
                if (_members == null)
                    _members = GetInstanceMembers(_configurationManager);

                return _members;
            }
        }

        public ICollection Children
        {
            [DebuggerStepThrough]
            get { return Members.Values; }
        }

        void RecursiveGetAllChildren(IConfigurationGroup group, Dictionary<Guid, IConfigurationItem> memberList)
        {
            foreach (IConfigurationItem child in group.Members.Values)
            {
                // Assigning through the indexer instead of Add stores an item reached through
                // several groups only once, with no exception for the repeat.
                memberList[child.ID] = child;
            }
            foreach (IConfigurationGroup child in group.GroupChildren)
            {
                // Each GroupChildren read creates new wrappers, so the table is queried afresh at
                // every level of the recursion.
                RecursiveGetAllChildren(child, memberList);
            }
        }

        /// <summary>
        /// Builds a list of all members recursively
        /// </summary>
        public IConfigurationItem[] AllChildren
        {
            get
            {
                // put all members in a Dictionary to make sure to get no duplicates
                Dictionary<Guid, IConfigurationItem> memberList = new Dictionary<Guid, IConfigurationItem>();
                RecursiveGetAllChildren(this, memberList);
                // An empty result still goes through GetArray, so callers get a typed, non-null
                // array.
                if (memberList.Count == 0)
                    return GetArray(0);

                IConfigurationItem[] items = GetArray(memberList.Count);
                // Items follow the dictionary's enumeration order, not the tree order.
                memberList.Values.CopyTo(items, 0);
                return items;
            }
        }

        public IConfigurationGroup[] GroupChildren
        {
            get
            {
                // Select all rows in the same table, where the IDGroupParentColumnName field has the value of this.ID.ToString()
                string filter = String.Format(CultureInfo.InvariantCulture, "{1}='{0}'", ID.ToString(), _IDGroupParentColumnName );
                // DataTable.Select with only a filter returns current rows, so rows marked deleted
                // are left out.
                DataRow[] rows = _datarow.Table.Select( filter );

                IConfigurationGroup[] childGroups = GetGroupArray(rows.Length);
                for (int i = 0; i < rows.Length; i++)
                {
                    // Instances are not cached; two reads return different wrapper objects over
                    // the same rows.
                    childGroups[i] = (IConfigurationGroup)GetGroupInstance(_configurationManager, rows[i]);
                }
                return childGroups;
            }
        }

        #region protected abstract methods
        /// <summary>
        /// These factories let the base class return arrays and groups of the concrete subclass
        /// types.
        /// </summary>
        protected abstract IConfigurationItem[] GetArray(int count);
        protected abstract IConfigurationGroup[] GetGroupArray(int count);
        protected abstract IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row);
        #endregion

        #region ICollectionSort Members

        public String DisplaySortKey
        {
            [DebuggerStepThrough]
            get { return Name; }
        }

        #endregion
    }

    public class CollectionSortComparer : IComparer
    {
        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            // Both arguments must implement ICollectionSort, or the casts throw
            // InvalidCastException; the comparison of the two keys is delegated to
            // StringLogicalComparer.Compare.
            return StringLogicalComparer.Compare(((ICollectionSort)x).DisplaySortKey, ((ICollectionSort)y).DisplaySortKey);
        }

        #endregion
    }
}
