using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Base class for Users and Groups in the SecurityDataset.
    /// </summary>
    public class Principal : ICollectionSort
    {
        SecurityDataset.SecurityPrincipalsRow _datarow;
        protected SecurityManager _manager;

        /// <summary>
        /// Creation of a Principal as a projection into a SecurityDataset
        /// </summary>
        /// <param name="manager">Owning SecurityManager</param>
        /// <param name="row">Database row to serve as data store</param>
        public Principal(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row)
        {
            _manager = manager;
            _datarow = row;
        }


        public SecurityDataset.SecurityPrincipalsRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Get and set the Name of a Principal. Updates the Dataset SecurityPrincipalsRow
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        public string DomainUserName
        {
            get { return _datarow.DomainUserName; }
            set { _datarow.DomainUserName = value; }
        }

        public string ActiveDirectoryPath
        {
            get { return _datarow.ActiveDirectoryPath; }
            set { _datarow.ActiveDirectoryPath = value; }
        }

        /// <summary>
        /// Get and set Security Identifier (SID) of a Principal. 
        /// SID can be null if Principal is only locally defined.
        /// Updates the Dataset SecurityPrincipalsRow.
        /// </summary>
        public string SID
        {
            // Trimmed so lookups and comparisons by SID match even if the stored column has
            // padding.
            get { return _datarow.SID.Trim(); }
            set { _datarow.SID = value; }
        }

        public bool Enabled
        {
            get { return _datarow.Enabled; }
            set { _datarow.Enabled = value; }
        }

        /// <summary>
        /// ICollectionSort property
        /// </summary>
        public string DisplaySortKey
        {
            get
            {
                return Name;
            }
        }
    }
}
