/*
 * Keeps the configured directory synchronization items in a dictionary keyed by item ID, each item
 * wrapping a row of the SecurityActiveDirectorySyncronization table. The constructor loads every
 * existing row, the Add overloads either wrap a given row or create a new one, and Remove drops
 * the entry and deletes its row, so dictionary and table change together.
 */
using System;
using System.Data;
using System.Collections;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class ActiveDirectorySyncronizationItems: DictionaryBase
	{
  		private SecurityDataset.SecurityActiveDirectorySyncronizationDataTable _table;
		protected SecurityManager _manager;

		public ActiveDirectorySyncronizationItems(SecurityManager manager)
		{
			_manager = manager;
			_table = _manager.Dataset.SecurityActiveDirectorySyncronization;
			DataView v = new DataView(_table);
			foreach (DataRowView row in v)
			{
				this.Add((SecurityDataset.SecurityActiveDirectorySyncronizationRow)row.Row);
			}
		    
		}

		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public ActiveDirectorySyncronizationItem this[Guid ID]
		{ 
			// Returns null for an unknown ID.
			get {return (ActiveDirectorySyncronizationItem) Dictionary[ID];} 
		}

		public ICollection Keys
		{
            get { return Dictionary.Keys; }
		}
		public ICollection Values
		{
            get { return Dictionary.Values; }
		}

		public ActiveDirectorySyncronizationItem Add(SecurityDataset.SecurityActiveDirectorySyncronizationRow row)
		{
			ActiveDirectorySyncronizationItem ret = new ActiveDirectorySyncronizationItem(row);
			Dictionary.Add(ret.ID,ret);
			return ret;
		}

		public ActiveDirectorySyncronizationItem Add(Guid ID, string activeDirectoryPath,string displayName,bool isGroup)
		{
			// The Guid is stored in the row in its string form.
			ActiveDirectorySyncronizationItem ret = new ActiveDirectorySyncronizationItem(_table.AddSecurityActiveDirectorySyncronizationRow(ID.ToString(),activeDirectoryPath,displayName,isGroup));
			Dictionary.Add(ID,ret);
			return ret;
		}
		public bool Contains(Guid ID) { return Dictionary.Contains(ID);  }

		public void Remove(Guid ID)
		{
			ActiveDirectorySyncronizationItem item = this[ID];
			if (item!=null)
			{
				SecurityDataset.SecurityActiveDirectorySyncronizationRow row = item.DataRow;
				Dictionary.Remove(ID);
				row.Delete();
			}
		}
		
		public void Clear()
		{
			// Removing entries while enumerating the dictionary's values would break the
			// enumeration, so the values are copied to an array first.
			Array adItems = new ActiveDirectorySyncronizationItem[Count];
			Values.CopyTo(adItems,0);

			foreach (ActiveDirectorySyncronizationItem adItem in adItems)
			{
				this.Remove(adItem.ID);
			}
		}
	}
}
