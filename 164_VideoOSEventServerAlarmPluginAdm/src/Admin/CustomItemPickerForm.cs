/*
 * A dialog that wraps an ItemPickerUserControl and decides which configuration items are offered
 * and which may be chosen. Callers set KindFilter, AllowAllItems, AllowEnterprise, AllowCorporate,
 * ShowRegisteredServices and ExcludeGenericEvents before showing it, because the Load handler
 * reads them. On Load the picker is initialized, the validate and visibility callbacks are
 * attached, and InitializeTree builds the root list from the configuration's top-level items.
 * InitializeTree adds per-kind "All" entries and grouped registered services, swaps matching
 * server items for system-defined server items, then hands the list to the picker.
 * ValidateSelectionEvent rejects wrong kinds, folder-style entries and anything IsItemSelected
 * finds already chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;
    public class CustomItemPickerForm : Form
    {
        /// <summary>
        /// Kinds the user may pick. Null or empty means validation does not restrict kind, and
        /// InitializeTree then uses every kind in the image index.
        /// </summary>
        private List<Guid> _kindFilter;
        /// <summary>
        /// Defaults to true. When false, IsItemVisibleEvent lets a server item of type "XPCO"
        /// follow AllowCorporate instead of its supplied visibility.
        /// </summary>
        private volatile bool _allowEnterprise = true;
        /// <summary>
        /// Defaults to true. When false, every item whose server type is "XPCORS" is hidden.
        /// </summary>
        private volatile bool _allowCorporate = true;

        private System.ComponentModel.IContainer components = null;
        private Button _cancelButton;
        private Button _okButton;
        private Panel _buttonPanel;
        private Panel _itemPickerPanel;
        private ItemPickerUserControl _itemPicker;

        /// <summary>
        /// Reads and writes pass straight through to the picker control, which exists once
        /// InitializeComponent has run in the constructor.
        /// </summary>
        public List<Item> ItemsSelected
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
        public List<Guid> KindFilter
        {
            get { return _kindFilter; }
            set
            {
                _kindFilter = value;
                _itemPicker.KindFilter = value;
                // A single allowed kind locks the kind selector. Null, or a list with zero or
                // several kinds, leaves it user selectable. Example: a one-element list gives
                // false and null gives true.
                _itemPicker.KindUserSelectable = value == null ? true : value.Count != 1;
            }
        }
        /// <summary>
        /// Whether or not to show registered services
        /// </summary>
        public bool ShowRegisteredServices { get; set; }
        public Guid KindSelected
        {
            get { return _itemPicker.KindSelected; }
            set { _itemPicker.KindSelected = value; }
        }
        /// <summary>
        /// Adds the per-kind "All" entries in InitializeTree and lets system-defined non-server
        /// items pass validation.
        /// </summary>
        public bool AllowAllItems { get; set; }
        public bool AllowEnterprise
        {
            get
            {
                return _allowEnterprise;
            }
            set
            {
                _allowEnterprise = value;
            }
        }
        public bool AllowCorporate
        {
            get
            {
                return _allowCorporate;
            }
            set
            {
                _allowCorporate = value;
            }
        }
        /// <summary>
        /// When true, any item whose SubType property is "Generic" is hidden, after all other
        /// visibility rules have run.
        /// </summary>
        public bool ExcludeGenericEvents { get; set; }

        public CustomItemPickerForm()
        {
            // Properties the caller sets after construction override these defaults. They only
            // take effect when Load fires.
            InitializeComponent();
            AllowCorporate = true;
            AllowEnterprise = true;
            ExcludeGenericEvents = false;
        }

        private void CustomItemPickerForm_Load(object sender, EventArgs e)
        {
            // Init runs before the handlers are attached and the tree is filled.
            _itemPicker.Init();
            _itemPicker.ValidateSelectionEvent += new ItemPickerForm.ValidateSelectionHandler(ValidateSelectionEvent);
            _itemPicker.IsItemVisibleEvent += new ItemPickerForm.IsItemVisibleHandler(IsItemVisibleEvent);
            // The top-level configuration items seed the list, and InitializeTree changes that
            // list in place.
            InitializeTree(Configuration.Instance.GetItems());
        }

        private void ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
        {
            // Starts out accepting. Most rules can only clear the flag through &=, while the
            // direct assignments below force a rejection.
            bool bValidate = true;

            // A chosen kind takes priority over the filter. The filter is checked only when no
            // kind is chosen, and an empty filter accepts any kind.
            if (KindSelected != Guid.Empty)
            {
                bValidate &= e.Item.FQID.Kind == KindSelected;
            }
            else if (_kindFilter != null)
            {
                if (_kindFilter.Count > 0)
                {
                    bValidate &= _kindFilter.Contains(e.Item.FQID.Kind);
                }
            }

            // Such entries need AllowAllItems. A nested entry (non-empty ParentId) passes only
            // when its ObjectId equals its Kind. A top-level entry with ObjectId equal to Kind is
            // always rejected.
            if (e.Item.FQID.FolderType == FolderType.SystemDefined && e.Item.FQID.Kind != Kind.Server) //"All Server", "All Cameras", ....
            {
                bValidate &= AllowAllItems;
                if (e.Item.FQID.ParentId != Guid.Empty)  //"All*" inside Management Client Tree
                {
                    bValidate &= e.Item.FQID.ObjectId == e.Item.FQID.Kind;
                }
                else
                {
                    if (e.Item.FQID.ObjectId == e.Item.FQID.Kind)  //Just "All*" in top of tree
                        bValidate = false;
                }
            }
            // A system-defined server item whose ParentId equals its own ServerId.Id is rejected.
            // Items in user-defined folders are rejected outright.
            if (e.Item.FQID.FolderType == FolderType.SystemDefined && e.Item.FQID.Kind == Kind.Server) //no "Remote Servers" or similar
            {
                if ((e.Item.FQID.ParentId != Guid.Empty) && (e.Item.FQID.ParentId == e.Item.FQID.ServerId.Id))
                {
                    bValidate = false;
                }
            }
            else if (e.Item.FQID.FolderType == FolderType.UserDefined) //no content inside Smart Maps
            {
                bValidate = false;
            }

            // Refuses anything already selected, so the same item cannot be added twice.
            bValidate &= !IsItemSelected(e.Item);
            e.AcceptSelection = bValidate;
        }

        /// <summary>
        /// The first matching branch sets Visible, and the generic-event rule at the end can still
        /// hide the item. The server-type strings are compared exactly as written.
        /// </summary>
        private void IsItemVisibleEvent(ItemPickerForm.IsItemVisibleEventArgs e)
        {
            if (e.Item.FQID.ServerId.ServerType == "XPCORS" && !AllowCorporate)
            { //fixed type in matrix
                e.Visible = false;
            }
            else if (e.Item.FQID.Kind == VideoOS.Platform.Kind.Server && e.Item.FQID.ServerId.ServerType == "XPCO")
            {
                // With AllowEnterprise true, Visible is left as the event args supplied it.
                if (!AllowEnterprise)
                {
                    e.Visible = AllowCorporate; //keep enterprise hidden or not
                }
            }
            else if (e.Item.FQID.Kind == Kind.Hardware)
            {
                //Hack to hide cameras, only interconnected hardware should be visible
                if (e.Item.FQID.ObjectId != Kind.Hardware && e.Item.FQID.ObjectId != Guid.Empty)
                {
                    // Hardware with a specific ObjectId is shown only when its
                    // IsInterconnectedProduct property is exactly "Yes", and a missing property
                    // hides it. Kind-level entries and entries with an empty id stay visible.
                    bool isInterconnected = false;
                    if (e.Item.Properties.TryGetValue("IsInterconnectedProduct", out var propVal))
                    {
                        if (propVal == "Yes")
                            isInterconnected = true;
                    }
                    e.Visible = isInterconnected;
                }
                else
                {
                    e.Visible = true;
                }
            }
            else
            {
                e.Visible = true;
            }
            if (ExcludeGenericEvents)
            {
                if (e.Item.Properties.TryGetValue("SubType", out var propVal))
                {
                    if (propVal == "Generic")
                    {
                        e.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the passed list in place and assigns it to the picker as the selectable roots.
        /// </summary>
        private void InitializeTree(List<Item> list)
        {
            while (list.Contains(null)) list.Remove(null);

            // The filter supplies the kinds when it has entries. Otherwise every kind in the image
            // index is used.
            List<Guid> itemsToAdd;
            if (_kindFilter != null && _kindFilter.Count > 0)
            {
                itemsToAdd = _kindFilter;
            }
            else
            {
                itemsToAdd = new List<Guid>(VideoOS.Platform.UI.Util.KindToImageIndex.Keys);
            }

            // GetAllItem may return null for a kind, and such kinds are skipped.
            if (AllowAllItems)
            {
                foreach (Guid kind in itemsToAdd)
                {
                    var i = ConfigurationManager.GetAllItem(kind);
                    if (i != null)
                    {
                        list.Add(i);
                    }
                }
            }
          
            // Keeps only the current site's registered services whose type is alarm-supported and
            // groups them by type, giving one RegisteredServiceItemGroup per type.
            if (ShowRegisteredServices)
            {
                var registeredServices =
                    Configuration.Instance.GetRegisteredServiceUriInfo(
                        EnvironmentManager.Instance.CurrentSite.ServerId);
                if (registeredServices != null && registeredServices.Count > 0)
                {
                    list.AddRange(new List<Item>(registeredServices
                        .Where(r => ServiceTypes.AlarmSupportedServices.Contains(r.Type))
                        .GroupBy(r => r.Type)
                        .Select(g => new RegisteredServiceItemGroup(g.Key, g))));
                }
            }

            // A server item in the list is matched to a system-defined server by ObjectId or by
            // ServerId.Id. Pairs are collected first because the list cannot be changed while it
            // is being enumerated.
            if (itemsToAdd.Contains(Kind.Server))
            {
                List<Tuple<Item, Item>> itemsToReplace = new List<Tuple<Item, Item>>();
                //force to record servers
                List<Item> servers = Configuration.Instance.GetItemsByKind(Kind.Server, ItemHierarchy.SystemDefined);
                foreach (Item item in list)
                {
                    if (item.FQID.Kind == Kind.Server)
                    {
                        foreach (Item server in servers)
                        {
                            if ((item.FQID.ObjectId != Guid.Empty && item.FQID.ObjectId.Equals(server.FQID.ServerId.Id)) || (item.FQID.ServerId.Id.Equals(server.FQID.ServerId.Id) && list.Contains(item)))
                            {
                                itemsToReplace.Add(new Tuple<Item, Item>(item, server));
                                break;
                            }
                        }
                    }
                }

                foreach (Tuple<Item, Item> itemToReplace in itemsToReplace)
                {
                    // IndexOf finds the first occurrence, so each recorded pair replaces exactly
                    // one slot.
                    list[list.IndexOf(itemToReplace.Item1)] = itemToReplace.Item2;
                }
            }

            // The same replacement runs when Hardware is among the kinds. If both Server and
            // Hardware are present, it runs once for each.
            if (itemsToAdd.Contains(Kind.Hardware))
            {
                List<Tuple<Item, Item>> itemsToReplace = new List<Tuple<Item, Item>>();
                //force to record servers
                List<Item> servers = Configuration.Instance.GetItemsByKind(Kind.Server, ItemHierarchy.SystemDefined);
                foreach (Item item in list)
                {
                    if (item.FQID.Kind == Kind.Server) //enable RS below LS
                    {
                        foreach (Item server in servers)
                        {
                            if ((item.FQID.ObjectId != Guid.Empty && item.FQID.ObjectId.Equals(server.FQID.ServerId.Id)) || (item.FQID.ServerId.Id.Equals(server.FQID.ServerId.Id) && list.Contains(item)))
                            {
                                itemsToReplace.Add(new Tuple<Item, Item>(item, server));
                                break;
                            }
                        }
                    }
                }

                foreach (Tuple<Item, Item> itemToReplace in itemsToReplace)
                {
                    list[list.IndexOf(itemToReplace.Item1)] = itemToReplace.Item2;
                }
            }

            _itemPicker.ItemsToSelectFrom = list;
        }

        /// <summary>
        /// Checks every current selection. A pair is skipped when only one side of the item, its
        /// FQID or its ServerId is null.
        /// </summary>
        private bool IsItemSelected(Item item)
        {
            foreach (Item selectedItem in _itemPicker.ItemsSelected)
            {
                if (item != null || selectedItem != null) //extreme null checking
                {
                    if ((item != null && selectedItem == null) ||
               (item == null && selectedItem != null) ||
               (item.FQID == null && selectedItem.FQID != null) ||
               (item.FQID != null && selectedItem.FQID == null) ||
               (item.FQID.ServerId == null && selectedItem.FQID.ServerId != null) ||
               (item.FQID.ServerId != null && selectedItem.FQID.ServerId == null))
                        continue;

                    // A match is the same item reference, the same FQID reference, or equal
                    // ObjectId, ObjectIdString, ParentId, Kind and server id. Example: two
                    // separate Item objects for one camera with those fields equal count as
                    // selected.
                    if (item == selectedItem ||
                        item.FQID == selectedItem.FQID ||
                        (item.FQID.ObjectId == selectedItem.FQID.ObjectId &&
                         item.FQID.ObjectIdString == selectedItem.FQID.ObjectIdString &&
                         item.FQID.ParentId == selectedItem.FQID.ParentId &&
                         item.FQID.Kind == selectedItem.FQID.Kind &&
                         (item.FQID.ServerId == selectedItem.FQID.ServerId ||
                          item.FQID.ServerId.Id == selectedItem.FQID.ServerId.Id)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The components container is disposed only when disposing is true. Everything else goes
        /// to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, text and the picker's initial ItemsSelected come from the form's resources. OK
        /// and Cancel close the dialog through their DialogResult, and the Load handler is wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CustomItemPickerForm));
            _cancelButton = new Button();
            _okButton = new Button();
            _buttonPanel = new Panel();
            _itemPickerPanel = new Panel();
            _itemPicker = new ItemPickerUserControl();
            _buttonPanel.SuspendLayout();
            _itemPickerPanel.SuspendLayout();
            SuspendLayout();
            //
            // cancelButton
            //
            resources.ApplyResources(_cancelButton, "_cancelButton");
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Name = "_cancelButton";
            _cancelButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            resources.ApplyResources(_okButton, "_okButton");
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Name = "_okButton";
            _okButton.UseVisualStyleBackColor = true;
            //
            // buttonPanel
            //
            _buttonPanel.Controls.Add(_cancelButton);
            _buttonPanel.Controls.Add(_okButton);
            resources.ApplyResources(_buttonPanel, "_buttonPanel");
            _buttonPanel.Name = "_buttonPanel";
            //
            // itemPickerPanel
            //
            _itemPickerPanel.Controls.Add(_itemPicker);
            resources.ApplyResources(_itemPickerPanel, "_itemPickerPanel");
            _itemPickerPanel.Name = "_itemPickerPanel";
            //
            // itemPicker
            //
            resources.ApplyResources(_itemPicker, "_itemPicker");
            _itemPicker.BackColor = System.Drawing.SystemColors.Control;
            _itemPicker.CategoryUserSelectable = false;
            _itemPicker.GroupTabVisible = true;
            _itemPicker.ItemsSelected = ((System.Collections.Generic.List<VideoOS.Platform.Item>)(resources.GetObject("_itemPicker.ItemsSelected")));
            _itemPicker.KindUserSelectable = true;
            _itemPicker.Name = "_itemPicker";
            _itemPicker.ServerTabVisible = true;
            _itemPicker.ShowDisabledItems = false;
            _itemPicker.SingleSelect = false;
            //
            // CustomItemPickerForm
            //
            AcceptButton = _okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelButton;
            Controls.Add(_itemPickerPanel);
            Controls.Add(_buttonPanel);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomItemPickerForm";
            ShowIcon = false;
            Load += CustomItemPickerForm_Load;
            _buttonPanel.ResumeLayout(false);
            _itemPickerPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

    }
}
