/*
 * Presents one configuration group's members as a collection backed by a link table whose rows
 * pair a group ID string with an item ID string. Every read rebuilds a Hashtable by filtering that
 * table on the group column and resolving item IDs through the supplied collection, so nothing is
 * cached. Add and Remove edit the link table directly, and FindRow expects a primary key of (group
 * ID, item ID) in that order.
 */
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Configuration
{
    public class GroupMembersBase : MembersBase, ICollection, IConfigurationGroupMembers
    {
        System.Data.DataTable _tbl;
        IConfigurationGroup _group;
        string _IDName;
        string _IDNameGroup;
        IConfigurationCollection _coll;

        public GroupMembersBase(IConfigurationGroup group, IConfigurationCollection coll, DataTable tbl, string IDNameGroup, string IDName)
        {
            _tbl = tbl;
            _group = group;
            _IDName = IDName;
            _IDNameGroup = IDNameGroup;
            _coll = coll;
        }

        //--------------------------------FactoryMethod-------------------------------------

        protected override Hashtable BuildDictionary()
        {
            Hashtable d = new Hashtable();
            DataView data = new DataView(_tbl);
            // The filter compares the group column with the group's GUID string, for example
            // IDEventTypeGroup='<guid>'.
            string oper = _IDNameGroup +"='"+ _group.ID.ToString()+"'";
            data.RowFilter = oper;
            foreach(DataRowView v in data) 
            {
                DataRow row = v.Row;
                IConfigurationItem item = _coll.GetItem(new Guid(row[_IDName] as string));
                // Link rows whose item ID no longer resolves in the collection are skipped.
                if (item != null) 
                {
                    d.Add(item.ID, item);
                }
            }
            return d;
        }

        public string DisplayList 
        {
            get {
                string rlt = "";
                const string comma = ", ";
                foreach(IConfigurationItem i in ValuesByName) 
                {
                    rlt = rlt + i.Name + comma;
                }
                if (rlt != "") 
                {
                    // Strips the trailing separator, so members A and B give "A, B, " from the
                    // loop and "A, B" here.
                    rlt = rlt.Remove(rlt.Length-comma.Length, comma.Length);
                }
                return rlt;
            }
        }

        public ICollection ValuesByName 
        { 
            get
            {               
                return Sort(BuildDictionary().Values);
            }
        }

        private System.Data.DataRow FindRow(IConfigurationGroup group, IConfigurationItem item) 
        {
            return _tbl.Rows.Find(new object[]{group.ID.ToString(), item.ID.ToString()});
        }

        public void Add(IConfigurationItem item) 
        {
            DataRow row = FindRow(_group, item);
            // A pair that is already linked is left alone, so adding it twice creates no duplicate
            // row.
            if (row == null)
            {
                DataRow newRow = _tbl.NewRow();
                newRow[_IDNameGroup] = _group.ID.ToString();
                newRow[_IDName] = item.ID.ToString();

                // LastModified is stamped in UTC only when the table has that column.
                if (newRow.Table.Columns.Contains("LastModified"))
                    newRow["LastModified"] = System.DateTime.UtcNow;
                _tbl.Rows.Add(newRow);
            }
        }

        public bool Contains(IConfigurationItem item) 
        {
            return BuildDictionary().ContainsKey(item.ID);
        }

        public void Remove(IConfigurationItem item) 
        {
            DataRow row = FindRow(_group, item);
            if (row == null)
            {
                return;
            }
            // DataRow.Delete drops a newly added row outright and otherwise marks it Deleted, and
            // the default DataView then no longer shows it.
            row.Delete();
        }

        public void Clear() 
        {
            BuildDictionary();
            // The loop walks a Hashtable built from the table, so deleting link rows inside it
            // does not disturb the enumeration.
            foreach(IConfigurationItem item in Values) 
            {
                Remove(item);
            }
        }
    }
}
