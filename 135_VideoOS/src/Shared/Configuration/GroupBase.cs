/*
 * Wraps one row of a group table that forms a tree, and reads and writes its fields by column
 * name; the subclass supplies the names of the ID and parent-ID columns. The tree is worked out on
 * each request. Parent resolves the parent ID through the shared group collection, and
 * GroupChildren filters the row's own table for rows whose parent column holds this ID.
 * AllChildren walks down recursively and merges the members of this group and of every descendant
 * group. Subclasses supply the typed arrays, the child group wrappers and the member collection.
 * Members is built once and cached, while child groups are rebuilt on every read.
 */
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Contains common properties for groups
    /// </summary>
    public abstract class GroupBase : ICollectionSort, IConfigurationGroup, IConfigurationItem
    {
        /// <summary>
        /// Passed on to GetInstanceMembers and GetGroupInstance, so members and child groups share
        /// this manager.
        /// </summary>
        private ConfigurationManager _configurationManager;

        /// <summary>
        /// ID and parent-ID values are stored as GUID strings in these columns and converted on
        /// every access.
        /// </summary>
        private string _IDGroupColumnName;
        private string _IDGroupParentColumnName;
        private DataRow _datarow;
        /// <summary>
        /// Used only by Parent to turn the parent ID string into a group object.
        /// </summary>
        private IConfigurationGroupCollection _coll;
        /// <summary>
        /// Stays null until Members is first read; after that the same member collection is
        /// returned.
        /// </summary>
        private IConfigurationGroupMembers _members;

        /// <summary>
        /// GetInstanceMembers
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <returns></returns>
        protected abstract IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager);

        /// <summary>
        /// GetArray
        /// </summary>
        /// <param name="count">counter</param>
        /// <returns></returns>
        protected abstract IConfigurationItem[] GetArray(int count);
        /// <summary>
        /// GetGroupArray
        /// </summary>
        /// <param name="count">counter</param>
        /// <returns></returns>
        protected abstract IConfigurationGroup[] GetGroupArray(int count);
        /// <summary>
        /// GetGroupInstance
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="row">DataRow</param>
        /// <returns></returns>
        protected abstract IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationManager">Link to mangager object</param>
        /// <param name="row">Row in DataSet</param>
        /// <param name="coll">Collection of Groups in DataSet</param>
        /// <param name="IDGroupColumnName">Column name for ID in row</param>
        /// <param name="IDGroupParentColumnName">Column name for Parent ID in row</param>
        public GroupBase(ConfigurationManager configurationManager, DataRow row, IConfigurationGroupCollection coll, string IDGroupColumnName, string IDGroupParentColumnName)
        {
            _configurationManager = configurationManager;
            _datarow = row;
            _IDGroupColumnName = IDGroupColumnName;
            _IDGroupParentColumnName = IDGroupParentColumnName;
            _coll = coll;
        }
        /// <summary>
        /// DataRow property
        /// </summary>
        public DataRow DataRow { get { return _datarow; } }

        /// <summary>
        /// ID property
        /// </summary>
        public Guid ID
        {
            // If the column is DBNull, "as string" yields null and the Guid constructor throws, so
            // the ID must be set before it is read.
            get { return new Guid(_datarow[_IDGroupColumnName] as string); }
            set { _datarow[_IDGroupColumnName] = value.ToString(); }
        }
        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get { return _datarow["Name"] as string; }
            set { _datarow["Name"] = value; }
        }
        /// <summary>
        /// Description property
        /// </summary>
        public string Description
        {
            get { return _datarow["Description"] as string; }
            set { _datarow["Description"] = value; }
        }
        /// <summary>
        /// BuildIn property
        /// </summary>
        public bool BuiltIn
        {
            // A direct cast, so a DBNull value in the column throws instead of reading as false.
            get { return (bool)_datarow["BuiltIn"]; }
            set { _datarow["BuiltIn"] = value; }
        }
        /// <summary>
        /// AutoInsertNew property
        /// </summary>
        public bool AutoInsertNew
        {
            get { return (bool)_datarow["AutoInsertNew"]; }
            set { _datarow["AutoInsertNew"] = value; }
        }
        /// <summary>
        /// IsUserControlled property
        /// </summary>
        public bool IsUserControlled
        {
            get { return (bool)_datarow["IsUserControlled"]; }
            set { _datarow["IsUserControlled"] = value; }
        }

        /// <summary>
        /// Searches for parent group
        /// </summary>
        public IConfigurationGroup Parent
        {
            get
            {
                // A DBNull parent column marks a root group, so the result is null rather than a
                // lookup.
                if (_datarow[_IDGroupParentColumnName] is DBNull)
                    return null;
                return _coll.GetItem(new Guid(_datarow[_IDGroupParentColumnName] as string));
            }
        }

        /// <summary>
        /// GroupChildrenByName
        /// </summary>
        public IConfigurationGroup[] GroupChildrenByName
        {
            get
            {
                // GroupChildren builds a new array on each call, so sorting it in place here does
                // not affect any other caller.
                IConfigurationGroup[] _HWs = GroupChildren;
                if (_HWs != null)
                {
                    SortedList sl = new SortedList();
                    foreach (IConfigurationGroup hw in _HWs)
                    {
                        // SortedList keys must be unique and non-null, so two children with the
                        // same Name, or a child with a null Name, make Add throw.
                        sl.Add(hw.Name, hw);
                    }
                    int cnt = 0;
                    // Values come back in key order, so children "Lobby" and "Entrance" fill slots
                    // 0 and 1 as Entrance, Lobby.
                    foreach (IConfigurationGroup hw in sl.Values)
                    {
                        _HWs[cnt] = hw;
                        cnt = cnt + 1;
                    }
                }
                // Null when there are no child groups, passed straight through from GroupChildren.
                return _HWs;
            }
        }

        /// <summary>
        /// Children
        /// </summary>
        public ICollection Children
        {
            get { return Members.Values; }
        }

        /// <summary>
        /// ChildrenByName
        /// </summary>
        public ICollection ChildrenByName
        {
            get { return Members.ValuesByName; }
        }

        /// <summary>
        /// Searches for members
        /// </summary>
        public IConfigurationGroupMembers Members
        {
            get
            {
                // Lazy creation through the subclass, so the member query runs only when members
                // are needed.
                if (_members == null)
                    _members = GetInstanceMembers(_configurationManager);
                return _members;
            }
        }

        /// <summary>
        /// Searches for group children
        /// </summary>
        public IConfigurationGroup[] GroupChildren
        {
            get
            {
                System.Data.DataView dv = new System.Data.DataView(_datarow.Table);
                // With the IPHardwareGroup column names, this gives IDParentHardwareGroup='<this
                // ID>', which matches the direct children only and not deeper descendants.
                string filter = _IDGroupParentColumnName + "='" + ID.ToString() + "'";
                dv.RowFilter = filter;
                // Returns null, not an empty array, so callers must check for null before they
                // iterate.
                if (dv.Count == 0)
                    return null;
                IConfigurationGroup[] _HWs = GetGroupArray(dv.Count);
                int cnt = 0;
                foreach (System.Data.DataRowView rowView in dv)
                {
                    // Each call wraps the row in a new group object, so two reads give separate
                    // instances for the same row.
                    _HWs[cnt] = GetGroupInstance(_configurationManager, rowView.Row);
                    cnt++;
                }
                return _HWs;
            }
        }
        /// <summary>
        /// AllChildren
        /// </summary>
        public IConfigurationItem[] AllChildren
        {
            get
            {
                Hashtable ht = new Hashtable();
                foreach (IConfigurationItem i in Members.Values)
                {
                    // Keyed by ID, so an item reached through several groups appears only once in
                    // the result.
                    ht[i.ID] = i;
                }
                // Each child group calls its own AllChildren, so the recursion goes as deep as the
                // tree.
                if (GroupChildren != null)
                {
                    foreach (IConfigurationGroup g in GroupChildren)
                    {
                        foreach (IConfigurationItem i in g.AllChildren)
                        {
                            ht[i.ID] = i;
                        }
                    }
                }
                // Unlike GroupChildren, this returns an empty typed array rather than null.
                if (ht.Count == 0)
                    return GetArray(0);
                else
                {
                    IConfigurationItem[] c = GetArray(ht.Count);
                    // The order follows the Hashtable's enumeration, not names or tree position.
                    ht.Values.CopyTo(c, 0);
                    return c;
                }
            }
        }

        /// <summary>
        /// DisplaySortKey property
        /// </summary>
        public string DisplaySortKey
        {
            get { return Name; }
        }
    }
}
