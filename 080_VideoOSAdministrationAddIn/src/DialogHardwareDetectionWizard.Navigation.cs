/*
 * Runs a multi-page hardware detection wizard. The choice on the welcome page sets WizardMode.
 * NavigateNext and NavigateBack then use the current page and that mode to pick the next page, and
 * a forward step goes ahead only when the page's ValidateAndSave method returns true.
 * PrepareAndSelectTab is the single way to switch pages: it sets button state, runs the page's
 * Prepare method, selects the tab whose index equals the TabPage value, then runs any Shown
 * callback. ProcessCmdKey adds keyboard copy, paste and paste-undo to the scan-range and
 * manual-hardware grids. Closing can ask for confirmation, then shuts down scanning and setup-info
 * work exactly once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Threading;
using VideoOS.Diagnostics.Logging;
using Keys = System.Windows.Forms.Keys;


namespace VideoOS.Administration.AddIn
{
    public partial class DialogHardwareDetectionWizard : HelpForm
    {
        /// <summary>
        /// Starts as Express in the constructor, is replaced by Initialize, and is rewritten from
        /// the welcome radio buttons each time Next is pressed on the welcome page.
        /// </summary>
        public HardwareDetectionWizardMode WizardMode { get; private set; }

        public CredentialSelections CredentialSelections { get; private set; }

        public DriverSelections DriverSelections { get; private set; }

        public AddressIntervalSelections AddressIntervalSelections { get; private set; }

        public DeviceGroupSelections DeviceGroupSelections { get; private set; }

        private List<ManualEnteredHardware> manualEnteredHardwareList = new List<ManualEnteredHardware>();

        private bool reflectInSeparators = true;
        private bool reflectInHeader = true;
        private bool callHeaderCheckboxCallbacks = true;

        private Color cellDisabledColor = Color.Gainsboro;
        /// <summary>
        /// Undo history for Ctrl+V on the scan-range grid: each entry holds the target cell, its
        /// value before the paste and the pasted text. Entries are popped last-in first-out, so two
        /// pastes are undone in reverse order.
        /// </summary>
        private readonly Stack<Tuple<DataGridViewCell, string, string>> _pasteChangesStack = new Stack<Tuple<DataGridViewCell, string, string>>();

        private bool groupingInitializing = true;
        private bool namingBlockEvents;
        /// <summary>
        /// True when the last Ctrl+C on the manual grid copied a whole selected row rather than one
        /// cell; Ctrl+V uses it to choose between a row paste and a cell paste.
        /// </summary>
        private bool _isRowCopy;
        /// <summary>
        /// Set once the close-time shutdown has run, so a second closing pass neither prompts again
        /// nor shuts down twice.
        /// </summary>
        private bool _isClosing;
        /// <summary>
        /// Becomes true when the scan ranges, manual hardware or hardware scanning page is
        /// prepared; from then on a cancel asks the user to confirm.
        /// </summary>
        private bool _requireConfirmCancel;
        /// <summary>
        /// True only when both licensed features checked in Initialize are present; otherwise the
        /// hosted radio button is hidden and Hosted mode falls back to Express.
        /// </summary>
        private bool _showHostedOption;
        // A scan range's port follows its secure flag: the HTTP port, or the HTTPS port when secure.
        private const string DefaultPort = "80";
        private const string DefaultSecurePort = "443";
        private Color cellSeparatorBackgroundColor;
        private Color cellSeparatorForegroundColor;

        /// <summary>
        /// Dependencies and limits received through Initialize.
        /// </summary>
        private Guid _recorderId;
        private IServerCommandResponse _serverCommandResponse;
        private IServerConfigurationManager _serverConfigurationManager;
        private Microsoft.Extensions.Logging.ILogger _logger;
        private int _maxAddHardwareItems;
        private int _setupInfoCollectMaxThreads;
        private IHostingConfigurationProvider _hostingConfigurationProvider;
        private ImageList _treeImageList;
        /// <summary>
        /// The row and cell recorded by the last Ctrl+C on the manual grid. A later paste reads
        /// values from these live objects, not from the clipboard, so edits made to the source
        /// after copying are included.
        /// </summary>
        private DataGridViewRow _copiedRow;
        private DataGridViewCell _copiedCell;
        private DeviceGroupValueList valueListCameras = new DeviceGroupValueList();
        private DeviceGroupValueList valueListMicrophones = new DeviceGroupValueList();
        private DeviceGroupValueList valueListSpeakers = new DeviceGroupValueList();
        private DeviceGroupValueList valueListMetadata = new DeviceGroupValueList();
        private DeviceGroupValueList valueListInputs = new DeviceGroupValueList();
        private DeviceGroupValueList valueListOutputs = new DeviceGroupValueList();

        /// <summary>
        /// Starts in Express mode and reads the separator colours used by the grids from the shared
        /// OEM resources.
        /// </summary>
        public DialogHardwareDetectionWizard()
        {
            InitializeComponent();
            WizardMode = HardwareDetectionWizardMode.Express;

            cellSeparatorBackgroundColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
            cellSeparatorForegroundColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;
        }

        /// <summary>
        /// Must be called before the form loads: the Load handler reads WizardMode and
        /// _showHostedOption, and without this call the wizard would open in Express with the
        /// hosted option hidden. Every argument is stored as given.
        /// </summary>
        public void Initialize(Guid recorderId, IServerCommandResponse serverCommandResponse, IServerConfigurationManager serverConfigurationManager, Microsoft.Extensions.Logging.ILogger logger, HardwareDetectionWizardMode wizardMode,
            CredentialSelections credentialSelections, DriverSelections driverSelections, AddressIntervalSelections addressIntervalSelections, DeviceGroupSelections deviceGroupSelections,
            int maxAddHardwareItems, int setupInfoCollectMaxThreads, IHostingConfigurationProvider hostingConfigurationProvider, ImageList treeImageList)
        {
            _recorderId = recorderId;
            _serverCommandResponse = serverCommandResponse;
            _serverConfigurationManager = serverConfigurationManager;
            bool isPhone = StaticApp.App.FeatureManager.IsFeatureLicensed("AxisOneClick");
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("RemoteConnectedServices"))
            {
                _showHostedOption = isPhone;
            }
            else
            {
                _showHostedOption = false;
            }

            _logger = logger;
            _maxAddHardwareItems = maxAddHardwareItems;
            _setupInfoCollectMaxThreads = setupInfoCollectMaxThreads;

            _hostingConfigurationProvider = hostingConfigurationProvider;
            _treeImageList = treeImageList;

            WizardMode = wizardMode;
            CredentialSelections = credentialSelections;
            DriverSelections = driverSelections;
            AddressIntervalSelections = addressIntervalSelections;
            DeviceGroupSelections = deviceGroupSelections;
        }

        /// <summary>
        /// Disposes the designer components and the setup-info thread pool, if one was created,
        /// only on the explicit dispose path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_setupInfoThreadPool != null)
                {
                    _setupInfoThreadPool.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Checks the radio button that matches the starting mode, then opens the welcome page. A
        /// Hosted start when hosted is not allowed checks Express instead, because the hosted
        /// button is hidden.
        /// </summary>
        private void DialogHardwareDetectionWizard_Load(object sender, EventArgs e)
        {
            radioWelcomeHosted.Visible = _showHostedOption;

            switch (WizardMode)
            {
                case HardwareDetectionWizardMode.Express:
                    radioWelcomeExpress.Checked = true;
                    break;
                case HardwareDetectionWizardMode.Automated:
                    radioWelcomeAutomatic.Checked = true;
                    break;
                case HardwareDetectionWizardMode.Manual:
                    radioWelcomeManual.Checked = true;
                    break;
                case HardwareDetectionWizardMode.Hosted:
                    if (_showHostedOption)
                    {
                        radioWelcomeHosted.Checked = true;
                    }
                    else
                    {
                        radioWelcomeExpress.Checked = true;
                    }
                    break;
                default:
                    break;
            }

            //jump to first page
            PrepareAndSelectTab(TabPage.Welcome, false);
        }

        /// <summary>
        /// The active tab's index is cast straight to TabPage, so the tab order in the control must
        /// match the enum order.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            NavigateBack((TabPage)Wizard.ActiveTab.Index);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            NavigateNext((TabPage)Wizard.ActiveTab.Index);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        //---------------------------------------------
        // shared functions
        //---------------------------------------------

        private void NavigateNext(TabPage currentTabKey)
        {
            switch (currentTabKey)
            {
                // The radio buttons are read only here, so WizardMode is fixed when the user
                // leaves the welcome page.
                case TabPage.Welcome:
                    if (radioWelcomeExpress.Checked)
                    {
                        WizardMode = HardwareDetectionWizardMode.Express;
                    }
                    else if (radioWelcomeAutomatic.Checked)
                    {
                        WizardMode = HardwareDetectionWizardMode.Automated;
                    }
                    else if (radioWelcomeManual.Checked)
                    {
                        WizardMode = HardwareDetectionWizardMode.Manual;
                    }
                    else if (radioWelcomeHosted.Checked)
                    {
                        WizardMode = HardwareDetectionWizardMode.Hosted;
                    }

                    if (radioWelcomeHosted.Checked)
                    {
                        PrepareAndSelectTab(TabPage.HardwareScanning, false);
                    }
                    else
                    {
                        PrepareAndSelectTab(TabPage.Credentials, false);
                    }
                    break;

                case TabPage.Credentials:
                    if (!ValidateAndSaveCredentialsTabPage())
                    {
                        return;
                    }
                    switch (WizardMode)
                    {
                        case HardwareDetectionWizardMode.Express:
                            PrepareAndSelectTab(TabPage.HardwareScanning, false);
                            break;

                        case HardwareDetectionWizardMode.Automated:
                        case HardwareDetectionWizardMode.Manual:
                            PrepareAndSelectTab(TabPage.Drivers, false);
                            break;
                        default:
                            break;
                    }
                    break;

                case TabPage.Drivers:
                    if (!ValidateAndSaveDriversTabPage())
                    {
                        return;
                    }
                    switch (WizardMode)
                    {
                        case HardwareDetectionWizardMode.Automated:
                            PrepareAndSelectTab(TabPage.ScanRanges, false);
                            break;

                        case HardwareDetectionWizardMode.Manual:
                            PrepareAndSelectTab(TabPage.ManualHardware, false);
                            break;
                        default:
                            break;
                    }
                    break;

                case TabPage.ScanRanges:
                    if (!ValidateAndSaveScanRangesTabPage())
                    {
                        return;
                    }
                    PrepareAndSelectTab(TabPage.HardwareScanning, false);
                    break;

                case TabPage.ManualHardware:
                    if (!ValidateAndSaveManualHardwareTabPage())
                    {
                        return;
                    }
                    PrepareAndSelectTab(TabPage.HardwareScanning, false);
                    break;

                case TabPage.HardwareScanning:
                    if (!ValidateAndSaveHardwareScanningTabPage())
                    {
                        return;
                    }
                    PrepareAndSelectTab(TabPage.HardwareSetupInfo, false);
                    break;

                case TabPage.HardwareSetupInfo:
                    if (!ValidateAndSaveHardwareSetupInfoTabPage())
                    {
                        return;
                    }
                    PrepareAndSelectTab(TabPage.Naming, false);
                    break;

                case TabPage.Naming:
                    if (!ValidateAndSaveNamingTabPage())
                    {
                        return;
                    }
                    PrepareAndSelectTab(TabPage.Grouping, false);
                    break;

                // Grouping is the last page: a successful save sets DialogResult to OK before
                // closing, which also keeps OnClosing from asking for cancel confirmation.
                case TabPage.Grouping:
                    if (!ValidateAndSaveGroupingTabPage())
                    {
                        return;
                    }
                    this.DialogResult = DialogResult.OK;
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Mirrors NavigateNext without validating, passing true so the target page knows it is
        /// being revisited. Welcome has no case because Back is disabled there.
        /// </summary>
        private void NavigateBack(TabPage currentTabKey)
        {
            switch (currentTabKey)
            {
                case TabPage.Credentials:
                    PrepareAndSelectTab(TabPage.Welcome, true);
                    break;

                case TabPage.Drivers:
                    PrepareAndSelectTab(TabPage.Credentials, true);
                    break;

                case TabPage.ScanRanges:
                    PrepareAndSelectTab(TabPage.Drivers, true);
                    break;

                case TabPage.ManualHardware:
                    PrepareAndSelectTab(TabPage.Drivers, true);
                    break;

                // PrepareAndSelectTab sets Next's Enabled state only for the welcome page, so it
                // is re-enabled here before returning to a page reached by the mode-specific route
                // below.
                case TabPage.HardwareScanning:
                    btnNext.Enabled = true;
                    switch (WizardMode)
                    {
                        case HardwareDetectionWizardMode.Express:
                            PrepareAndSelectTab(TabPage.Credentials, true);
                            break;

                        case HardwareDetectionWizardMode.Automated:
                            PrepareAndSelectTab(TabPage.ScanRanges, true);
                            break;

                        case HardwareDetectionWizardMode.Manual:
                            PrepareAndSelectTab(TabPage.ManualHardware, true);
                            break;

                        case HardwareDetectionWizardMode.Hosted:
                            PrepareAndSelectTab(TabPage.Welcome, true);
                            break;
                        default:
                            break;
                    }
                    break;

                case TabPage.HardwareSetupInfo:
                    PrepareAndSelectTab(TabPage.HardwareScanning, true);
                    break;

                case TabPage.Naming:
                    PrepareAndSelectTab(TabPage.HardwareSetupInfo, true);
                    break;

                case TabPage.Grouping:
                    PrepareAndSelectTab(TabPage.Naming, true);
                    break;
            }
        }

        /// <summary>
        /// The first switch readies buttons and page content before the tab becomes visible, and
        /// the second runs the Shown callbacks only after selection, for the pages that need them.
        /// </summary>
        private void PrepareAndSelectTab(TabPage newTabKey, bool isNavigatingBack)
        {
            switch (newTabKey)
            {
                case TabPage.Welcome:
                    btnBack.Enabled = false;
                    btnNext.Enabled = true;
                    break;

                case TabPage.Credentials:
                    btnBack.Enabled = true;
                    PrepareCredentialsTabPage();
                    break;

                case TabPage.Drivers:
                    PrepareDriversTabPage();
                    break;

                case TabPage.ScanRanges:
                    _requireConfirmCancel = true;
                    PrepareScanRangesTabPage();
                    break;

                case TabPage.ManualHardware:
                    _requireConfirmCancel = true;
                    PrepareManualHardwareTabPage(isNavigatingBack);
                    break;

                case TabPage.HardwareScanning:
                    _requireConfirmCancel = true;
                    PrepareHardwareScanningTabPage(isNavigatingBack);
                    break;

                case TabPage.HardwareSetupInfo:
                    PrepareHardwareSetupInfoTabPage(isNavigatingBack);
                    break;

                // Restores the Next caption when coming back from Grouping, which changed it to
                // Finish.
                case TabPage.Naming:
                    PrepareNamingTabPage(isNavigatingBack);
                    btnNext.Text = VideoOS.Administration.AddIn.Properties.Forms.WizardNext;
                    break;

                case TabPage.Grouping:
                    PrepareGroupingTabPage();
                    btnNext.Text = VideoOS.Administration.AddIn.Properties.Forms.WizardFinish;
                    break;
            }

            // Tab index and TabPage value must match, for example TabPage.Grouping selects
            // Wizard.Tabs[(int)TabPage.Grouping].
            Wizard.SelectedTab = Wizard.Tabs[(int)newTabKey];

            switch (newTabKey)
            {
                case TabPage.ManualHardware:
                    ManualHardwareTabPageShown(isNavigatingBack);
                    break;

                case TabPage.HardwareScanning:
                    HardwareScanningTabPageShown(isNavigatingBack);
                    break;

                case TabPage.HardwareSetupInfo:
                    HardwareSetupInfoTabPageShown(isNavigatingBack);
                    break;
            }
        }

        /// <summary>
        /// With one row or fewer the Remove button is disabled, so the button cannot remove the
        /// last scan range.
        /// </summary>
        private void dataGridScanRanges_SelectionChanged(object sender, EventArgs e)
        {
            btnRemoveScanRange.Enabled = dataGridScanRanges.Rows.Count > 1;
        }

        /// <summary>
        /// Column 0 is the include check box, and changing it recomputes whether Next is allowed.
        /// Column 3 is the secure check box and column 4 is the port. Checking secure writes "443"
        /// and clearing it writes "80", replacing any port the user typed. Header-row events (index
        /// -1) are ignored.
        /// </summary>
        private void dataGridScanRanges_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                FindScanRangesBtnNextState();
            }

            if (e.ColumnIndex == 3 && e.RowIndex != -1)
            {
                //secure checkbox clicked
                var portCell = dataGridScanRanges.Rows[e.RowIndex].Cells[4];
                var wasChecked = (bool)dataGridScanRanges.Rows[e.RowIndex].Cells[3].Value;
                portCell.Value = wasChecked ? DefaultSecurePort : DefaultPort;
            }
        }

        /// <summary>
        /// Commits the edit on a content click so a check box change raises CellValueChanged at
        /// once instead of when the cell loses focus.
        /// </summary>
        private void dataGridScanRanges_CellContentClicked(object sender, DataGridViewCellEventArgs e)
        {
            dataGridScanRanges.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Commits include-column edits as soon as the cell becomes dirty, so Next updates while
        /// the user is still on that cell.
        /// </summary>
        private void dataGridScanRanges_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridScanRanges.CurrentCell.ColumnIndex == 0)
            {
                dataGridScanRanges.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Next is allowed when at least one scan-range row has its include box checked. With no
        /// rows, Any returns false and Next is disabled.
        /// </summary>
        private void FindScanRangesBtnNextState()
        {
            btnNext.Enabled = dataGridScanRanges.Rows.Cast<DataGridViewRow>().Any(r => (bool)r.Cells[0].Value);
        }

        /// <summary>
        /// The prompt appears only on a cancel after a scan-related page was reached. Answering
        /// anything but Yes resets DialogResult to None and cancels the close. If neither this
        /// check nor base handlers cancel, the scanning and setup-info shutdown runs once and
        /// DialogResult becomes Cancel if it is still None.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_isClosing && _requireConfirmCancel && this.DialogResult == DialogResult.Cancel && DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, VideoOS.Administration.AddIn.Properties.HardwareDetectionResources.MsgBoxCancelHardwareDetectionWizard, this))
            {
                this.DialogResult = DialogResult.None;
                e.Cancel = true;
                return;
            }

            base.OnClosing(e);

            if (!e.Cancel && !_isClosing)
            {
                _isClosing = true;
                HardwareScanningDialogShutdown();
                HardwareSetupInfoDialogShutdown();                
                if (this.DialogResult == DialogResult.None)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private Image GetImage(ImageListIndex imageListIndex)
        {
            return imageList.Images[(int)imageListIndex];
        }

        /// <summary>
        /// The topic name is a fixed prefix plus the enum name of the current page, for example
        /// "HardwareDetectionWizard_Page_Drivers" on the drivers page.
        /// </summary>
        protected override string GetHelpTopic()
        {
            var currentTabKey = (TabPage)Wizard.ActiveTab.Index;
            return "HardwareDetectionWizard_Page_" + currentTabKey;
        }

        /// <summary>
        /// Grid shortcuts are handled here only when the grid's current cell is not being edited,
        /// so an active editor keeps its own copy and paste. Returning true swallows the key, and
        /// any other key falls through to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var currentTabPage = Wizard.ActiveTab;

            if (currentTabPage == null)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            switch ((TabPage)currentTabPage.Index)
            {
                case TabPage.ScanRanges:
                {
                    if (dataGridScanRanges.CurrentCell.IsInEditMode)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }

                    // Ctrl+V is swallowed even when nothing is pasted. A paste equal to the
                    // current value is skipped so it leaves no undo entry.
                    if (keyData == (Keys.Control | Keys.V)) //paste
                    {
                        // Text is pasted only into text cells; the check box cells hold bools.
                        if (Clipboard.ContainsText() && dataGridScanRanges.CurrentCell is DataGridViewTextBoxCell)
                        {
                            var pastedText = Clipboard.GetText();

                            if (pastedText != (string)dataGridScanRanges.CurrentCell.Value)
                            {
                                _pasteChangesStack.Push(new Tuple<DataGridViewCell, string, string>(dataGridScanRanges.CurrentCell, (string)dataGridScanRanges.CurrentCell.Value, pastedText));
                                dataGridScanRanges.CurrentCell.Value = pastedText;
                            }
                        }
                        return true;
                    }

                    // Only paste changes can be undone. With an empty stack Ctrl+Z goes on to base
                    // handling.
                    if (keyData == (Keys.Control | Keys.Z) && _pasteChangesStack.Count > 0) //undo paste
                    {
                        var pasteChange = _pasteChangesStack.Pop();
                        pasteChange.Item1.Value = pasteChange.Item2;
                        return true;
                    }
                }
                break;

                case TabPage.ManualHardware:
                {
                    if (dataGridManual.CurrentCell.IsInEditMode)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }

                    // A selected current row is copied as a whole row; otherwise a single cell is
                    // copied, and its clipboard text is cleared when the cell is empty. Both the
                    // row and the cell are recorded before the branch, whichever case applies.
                    if (keyData == (Keys.Control | Keys.C))
                    {
                        _copiedRow = dataGridManual.CurrentRow;
                        _copiedCell = dataGridManual.CurrentCell;
                        if (_copiedRow != null && _copiedRow.Selected)
                        {
                            _isRowCopy = true;
                            CopyRowToClipboard(dataGridManual.CurrentRow);
                        }
                        else if (_copiedCell != null && !_copiedCell.OwningRow.Selected)
                        {
                            _isRowCopy = false;
                            if (_copiedCell.Value != null)
                            {
                                Clipboard.SetDataObject(_copiedCell.Value);
                            }
                            else
                            {
                                Clipboard.Clear();
                            }
                        }
                        return true;
                    }

                    // With nothing copied yet the key goes to base handling. A row paste
                    // overwrites the current row cell by cell. A cell paste goes only into a cell
                    // of the same column as the copied cell, and any other target is left
                    // unchanged.
                    if (keyData == (Keys.Control | Keys.V))
                    {
                        if (_copiedRow == null && _copiedCell == null)
                        {
                            return base.ProcessCmdKey(ref msg, keyData);
                        }

                        if (_isRowCopy)
                        {
                            PasteFromCopiedRow(dataGridManual);
                        }
                        else
                        {
                            var pasteCell = dataGridManual.CurrentCell;
                            if (pasteCell != null && pasteCell.ColumnIndex == _copiedCell.ColumnIndex)
                            {
                                pasteCell.Value = _copiedCell.Value;
                            }
                        }
                        return true;
                    }
                }
                break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Ends any edit in progress first, so the editor does not later overwrite the pasted
        /// values. Cells are matched by index, which assumes the current row has at least as many
        /// columns as the copied row. Nothing happens without a copied row or a current row.
        /// </summary>
        void PasteFromCopiedRow(DataGridView ownerGrid)
        {
            if (_copiedRow == null)
            {
                return;
            }
            ownerGrid.EndEdit();
            var row = ownerGrid.CurrentRow;

            if (row != null)
            {
                for (int i = 0; i < _copiedRow.Cells.Count; i++)
                {
                    row.Cells[i].Value = _copiedRow.Cells[i].Value;
                }
            }
        }

        /// <summary>
        /// Puts the row on the clipboard as tab-separated text for other programs, for example
        /// cells "a", "b" and "c" become "a\tb\tc"; pasting inside the grid uses the stored row
        /// instead.
        /// </summary>
        void CopyRowToClipboard(DataGridViewRow rowToCopy)
        {
            _copiedRow = rowToCopy;

            object[] val = new object[rowToCopy.Cells.Count];
            for (int i = 0; i < rowToCopy.Cells.Count; i++)
            {
                var cell = rowToCopy.Cells[i];
                val[i] = cell.Value;
            }
            Clipboard.SetDataObject(string.Join("\t", val));
        }
    }
}
