/*
 * Edits the analytics event service settings: whether the service runs, its port, whether a host
 * allow-list is enforced, and the allowed hosts. The internal properties read and write the
 * widgets directly, so a caller loads settings by setting them and saves by reading them back.
 * Host entries are normalized through FormatAddress for cell validation, duplicate checks and
 * import. Import accepts either an XML configuration, from which UpgradeManager extracts hosts,
 * port and event mappings, or a plain text file with one host per line. Grid size and row-count
 * handlers keep the import button just below the rows in use.
 */
namespace VideoOS.Analytics.Events.Admin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using VideoOS.Platform;
    using VideoOS.Platform.Admin;
    using VideoOS.Platform.Messaging;

    /// <summary>
    /// The user control from the Analytics Events item type node which handles all user interaction.
    /// </summary>
    public class AnalyticsEventOptionsDialogUserControl : ToolsOptionsDialogUserControl
    {
        private IContainer components;
        private System.Windows.Forms.TextBox _tbPort;
        private System.Windows.Forms.CheckBox _cbServiceEnabled;
        private System.Windows.Forms.Label _portLabel;
        private System.Windows.Forms.DataGridView _hostGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Address;
        private System.Windows.Forms.Button _btnImport;
        private System.Windows.Forms.OpenFileDialog _importFileDialog;
        private System.Windows.Forms.GroupBox _analyticsEventsSecurityGroupBox;
        private System.Windows.Forms.GroupBox _analyticsEventsGroupBox;
        private System.Windows.Forms.RadioButton _rbSecurityEnabled;
        private System.Windows.Forms.RadioButton _rbSecurityDisabled;
        private System.Windows.Forms.Label _eventAllowedFromLabel;

        /// <summary>
        /// Construktor for the Analytics Events user control.
        /// </summary>
        public AnalyticsEventOptionsDialogUserControl()
        {
            InitializeComponent();
            // Overrides the SystemColors.Control background set in InitializeComponent, so the
            // empty area under the rows matches the control's own color.
            _hostGrid.BackgroundColor = BackColor;
        }

        internal bool ServiceEnabled
        {
            get { return _cbServiceEnabled.Checked; }
            set { _cbServiceEnabled.Checked = value; }
        }

        internal int Port
        {
            get
            {
                // TryParse leaves 0 on failure, so empty or overflowing text such as "99999999999"
                // reads as 0; the setter shows 0 as an empty box, so 0 round-trips as "".
                int value;
                int.TryParse(_tbPort.Text, out value);
                
                return value;
            }
            set
            {
                _tbPort.Text = (value == 0) ? "" : value.ToString();
            }
        }

        internal bool SecurityEnabled
        {
            get { return _rbSecurityEnabled.Checked; }
            set
            {
                _rbSecurityEnabled.Checked = value;
                // Both buttons are set explicitly because setting only the first to false would
                // leave neither radio button checked.
                _rbSecurityDisabled.Checked = !value;
            }
        }

        internal string[] AllowedHosts
        {
            get
            {
                var hostList = new List<string>();

                // Skips null cells and empty strings, so the empty new-entry row never appears in
                // the result; values come back as stored, not passed through FormatAddress.
                foreach (DataGridViewRow row in _hostGrid.Rows)
                {
                    if (row.Cells[0] != null && row.Cells[0].Value != null)
                    {
                        var cellValue = row.Cells[0].Value as string;
                        if (cellValue != "")
                        {
                            hostList.Add(cellValue);
                        }
                    }
                }

                return hostList.ToArray();
            }

            set
            {
                // Clear existing rows
                _hostGrid.Rows.Clear();

                if (value != null)
                {
                    foreach (var hostAddress in value)
                    {
                        _hostGrid.Rows.Add(new object[] { hostAddress });
                    }
                }
            }
        }

        #region Private methods
        private void IgnoreNonNumericKeys(object sender, KeyPressEventArgs e)
        {
            // Codes 0 to 31 are control characters such as backspace, so they pass through; every
            // other non-digit key press is swallowed.
            if (e.KeyChar > 31) // Control characters
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }

        }

        private void TrimNumericTextBox(object sender, System.EventArgs e)
        {
            var textBox = sender as TextBox;

            if (textBox != null)
            {
                //Trim leading zero's
                textBox.Text = textBox.Text.TrimStart(new char[] { '0' });

                //Fix the empty space when input was ending with '0'
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.Text = "0";
                }
            }
        }

        private void _cbServiceEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // The port is editable only while the service is enabled.
            _tbPort.Enabled = _cbServiceEnabled.Checked;
        }

        private void _rbSecurityEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to both radio buttons' CheckedChanged, so it runs whichever one toggles; the
            // grid is editable only when security is enabled.
            _hostGrid.Enabled = _rbSecurityEnabled.Checked;
        }

        private void _hostGrid_EnabledChanged(object sender, EventArgs e)
        {
            if (_hostGrid.Enabled)
            {
                _hostGrid.ForeColor = SystemColors.WindowText;
                _hostGrid.DefaultCellStyle.BackColor = SystemColors.Window;
            }
            else
            {
                // Clearing the selection keeps a highlighted row from showing on the greyed-out
                // grid.
                _hostGrid.ClearSelection();

                _hostGrid.ForeColor = SystemColors.GrayText;
                _hostGrid.DefaultCellStyle.BackColor = SystemColors.Control;
            }
        }

        private void _hostGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Don't provide cell validating for new row
            if (e.RowIndex != _hostGrid.RowCount - 1)
            {
                // Whitespace-only input trims to "" and is accepted; AllowedHosts drops it later.
                var formattedValue = (e.FormattedValue as string).Trim();
                if (formattedValue != "")
                {
                    // Normalizes the entry, for example "Host.Example" becomes "host.example", so
                    // case differences are caught as duplicates below.
                    formattedValue = FormatAddress(formattedValue);
                    if (formattedValue == null)
                    {
                        MessageBox.Show(Resources.StringResources.AnalyticsEventService_InvalidAddress,
                            Resources.StringResources.AnalyticsEventService_InvalidAddressCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        return;
                    }

                    foreach (DataGridViewRow row in _hostGrid.Rows)
                    {
                        // Compares against every other committed row, normalized the same way; the
                        // new-entry row is excluded. Setting Cancel keeps the user in the cell
                        // until the value is changed.
                        if (e.RowIndex != row.Index
                            && row.Index < _hostGrid.RowCount - 1
                            && formattedValue == FormatAddress(row.Cells[e.ColumnIndex].Value as string))
                        {
                            MessageBox.Show(Resources.StringResources.AnalyticsEventService_DuplicateAddress,
                            Resources.StringResources.AnalyticsEventService_InvalidAddressCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                            break;
                        }
                    }
                }
            }
        }

        private void _btnImport_Click(object sender, EventArgs e)
        {
            var result = _importFileDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                string filename = _importFileDialog.FileName;
                // The result of Import, whether anything changed, is not used here.
                Import(filename);
            }
        }
        #endregion

        private void _hostGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && _hostGrid.SelectedRows != null)
            {
                var rows = new List<int>();
                // With the single Address column, each selected row contributes at most one cell,
                // so each index appears once.
                foreach (DataGridViewCell cell in _hostGrid.SelectedCells)
                {
                    rows.Add(cell.RowIndex);
                }
                rows.Sort();
                // Removing in descending order keeps the lower indices still to be removed from
                // shifting.
                rows.Reverse();
                foreach (int row in rows)
                {
                    // The last row, the new-entry row, is never removed.
                    if (row < _hostGrid.Rows.Count - 1)
                    {
                        _hostGrid.Rows.RemoveAt(row);
                    }
                }
            }
        }

        private void _hostGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                // Trims only the displayed text; the stored cell value is unchanged.
                e.Value = (e.Value as string).Trim();
            }
        }

        private void RecalculateImportButtonTop(object sender, EventArgs e)
        {
            // Height of the header plus all rows, capped at the grid's height. For example, header
            // 25, rows 22 and 3 rows gives 91; in a 150-pixel grid the button goes to grid top
            // plus 97.
            int height = (_hostGrid.ColumnHeadersHeight + _hostGrid.RowTemplate.Height * _hostGrid.RowCount);
            
            if (_hostGrid.Height < height)
                height = _hostGrid.Height;

            _btnImport.Top = _hostGrid.Top + height + 6;
        }

        private void _hostGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            RecalculateImportButtonTop(sender, e);
        }

        private void _hostGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            RecalculateImportButtonTop(sender, e);
        }

        /// <summary>
        /// Returns true if hosts, port or event mappings changed. A missing file returns false with
        /// no message.
        /// </summary>
        private bool Import(string filename)
        {
            var upgradeManager = new UpgradeManager();
            var changes = false;

            if (File.Exists(filename))
            {
                try
                {
                    using (var reader = File.OpenText(filename))
                    {
                        XmlDocument doc;
                        // If the file parses as XML, it is treated as a configuration; otherwise
                        // the same reader is reused as a plain host list.
                        if (TryParseConfig(reader, out doc))
                        {
                            var addresses = upgradeManager.ParseIpLists(doc);
                            changes |= AddListItems(addresses);

                            var port = upgradeManager.ParsePort(doc);
                            changes |= SetPort(port);

                            // Try to import event mappings
                            try
                            {
                                // Reopens the file by name, separately from the reader. Its own
                                // try block means that a mapping failure still keeps the hosts and
                                // port already applied.
                                if (upgradeManager.UpgradeEventMessages(filename))
                                {
                                    // Manually updating the tree to show new items
                                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(
                                        MessageId.System.ApplicationRefreshTreeViewCommand,
                                        AnalyticsEventItemManager.ItemKind));
                                    changes = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(Resources.StringResources.Upgrade_EventMapError, Resources.StringResources.ErrorCaption,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                EnvironmentManager.Instance.Log(true, "Analytics Events",
                                    string.Format("failed to read event mapping file. Exception: {0}", ex.Message), null);
                            }
                        }
                        else
                        {
                            var addresses = ReadLines(reader);
                            changes |= AddListItems(addresses);
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // Catches I/O errors and anything thrown while parsing, including non-XML
                    // exceptions that TryParseConfig lets through.
                    MessageBox.Show(Resources.StringResources.Upgrade_ConfigReadError, Resources.StringResources.ErrorCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    EnvironmentManager.Instance.Log(true, "Analytics Events",
                        string.Format("failed to read import file. Exception: {0}", ex.Message), null);
                }
            }

            return changes;
        }

        private bool AddListItems(List<string> items)
        {
            bool changes = false;

            // hostSet holds the normalized forms used for duplicate checks, and newHostList holds
            // the raw strings that end up in the grid.
            var hostSet = new HashSet<string>();
            var newHostList = new HashSet<string>();

            foreach (DataGridViewRow row in _hostGrid.Rows)
            {
                if (row.Cells[0] != null && row.Cells[0].Value != null)
                {
                    // An existing entry that fails FormatAddress adds null here, which matches no
                    // import item because null items are filtered out.
                    hostSet.Add(FormatAddress(row.Cells[0].Value as string));
                    newHostList.Add(row.Cells[0].Value as string);
                }
            }

            foreach (var item in items)
            {

                // Duplicate entries are ignored.
                var formatted = FormatAddress(item);
                // An item is added only if it is a valid host and its normalized form is not
                // already in the grid.
                if (formatted != null && !hostSet.Contains(formatted))
                {
                    changes = true;
                    newHostList.Add(item);
                }
            }

            // Rebuilds the whole grid through the property setter, existing rows first.
            AllowedHosts = newHostList.ToArray();

            return changes;
        }

        private List<string> ReadLines(StreamReader reader)
        {
            var ips = new List<string>();
            // The XML load attempt already consumed the reader, so the stream is rewound and the
            // reader's buffer discarded before reading lines again.
            reader.BaseStream.Position = 0;
            reader.DiscardBufferedData();
            while (!reader.EndOfStream)
            {
                var entry = reader.ReadLine();
                var type = Uri.CheckHostName(entry);
                // Lines such as blank lines or comments do not classify as a DNS name or IP
                // address, so they are skipped.
                if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
                {
                    ips.Add(entry);
                }
            }

            return ips;
        }

        private bool TryParseConfig(StreamReader reader, out XmlDocument doc)
        {
            doc = null;

            try
            {
                doc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                doc.XmlResolver = null;
                doc.Load(reader);
                return true;
            }
            catch (XmlException)
            {
                // Only XML syntax errors mean "not a config"; other exceptions propagate to
                // Import.
                return false;
            }
        }

        private bool SetPort(int port)
        {
            // -1 means no port was found in the file. The method returns true only when the
            // displayed port actually changes.
            if (port != -1 && Port != port)
            {
                Port = port;
                return true;
            }

            return false;
        }

        private string FormatAddress(string address)
        {
            // Uri.CheckHostName returns Unknown for null or empty input, so those yield null.
            var type = Uri.CheckHostName(address);
            if (type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6 || type == UriHostNameType.Dns)
            {
                // The host of a built URI is canonical: DNS names are lowercased and IPv6
                // addresses are bracketed, for example "::1" becomes "[::1]".
                return new UriBuilder("http", address).Uri.Host;
            }
            else
            {
                return null;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void ShowInvalidPortDialog()
        {
            // Reads only resource strings and touches no instance state, as the suppressed
            // analysis rule notes.
            MessageBox.Show(Resources.StringResources.GeneralSettings_InvalidPortMessage,
                Resources.StringResources.GeneralSettings_InvalidSettingsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, then lets the base class
            // dispose the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AnalyticsEventOptionsDialogUserControl));
            this._tbPort = new System.Windows.Forms.TextBox();
            this._cbServiceEnabled = new System.Windows.Forms.CheckBox();
            this._portLabel = new System.Windows.Forms.Label();
            this._analyticsEventsSecurityGroupBox = new System.Windows.Forms.GroupBox();
            this._eventAllowedFromLabel = new System.Windows.Forms.Label();
            this._rbSecurityEnabled = new System.Windows.Forms.RadioButton();
            this._rbSecurityDisabled = new System.Windows.Forms.RadioButton();
            this._btnImport = new System.Windows.Forms.Button();
            this._hostGrid = new System.Windows.Forms.DataGridView();
            this.Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._importFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._analyticsEventsGroupBox = new System.Windows.Forms.GroupBox();
            this._analyticsEventsSecurityGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._hostGrid)).BeginInit();
            this._analyticsEventsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tbPort
            // 
            resources.ApplyResources(this._tbPort, "_tbPort");
            this._tbPort.Name = "_tbPort";
            this._tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumericKeys);
            this._tbPort.Leave += new System.EventHandler(this.TrimNumericTextBox);
            // 
            // _cbServiceEnabled
            // 
            resources.ApplyResources(this._cbServiceEnabled, "_cbServiceEnabled");
            this._cbServiceEnabled.Checked = true;
            this._cbServiceEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbServiceEnabled.Name = "_cbServiceEnabled";
            this._cbServiceEnabled.UseVisualStyleBackColor = true;
            this._cbServiceEnabled.CheckedChanged += new System.EventHandler(this._cbServiceEnabled_CheckedChanged);
            // 
            // _portLabel
            // 
            resources.ApplyResources(this._portLabel, "_portLabel");
            this._portLabel.Name = "_portLabel";
            // 
            // _analyticsEventsSecurityGroupBox
            // 
            resources.ApplyResources(this._analyticsEventsSecurityGroupBox, "_analyticsEventsSecurityGroupBox");
            this._analyticsEventsSecurityGroupBox.Controls.Add(this._eventAllowedFromLabel);
            this._analyticsEventsSecurityGroupBox.Controls.Add(this._rbSecurityEnabled);
            this._analyticsEventsSecurityGroupBox.Controls.Add(this._rbSecurityDisabled);
            this._analyticsEventsSecurityGroupBox.Controls.Add(this._btnImport);
            this._analyticsEventsSecurityGroupBox.Controls.Add(this._hostGrid);
            this._analyticsEventsSecurityGroupBox.Name = "_analyticsEventsSecurityGroupBox";
            this._analyticsEventsSecurityGroupBox.TabStop = false;
            // 
            // _eventAllowedFromLabel
            // 
            resources.ApplyResources(this._eventAllowedFromLabel, "_eventAllowedFromLabel");
            this._eventAllowedFromLabel.Name = "_eventAllowedFromLabel";
            // 
            // _rbSecurityEnabled
            // 
            resources.ApplyResources(this._rbSecurityEnabled, "_rbSecurityEnabled");
            this._rbSecurityEnabled.Checked = true;
            this._rbSecurityEnabled.Name = "_rbSecurityEnabled";
            this._rbSecurityEnabled.TabStop = true;
            this._rbSecurityEnabled.UseVisualStyleBackColor = true;
            this._rbSecurityEnabled.CheckedChanged += new System.EventHandler(this._rbSecurityEnabled_CheckedChanged);
            // 
            // _rbSecurityDisabled
            // 
            resources.ApplyResources(this._rbSecurityDisabled, "_rbSecurityDisabled");
            this._rbSecurityDisabled.Name = "_rbSecurityDisabled";
            this._rbSecurityDisabled.UseVisualStyleBackColor = true;
            this._rbSecurityDisabled.CheckedChanged += new System.EventHandler(this._rbSecurityEnabled_CheckedChanged);
            // 
            // _btnImport
            // 
            resources.ApplyResources(this._btnImport, "_btnImport");
            this._btnImport.Name = "_btnImport";
            this._btnImport.UseVisualStyleBackColor = true;
            this._btnImport.Click += new System.EventHandler(this._btnImport_Click);
            // 
            // _hostGrid
            // 
            this._hostGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this._hostGrid, "_hostGrid");
            this._hostGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._hostGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this._hostGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._hostGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._hostGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Address});
            this._hostGrid.Name = "_hostGrid";
            this._hostGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._hostGrid_CellFormatting);
            this._hostGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this._hostGrid_CellValidating);
            this._hostGrid.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._hostGrid_RowsAdded);
            this._hostGrid.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._hostGrid_RowsRemoved);
            this._hostGrid.EnabledChanged += new System.EventHandler(this._hostGrid_EnabledChanged);
            this._hostGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this._hostGrid_KeyDown);
            this._hostGrid.Resize += new System.EventHandler(this.RecalculateImportButtonTop);
            // 
            // Address
            // 
            resources.ApplyResources(this.Address, "Address");
            this.Address.Name = "Address";
            // 
            // _importFileDialog
            // 
            resources.ApplyResources(this._importFileDialog, "_importFileDialog");
            // 
            // _analyticsEventsGroupBox
            // 
            resources.ApplyResources(this._analyticsEventsGroupBox, "_analyticsEventsGroupBox");
            this._analyticsEventsGroupBox.Controls.Add(this._cbServiceEnabled);
            this._analyticsEventsGroupBox.Controls.Add(this._portLabel);
            this._analyticsEventsGroupBox.Controls.Add(this._tbPort);
            this._analyticsEventsGroupBox.Name = "_analyticsEventsGroupBox";
            this._analyticsEventsGroupBox.TabStop = false;
            // 
            // AnalyticsEventOptionsDialogUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._analyticsEventsSecurityGroupBox);
            this.Controls.Add(this._analyticsEventsGroupBox);
            this.Name = "AnalyticsEventOptionsDialogUserControl";
            this._analyticsEventsSecurityGroupBox.ResumeLayout(false);
            this._analyticsEventsSecurityGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._hostGrid)).EndInit();
            this._analyticsEventsGroupBox.ResumeLayout(false);
            this._analyticsEventsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
