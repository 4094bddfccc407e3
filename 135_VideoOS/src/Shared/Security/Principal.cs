using System;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
	public class Principal : ICollectionSort
	{
		/// <summary>
		/// Edits through the DataRow property and through this class's properties change the same
		/// row.
		/// </summary>
		private SecurityDataset.SecurityPrincipalsRow _datarow;
        /// <summary>Access to parenting SecurityManager, that has the mechanism to save/load etc</summary>
        protected SecurityManager _manager;

        /// <summary>
        /// Create Principal representing a specific db row
        /// Only called from SecurityManager
        /// </summary>
		public Principal(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row)
		{
            _manager = manager;
			_datarow = row;
		}

		/// <summary>Row in db that principal represents.</summary>
		public SecurityDataset.SecurityPrincipalsRow DataRow
		{
			get { return _datarow; }
		}

        /// <summary>
        /// Name of Zone, Sharing Domain or Domain User
        /// </summary>
        public string Name
        {
			get	{return _datarow.Name;}
			set 
			{
				// Setters here only change the in-memory row; nothing in this class writes it back
				// to the database.
				_datarow.Name = value;
			}
		}

        /// <summary>
        /// User name of AD user/domain user
        /// </summary>
        public string DomainUserName
        {
			get	{return _datarow.DomainUserName;}
			set 
			{
				_datarow.DomainUserName = value;
			}
		}

        /// <summary>
        /// Path in Active Directory
        /// </summary>
        public string ActiveDirectoryPath
        {
			get	{return _datarow.ActiveDirectoryPath;}
			set 
			{
				_datarow.ActiveDirectoryPath = value;
			}
		}

        /// <summary>
        /// Windows Security ID that uniquely identifies a user
        /// </summary>
        public string SID
        {
			// The setter stores the SID as given, but reads trim it, so a padded value reads back
			// shorter than the raw value in DataRow.SID.
			get	{return _datarow.SID.Trim();}
			set 
			{
				_datarow.SID = value;
			}
		}

        /// <summary>
        /// The principal is enabled and will be checked for belonging to roles
        /// </summary>
		public bool Enabled
		{
			get	{return _datarow.Enabled;}
			set 
			{
				_datarow.Enabled = value;
			}
		}
		#region ICollectionSort Members

		/// <summary>
		/// Key used when sorting principals for display.
		/// </summary>
		public string DisplaySortKey
		{
			// Sorting follows Name, so renaming a principal changes its position in sorted lists.
			get { return Name; }
		}

		#endregion
	}
}
