using System;

using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Active Directory Syncronization Item
    /// </summary>
    public class ActiveDirectorySyncronizationItem
    {
        private SecurityDataset.SecurityActiveDirectorySyncronizationRow _datarow;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datarow">Row in security data layer</param>
        public ActiveDirectorySyncronizationItem(SecurityDataset.SecurityActiveDirectorySyncronizationRow datarow)
        {
            _datarow = datarow;
        }

        /// <summary>
        /// DataRow property
        /// </summary>
        public SecurityDataset.SecurityActiveDirectorySyncronizationRow DataRow { get { return _datarow; } }

        /// <summary>
        /// ID property
        /// </summary>
        public Guid ID
        {
            // The row stores the ID as text; a null or malformed value throws when read.
            get { return new Guid(_datarow.IDSync); }
            set { _datarow.IDSync = value.ToString(); }
        }

        /// <summary>
        /// ActiveDirectoryPath property
        /// </summary>
        public string ActiveDirectoryPath
        {
            get { return _datarow.ActiveDirectoryPath; }
            set { _datarow.ActiveDirectoryPath = value; }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// IsGroup property
        /// </summary>
        public bool IsGroup
        {
            get { return _datarow.IsGroup; }
            set { _datarow.IsGroup = value; }
        }
    }
}
