/*
 * Wraps one synchronization row so callers read and write its columns through typed properties.
 * Every setter writes straight into the row, so a change shows up in the owning dataset at once,
 * with no separate save step here.
 */
using System;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    public class ActiveDirectorySyncronizationItem
    {
        private SecurityDataset.SecurityActiveDirectorySyncronizationRow _datarow;
        public ActiveDirectorySyncronizationItem(SecurityDataset.SecurityActiveDirectorySyncronizationRow datarow)
        {
            _datarow = datarow;
        }

        public SecurityDataset.SecurityActiveDirectorySyncronizationRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            // The row keeps the ID as text. The getter parses it into a Guid on each read, so text
            // not in Guid format throws here. The setter writes the default hyphenated form.
            get { return new System.Guid(_datarow.IDSync); }
            set { _datarow.IDSync = value.ToString(); }
        }

        public string ActiveDirectoryPath
        {
            get { return _datarow.ActiveDirectoryPath; }
            set { _datarow.ActiveDirectoryPath = value; }
        }

        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        public bool IsGroup
        {
            get { return _datarow.IsGroup; }
            set { _datarow.IsGroup = value; }
        }
    }
}
