/*
 * Lets the user build an ordered list of cameras for a carousel, each with its own display time or
 * the shared default. A WPF camera tree is hosted in an ElementHost. Its root groups come from the
 * server configuration in InitTree, and the children of each node are supplied only when that node
 * is expanded. Chosen cameras become rows in a grid, and each row's Tag holds its CarouselItem,
 * which is the only link between what is shown and the data. The Items setter fills the grid from
 * saved items, the OK button rebuilds Items from the rows in grid order, and UpdateButtons is
 * called after each change to recompute which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.VideoUserControl;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.Live;
using VideoOS.RemoteClient.Application.Playback;
using VideoOS.Common.Playback;
using VideoOS.Common.UIThemes;
using VideoOS.Common.CommandApi;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.Forms;
using Point=System.Drawing.Point;
using Size=System.Drawing.Size;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// The setupform specific to the CarroselViewLayout
    /// </summary>
    internal class SetupForm : Form, IThemeAwareWinFormControl
    {
        #region Private fields --------------------------------------------------------------------------------------------------

        /// <summary>
        /// Looks up strings from the executing assembly's "resources.Strings" table: the column
        /// headers, the two time formats and the root group name.
        /// </summary>
        protected ResourceManager _stringResourceManager;
        /// <summary>
        /// Static images shared by every instance and read by the static AddNode and
        /// GetServerImage. The two-argument constructor fills them before building the tree, and
        /// each stays null if the tree has no BitmapImage under that key.
        /// </summary>
        internal static ImageSource TreeImageServerConnected = null;
        internal static ImageSource TreeImageServerDisconnected = null;
        internal static ImageSource TreeImageCameraGroup = null;
        internal static ImageSource TreeImageCamera = null;

        /// <summary>
        /// Both flags stay false unless the plugin attributes carry "1" under "f1" or "f2". The
        /// order flag gates the move buttons, and the time flag gates the per-item time panel.
        /// </summary>
        private bool _enableCameraDisplayOrder;
        private bool _enableCameraDisplayTime;

        /// <summary>
        /// Matches the designer's starting value of 10 for _defaultTimeTextBox, whose minimum is 1.
        /// </summary>
        private int _defaultTime = 10;
        /// <summary>
        /// Only replaced by the Items setter or the OK button, so grid edits are not visible
        /// through Items until OK is clicked.
        /// </summary>
        private List<CarouselItem> _items = new List<CarouselItem>();
        /// <summary>
        /// Sorts both the root nodes in InitTree and the children returned on expansion, so sibling
        /// order is the same at every level.
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Stays null when only the parameterless constructor runs, so InitTree and the Items
        /// setter need the two-argument constructor first.
        /// </summary>
        private ControllerManager _controllerManager;
        private CarouselCameraTreeView _carouselCameraTreeView;
        
        #endregion

        #region Windows Form Designer generated fields --------------------------------------------------------------------------

        private System.ComponentModel.IContainer components = null;    			// Required by the Windows Form Designer

        private Button _cancelButton;
        private Button _okButton;
        private TableLayoutPanel _tableLayoutPanel;
        private Label label1;
        private Label label2;
        private System.Windows.Forms.Integration.ElementHost _uiElementHost;
        private Panel panel1;
        private Button _removeAllButton;
        private Button _removeButton;
        private Button _addButton;
        private Panel panel2;
        private Button _moveUpButton;
        private Button _moveDownButton;
        private Panel panel3;
        private NumericUpDown _defaultTimeTextBox;
        private Label label5;
        private Label label3;
        private Panel _selectedItemTimePanel;
        private NumericUpDown _selectedItemTimeTextBox;
        private RadioButton _timeRadioButton;
        private RadioButton _defaultRadioButton;
        private Label _selectedItemTimeLabel;
        private Label _selectedCameraTimeLabel;
        private Panel panel4;
        private SetupDataGridView _selectedCameraList;
        private Panel panel5;
        private TextAndImageColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        #endregion

        #region Public methods --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupForm"/> class.
        /// </summary>
        public SetupForm()
        {
            // Must run first, because the following lines use the grid and its columns, which it
            // creates.
            InitializeComponent();
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());

            _selectedCameraList.Rows.Clear();
            // Wired here rather than in the designer and detached again in SetupForm_FormClosing.
            _selectedCameraList.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(_selectedCameraList_CellMouseDoubleClick);

            Column1.HeaderText = _stringResourceManager.GetString("SelColumnName");
            Column2.HeaderText = _stringResourceManager.GetString("SelColumnTime");
        }

        /// <summary>
        /// Gets or sets the default time.
        /// </summary>
        /// <value>The default time.</value>
        public int DefaultTime
        {
            get
            {
                return _defaultTime;
            }
            // Writing the spin box first raises its ValueChanged, whose handler calls this setter
            // again with the same value. On that second pass both checks find nothing to change,
            // so the calls stop. A value below the spin box minimum of 1 makes NumericUpDown
            // throw.
            set
            {
                if (_defaultTimeTextBox.Value != value)
                    _defaultTimeTextBox.Value = value;
                if (value != _defaultTime)
                    _defaultTime = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupForm"/> class.
        /// </summary>
        /// <param name="pluginConfigurationAttributes">The plugin configuration attributes.</param>
        /// <param name="controllerManager">The <see cref="ControllerManager"/> to use</param>
        public SetupForm(Dictionary<string, string> pluginConfigurationAttributes, ControllerManager controllerManager)
            : this()
        {
            _controllerManager = controllerManager;
            _carouselCameraTreeView = new CarouselCameraTreeView();
            // Registers the WPF tree with the theme controller before it is hosted in the form.
            _controllerManager.ThemeController.AddWpfControl(_carouselCameraTreeView, false);
            SetPanelUIComponent(_carouselCameraTreeView);
            // These three handlers are removed again in SetupForm_FormClosing.
            _carouselCameraTreeView.TreeView.SelectedItemChanged += CameraTreeView_SelectedItemChanged;
            _carouselCameraTreeView.TreeView.ItemHasBeenExpandedSynchronousEvent += CarouselCameraTreeView_ItemHasBeenExpandedSynchronousEvent;
            _carouselCameraTreeView.TreeView.ItemDoubleClickedEvent += CarouselCameraTreeView_ItemDoubleClickedEvent;

            // The images must be loaded before InitTree, because AddNode stores whatever these
            // fields hold at the moment each node is created.
            TreeImageCameraGroup = _carouselCameraTreeView.TreeView.TryFindResource("ScTreeGroupImage") as BitmapImage;
            TreeImageCamera = _carouselCameraTreeView.TreeView.TryFindResource("ScTreeCameraImage") as BitmapImage;
            TreeImageServerConnected = _carouselCameraTreeView.TreeView.TryFindResource("ScTreeServerSiteImage") as BitmapImage;
            TreeImageServerDisconnected = _carouselCameraTreeView.TreeView.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;

            // Reads ApplicationController.SystemInformation.ServerConfiguration without a null
            // check, so the system information must already be available.
            InitTree();

            // A null dictionary leaves both flags false, which keeps the move buttons and the time
            // panel disabled.
            if (pluginConfigurationAttributes != null)
            {
                _enableCameraDisplayOrder = pluginConfigurationAttributes.ContainsKey("f1") && pluginConfigurationAttributes["f1"] == "1";
                _enableCameraDisplayTime = pluginConfigurationAttributes.ContainsKey("f2") && pluginConfigurationAttributes["f2"] == "1";
            }
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Only a camera node adds a row. A group node gives an empty list, which still clears the
        /// tree selection and refreshes the buttons.
        /// </summary>
        private void CarouselCameraTreeView_ItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs args)
        {
            var clickedItem = args.Item;
            var cameras = new List<CarouselCamera>();
            if (clickedItem.Identifier is CarouselCamera)
                cameras.Add(clickedItem.Identifier as CarouselCamera);

            AddCameras(cameras);
        }

        /// <summary>
        /// Groups are expanded recursively and cameras are taken as they are. No duplicate check is
        /// made, so the same camera can be added more than once as separate rows.
        /// </summary>
        private void _addButton_Click(object sender, EventArgs e)
        {
            var cameras = new List<CarouselCamera>();
            var selectedItems = _carouselCameraTreeView.TreeView.SelectedItems;

            foreach (var selectedItem in selectedItems)
            {
                if (selectedItem.Identifier is CameraGroup)
                    AddCameraGroup(selectedItem.Identifier as CameraGroup, cameras);
                else if (selectedItem.Identifier is CarouselCamera)
                    cameras.Add(selectedItem.Identifier as CarouselCamera);
            }
            AddCameras(cameras);
        }

        /// <summary>
        /// Depth-first: sub-groups come before the group's own cameras. For a group G with
        /// sub-group S holding s1, and with its own camera g1, the order is s1, g1. Cameras with
        /// Ipix enabled are skipped, and each kept camera is wrapped in a new CarouselCamera.
        /// </summary>
        private void AddCameraGroup(CameraGroup cameraGroup, List<CarouselCamera> cameras)
        {
            foreach (var subCameraGroup in cameraGroup.CameraGroups)
                AddCameraGroup(subCameraGroup, cameras);

            foreach (var camera in cameraGroup.Cameras)
            {
                if (!camera.IpixSettings.IpixEnabled)
                    cameras.Add(new CarouselCamera(camera));
            }
        }
        
        /// <summary>
        /// Each element is cast to CarouselCamera, so the collection must hold only that type.
        /// Clearing the tree selection afterwards turns the Add button off until the user selects
        /// again.
        /// </summary>
        private void AddCameras(ICollection items)
        {
            foreach (CarouselCamera camera in items)
            {
                CarouselItem carouselItem = new CarouselItem(camera);
                _selectedCameraList.Rows.Add(CreateRow(carouselItem));
            }

            if (_carouselCameraTreeView.TreeView.SelectedItems != null)
            {
                var selected = _carouselCameraTreeView.TreeView.SelectedItems;
                foreach (TreeViewItemData item in _carouselCameraTreeView.TreeView.SelectedItems)
                {
                    item.IsSelected = false;
                }
            }
            _selectedCameraList.ClearSelection();
            UpdateButtons();
        }

        /// <summary>
        /// Builds a two-cell row: the camera icon with the device name, then the time text. For
        /// ShowTime 5 the second cell is "SelColumnTimeFormat" formatted with 5. For a null
        /// ShowTime it is "SelColumnDefaultTimeFormat" with DefaultTime as it is at this moment,
        /// e.g. 10. The item is kept in Tag for the selection, time and OK handlers.
        /// </summary>
        private DataGridViewRow CreateRow(CarouselItem carouselItem)
        {
            var r = new DataGridViewRow();
            new DataGridViewImageCell();
            var t = new TextAndImageCell();
            t.Image = Carrousel.Properties.Resources.Camera_16_n_p;

            r.Cells.Add(t);
            r.Cells.Add(new DataGridViewTextBoxCell());
            r.Cells[0].Value = carouselItem.Camera.Device.Name;

            if (carouselItem.ShowTime != null)
                r.Cells[1].Value = string.Format(_stringResourceManager.GetString("SelColumnTimeFormat"), carouselItem.ShowTime);
            else
                r.Cells[1].Value = string.Format(_stringResourceManager.GetString("SelColumnDefaultTimeFormat"), DefaultTime);

            r.Tag = carouselItem;
            return r;
        }

        /// <summary>
        /// Add is enabled if at least one selected tree item can add something: a camera without
        /// Ipix, or a group that is not a management server.
        /// </summary>
        private void UpdateButtons()
        {
            _addButton.Enabled = false;
            if (_carouselCameraTreeView.TreeView.SelectedItems != null && _carouselCameraTreeView.TreeView.SelectedItems.Count > 0)
            {
                foreach (TreeViewItemData ti in _carouselCameraTreeView.TreeView.SelectedItems)
                {
                    if ((ti.Identifier is CarouselCamera && !(ti.Identifier as CarouselCamera).Device.IpixSettings.IpixEnabled) ||
                        (ti.Identifier is CameraGroup && !((Group) (ti.Identifier as CameraGroup)).IsManagementServer))
                    {
                        _addButton.Enabled = true;
                        break;
                    }
                }
            }
            // The move buttons also need the order flag and a row that is not already at the edge.
            // With 3 rows and index 2 selected, Down is off (2 < 2 is false) and Up is on.
            int noOfRows = _selectedCameraList.Rows.Count;
            int noOfSelectedRows = _selectedCameraList.SelectedRows.Count;
            _removeAllButton.Enabled = noOfRows > 0;
            _removeButton.Enabled = noOfSelectedRows > 0;
            _moveDownButton.Enabled = _enableCameraDisplayOrder && noOfSelectedRows > 0 && _selectedCameraList.SelectedRows[0].Index < noOfRows - 1;
            _moveUpButton.Enabled = _enableCameraDisplayOrder && noOfSelectedRows > 0 && _selectedCameraList.SelectedRows[0].Index > 0;
        }

        private void CameraTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// A header double-click reports RowIndex -1 and is ignored.
        /// </summary>
        private void _selectedCameraList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                _selectedCameraList.Rows.Remove(_selectedCameraList.Rows[e.RowIndex]);
            }
        }
        
        /// <summary>
        /// The time panel is usable only when per-item time is enabled and a row is selected. The
        /// item's time is then shown in the radio buttons and spin box, and those assignments raise
        /// their change handlers.
        /// </summary>
        private void _selectedCameraList_SelectionChanged(object sender, EventArgs e)
        {
            _selectedItemTimePanel.Enabled = _enableCameraDisplayTime && _selectedCameraList.SelectedRows.Count > 0;
            if (_selectedCameraList.SelectedRows.Count > 0)
            {
                CarouselItem item = _selectedCameraList.SelectedRows[0].Tag as CarouselItem;
                if (item.ShowTime == null)
                {
                    _defaultRadioButton.Checked = true;
                }
                else
                {
                    _selectedItemTimeTextBox.Value = item.ShowTime.Value;
                    _timeRadioButton.Checked = true;
                }
            }
            UpdateButtons();
            // Returns focus to the grid, since the control assignments above can move it
            // elsewhere.
            if (_selectedCameraList.SelectedRows.Count > 0)
                _selectedCameraList.Focus();
        }

        /// <summary>
        /// The selected rows are first copied into a list, because removing rows while enumerating
        /// SelectedRows would change that collection mid-loop. With MultiSelect off, at most one
        /// row is removed.
        /// </summary>
        private void _removeButton_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> toRemoveList = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in _selectedCameraList.SelectedRows)
                toRemoveList.Add(row);
            foreach (DataGridViewRow row in toRemoveList)
                _selectedCameraList.Rows.Remove(row);

            if (_selectedCameraList.Rows.Count == 0)
                _selectedCameraList.ClearSelection();
            UpdateButtons();
        }

        private void _removeAllButton_Click(object sender, EventArgs e)
        {
            _selectedCameraList.Rows.Clear();
            _selectedCameraList.ClearSelection();
            UpdateButtons();
        }
        
        /// <summary>
        /// Relies on UpdateButtons having disabled this button at index 0. For a row at index 2,
        /// the row is removed and re-inserted at 1, then reselected, because the removal drops its
        /// selection.
        /// </summary>
        private void _moveUpButton_Click(object sender, EventArgs e)
        {
            if (_selectedCameraList.SelectedRows.Count > 0)
            {
                var row = _selectedCameraList.SelectedRows[0];
                var index = row.Index;
                _selectedCameraList.Rows.RemoveAt(index);
                _selectedCameraList.Rows.Insert(index - 1, row);
                row.Selected = true;
            }
            UpdateButtons();
        }
        
        /// <summary>
        /// After removing index i, the grid holds n-1 rows, and inserting at i+1 is valid only
        /// while i &lt; n-1, which UpdateButtons enforces. For 3 rows and index 0, the row moves to
        /// 1.
        /// </summary>
        private void _moveDownButton_Click(object sender, EventArgs e)
        {
            if (_selectedCameraList.SelectedRows.Count > 0)
            {
                var row = _selectedCameraList.SelectedRows[0];
                var index = row.Index;
                _selectedCameraList.Rows.RemoveAt(index);
                _selectedCameraList.Rows.Insert(index + 1, row);
                row.Selected = true;
            }
            UpdateButtons();
        }
        
        /// <summary>
        /// Does not update the item itself. Radio buttons in one panel uncheck each other, so the
        /// default radio's CheckedChanged also fires, and its handler writes the choice in both
        /// directions.
        /// </summary>
        private void _timeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _selectedItemTimeTextBox.Enabled = _timeRadioButton.Checked;
            _selectedItemTimeLabel.Enabled = _timeRadioButton.Checked;
            this.ActiveControl = _selectedItemTimeTextBox;
        }

        private void _defaultRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSelectedItem();
        }

        private void _selectedItemTimeTextBox_ValueChanged(object sender, EventArgs e)
        {
            UpdateSelectedItem();
            _selectedItemTimeTextBox.Focus();
        }

        /// <summary>
        /// Copies the radio and spin box state into the selected row's CarouselItem. If the item
        /// ShowTime was null and the time radio is checked with value 15, ShowTime becomes 15. The
        /// row is then replaced by a fresh one from CreateRow at the same index, so its text reads
        /// "SelColumnTimeFormat" with 15, and the new row is selected.
        /// </summary>
        private void UpdateSelectedItem()
        {
            if (_selectedCameraList.SelectedRows.Count > 0)
            {
                CarouselItem carouselItem = _selectedCameraList.SelectedRows[0].Tag as CarouselItem;
                bool itemChanged = false;
                if (_defaultRadioButton.Checked)
                {
                    if (carouselItem.ShowTime != null)
                    {
                        carouselItem.ShowTime = null;
                        itemChanged = true;
                    }
                }
                else
                {
                    // Compares an int? with an int, so a null ShowTime always counts as changed.
                    if (carouselItem.ShowTime != (int)_selectedItemTimeTextBox.Value)
                    {
                        carouselItem.ShowTime = (int)_selectedItemTimeTextBox.Value;
                        itemChanged = true;
                    }

                }
                // Replacing the row fires SelectionChanged again. That re-reads the item, and
                // since it now matches the controls, no further change is made.
                if (itemChanged)
                {
                    var index = _selectedCameraList.SelectedRows[0].Index;
                    _selectedCameraList.Rows.RemoveAt(index);
                    var newRow = CreateRow(carouselItem);
                    _selectedCameraList.Rows.Insert(index, newRow);
                    _selectedCameraList.ClearSelection();
                    newRow.Selected = true;
                }
            }
        }

        /// <summary>
        /// Setting the same list reference does nothing. A null list is stored but leaves the grid
        /// as it is.
        /// </summary>
        public List<CarouselItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                if (_items != value)
                { 
                    _items = value;
                    if (_items != null)
                    {
                        _selectedCameraList.Rows.Clear();
                        Camera camera;
                        CarouselItem item;
                        // Each saved item is looked up by DeviceId in the current server
                        // configuration and rebuilt with its ShowTime. Items whose camera is not
                        // found, or all items when there is no system information, get no row.
                        // They stay in _items until OK replaces the list.
                        foreach (var carouselItem in _items)
                        {
                            camera = null;
                            if(_controllerManager.ApplicationController.SystemInformation != null && carouselItem.Camera.Device != null)
                                camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(carouselItem.Camera.Device.DeviceId);
                            if (camera != null)
                            {
                                item = new CarouselItem(new CarouselCamera(camera), carouselItem.ShowTime);
                                _selectedCameraList.Rows.Add(CreateRow(item));
                            }
                        }
                        // Clears the tree selection and the grid selection so the buttons start
                        // disabled.
                        if (_carouselCameraTreeView.TreeView.SelectedItem != null)
                        {
                            var selected = _carouselCameraTreeView.TreeView.SelectedItems;
                            foreach (TreeViewItemData item1 in _carouselCameraTreeView.TreeView.SelectedItems)
                            {
                                item1.IsSelected = false;
                            }
                        }
                        _selectedCameraList.ClearSelection();
                        UpdateButtons();
                    }
                }
            }
        }

        private void _defaultTimeTextBox_ValueChanged(object sender, EventArgs e)
        {
            DefaultTime = (int)_defaultTimeTextBox.Value;
        }

        private void _defaultTimeTextBox_KeyUp(object sender, EventArgs e)
        {
            int i = (int)_defaultTimeTextBox.Value;
        }

        /// <summary>
        /// The new list follows the grid's row order and each row's Tag, so reordering and time
        /// edits are kept. The Cancel button closes with DialogResult.Cancel and leaves _items as
        /// it was given.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            List<CarouselItem> items = new List<CarouselItem>();
            foreach (DataGridViewRow row in _selectedCameraList.Rows)
            {
                items.Add(row.Tag as CarouselItem);
            }
            _items = items;
            DialogResult = DialogResult.OK;
            Close();
        }
        
        /// <summary>
        /// Detaches the tree and grid handlers so they stop calling into a closing form. A form
        /// built with only the parameterless constructor has no tree and skips this.
        /// </summary>
        private void SetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_carouselCameraTreeView != null)
            {
                _carouselCameraTreeView.TreeView.SelectedItemChanged -= CameraTreeView_SelectedItemChanged;
                _carouselCameraTreeView.TreeView.ItemHasBeenExpandedSynchronousEvent -= CarouselCameraTreeView_ItemHasBeenExpandedSynchronousEvent;
                _selectedCameraList.CellMouseDoubleClick -= _selectedCameraList_CellMouseDoubleClick;
                _carouselCameraTreeView.TreeView.ItemDoubleClickedEvent -= CarouselCameraTreeView_ItemDoubleClickedEvent;
            }
        }

        /// <summary>
        /// Passes the current UI language to the help call and marks the request handled, so the
        /// default help handling does not also run.
        /// </summary>
        private void SetupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OnlineHelp.ShowHelp(475, this, LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;
        }

        #endregion

        #region IThemeAwareWinFormControl members

        /// <summary>
        /// Sets the user interface hosted in the tree panel.
        /// </summary>
        /// <param name="uiComponent">Setup user interface.</param>
        public void SetPanelUIComponent(System.Windows.UIElement uiComponent)
        {
            // Replacing Child swaps whatever WPF element the host showed before.
            _uiElementHost.Child = uiComponent;
        }

        /// <summary>
        /// Create tree view items which is spawned from an already existing tree item
        /// </summary>
        /// <param name="args">The arguments for the is spawned event</param>
        /// <returns>The list of views to be added to the treeview.</returns>
        private List<TreeViewItemData> CarouselCameraTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // Returns the children of the expanded node: sub-groups first, then every camera, Ipix
            // ones included, sorted with _nodeComparer. Null arguments, missing data or a
            // non-group node give an empty list. Management-server sub-groups get the connected or
            // disconnected server image, and other sub-groups get the group image.
            var treeNodeItems = new List<TreeViewItemData>();
            if (args != null && args.Data != null)
            {
                var clickedItem = args.Data;

                var item = clickedItem.Identifier;
                if (item is CameraGroup)
                {
                    var parentCameraGroup = item as CameraGroup;
                    foreach (CameraGroup cg in parentCameraGroup.CameraGroups)
                    {
                        if (cg.IsManagementServer)
                        {
                            AddNode(cg, cg.Name, true,
                            GetServerImage(cg),
                            clickedItem, treeNodeItems);
                        }
                        else
                        {
                            string groupName = cg.Name;
                            // A group whose name equals DataConvert.CamerasConstant is shown under
                            // the localized "CameraTreeViewRootName" instead.
                            if (groupName.Equals(DataConvert.CamerasConstant)) //Doesn't look good in the GUI when it is a native Tree
                                groupName = _stringResourceManager.GetString("CameraTreeViewRootName");

                            AddNode(cg, groupName, true,
                                TreeImageCameraGroup, 
                                clickedItem, treeNodeItems);
                                
                        }
                    }

                    foreach (var camera in parentCameraGroup.Cameras)
                    {
                        AddNode(new CarouselCamera(camera), camera.Name, false,
                            TreeImageCamera,
                            clickedItem, treeNodeItems);
                    }
                }
            }

            treeNodeItems.Sort(_nodeComparer);
            return treeNodeItems;
        }

        /// <summary>
        /// Creates the tree item with its parent link and whether it may have children, then sets
        /// the attached node image. Camera nodes are also marked with their Ipix state.
        /// </summary>
        private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, ImageSource nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            var subItem = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            TreeViewProperties.SetNodeImage(subItem, nodeImage);
            if (identifier is CarouselCamera)
            {
                var camera = identifier as CarouselCamera;
                CarouselCameraProperties.SetIsIpix(subItem, camera.Device.IpixSettings.IpixEnabled);
            }
            addNodeToThisCollection.Add(subItem);
        }

        /// <summary>
        /// Detaches the old ItemsSource before building the root list, so no earlier node stays
        /// bound. Root nodes have no parent, and their children are loaded only through the
        /// expansion handler.
        /// </summary>
        private void InitTree()
        {
            //Ensure no WPF node remains
            if(_carouselCameraTreeView != null)
            {
                _carouselCameraTreeView.TreeView.ItemsSource = null;

                List<TreeViewItemData> cameraGroupList = new List<TreeViewItemData>();

                //Add CameraGroups
                List<CameraGroup> cameraGroups = new List<CameraGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);

                //Iterate CameraGroups
                foreach (var cameraGroup in cameraGroups)
                {
                    if (cameraGroup.IsManagementServer)
                    {
                        AddNode(cameraGroup, cameraGroup.Name, true,
                            GetServerImage(cameraGroup),
                            null, cameraGroupList);
                    }
                    else
                    {
                        AddNode(cameraGroup, cameraGroup.Name, true,
                            TreeImageCameraGroup,
                            null, cameraGroupList);
                    }
                }

                cameraGroupList.Sort(_nodeComparer);
                _carouselCameraTreeView.TreeView.ItemsSource = cameraGroupList;
            }
        }

        /// <summary>
        /// A server whose info has no configuration is shown with the disconnected image.
        /// </summary>
        private static ImageSource GetServerImage(Group group)
        {
            if(!group.ServerInfo.HasConfiguration)
                return TreeImageServerDisconnected;

            return TreeImageServerConnected;
        }

        #endregion

        #region Dispose and clean-up --------------------------------------------------------------------------------------------

        /// <summary>
        /// The hosted WPF element is detached before the host is disposed, and the field is nulled
        /// so a repeated Dispose skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _uiElementHost != null)
            {
                _uiElementHost.Child = null;
                _uiElementHost.Dispose();
                _uiElementHost = null;
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Windows Form Designer generated code ----------------------------------------------------------------------------

        /// <summary>
        /// Notable settings: the grid allows a single full-row selection and edits only from code,
        /// both spin boxes have minimum 1 and start at 10, the default radio starts checked, and
        /// panel5's Tag tells the theming code to skip the panel but theme its children.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupForm));
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._uiElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.panel1 = new System.Windows.Forms.Panel();
            this._removeAllButton = new System.Windows.Forms.Button();
            this._removeButton = new System.Windows.Forms.Button();
            this._addButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this._moveUpButton = new System.Windows.Forms.Button();
            this._moveDownButton = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this._defaultTimeTextBox = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._selectedItemTimePanel = new System.Windows.Forms.Panel();
            this._selectedItemTimeTextBox = new System.Windows.Forms.NumericUpDown();
            this._timeRadioButton = new System.Windows.Forms.RadioButton();
            this._defaultRadioButton = new System.Windows.Forms.RadioButton();
            this._selectedItemTimeLabel = new System.Windows.Forms.Label();
            this._selectedCameraTimeLabel = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this._selectedCameraList = new VideoOS.RemoteClient.Plugin.Carrousel.SetupDataGridView();
            this.Column1 = new VideoOS.RemoteClient.Plugin.Carrousel.TextAndImageColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._tableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._defaultTimeTextBox)).BeginInit();
            this._selectedItemTimePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._selectedItemTimeTextBox)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._selectedCameraList)).BeginInit();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.Controls.Add(this.label1, 0, 0);
            this._tableLayoutPanel.Controls.Add(this.label2, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._uiElementHost, 0, 1);
            this._tableLayoutPanel.Controls.Add(this.panel1, 1, 1);
            this._tableLayoutPanel.Controls.Add(this.panel2, 2, 2);
            this._tableLayoutPanel.Controls.Add(this.panel3, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._selectedItemTimePanel, 2, 3);
            this._tableLayoutPanel.Controls.Add(this.panel4, 2, 4);
            this._tableLayoutPanel.Controls.Add(this.panel5, 2, 1);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _uiElementHost
            // 
            resources.ApplyResources(this._uiElementHost, "_uiElementHost");
            this._uiElementHost.Name = "_uiElementHost";
            this._uiElementHost.Child = null;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._removeAllButton);
            this.panel1.Controls.Add(this._removeButton);
            this.panel1.Controls.Add(this._addButton);
            this.panel1.Name = "panel1";
            // 
            // _removeAllButton
            // 
            resources.ApplyResources(this._removeAllButton, "_removeAllButton");
            this._removeAllButton.Name = "_removeAllButton";
            this._removeAllButton.UseVisualStyleBackColor = true;
            this._removeAllButton.Click += new System.EventHandler(this._removeAllButton_Click);
            // 
            // _removeButton
            // 
            resources.ApplyResources(this._removeButton, "_removeButton");
            this._removeButton.Name = "_removeButton";
            this._removeButton.UseVisualStyleBackColor = true;
            this._removeButton.Click += new System.EventHandler(this._removeButton_Click);
            // 
            // _addButton
            // 
            resources.ApplyResources(this._addButton, "_addButton");
            this._addButton.Name = "_addButton";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += new System.EventHandler(this._addButton_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this._moveUpButton);
            this.panel2.Controls.Add(this._moveDownButton);
            this.panel2.Name = "panel2";
            // 
            // _moveUpButton
            // 
            resources.ApplyResources(this._moveUpButton, "_moveUpButton");
            this._moveUpButton.Name = "_moveUpButton";
            this._moveUpButton.UseVisualStyleBackColor = true;
            this._moveUpButton.Click += new System.EventHandler(this._moveUpButton_Click);
            // 
            // _moveDownButton
            // 
            resources.ApplyResources(this._moveDownButton, "_moveDownButton");
            this._moveDownButton.Name = "_moveDownButton";
            this._moveDownButton.UseVisualStyleBackColor = true;
            this._moveDownButton.Click += new System.EventHandler(this._moveDownButton_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this._defaultTimeTextBox);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.label3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // _defaultTimeTextBox
            // 
            resources.ApplyResources(this._defaultTimeTextBox, "_defaultTimeTextBox");
            this._defaultTimeTextBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._defaultTimeTextBox.Name = "_defaultTimeTextBox";
            this._defaultTimeTextBox.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._defaultTimeTextBox.ValueChanged += new System.EventHandler(this._defaultTimeTextBox_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _selectedItemTimePanel
            // 
            this._selectedItemTimePanel.Controls.Add(this._selectedItemTimeTextBox);
            this._selectedItemTimePanel.Controls.Add(this._timeRadioButton);
            this._selectedItemTimePanel.Controls.Add(this._defaultRadioButton);
            this._selectedItemTimePanel.Controls.Add(this._selectedItemTimeLabel);
            this._selectedItemTimePanel.Controls.Add(this._selectedCameraTimeLabel);
            resources.ApplyResources(this._selectedItemTimePanel, "_selectedItemTimePanel");
            this._selectedItemTimePanel.Name = "_selectedItemTimePanel";
            // 
            // _selectedItemTimeTextBox
            // 
            resources.ApplyResources(this._selectedItemTimeTextBox, "_selectedItemTimeTextBox");
            this._selectedItemTimeTextBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._selectedItemTimeTextBox.Name = "_selectedItemTimeTextBox";
            this._selectedItemTimeTextBox.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._selectedItemTimeTextBox.ValueChanged += new System.EventHandler(this._selectedItemTimeTextBox_ValueChanged);
            // 
            // _timeRadioButton
            // 
            resources.ApplyResources(this._timeRadioButton, "_timeRadioButton");
            this._timeRadioButton.Name = "_timeRadioButton";
            this._timeRadioButton.TabStop = true;
            this._timeRadioButton.UseVisualStyleBackColor = true;
            this._timeRadioButton.CheckedChanged += new System.EventHandler(this._timeRadioButton_CheckedChanged);
            // 
            // _defaultRadioButton
            // 
            resources.ApplyResources(this._defaultRadioButton, "_defaultRadioButton");
            this._defaultRadioButton.Checked = true;
            this._defaultRadioButton.Name = "_defaultRadioButton";
            this._defaultRadioButton.TabStop = true;
            this._defaultRadioButton.UseVisualStyleBackColor = true;
            this._defaultRadioButton.CheckedChanged += new System.EventHandler(this._defaultRadioButton_CheckedChanged);
            // 
            // _selectedItemTimeLabel
            // 
            resources.ApplyResources(this._selectedItemTimeLabel, "_selectedItemTimeLabel");
            this._selectedItemTimeLabel.Name = "_selectedItemTimeLabel";
            // 
            // _selectedCameraTimeLabel
            // 
            resources.ApplyResources(this._selectedCameraTimeLabel, "_selectedCameraTimeLabel");
            this._selectedCameraTimeLabel.Name = "_selectedCameraTimeLabel";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this._cancelButton);
            this.panel4.Controls.Add(this._okButton);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Gray;
            this.panel5.Controls.Add(this._selectedCameraList);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            this.panel5.Tag = "DoNotThemeMeButDoThemeChilds";
            // 
            // _selectedCameraList
            // 
            this._selectedCameraList.AllowUserToAddRows = false;
            this._selectedCameraList.AllowUserToDeleteRows = false;
            this._selectedCameraList.AllowUserToResizeRows = false;
            this._selectedCameraList.BackgroundColor = System.Drawing.Color.White;
            this._selectedCameraList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._selectedCameraList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._selectedCameraList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._selectedCameraList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this._selectedCameraList.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this._selectedCameraList, "_selectedCameraList");
            this._selectedCameraList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._selectedCameraList.GridColor = System.Drawing.Color.White;
            this._selectedCameraList.MultiSelect = false;
            this._selectedCameraList.Name = "_selectedCameraList";
            this._selectedCameraList.RowHeadersVisible = false;
            this._selectedCameraList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._selectedCameraList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._selectedCameraList.SelectionChanged += new System.EventHandler(this._selectedCameraList_SelectionChanged);
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Image = null;
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SetupForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "SetupForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SetupForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._defaultTimeTextBox)).EndInit();
            this._selectedItemTimePanel.ResumeLayout(false);
            this._selectedItemTimePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._selectedItemTimeTextBox)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._selectedCameraList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region IThemeAwareWindow members
        /// <summary>
        /// Use the color settings  .
        /// </summary>
        public void DoThemeControl(WinFormThemeTool winFormThemeTool)
        {
            // With header visual styles on, WinForms ignores the header cell colors. Turning them
            // off lets the theme colors below take effect.
            _selectedCameraList.EnableHeadersVisualStyles = false;
            _selectedCameraList.ColumnHeadersDefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            _selectedCameraList.ColumnHeadersDefaultCellStyle.ForeColor = winFormThemeTool.TextColor;
            Column1.DefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            Column1.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;
            Column1.DefaultCellStyle.SelectionBackColor = winFormThemeTool.ListSelectedBackColor;
            Column1.DefaultCellStyle.SelectionForeColor = winFormThemeTool.ListHeaderForeColor;
            Column1.HeaderCell.Style.BackColor = winFormThemeTool.ListHeaderBackColor;
            Column1.HeaderCell.Style.ForeColor = winFormThemeTool.ListHeaderForeColor;
            Column2.DefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            Column2.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;
            Column2.DefaultCellStyle.SelectionBackColor = winFormThemeTool.ListSelectedBackColor;
            Column2.DefaultCellStyle.SelectionForeColor = winFormThemeTool.ListHeaderForeColor;
            Column2.HeaderCell.Style.BackColor = winFormThemeTool.ListHeaderBackColor;
            Column2.HeaderCell.Style.ForeColor = winFormThemeTool.ListHeaderForeColor;

            BackColor = winFormThemeTool.BackgroundColor;
        }

        #endregion
    }
}
