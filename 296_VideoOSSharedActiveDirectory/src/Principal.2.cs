/*
 * Wraps one SecurityPrincipalsRow as a user or a group: every property reads or writes the row
 * directly, so a change lands in the dataset at once. The SID and the IsGroup flag can only be
 * read here.
 */
using System.Data;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class Principal : ICollectionSort
	{
		private SecurityDataset.SecurityPrincipalsRow _datarow;
		protected SecurityManager _manager;

		internal SecurityDataset.SecurityPrincipalsRow DataRow
		{
			get {return _datarow;}
		}

		public string SID
		{
			get 
			{
				return _datarow.SID;
			}
		}
		
		public string Name 
		{
			get
			{
				return _datarow.Name;
			}
			set
			{
				_datarow.Name = value;
			}
		}

		public string DomainUserName 
		{
			get
			{
				return _datarow.DomainUserName;
			}
			set
			{
				_datarow.DomainUserName = value;
			}
		}

		public string ActiveDirectoryPath
		{
			get
			{
				return _datarow.ActiveDirectoryPath;
			}
			set
			{
				_datarow.ActiveDirectoryPath = value;
			}
		}

		public bool IsGroup
		{
			get
			{
				return _datarow.IsGroup;
			}
		}



		public Principal(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row)
		{
			_manager = manager;
			_datarow = row;
		}

		public void ApplicationPermissionsAdd(SecurityAttribute attribute)
		{

		}
		
		public void ApplicationPermissionsRemove(string attribute)
		{

		}

		/// <summary>
		/// Supplies the name as the ICollectionSort key, which Principals.ValuesByName uses to
		/// order principals.
		/// </summary>
		public string DisplaySortKey { get { return Name; } }



	}
}
