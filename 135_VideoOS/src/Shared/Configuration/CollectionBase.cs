/*
 * Keeps a dictionary of configuration items keyed by ID, each wrapping one row of a DataTable, and
 * keeps group membership and row deletion in step with that dictionary. Subclasses supply
 * GetInstance to turn a row into an item. The constructor wraps every existing row, and Add wraps
 * a new row and places it into each group flagged AutoInsertNew. Remove and Clear take items out
 * of the dictionary and mark their rows deleted in the table.
 */
using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	public abstract class CollectionBase : DictionaryBase, IConfigurationCollection
	{
		protected ConfigurationManager _configurationManager;
		protected DataTable _table;
		protected GroupsBase _groups;

		public abstract IConfigurationItem GetInstance(DataRow row);

		public CollectionBase() {}

		public CollectionBase(ConfigurationManager manager, DataTable table, GroupsBase groups)
		{
			_configurationManager = manager;
			_table = table;
			_groups = groups;

			// Rows already in the table are loaded without auto-grouping, so existing memberships
			// are left as stored.
			foreach (DataRow row in _table.Rows)
				AddInternal (row, false);
		}

		/// <summary>
		/// Indexer giving direct access to items by their ID
		/// </summary>
		public IConfigurationItem this[Guid ID]
		{
			get { return (IConfigurationItem)Dictionary[ID]; }
		}

		/// <summary>
		/// Gets a collection of all keys (item IDs)
		/// </summary>
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		/// <summary>
		/// Gets a collection of all values (items)
		/// </summary>
		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		public ICollection ValuesByName
		{
			get 
			{ 
				ArrayList sorted = new ArrayList(Values);
				sorted.Sort(new CollectionSortComparer());
				return sorted;
			}
		}
		
		public IConfigurationItem GetItem (Guid ID)
		{
			return this[ID];
		}

	
		public bool Contains (Guid ID)
		{
			return Dictionary.Contains(ID);
		}

		public bool Contains (string name)
		{
			foreach (IConfigurationItem item in Dictionary.Values)
			{
				if (item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
					return true;
			}
			return false;
		}

		protected virtual void CheckAutoGroupAdd (IConfigurationItem item)
		{
			foreach (IConfigurationGroup group in _groups.Values)
			{
				if (group.AutoInsertNew && !group.Members.Contains (item))
					group.Members.Add(item);
			}
		}

		public void VerifyAutoGroups(IConfigurationItem item)
		{
			CheckAutoGroupAdd(item);
		}
		
		protected IConfigurationItem AddInternal(DataRow row, bool autoGroupAdd)
		{
			IConfigurationItem item = GetInstance(row);
			// The dictionary rejects a second item with the same ID, so adding a duplicate row
			// throws before any group is touched.
			Dictionary.Add (item.ID, item);
			if (autoGroupAdd)
				CheckAutoGroupAdd(item);
			return item;
		}

		public virtual IConfigurationItem Add(DataRow row)
		{
			return AddInternal (row, true);
		}

		public virtual void Remove (Guid ID)
		{
			if (this[ID] == null)
				return;
			// The item must implement IConfigurationItemRow; its row is marked deleted only after
			// the dictionary entry is gone.
			DataRow row = ((GetItem(ID)) as IConfigurationItemRow).DataRow;
			Dictionary.Remove (ID);
			row.Delete();
		}

		public new void Clear()
		{
			// IDs are copied first because Remove changes the dictionary, which cannot be modified
			// while its values are being enumerated.
			ArrayList idlist = new ArrayList();
			foreach (IConfigurationItem item in Values)
			{
				idlist.Add (item.ID);
			}
			foreach (Guid id in idlist)
			{
				Remove(id);
			}
		}
	}
}
