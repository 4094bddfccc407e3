using System;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// A collection of the Security Groups defined
    /// </summary>
    public class Groups : Principals
    {
        private VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPrincipalsDataTable _table;
        protected SecurityManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The <see cref="SecurityManager"/> object.</param>
        public Groups(SecurityManager manager)
        {
            _manager = manager;

            // The collection holds rows from the manager's dataset, so edits through Group objects
            // change that dataset directly.
            _table = _manager.Dataset.SecurityPrincipals;

            System.Data.DataView view = new System.Data.DataView(_table);
            // Disabled groups are left out; Remove only disables rows, so removed groups do not
            // come back on reload.
            view.RowFilter = "IsGroup=true and Enabled=true";
            view.Sort = "Name";
            foreach (System.Data.DataRowView rowView in view)
            {
                Add((SecurityDataset.SecurityPrincipalsRow)rowView.Row);
            }
        }

        /// <summary>
        /// Group row indexed by SID
        /// </summary>
        public Group this[string SID]
        {
            // SIDs are trimmed before lookup, so keys must be stored without surrounding spaces.
            get { return (Group)Dictionary[SID.Trim()]; }
        }

        /// <summary>
        /// Add a Group for an existing principal row
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public Group Add(SecurityDataset.SecurityPrincipalsRow row)
        {
            var group = new Group(_manager, row);

            // The key comes from the Group's SID; a duplicate SID throws from Dictionary.Add.
            Dictionary.Add(group.SID, group);

            return group;
        }

        /// <summary>
        /// Add a new Group
        /// </summary>
        public Group Add(string sid, string displayName, string domainUsername, string activeDirectoryPath)
        {
            // An existing row, including a disabled one, is re-enabled and updated instead of
            // inserting a second row with the same SID.
            SecurityDataset.SecurityPrincipalsRow row = _table.FindBySID(sid);
            if (row != null)
            {
                row.Enabled = true;
                row.Name = displayName;
                row.ActiveDirectoryPath = activeDirectoryPath;
                row.DomainUserName = domainUsername;
                Group existing = (Group)Dictionary[sid];
                if (existing != null)
                {
                    return existing;
                }
                return Add(row);
            }
            else
            {
                var group = new Group(_manager, _table.AddSecurityPrincipalsRow(DateTime.UtcNow, sid, displayName, domainUsername, activeDirectoryPath, true, true));
                Dictionary.Add(sid, group);

                return group;
            }
        }

        /// <summary>
        /// Remove a Group from both local collection and the datarow in dataset.
        /// </summary>
        public void Remove(string sid)
        {
            // The SID is trimmed for lookup but not in Dictionary.Remove, so a padded SID finds
            // the group yet leaves its key in place.
            Group securityGroup = this[sid];
            if (securityGroup != null)
            {
                securityGroup.RoleMemberships.Clear();
                securityGroup.Users.Clear();

                SecurityDataset.SecurityPrincipalsRow row = securityGroup.DataRow;
                Dictionary.Remove(sid);
                // The row is disabled rather than deleted, so it stays in the dataset and is saved
                // as an update.
                row.Enabled = false;
            }
        }

        /// <summary>
        /// Clear the collection
        /// </summary>
        public void Clear()
        {
            // The values are copied first because Remove changes the dictionary while it is being
            // enumerated.
            Group[] al = new Group[Count];
            Values.CopyTo(al, 0);//array list bugs when deleting item
            foreach (Group j in al)
            {
                Remove(j.SID);
            }
        }
    }
}
