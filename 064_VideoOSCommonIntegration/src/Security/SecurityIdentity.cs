using System;

using VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Represents a identity which can be a Windows User, Windows Group or VideoOS role.
    /// </summary>
    public class SecurityIdentity
    {
        /// <summary>
        /// A wrapper that reads and writes a SecurityIdentity row directly.
        /// </summary>
        private SecurityManager _securityManager;
        private SecurityDataSet.SecurityIdentityRow _datarow;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="securityManager">SecurityManager</param>
        /// <param name="row">DataRow</param>
        public SecurityIdentity(SecurityManager securityManager, SecurityDataSet.SecurityIdentityRow row)
        {
            _securityManager = securityManager;
            _datarow = row;
        }

        /// <summary>
        /// Gets datarow
        /// </summary>
        public SecurityDataSet.SecurityIdentityRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Gets a unique SID identyfying either a Windows Identity or a VideoOS role.
        /// </summary>
        public string Sid
        {
            // Trimmed on read, probably because the column is fixed-width and padded. A SID
            // written here is stored as given, so a comparison with the raw column can differ.
            get { return _datarow.SID.Trim(); }
            set { _datarow.SID = value; }
        }

        /// <summary>
        /// The type of this identity.
        /// </summary>
        public IdentityType Type
        {
            // The stored byte is turned into text and parsed by name or number. A value that is
            // not defined in IdentityType is still accepted as a number, so it does not throw.
            get { return (IdentityType)Enum.Parse(typeof(IdentityType), Convert.ToString(_datarow.Type)); }
            // Convert.ToByte throws for an enum value above 255.
            set { _datarow.Type = Convert.ToByte(value); }
        }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string DisplayName
        {
            get { return _datarow.DisplayName; }
            set { _datarow.DisplayName = value; }
        }

        /// <summary>
        /// Gets or sets description
        /// </summary>
        public string Description
        {
            // A null column is returned as an empty string, so callers never get null or DBNull
            // here.
            get { return _datarow.IsNull("Description") ? string.Empty : _datarow.Description; }
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// Gets the NT domain for a windows identity or an empty string for a VideoOS role.
        /// </summary>
        public string Domain
        {
            // Unlike Description, this getter does not check for a null column.
            get { return _datarow.Domain; }
            set { _datarow.Domain = value; }
        }

        /// <summary>
        /// Gets the Account name e.g. the user name or group name or the name of the VideoOS role.
        /// </summary>
        public string AccountName
        {
            get { return _datarow.AccountName; }
            set { _datarow.AccountName = value; }
        }
        /// <summary>
        /// Get the distinguished name for this identity if is a windows identity.
        /// </summary>
        public string DistinguishedName
        {
            get { return _datarow.DistinguishedName; }
            set { _datarow.DistinguishedName = value; }
        }

        /// <summary>
        /// Gets or sets boolean to mark if deleted
        /// </summary>
        public bool Deleted
        {
            get { return _datarow.Deleted; }
            set { _datarow.Deleted = value; }
        }

        /// <summary>
        /// Sort key made of the domain and the account name.
        /// </summary>
        public string DisplaySortKey
        {
            // For example, domain "CORP" and account "jsmith" give "CORP\jsmith".
            get { return string.Format("{0}\\{1}", Domain, AccountName); }
        }

        /// <summary>
        /// Members of this identity (only supported for VideoOS Roles)
        /// </summary>
        public SecurityIdentityMembers Members
        {
            // A new members object is built on every access, so nothing is cached between calls.
            get { return new SecurityIdentityMembers(_securityManager, this); }
        }
    }
}
