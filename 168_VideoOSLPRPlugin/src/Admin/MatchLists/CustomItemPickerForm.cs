/*
 * Wraps the platform item picker in a dialog that filters what the user may select. When the form
 * loads, the picker is initialised, a validation handler is attached, and the configuration items
 * are requested asynchronously. The callback strips null entries before handing the list to the
 * picker. Each attempted selection goes through ValidateSelectionEvent. That handler checks the
 * selected kind, restricts system-defined folders, and rejects items that match an entry already
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
	/// <summary>
	/// Overrides the ItemPicker's filtering to allow for LPR lists to list only its servers.
	/// </summary>
	public partial class CustomItemPickerForm : Form
	{
		private List<Guid> _kindFilter;

		public CustomItemPickerForm()
		{
			InitializeComponent();
		}
		internal List<Item> ItemsSelected
		{
			get => _itemPicker.ItemsSelected;

			set => _itemPicker.ItemsSelected = value;
		}

		internal List<Guid> KindFilter
		{
			get => _kindFilter;

			set
			{
				_kindFilter = value;
				_itemPicker.KindFilter = value;
				// The user may change kind only when the filter is null or has other than one
				// entry. For example, a single-Guid filter locks the kind, while two Guids leave
				// it selectable.
				_itemPicker.KindUserSelectable = value == null || value.Count != 1;
			}
		}

		public Guid KindSelected
		{
			get => _itemPicker.KindSelected;

			set => _itemPicker.KindSelected = value;
		}

		public bool AllowAllItems { get; set; }

		private void CustomItemPickerForm_Load(object sender, EventArgs e)
		{
			_itemPicker.Init();
			_itemPicker.ValidateSelectionEvent += ValidateSelectionEvent;
			VideoOS.Platform.Configuration.Instance.GetItemsAsync(AsyncItemsHandler, this, null);
		}

		/// <summary>
		/// Starts from accept and narrows it step by step. For example, with KindSelected set to
		/// some kind, an item of another kind is refused, whatever the later checks find.
		/// </summary>
		private void ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
		{
			bool accept = true;
			if (KindSelected != Guid.Empty)
			{
				accept &= e.Item.FQID.Kind == KindSelected;
			}

			// Folder
			if (e.Item.FQID.FolderType == FolderType.SystemDefined && e.Item.FQID.Kind != Kind.Server)
			{
				// A system-defined folder other than a server is accepted only when AllowAllItems
				// is set. Below the top level, only folders whose ObjectId equals their Kind pass.
				// At the top level, such folders are refused.
				accept &= AllowAllItems;

				// Folder only for top folder. the levels below can't be accepted.
				if (e.Item.FQID.ParentId != Guid.Empty)
				{
					accept &= e.Item.FQID.ObjectId == e.Item.FQID.Kind;
				}
				else
				{
					if (e.Item.FQID.ObjectId == e.Item.FQID.Kind)
					{
						accept = false;
					}
				}
			}

			accept &= !IsItemSelected(e.Item); // already in list

			e.AcceptSelection = accept;
		}

		private void AsyncItemsHandler(List<Item> list, object callerref)
		{
			// workaround for items being put into list as NULL.
			while (list.Contains(null))
			{
				// Every null entry is removed before the list reaches the picker.
				list.Remove(null);
			}

			_itemPicker.ItemsToSelectFrom = list;
		}

		/// <summary>
		/// Entries that differ from the candidate in whether the item, FQID or ServerId is null, in
		/// the listed combinations, are skipped. A match is the same reference, an equal FQID, or
		/// the same object id, object id string, parent and kind with an equal ServerId or an
		/// ordinally equal ServerId.Id.
		/// </summary>
		private bool IsItemSelected(Item item)
		{
			foreach (Item itemSelected in _itemPicker.ItemsSelected)
			{
				if ((item == null && itemSelected != null) ||
				    (item != null && itemSelected == null && item.FQID == null && itemSelected.FQID != null) ||
				    (item.FQID != null && itemSelected.FQID == null && item.FQID.ServerId == null && itemSelected.FQID.ServerId != null) ||
				    (item.FQID.ServerId != null && itemSelected.FQID.ServerId == null))
				{
					continue;
				}

				if (item == itemSelected ||
				    item.FQID == itemSelected.FQID ||
				    item.FQID.ObjectId == itemSelected.FQID.ObjectId &&
				    item.FQID.ObjectIdString == itemSelected.FQID.ObjectIdString &&
				    item.FQID.ParentId == itemSelected.FQID.ParentId &&
				    item.FQID.Kind == itemSelected.FQID.Kind &&
				    (item.FQID.ServerId == itemSelected.FQID.ServerId ||
				     string.Equals(item.FQID.ServerId.Id, itemSelected.FQID.ServerId.Id, StringComparison.Ordinal)))
				{
					return true;
				}
			}

			return false;
		}
	}
}
