/*
 * Keeps the security attribute definitions of the manager's dataset in a dictionary, each entry
 * wrapping a SecurityAttributesRow. The constructor loads every row, Add either wraps a given row
 * or creates one, and Remove takes out both the entry and its row.
 */
using System.Data;
using System.Collections;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{ 

	public class SecurityAttributes: DictionaryBase
	{
		protected SecurityManager _manager;
		private SecurityDataset.SecurityAttributesDataTable _table;

		public SecurityAttributes(SecurityManager manager)
		{
			_manager = manager;
			_table = _manager.Dataset.SecurityAttributes;
			DataView v = new DataView(_table);
			foreach (DataRowView row in v)
			{
				this.Add((SecurityDataset.SecurityAttributesRow)row.Row);
			}
		    
		}

		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public SecurityAttribute this[string name] { get { return (SecurityAttribute) Dictionary[name]; } }

		public ICollection Keys
		{
            get { return Dictionary.Keys; }
		}
		public ICollection Values
		{
            get { return Dictionary.Values; }
		}

		public SecurityAttribute Add(string name, string displayname, string description, string parentAttribute, string type, bool hasObject, int displayOrder, string definition)
		{
			SecurityAttribute ret = new SecurityAttribute(_manager, _manager.Dataset.SecurityAttributes.AddSecurityAttributesRow(name, displayname, description, parentAttribute, type, hasObject, displayOrder, definition));
			// Keys are the trimmed attribute ID, while the indexer, Contains and Remove use the
			// name exactly as passed, so callers must pass the trimmed ID.
			Dictionary.Add(ret.ID.Trim(),ret);
			return ret;
		}

		public SecurityAttribute Add(SecurityDataset.SecurityAttributesRow row)
		{
			SecurityAttribute ret = new SecurityAttribute(_manager, row);
			Dictionary.Add(ret.ID.Trim(),ret);
			return ret;
		}
		
		public bool Contains(string name) { return Dictionary.Contains(name);  }

		public void Remove(string Name)
		{
			// An unknown name finds nothing and leaves the collection unchanged.
			SecurityAttribute val = this[Name];
			if (val != null)
			{
				SecurityDataset.SecurityAttributesRow t = val.DataRow;
				Dictionary.Remove(Name);
				// This marks the row deleted, so the removal is
				// tracked as a change.
				t.Delete();
			}
		}
		

	}
}
