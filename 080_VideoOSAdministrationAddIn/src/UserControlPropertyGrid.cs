using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.PropertyGrid;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Tab showing the settings of the selected devices or hardware in a property grid.
    /// </summary>
    public partial class UserControlPropertyGrid : TabPluginUserControlRecorder
    {
        private Device[] _currentDeviceList;
        private IPHardware[] _currentIPHardwareList;
        private bool _loaded = false;
        private SortedDictionary<string, string> _productIds = new SortedDictionary<string, string>();

        #region Constructor, Destructor
        public UserControlPropertyGrid()
        {
            InitializeComponent();

            // The provider wraps the grid so every dialog opened from a grid editor is owned by
            // the grid itself rather than a window the grid would disable.
            var pgProvider = new PropertyGridServiceProvider(_propertyGrid);

            //inject ui service
            foreach (Control childCtrl in _propertyGrid.Controls)
            {
                // The internal grid view is matched by its full type name because the type is not
                // public; if the name differs, no service is injected and the grid keeps its
                // built-in dialogs.
                if (string.Equals(childCtrl.GetType().FullName, "System.Windows.Forms.PropertyGridInternal.PropertyGridView", StringComparison.OrdinalIgnoreCase))
                {
                    // The private field is set by reflection; a null result means the field is
                    // absent and the constructor silently keeps the default provider.
                    var field = childCtrl.GetType().GetField("serviceProvider", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (field != null)
                    {
                        try
                        {
                            // Assigning before any editing happens is required, because the view
                            // reads this provider when it first needs a UI service.
                            field.SetValue(childCtrl, pgProvider);
                        }
                        catch (ArgumentException)
                        {
                            // if serviceProvider field is not assignable (changed in future framework version)
                        }
                    }
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// AcceptControls(...) is called when user selects this plugin in the tab window to determine whether or not to make this tab visible.
        /// Decide if this plugin accept the selected the controls.
        /// </summary>
        /// <param name="devices">List of the selected devices if any</param>
        /// <param name="hardware">List of the selected hardware if any</param>
        /// <param name="recorders">List of selected servers if any</param>
        /// <param name="deviceGroups">List of selected device groups if any.</param>
        /// <returns>True if this control accepts the selection.</returns>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, VideoOS.Common.Integration.Configuration.Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Clearing the flag forces the next Activate to rebuild the product list and filtered
            // lists for the new selection.
            _loaded = false;
            // Too many devices selected?
            if (devices != null && devices.Length > AdminConfig.GetMaxNoDevicesInCommonDisplay)
            {
                _propertyGrid.Enabled = false;
                _lblGeneralMessage.Text = string.Format(CultureInfo.CurrentCulture, AddInResources.GeneralMessageTooManyDevSel, AdminConfig.GetMaxNoDevicesInCommonDisplay);
                _lblGeneralMessage.Visible = true;
                // Devices are passed as null so the base holds no device selection while the grid
                // is disabled, yet the tab stays visible to show the message.
                base.AcceptControls(null, hardware, recorders, deviceGroups);

                // The tab is still accepted so the too-many-devices message can be shown instead
                // of hiding the tab.
                return true;
            }

            // A selection of only recorders or device groups never shows this tab.
            if(devices != null || hardware != null)
            {
                _propertyGrid.Enabled = true;
                _lblGeneralMessage.Visible = false;

                base.AcceptControls(devices, hardware, recorders, deviceGroups);

                // Check if we should display this Tab for current selection based on Role settings
                if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Activate is called after when this user control is made visible
        /// </summary>
        /// <returns></returns>
        public override void Activate()
        {
            base.Activate();

            // The product list and current lists are built once per selection; later activations
            // only reload the grid so the chosen filter survives.
            if (_loaded == false)
            {
                _productIds.Clear();
                _cboHardwareFilter.Items.Clear();

                // Ensure definition loaded on selected devices, as we need to access the definition 
                if (Devices != null)
                {
                    // Definitions must be loaded before reading product capabilities below,
                    // otherwise the display value lookup has no definition to read.
                    ConfigurationManager.EnsureHardwareDefinitionLoadedByDevices(Devices);

                    for (int i = 0; i < Devices.Length; i++)
                    {
                        // ICP or DRARIVEL drivers are grouped by product name, others by product ID;
                        // the filter handler must use the same rule or items would not match.
                        Guid productIdGuid = Devices[i].IsIcpOrDrarivelDriver ? TypeReferenceIds.ProductName : TypeReferenceIds.ProductId;

                        string productId = DefinitionUtility.GetCapabilityDisplayValue(
                            Devices[i].IPHardware.Definition, Devices[i].IPHardware.Settings, productIdGuid);
                        // Null product values are skipped, so such devices never appear under any
                        // filter entry, including all products.
                        if (productId != null && _productIds.ContainsKey(productId) == false)
                        {
                            _productIds.Add(productId, productId);
                        }
                    }
                }

                if (Hardware != null)
                {
                    ConfigurationManager.EnsureHardwareDefinitionLoadedByHardware(System.Linq.Enumerable.Select(Hardware, hardware => hardware.ID));

                    for (int i = 0; i < Hardware.Length; i++)
                    {
                        Guid productIdGuid = Hardware[i].IsInterconnectedProduct
                            ? TypeReferenceIds.ProductName
                            : TypeReferenceIds.ProductId;

                        string productId = DefinitionUtility.GetCapabilityDisplayValue(
                            Hardware[i].Definition, Hardware[i].Settings, productIdGuid);
                        if (productId != null && _productIds.ContainsKey(productId) == false)
                        {
                            _productIds.Add(productId, productId);
                        }
                    }
                }

                // Populate product selection list
                // Only show all products if there are multiple
                if (_productIds.Count > 0)
                {
                    // The all-products entry is always at index 0, before the sorted product
                    // names.
                    _cboHardwareFilter.Items.Add(Forms.PropertyGridAllProducts, Forms.PropertyGridAllProducts);

                    foreach (string product in _productIds.Values)
                    {
                        _cboHardwareFilter.Items.Add(product, product);
                    }

                    // A count of 2 means one product plus the all entry; selecting that product
                    // and locking the box avoids a pointless choice.
                    if (_cboHardwareFilter.Items.Count == 2)
                    {
                        // Setting the index while the loaded flag is still false keeps the
                        // selection handler from filtering and saving during population.
                        _cboHardwareFilter.SelectedIndex = 1;
                        _cboHardwareFilter.Enabled = false;
                    }
                    else
                    {
                        _cboHardwareFilter.SelectedIndex = 0;
                        _cboHardwareFilter.Enabled = true;
                    }
                }
                else // Disable if no items available
                {
                    _cboHardwareFilter.Enabled = false;
                }

                // The lists start unfiltered; the filter handler narrows them later.
                _currentDeviceList = Devices;
                _currentIPHardwareList = Hardware;

                // Set last so selection changes made above are ignored by the filter handler.
                _loaded = true;
            }

            // Initialize the property grid
            RefreshData();
        }

        public override void RefreshData()
        {
            // Reload all devicesettings from diskconfig data into the devices, to ensure updated settings
            base.RefreshData();

            if (_currentDeviceList != null)
            {
                foreach (Device device in _currentDeviceList)
                {
                    // Clearing cached settings makes the next read pull fresh values after the
                    // base reload, so the grid never shows stale edits.
                    device.ClearSettings();
                }
            }

            InitializePropertyGrid(_currentDeviceList, _currentIPHardwareList);
        }

        /// <summary>
        /// ValidateAndSave is called when the Save or Save&Close buttons are clicked
        /// </summary>
        /// <returns></returns>
        public override bool ValidateAndSave()
        {
            // Edits go directly into the settings objects, so nothing more is checked here; saving
            // is triggered through the dirty flag.
            return true;
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Fills the property grid with the settings of the given devices or hardware
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="hardware"></param>
        private void InitializePropertyGrid(Device[] devices, IPHardware[] hardware)
        {
            // Both properties are cleared so the grid drops the old bags before new ones are
            // assigned.
            _propertyGrid.SelectedObject = null;
            _propertyGrid.SelectedObjects = null;

            if (devices != null)
            {
                List<CapabilityFilterItem> capFilters = null;
                // capFilters only makes sense when we have more than 1 device (either in the original selection or in selection after hardware filter is applied)
                if (devices.Length > 1)
                {
                    capFilters = CreateDeviceCapabilityFilters(devices);
                }

                PropertyBag[] bagArray = new PropertyBag[devices.Length];
                for (int deviceCount = 0; deviceCount < devices.Length; deviceCount++)
                {
                    bagArray[deviceCount] = CreateDevicePropertyBag(devices[deviceCount], capFilters);
                }
                _propertyGrid.SelectedObjects = bagArray;
            }

            if (hardware != null)
            {
                PropertyBag[] bagArray = new PropertyBag[hardware.Length];
                for (int hwCount = 0; hwCount < hardware.Length; hwCount++)
                {
                    bagArray[hwCount] = CreateHardwarePropertyBag(hardware[hwCount]);
                }
                // When both lists are present the hardware bags replace the device bags, as only
                // the last assignment is kept.
                _propertyGrid.SelectedObjects = bagArray;
            }

            /// Management.SDK will pool DeviceDefinitionExplorer objects and hold them for quite some time.
            /// These objects will hold quite a lot of memory in different cached collections.
            /// So it is important to delete those caches when we are finished working on the Definition object.

            if (devices != null)
            {
                for (int deviceCount = 0; deviceCount < devices.Length; deviceCount++)
                {
                   // The caches are freed only after the bags are built, since building them reads
                   // the definitions.
                   devices[deviceCount].Definition.MainDefinition.DeleteCache();
                }
            }

            // We need to jump some levels down to get from root grid item to something when pressing tab from the filter box
            if (_propertyGrid.SelectedGridItem != null)
            {
                GridItem root = _propertyGrid.SelectedGridItem;
                // The selected item can be deep in the tree; walking to the root and picking its
                // first child gives tabbing from the filter box a real property to land on.
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                if (root.GridItems != null)
                {
                    if (root.GridItems.Count > 0)
                    {
                        _propertyGrid.SelectedGridItem = root.GridItems[0];
                    }
                }
            }
        }

        private static List<CapabilityFilterItem> CreateDeviceCapabilityFilters(Device[] devices)
        {
            List<DeviceDefinition> deviceDefList = new List<DeviceDefinition>();
            foreach (Device dev in devices)
            {
                deviceDefList.Add(dev.Definition);
            }
            return PropertyGridHelper.CreateDeviceCapabilityFilter(deviceDefList);
        }

        private static PropertyBag CreateDevicePropertyBag(Device device, List<CapabilityFilterItem> capFilters)
        {
            // Create customized property grid container
            PropertyBag propertyGridBag = new PropertyBag();
            // The helper binds the bag to this device's settings object, so grid edits change
            // those settings in place.
            PropertyGridHelper helper = new PropertyGridHelper(device.Settings);

            // Set the property grid bag container based on definition
            helper.SetPropertyGridBag(propertyGridBag, device.Definition, capFilters);

            return propertyGridBag;
        }

        private static PropertyBag CreateHardwarePropertyBag(IPHardware hardware)
        {
            // Create customized property grid container
            PropertyBag propertyGridBag = new PropertyBag();
            PropertyGridHelper helper = new PropertyGridHelper(hardware.Settings);

            // Set the property grid bag container based on definition
            helper.SetPropertyGridBag(propertyGridBag, hardware.Definition, null);

            return propertyGridBag;
        }

        #endregion

        #region Private methods

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Only marks the tab; the values are already written into the settings by the bag.
            SetDirty();
        }

        #endregion

        private void _cboHardwareFilter_SelectionChanged(object sender, EventArgs e)
        {
            // Ignores selection changes raised while Activate fills the combo box.
            if (_loaded == false)
            {
                return;
            }

            if (IsDirty)
            {
                // Pending edits are saved before the lists are rebuilt, because rebuilding
                // replaces the bags holding them.
                SaveChanges(this, new SaveChangesEventArgs(true, false));
            }

            // Filter devices to selected products
            if (Devices != null)
            {
                List<Device> devList = new List<Device>();
                for (int deviceCount = 0; deviceCount < Devices.Length; deviceCount++)
                {
                    Guid productIdGuid = Devices[deviceCount].IsIcpOrDrarivelDriver ? TypeReferenceIds.ProductName : TypeReferenceIds.ProductId;
                    string productId = DefinitionUtility.GetCapabilityDisplayValue(
                        Devices[deviceCount].IPHardware.Definition, Devices[deviceCount].IPHardware.Settings,
                        productIdGuid);
                    if (productId != null)
                    {
                        // Matching compares display text, so the product rule here must equal the
                        // one in Activate.
                        if ((productId == _cboHardwareFilter.SelectedItem.DisplayText) || (_cboHardwareFilter.SelectedItem.DisplayText == Forms.PropertyGridAllProducts))
                        {
                            devList.Add(Devices[deviceCount]);
                        }
                    }
                }
                // The filter always starts from the full selection, not from the previous filtered
                // list.
                _currentDeviceList = devList.ToArray();
            }

            // Filter hardware to selected product
            if (Hardware != null)
            {
                List<IPHardware> hwList = new List<IPHardware>();
                for (int hardwareCount = 0; hardwareCount < Hardware.Length; hardwareCount++)
                {
                    Guid productIdGuid = Hardware[hardwareCount].IsInterconnectedProduct
                        ? TypeReferenceIds.ProductName
                        : TypeReferenceIds.ProductId;
                    string productId = DefinitionUtility.GetCapabilityDisplayValue(
                        Hardware[hardwareCount].Definition,
                        Hardware[hardwareCount].Settings,
                        productIdGuid);
                    if (productId != null)
                    {
                        if ((productId == _cboHardwareFilter.SelectedItem.DisplayText) || (_cboHardwareFilter.SelectedItem.DisplayText == Forms.PropertyGridAllProducts))
                        {
                            hwList.Add(Hardware[hardwareCount]);
                        }
                    }
                }
                _currentIPHardwareList = hwList.ToArray();
            }

            InitializePropertyGrid(_currentDeviceList, _currentIPHardwareList);
        }

        public override string HelpTopic
        {
            get
            {
                // Hardware takes precedence, matching the ID getter; an empty filtered list gives
                // no topic.
                if (_currentIPHardwareList != null)
                {
                    return _currentIPHardwareList.Length > 0 ? "Device_Settings" : "";
                }

                if (_currentDeviceList != null)
                {
                    if (_currentDeviceList.Length == 0) { return ""; }
                    var dev = _currentDeviceList[0];
                    if (RegisteredDeviceType.IsCamera(dev.DeviceType)) { return "Camera_Settings"; }
                    if (RegisteredDeviceType.IsAudioInput(dev.DeviceType)) { return "Microphone_Settings"; }
                    if (RegisteredDeviceType.IsAudioOutput(dev.DeviceType)) { return "Speaker_Settings"; }
                    if (RegisteredDeviceType.IsInput(dev.DeviceType)) { return "Input_Settings"; }
                    if (RegisteredDeviceType.IsOutput(dev.DeviceType)) { return "Output_Settings"; }
                    return "";
                }

                // Reached only when neither list is set, which includes the state before the first
                // Activate.
                return "Recorder_Settings";
            }
        }

        /// <inheritdoc/>
        public override string ID
        {
            get
            {
                // Reads the base selection rather than the filtered lists, so the ID stays fixed
                // while filtering.
                if (Hardware != null)
                {
                    return Hardware.Length == 0 ? "" : "DeviceSettings";
                }

                if (Devices is null || Devices.Length == 0)
                {
                    return "";
                }
                // Only the first device decides the ID, so a mixed selection takes its type.
                var dev = Devices[0];
                if (RegisteredDeviceType.IsCamera(dev.DeviceType)) { return "CamerasSettings"; }
                if (RegisteredDeviceType.IsAudioInput(dev.DeviceType)) { return "AudioInputSettings"; }
                if (RegisteredDeviceType.IsAudioOutput(dev.DeviceType)) { return "AudioOutputSettings"; }
                // Metadata is tested before inputs and outputs; the help topic has no metadata
                // case and returns empty for it.
                if (RegisteredDeviceType.IsMetadata(dev.DeviceType)) { return "MetadataSettings"; }
                if (RegisteredDeviceType.IsInput(dev.DeviceType)) { return "InputsSettings"; }
                if (RegisteredDeviceType.IsOutput(dev.DeviceType)) { return "OutputsSettings"; }
                return "";
            }
        }

        /// <value>The property sort.</value>
        public PropertySort PropertySort
        {
            [DebuggerStepThrough]
            get => _propertyGrid.PropertySort;
            [DebuggerStepThrough]
            set => _propertyGrid.PropertySort = value;
        }

        /// <value><c>true</c> if [tool bar visible]; otherwise, <c>false</c>.</value>
        public bool ToolBarVisible
        {
            [DebuggerStepThrough]
            get => _propertyGrid.ToolbarVisible;
            [DebuggerStepThrough]
            set => _propertyGrid.ToolbarVisible = value;
        }
    }

    /// <summary>
    /// Custom service provider to support user interaction from property grid.
    /// Default property grid whole control is disabled when any dialog is popped up,
    /// we have custom UI service to ask property grid using owner window parent.
    /// </summary>
    internal class PropertyGridServiceProvider : IServiceProvider
    {
        PropertyGridUIService service;

        internal PropertyGridServiceProvider(PropertyGrid grid)
        {
            service = new PropertyGridUIService(grid);
        }

        /// <summary>
        /// Only the UI service is offered; any other request gets null so the grid falls back to
        /// its defaults.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IUIService))
            {
                return service;
            }
            return null;
        }
    }

    // Custom ui service for property grid
    // Basically, default implementation disable property grid when error dialog is displayed
    // With custom implementatioin, we can pass dialog owner window as property grid to work around the issue
    internal class PropertyGridUIService : IUIService
    {
        PropertyGrid propertyGrid;
        System.Collections.IDictionary styles;

        internal PropertyGridUIService(PropertyGrid grid)
        {
            this.propertyGrid = grid;
            this.styles = new System.Collections.Hashtable();
        }

        public bool CanShowComponentEditor(object component) 
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            // Returning the grid as owner keeps the grid enabled while the dialog is open.
            return propertyGrid;
        }

        public void SetUIDirty() 
        {
        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            // Always reports unsupported, which agrees with CanShowComponentEditor returning
            // false.
            throw new ArgumentException("PropertyGridUIService does not support component editors");
        }

        public DialogResult ShowDialog(Form form) 
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // retrieve error string and parse some properties from the dialog
            if (string.Equals(form.GetType().FullName, "System.Windows.Forms.PropertyGridInternal.GridErrorDlg", StringComparison.OrdinalIgnoreCase))
            {
                var p = form.GetType().GetField("details", BindingFlags.NonPublic | BindingFlags.Instance);
                // The text box is read from a private field named details; the message comes from
                // its text.
                var tb = p.GetValue(form) as TextBox;

                VideoOS.Common.Controls.Utils.ShowMessageAsWarning(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, tb.Text, propertyGrid); 
                // The error dialog is replaced by the warning above and reported as dismissed.
                return DialogResult.Cancel;
            }
            // Other forms are shown modally, owned by the grid.
            return form.ShowDialog(propertyGrid);
        }

        public void ShowError(Exception ex, string message)
        {
            // Only the exception is passed; the message argument is not shown.
            VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, ex, propertyGrid);
        }

        public void ShowError(Exception ex)
        {
            VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, ex, propertyGrid);
        }

        public void ShowError(string message)
        {
            VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, message, propertyGrid);
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            // The given caption is replaced by the application name, and the icon is always none.
            return VideoOS.Common.Controls.Utils.ShowMessage(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, message, buttons, MessageBoxIcon.None, propertyGrid);
        }

        public void ShowMessage(string message, string caption)
        {
            VideoOS.Common.Controls.Utils.ShowMessage(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, message, MessageBoxButtons.OK, MessageBoxIcon.None, propertyGrid);
        }

        public void ShowMessage(string message)
        {
            VideoOS.Common.Controls.Utils.ShowMessage(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, message, MessageBoxButtons.OK, MessageBoxIcon.None, propertyGrid);
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            throw new NotSupportedException("PropertyGridUIService does not support tool windows");
        }

        public System.Collections.IDictionary Styles
        {
            get { return this.styles; }
        }
    }
}
