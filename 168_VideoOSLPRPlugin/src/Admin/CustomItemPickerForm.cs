using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin
{
    public partial class CustomItemPickerForm : Form
    {
        private List<Guid> _kindFilter = null;

        internal List<Item> ItemsSelected
        {
            get
            {
                return _itemPicker.ItemsSelected;
            }
            set
            {
                _itemPicker.ItemsSelected = value;
            }
        }

        internal List<Guid> KindFilter
        {
            get
            {
                return _kindFilter;
            }
            set
            {
                _kindFilter = value;
                _itemPicker.KindFilter = value;
                // The kind choice is locked only when exactly one kind is allowed; null or several
                // kinds leave it user selectable.
                _itemPicker.KindUserSelectable = value != null ? value.Count != 1 : true;
            }
        }

        public Guid KindSelected
        {
            get
            {
                return _itemPicker.KindSelected;
            }
            set
            {
                _itemPicker.KindSelected = value;
            }
        }

        public bool AllowAllItems { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomItemPickerForm"/> class.
        /// </summary>
        public CustomItemPickerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Load event of the CustomItemPickerForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CustomItemPickerForm_Load(object sender, EventArgs e)
        {
            _itemPicker.Init();
            // The handler is hooked before the items arrive, so every selection goes through the
            // rules below.
            _itemPicker.ValidateSelectionEvent += ValidateSelectionEvent;

            // Items load asynchronously, and the picker stays empty until AsyncItemsHandler runs.
            VideoOS.Platform.Configuration.Instance.GetItemsAsync(AsyncItemsHandler, this, null);
        }

        /// <summary>
        /// Validates the selection event.
        /// </summary>
        /// <param name="e">The <see cref="VideoOS.Platform.UI.ItemPickerForm.ValidateEventArgs"/> instance containing the event data.</param>
        private void ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
        {
            // Starts as accepted, and each rule can only clear the flag.
            bool bAccept = true;

            // if Kind filter have been specified, validate against Kind guid
            if (KindSelected != Guid.Empty)
                bAccept &= (e.Item.FQID.Kind == KindSelected);

            //  Verify that the selected item is "allowed" if it is a folder
            if ((e.Item.FQID.FolderType == FolderType.UserDefined) && (e.Item.FQID.Kind != Kind.Server))
            {
                // User-defined folders other than servers need AllowAllItems. Below the top level,
                // only the entry whose ObjectId equals its Kind passes. At the top level, that
                // same entry is always rejected.
                bAccept &= AllowAllItems;
                if (e.Item.FQID.ParentId != Guid.Empty)
                    bAccept &= (e.Item.FQID.ObjectId == e.Item.FQID.Kind);
                else if (e.Item.FQID.ObjectId == e.Item.FQID.Kind)
                    bAccept = false;
            }

            // Don't allow the same item to be selected multiple times in the list view
            bAccept &= !IsItemSelected(e.Item);

            // This result also rejects an item already in the selected list, so the list holds no
            // duplicates.
            e.AcceptSelection = bAccept;
        }

        /// <summary>
        /// Handler for Asynchronous item data retrieval.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="callerref">The caller ref.</param>
        private void AsyncItemsHandler(List<Item> list, object callerref)
        {
            // Remove drops one null per call, hence the loop until none are left.
            while (list.Contains(null))
                list.Remove(null);

            _itemPicker.ItemsToSelectFrom = list;
        }

        /// <summary>
        /// Determines whether [is item selected] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if [is item selected] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsItemSelected(Item item)
        {
            // An item counts as selected if it is the same object or shares the FQID. It also
            // counts if ObjectId, ObjectIdString, ParentId, Kind and server id all match.
            foreach (Item selected in _itemPicker.ItemsSelected)
            {
                if ((item == null) != (selected == null))
                    continue;
                if (item != null && (item.FQID == null) != (selected.FQID == null))
                    continue;
                if (item != null && item.FQID != null && item.FQID.ServerId == null && selected.FQID.ServerId != null)
                    continue;
                if (item != null && item.FQID != null && item.FQID.ServerId != null && selected.FQID.ServerId == null)
                    continue;

                if (ReferenceEquals(item, selected) ||
                    ReferenceEquals(item.FQID, selected.FQID) ||
                    (item.FQID.ObjectId == selected.FQID.ObjectId &&
                     item.FQID.ObjectIdString == selected.FQID.ObjectIdString &&
                     item.FQID.ParentId == selected.FQID.ParentId &&
                     item.FQID.Kind == selected.FQID.Kind &&
                     (ReferenceEquals(item.FQID.ServerId, selected.FQID.ServerId) ||
                      item.FQID.ServerId.Id == selected.FQID.ServerId.Id)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
