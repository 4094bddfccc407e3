/*
 * Edits the shared list of data source entries in a tools-options tab. The left list box shows
 * DataSourceEntries.List, and choosing an entry copies its fields into the right-hand controls
 * through EntrySelected. Each control's handler writes edits straight back into the shared
 * _selectedDse object and raises SettingsChanged. Text boxes are checked on every keystroke in
 * TextChanged, which puts back the last accepted text when input is bad, and their values are
 * written to the entry on Leave. The _initializing and _skipNextCheck flags mute these handlers
 * while code, rather than the user, fills the controls; FillContent loads the list from XML and
 * the Settings getter serializes it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using VideoOS.Generic.Events.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using System.Xml;
using System.Text.RegularExpressions;
using System.Linq;

namespace VideoOS.Generic.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    public partial class GenericsEventsToolsOptionsDialogUserControl : ToolsOptionsDialogUserControl
    {
        #region Private fields

        /// <summary>
        /// Written only through the SettingsChanged setter, so it never changes while _initializing
        /// is true.
        /// </summary>
        private bool _settingsChanged;
        /// <summary>
        /// Set to true whenever a change is flagged and cleared only when SettingsNeedAuditLogging
        /// is read.
        /// </summary>
        private bool _settingsNeedAuditLogging;
        /// <summary>
        /// Entry the list box falls back to when ValidateFieldsWhichMayBeIncomplete refuses to
        /// leave the current entry.
        /// </summary>
        private DataSourceEntry _lastValidDse;
        /// <summary>
        /// One-shot flag for the revert path: the next selection change during initialization skips
        /// loading the entry, then clears this flag.
        /// </summary>
        private bool _dontLoadDse;
        /// <summary>
        /// True once separator text has been accepted after the entry was loaded; the Leave handler
        /// converts the text to bytes only when it is set.
        /// </summary>
        private bool _separatorChanged;
        /// <summary>
        /// Same role as _separatorChanged, but for the IPv4 allowed-address box.
        /// </summary>
        private bool _allowedListChanged;
        /// <summary>
        /// Same role as _separatorChanged, but for the IPv6 allowed-address box.
        /// </summary>
        private bool _allowedListChanged6;

        /// <summary>
        /// One-shot guard that is set just before code assigns Text to the name, port, separator or
        /// address boxes, so the TextChanged handler that fires next clears it and returns without
        /// validating.
        /// </summary>
        private bool _skipNextCheck;
        /// <summary>
        /// While true, the SettingsChanged setter ignores writes and the list box handler loads the
        /// selected entry without validating the current one.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Code pages shown in the encoding combo box when "show all" is unchecked; the constructor
        /// appends the system default code page.
        /// </summary>
        private List<int> _selectedCodePages = new List<int>()
        {
            20127 /*ASCII-7*/,
            65001 /*UTF-8*/,
            1200  /*UTF-16LE*/,
            1201  /*UTF-16BE*/
        };
        /// <summary>
        /// Background for accepted text; _colorInvalid marks text that is rejected or not yet
        /// complete.
        /// </summary>
        private Color _colorValid = SystemColors.Window;
        private Color _colorInvalid = SystemColors.Info;
        /// <summary>
        /// Last port text that passed both the pattern and the duplicate check; a rejected
        /// keystroke restores it.
        /// </summary>
        private string _lastValidPort = string.Empty;
        private string _lastValidSeparator = string.Empty;
        /// <summary>
        /// Tmp holds the last text that matched the partial pattern and is used to undo a
        /// keystroke; Final holds the last text that matched the complete pattern and is stored
        /// when the box is left incomplete.
        /// </summary>
        private string _lastValidAllowedListTmp = string.Empty;
        private string _lastValidAllowedListFinal = string.Empty;
        /// <summary>
        /// IPv6 equivalents of the two IPv4 fields above.
        /// </summary>
        private string _lastValidAllowedListTmp6 = string.Empty;
        private string _lastValidAllowedListFinal6 = string.Empty;
        /// <summary>
        /// Placeholder target with Guid.Empty, so handlers that write to _selectedDse and
        /// RefreshEncodings have an object to use before the first real entry is selected.
        /// </summary>
        private DataSourceEntry _selectedDse = new DataSourceEntry(DUMMYNAME, Guid.Empty);

        #endregion Private fields

        // Temporary solution: a fake name to prevent elements with empty name.
        private const string DUMMYNAME = "###dummy";

        #region constructors

        /// <summary>
        /// Builds the controls and loads the first entry. Combo box items must be added before
        /// SelectedIndex is set at the end, because loading the entry sets SelectedIndex on the
        /// protocol, family and echo combos, and an index into an empty combo throws.
        /// </summary>
        public GenericsEventsToolsOptionsDialogUserControl()
        {
            // Keeps the control setup below from marking settings as changed.
            _initializing = true;
            
            InitializeComponent();

            // Initialize Tab Title
            groupBoxTab.Text = Resources.GeOptionsDialogGroupBoxTab;

            // Initialize Tab texts
            labelDataSources.Text = Resources.GeOptionsDialogLabelDataSources;
            buttonNew.Text = Resources.GeOptionsDialogButtonNew;
            buttonDelete.Text = Resources.GeOptionsDialogButtonDelete;
            labelName.Text = Resources.GeOptionsDialogLabelName;
            checkBoxEnabled.Text = Resources.GeOptionsDialogCheckBoxEnabled;
            buttonReset.Text = Resources.GeOptionsDialogButtonReset;
            labelPort.Text = Resources.GeOptionsDialogLabelPort;
            labelIpv4.Text = Resources.GeOptionsDialogAllowIpv4;
            labelIpv6.Text = Resources.GeOptionsDialogAllowIpv6;

            // Makes the list box show each entry's Name property.
            listBoxDataSources.DisplayMember = "Name";
            RefreshDataSourceList();

            // Shows each EncodingInfo by its DisplayName.
            comboBoxEncoding.DisplayMember = "DisplayName";
            // If the default code page is already in the preset list, this adds a second copy;
            // RefreshEncodings only tests Contains, so nothing changes.
            _selectedCodePages.Add(Encoding.Default.CodePage);
            RefreshEncodings();

            // Item order must match the index mapping in EntrySelected and
            // comboBoxProtocol_SelectedIndexChanged: 0 TCP, 1 UDP, 2 both.
            comboBoxProtocol.Items.Add(Resources.GeOptionsDialogTcp);
            comboBoxProtocol.Items.Add(Resources.GeOptionsDialogUdp);
            comboBoxProtocol.Items.Add(Resources.GeOptionsDialogTcpUdp);

            // Order 0 IPv4, 1 IPv6, 2 both, matching EntrySelected and
            // comboBoxFamily_SelectedIndexChanged.
            comboBoxFamily.Items.Add(Resources.GeOptionsDialogIpv4);
            comboBoxFamily.Items.Add(Resources.GeOptionsDialogIpv6);
            comboBoxFamily.Items.Add(Resources.GeOptionsDialogIpv4Ipv6);

            labelSeparator.Text = Resources.GeOptionsDialogLabelSeparator;
            // Order 0 statistics, 1 full, 2 none, matching EntrySelected and
            // comboBoxEcho_SelectedIndexChanged.
            comboBoxEcho.Items.Add(Resources.GeOptionsDialogEchoStatistics);
            comboBoxEcho.Items.Add(Resources.GeOptionsDialogEchoFull);
            comboBoxEcho.Items.Add(Resources.GeOptionsDialogEchoNone);
            checkBoxChooseAll.Text = Resources.GeOptionsDialogShowAll;

            checkBoxLog.Text = Resources.GeOptionsDialogLog;

            listBoxDataSources.Focus();
            // Fires listBoxDataSources_SelectedIndexChanged while _initializing is true, which
            // loads entry 0 through EntrySelected without validation; the list must hold at least
            // one entry here.
            listBoxDataSources.SelectedIndex = 0;

            _initializing = false;
        }

        #endregion constructors

        /// <summary>
        /// Always returns an empty string, and the setter discards its value.
        /// </summary>
        internal string DisplayName
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Replaces the shared list with entries deserialized from the XML, renames the two
        /// built-in entries (found by Guid) to localized names, and selects the first entry. With
        /// null XML the list is kept and only redisplayed. The deserialized list must hold at least
        /// one entry, because List[0] is read.
        /// </summary>
        internal void FillContent(XmlNode xml)
        {
            _initializing = true;
            if (xml != null)
            {
                // The serializer type is taken from the list's runtime type, so it reads the same
                // ArrayOfDataSourceEntry root that the Settings getter writes.
                XmlSerializer xmlSerializer = new XmlSerializer(DataSourceEntries.List.GetType());

                StringReader sr = new StringReader(xml.OuterXml);
                DataSourceEntries.List = (List<DataSourceEntry>)xmlSerializer.Deserialize(sr);

                foreach (DataSourceEntry dse in DataSourceEntries.List)
                {
                    if (dse.Guid == DataSourceEntries.GuidCompatible)
                    {
                        dse.Name = Resources.DataSourceNameCompatible;
                    }
                    if (dse.Guid == DataSourceEntries.GuidInternational)
                    {
                        dse.Name = Resources.DataSourceNameInternational;
                    }
                }
                _selectedDse = DataSourceEntries.List[0];
            }
            RefreshDataSourceList();
            _initializing = false;
        }

        /// <summary>
        /// Rebuilds the list box items under the shared lock, then reselects _selectedDse by
        /// reference; if that object is not in the list, no item ends up selected.
        /// </summary>
        private void RefreshDataSourceList()
        {
            lock (DataSourceEntries.LockObject)
            {
                listBoxDataSources.Items.Clear();
                foreach (DataSourceEntry entry in DataSourceEntries.List)
                {
                    listBoxDataSources.Items.Add(entry);
                }
                listBoxDataSources.SelectedItem = _selectedDse;
            }
        }

        #region "Save changes to Server"

        /// <summary>
        /// Setter writes are ignored during initialization; a true value also latches the
        /// audit-logging flag.
        /// </summary>
        public bool SettingsChanged
        {
            get { return _settingsChanged; }
            set
            {
                if (!_initializing)
                {
                    _settingsChanged = value;
                    if (_settingsChanged)
                    {
                        _settingsNeedAuditLogging = true;
                    }

                }
            }
        }

        /// <summary>
        /// Read-and-clear: the first read after a change returns true and later reads return false
        /// until the next change.
        /// </summary>
        public bool SettingsNeedAuditLogging
        {
            get
            {
                bool tempSettingsNeedAuditLogging = _settingsNeedAuditLogging;
                _settingsNeedAuditLogging = false;
                return tempSettingsNeedAuditLogging;
            }
        }

        public void ShowFailedToSaveSettingsMessage()
        {
            MessageBox.Show(Resources.FailedToSaveSettings, Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Serializes the whole entry list to XML and returns its root node, or null if
        /// serialization or parsing throws. Every read also posts DataSourceChangeIndication, even
        /// when null is returned.
        /// </summary>
        public XmlNode Settings
        {
            get
            {
                XmlNode settings = null;
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(DataSourceEntries.List.GetType());

                    StringBuilder sb = new StringBuilder();
                    TextWriter tw = new StringWriter(sb);
                    xmlSerializer.Serialize(tw, DataSourceEntries.List);

                    string str = sb.ToString();
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(str);
                    // ArrayOfDataSourceEntry is the root element name XmlSerializer gives a
                    // List<DataSourceEntry> by default.
                    settings = xmlDoc.SelectSingleNode("ArrayOfDataSourceEntry");
                }
                catch
                {
                }

                VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message(GenericEventsDefinition.DataSourceChangeIndication, string.Empty);
                EnvironmentManager.Instance.PostMessage(msg);

                return settings;
            }
        }
        #endregion //"Save changes to Server"

        #region Data Sources


        // Logic
        // Only change the state if we can ensure to be in a valid state

        private void listBoxDataSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            // During initialization the new selection is loaded at once, unless this event comes
            // from the revert path, where _dontLoadDse only needs clearing.
            if (_initializing)
            {
                if (!_dontLoadDse)
                {
                    _lastValidDse = (DataSourceEntry)listBoxDataSources.SelectedItem;
                    EntrySelected(_lastValidDse);
                }
                _dontLoadDse = false;
                return;
            }
            // Are we allowed to change this selection and advance to another entry
            if (ValidateFieldsWhichMayBeIncomplete())
            {
                // Loading with _initializing set keeps the combo and checkbox handlers fired by
                // EntrySelected from marking settings as changed.
                _initializing = true;
                _lastValidDse = (DataSourceEntry)listBoxDataSources.SelectedItem;
                EntrySelected(_lastValidDse);
                _initializing = false;
            }
            else
            {
                // not allowed to change: revert to last valid item
                bool initializing = _initializing;
                // Setting SelectedItem below re-enters this handler; with both flags set it only
                // clears _dontLoadDse and returns, so the current entry stays loaded.
                _initializing = true;
                _dontLoadDse = true;
                listBoxDataSources.SelectedItem = _lastValidDse;
                _initializing = initializing;
            }
        }

        /// <summary>
        /// Copies one entry's fields into the controls. Each Text assignment is preceded by
        /// _skipNextCheck = true so the matching TextChanged handler does not validate or revert.
        /// Checkbox and combo assignments fire their handlers, which write the same values back
        /// into the entry and set SettingsChanged unless _initializing is true.
        /// </summary>
        private void EntrySelected(DataSourceEntry dse)
        {
            // Must come first: the handlers fired by the control assignments below write into
            // _selectedDse, so setting it later would copy this entry's values into the previously
            // selected entry.
            _selectedDse = dse;

            // Saved so the guard's value from before this call is restored at the end.
            bool previousSkipNextCheck = _skipNextCheck; 
            
            groupBoxRight.Text = Resources.GeOptionsDialogGroupBoxRight;
            _skipNextCheck = true;
            textBoxName.Text = dse.Name;
            textBoxName.BackColor = _colorValid;

            // Fires checkBoxEnabled_CheckedChanged only if the checked state actually changes.
            checkBoxEnabled.Checked = dse.Enabled;

            textBoxPort.BackColor = _colorValid;
            _skipNextCheck = true;
            textBoxPort.Text = _lastValidPort = dse.Port.ToString();

            // Runs after _selectedDse is set so the combo box selects this entry's code page.
            RefreshEncodings();

            checkBoxLog.Checked = _selectedDse.Log;

            // The two built-in entries can be neither deleted nor renamed.
            if (dse.Guid == DataSourceEntries.GuidCompatible || dse.Guid == DataSourceEntries.GuidInternational)
            {
                buttonDelete.Enabled = false;
                textBoxName.Enabled = false;
            }
            else
            {
                buttonDelete.Enabled = true;
                textBoxName.Enabled = true;
            }

            // Comboboxes
            switch (_selectedDse.Protocol)
            {
                // An unmatched enum value leaves the combo box on its previous selection.
                case DataSourceEntry.ProtocolTypeEx.Tcp:
                    comboBoxProtocol.SelectedIndex = 0;
                    break;
                case DataSourceEntry.ProtocolTypeEx.Udp:
                    comboBoxProtocol.SelectedIndex = 1;
                    break;
                case DataSourceEntry.ProtocolTypeEx.Both:
                    comboBoxProtocol.SelectedIndex = 2;
                    break;
            }

            switch (_selectedDse.AddressFamily)
            {
                // Each selection here also fires the family handler, which enables or disables the
                // IPv4 and IPv6 address boxes.
                case DataSourceEntry.AddressFamilyEx.InterNetwork:
                    comboBoxFamily.SelectedIndex = 0;
                    break;
                case DataSourceEntry.AddressFamilyEx.InterNetworkV6:
                    comboBoxFamily.SelectedIndex = 1;
                    break;
                case DataSourceEntry.AddressFamilyEx.Both:
                    comboBoxFamily.SelectedIndex = 2;
                    break;
            }

            switch (_selectedDse.Echo)
            {
                case DataSourceBase.EchoType.Statistics:
                    comboBoxEcho.SelectedIndex = 0;
                    break;
                case DataSourceBase.EchoType.Full:
                    comboBoxEcho.SelectedIndex = 1;
                    break;
                case DataSourceBase.EchoType.None:
                    comboBoxEcho.SelectedIndex = 2;
                    break;
            }

            // Shows the separator bytes as a decimal list; for example, bytes {13,10} build
            // "13,10," and are trimmed to "13,10", while an empty array gives "".
            StringBuilder sbSeparator = new StringBuilder();
            foreach (byte b in dse.Separator)
            {
                sbSeparator.Append(b);
                sbSeparator.Append(',');
            }

            _skipNextCheck = true;
            textBoxSeparator.Text = _lastValidSeparator = sbSeparator.ToString().TrimEnd(',');
            _separatorChanged = false;

            _skipNextCheck = true;
            // All three values start out equal, so an undo or a Leave without edits restores or
            // keeps the stored list.
            textBoxAllowedAddresses.Text = _lastValidAllowedListFinal = _lastValidAllowedListTmp = _selectedDse.Allowed;
            // Clears any invalid colour left over from the previous entry.
            ShowTextValidation(textBoxAllowedAddresses, true, null);
            _allowedListChanged = false;

            _skipNextCheck = true;
            textBoxAllowedAddressesIpv6.Text = _lastValidAllowedListFinal6 = _lastValidAllowedListTmp6 = _selectedDse.Allowed6;
            ShowTextValidation(textBoxAllowedAddressesIpv6, true, null);
            _allowedListChanged6 = false;

            // Restores the guard value saved on entry.
            _skipNextCheck = previousSkipNextCheck;
        }
        
        /// <summary>
        /// Only colours the box while typing; the name is written to the entry on Leave.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (_skipNextCheck)
            {
                _skipNextCheck = false;
                return;
            }

            // Name is ok
            var str = textBoxName.Text;
            var isValid = ValidateDataSourceEntryName(str);
            ShowTextValidation(textBoxName, isValid, null);

            if (isValid)
            {
                SettingsChanged = true;
            }
        }

        private void textBoxName_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the name to the entry only if it is valid, then rebuilds the list so the new name
        /// is shown.
        /// </summary>
        private void textBoxName_Leave(object sender, EventArgs e)
        {
            var str = textBoxName.Text;
            var isValid = ValidateDataSourceEntryName(str);
            ShowTextValidation(textBoxName, isValid, null);
            if (isValid)
            {
                _selectedDse.Name = str;
                SettingsChanged = true;
                RefreshDataSourceList();
            }
        }
        /// <summary>
        /// A name is valid if it is not blank and no other entry (compared by Guid) has exactly the
        /// same name; the comparison is ordinal and case-sensitive. For example, "Cam" is rejected
        /// when another entry is already named "Cam", but the selected entry may keep its own name.
        /// </summary>
        private bool ValidateDataSourceEntryName(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return false;
            }

            lock (DataSourceEntries.LockObject)
            {
                foreach (DataSourceEntry dse in DataSourceEntries.List)
                {
                    if (str.Equals(dse.Name))
                    {
                        if (dse.Guid != _selectedDse.Guid)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        //============================================
        // Enabled
        //============================================

        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the flag straight into the shared entry object.
            _selectedDse.Enabled = checkBoxEnabled.Checked;
            SettingsChanged = true;
        }
        /// <summary>
        /// Optionally replaces the text first, then colours the control. The Text assignment fires
        /// the control's TextChanged handler, so the replacement text is validated again.
        /// </summary>
        private void ShowTextValidation(Control control, bool valid, string autoCorrected)
        {
            if (autoCorrected != null)
            {
                control.Text = autoCorrected;
            }
            if (!valid)
            {
                control.BackColor = _colorInvalid;
            }
            else
            {
                control.BackColor = _colorValid;
            }
        }

        //============================================
        // Port
        //============================================

        private void textBoxPort_TextChanged(object sender, EventArgs e)
        {
            // Rejects any keystroke that leaves text other than a decimal 1 to 65535 without
            // leading zeros, for example "080" or "65536". Clearing the box also reverts it to the
            // last valid port.
            if (_skipNextCheck)
            {
                _skipNextCheck = false;
                return;
            }

            string str = textBoxPort.Text;
            string reNumber = @"^([1-9]|[1-9][0-9]|[1-9][0-9][0-9]|[1-9][0-9][0-9][0-9]|[1-5][0-9][0-9][0-9][0-9]|6[0-4][0-9][0-9][0-9]|65[0-4][0-9][0-9]|655[0-2][0-9]|6553[0-5])$";
            int selStart = textBoxPort.SelectionStart;
            try
            {
                if (Regex.IsMatch(str, reNumber))
                {
                    // Text that matches the pattern can still be taken by another entry; it then
                    // stays in the box, coloured invalid, and _lastValidPort keeps its old value.
                    var validated = ValidatePortNumber(str);
                    if (validated != 0)
                    {
                        ShowTextValidation(textBoxPort, true, null);
                        _lastValidPort = str;
                        SettingsChanged = true;
                    }
                    else
                    {
                        ShowTextValidation(textBoxPort, false, null);
                    }
                }
                else
                {
                    _skipNextCheck = true;
                    textBoxPort.Text = _lastValidPort;
                    // Moves the caret back one place, to where the rejected character was typed.
                    textBoxPort.SelectionStart = selStart > 0 ? selStart - 1 : 0;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Writes the port to the entry only when ValidatePortNumber returns a positive value.
        /// </summary>
        private void textBoxPort_Leave(object sender, EventArgs e)
        {
            string str = textBoxPort.Text;
            int port = ValidatePortNumber(str);
            var isValid = port > 0;
            ShowTextValidation(textBoxPort, isValid, null);
            if (isValid)
            {
                _selectedDse.Port = port;
                SettingsChanged = true;
            }
        }

        /// <summary>
        /// Returns the port, or 0 for anything rejected: text that does not parse, a value outside
        /// 0 to 65535, or a port used by another entry (compared by Guid). An input of "0" also
        /// returns 0, which callers treat as invalid.
        /// </summary>
        private int ValidatePortNumber(string str)
        {
            // string value -> int
            if (!int.TryParse(str, out int toBeReturned))
            {
                return 0;
            }

            // value in valid port range
            if (toBeReturned < 0 || toBeReturned > 65535)
            {
                return 0;
            }

            // value not in use by another DSE
            lock (DataSourceEntries.LockObject)
            {
                foreach (DataSourceEntry dse in DataSourceEntries.List)
                {
                    if (toBeReturned == dse.Port)
                    {
                        if (dse.Guid != _selectedDse.Guid)
                        {
                            return 0;
                        }
                    }
                }
            }

            // value valid
            return toBeReturned;
        }

        private void textBoxPort_Enter(object sender, EventArgs e)
        {
        }

        //============================================
        // Protocol
        //============================================

        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index mapping must match the item order added in the constructor.
            switch (comboBoxProtocol.SelectedIndex)
            {
                case 0:
                    _selectedDse.Protocol = DataSourceEntry.ProtocolTypeEx.Tcp;
                    SettingsChanged = true;
                    break;
                case 1:
                    _selectedDse.Protocol = DataSourceEntry.ProtocolTypeEx.Udp;
                    SettingsChanged = true;
                    break;
                case 2:
                    _selectedDse.Protocol = DataSourceEntry.ProtocolTypeEx.Both;
                    SettingsChanged = true;
                    break;
            }
        }
        //============================================
        // Family
        //============================================

        private void comboBoxFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enables only the address boxes that apply; for example, index 1 (IPv6) disables the
            // IPv4 box and its label. A disabled box is still checked by
            // ValidateFieldsWhichMayBeIncomplete.
            switch (comboBoxFamily.SelectedIndex)
            {
                case 0:
                    _selectedDse.AddressFamily = DataSourceEntry.AddressFamilyEx.InterNetwork;
                    textBoxAllowedAddresses.Enabled = true;
                    labelIpv4.Enabled = true;
                    textBoxAllowedAddressesIpv6.Enabled = false;
                    labelIpv6.Enabled = false;
                    SettingsChanged = true;
                    break;
                case 1:
                    _selectedDse.AddressFamily = DataSourceEntry.AddressFamilyEx.InterNetworkV6;
                    textBoxAllowedAddresses.Enabled = false;
                    labelIpv4.Enabled = false;
                    textBoxAllowedAddressesIpv6.Enabled = true;
                    labelIpv6.Enabled = true;
                    SettingsChanged = true;
                    break;
                case 2:
                    _selectedDse.AddressFamily = DataSourceEntry.AddressFamilyEx.Both;
                    textBoxAllowedAddresses.Enabled = true;
                    labelIpv4.Enabled = true;
                    textBoxAllowedAddressesIpv6.Enabled = true;
                    labelIpv6.Enabled = true;
                    SettingsChanged = true;
                    break;
            }
        }

        //============================================
        // Separator
        //============================================

        private void textBoxSeparator_TextChanged(object sender, EventArgs e)
        {
            // Accepts a comma-separated list of decimal byte values 0 to 255, allowing a trailing
            // comma while typing. For example, "13,10," is accepted and remembered as "13,10",
            // while "256" or "a" reverts to the last accepted text.
            if (_skipNextCheck)
            {
                _skipNextCheck = false;
                return;
            }
            string str = textBoxSeparator.Text;
            string bNumber = @"([0-9]|[0-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])";
            string reNumberList = @"^(" + bNumber + @"(,|(," + bNumber + @"))*)$";

            int selStart = textBoxSeparator.SelectionStart;
            try
            {
                if (string.IsNullOrEmpty(str) || Regex.IsMatch(str, reNumberList))
                {
                    // The trailing comma is dropped here, so an undo restores the text without it.
                    _lastValidSeparator = str.TrimEnd(',');
                    _separatorChanged = true;
                }
                else
                {
                    // Undo last change
                    _skipNextCheck = true;
                    textBoxSeparator.Text = _lastValidSeparator;
                    textBoxSeparator.SelectionStart = selStart > 0 ? selStart - 1 : 0;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Converts the accepted text to the entry's byte array; for example, "13,10" becomes
        /// {13,10}, and empty text gives a zero-length array. Any piece that does not parse as a
        /// byte, such as an empty piece, is stored as 0.
        /// </summary>
        private void textBoxSeparator_Leave(object sender, EventArgs e)
        {
            if (_separatorChanged)
            {
                if (string.IsNullOrEmpty(_lastValidSeparator))
                {
                    _selectedDse.Separator = new byte[0];
                    SettingsChanged = true;
                    return;
                }
                var bytesStr = _lastValidSeparator.Split(new char[] { ',' });
                byte[] bytesBuf = new byte[bytesStr.Length];
                int idx = 0;
                foreach (string b in bytesStr)
                {
                    byte bVal;
                    if (byte.TryParse(b, out bVal))
                    {
                        bytesBuf[idx] = bVal;
                    }
                    else
                    {
                        bytesBuf[idx] = 0;
                    }
                    idx++;
                }
                _selectedDse.Separator = bytesBuf;
                SettingsChanged = true;
            }
        }

        private void textBoxSeparator_Enter(object sender, EventArgs e)
        {
        }

        //============================================
        // Allowed IpV4
        //============================================

        // A number 0 to 255
        private const string _IpV4Block = @"([0-9]|[0-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])";

        // A complete or incomplete number sequence which may or may not be seperated by a dot
        // The current char may be removed 
        private bool ValidateIncompleteListofIpv4Addresses(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }

            string br = "|";
            string dr = @"\.";
            string op = "(";
            string cp = ")";
            string dash = "-";
            string sep = "[;|\\s]+";

            string block = _IpV4Block;

            string ipv4_addr = op + block + br +
                               op + block + dash + cp + br +
                               op + block + dash + block + cp + cp;

            string ipv4_addr_list = op + ipv4_addr + br +
                                    ipv4_addr + dr + br +
                                    ipv4_addr + dr + ipv4_addr + br +
                                    ipv4_addr + dr + ipv4_addr + dr + br +
                                    ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + br +
                                    ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + dr + br +
                                    ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + cp;

            // One address list, then any number of separator runs, each optionally followed by
            // another list; trailing separators are therefore allowed, but a leading one is not.
            string reNumber = "^(" + ipv4_addr_list + op + sep + br + op + sep + ipv4_addr_list + cp + cp + @"*)$";

            return Regex.IsMatch(str, reNumber);
        }

        // A complete number sequence which possibly has to be formattted
        private bool ValidateCompletedListofIpv4Addresses(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }

            string br = "|";
            string dr = @"\.";
            string op = "(";
            string cp = ")";
            string dash = "-";
            string sep = "[;|\\s]+";

            string block = _IpV4Block;
            string block_range = block + dash + block;


            string ipv4_addr = op + block + br +
                               block_range + cp;

            string ipv4_addr_list = op + ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + dr + ipv4_addr + cp;

            string reNumber = "^(" + ipv4_addr_list + op + sep + br + op + sep + ipv4_addr_list + cp + cp + @"*)$";

            return Regex.IsMatch(str, reNumber);
        }

        private void textBoxAllowedAddresses_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks each keystroke in two stages. Text that matches the partial pattern becomes the
        /// undo target, and text that also matches the complete pattern is coloured valid and
        /// remembered as the final list. This handler never sets the invalid colour; only Leave
        /// does.
        /// </summary>
        private void textBoxAllowedAddresses_TextChanged(object sender, EventArgs e)
        {
            if (_skipNextCheck)
            {
                _skipNextCheck = false;
                return;
            }
            string str = textBoxAllowedAddresses.Text;
            int selStart = textBoxAllowedAddresses.SelectionStart;

            try
            {
                if (string.IsNullOrEmpty(str) || ValidateIncompleteListofIpv4Addresses(str))
                {
                    _allowedListChanged = true;
                    _lastValidAllowedListTmp = str;

                    if (ValidateCompletedListofIpv4Addresses(str))
                    {
                        ShowTextValidation(textBoxAllowedAddresses, true, null);
                        _lastValidAllowedListFinal = str;
                    }
                }
                else
                {
                    // Undo last change
                    _skipNextCheck = true;
                    textBoxAllowedAddresses.Text = _lastValidAllowedListTmp;
                    textBoxAllowedAddresses.SelectionStart = selStart > 0 ? selStart - 1 : 0;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string TrimIpList(string str)
        {
            string sep = "[;|\\s]+";
            Regex rep = new Regex(sep);

            var newStr = rep.Replace(str, ";\r\n");
            return newStr;
        }

        /// <summary>
        /// With a complete list, normalizes it, stores it in the entry and writes it back to the
        /// box. With an incomplete list, the entry keeps the last complete list while the box keeps
        /// the typed text, coloured invalid; switching entries is then refused by
        /// ValidateFieldsWhichMayBeIncomplete.
        /// </summary>
        private void textBoxAllowedAddresses_Leave(object sender, EventArgs e)
        {
            if (_allowedListChanged)
            {
                string str = textBoxAllowedAddresses.Text;
                int selStart = textBoxAllowedAddresses.SelectionStart;

                try
                {
                    if (string.IsNullOrEmpty(str) || ValidateCompletedListofIpv4Addresses(str))
                    {
                        _lastValidAllowedListFinal = TrimIpList(str);
                        _selectedDse.Allowed = _lastValidAllowedListFinal;
                        SettingsChanged = true;
                        ShowTextValidation(textBoxAllowedAddresses, true, _lastValidAllowedListFinal);
                    }
                    else
                    {
                        _selectedDse.Allowed = _lastValidAllowedListFinal;
                        SettingsChanged = true;
                        ShowTextValidation(textBoxAllowedAddresses, false, null);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        //============================================
        // Echo
        //============================================

        private void comboBoxEcho_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index mapping must match the item order added in the constructor.
            switch (comboBoxEcho.SelectedIndex)
            {
                case 0:
                    _selectedDse.Echo = DataSourceBase.EchoType.Statistics;
                    SettingsChanged = true;
                    break;
                case 1:
                    _selectedDse.Echo = DataSourceBase.EchoType.Full;
                    SettingsChanged = true;
                    break;
                case 2:
                    _selectedDse.Echo = DataSourceBase.EchoType.None;
                    SettingsChanged = true;
                    break;
            }
        }

        //============================================
        //============================================

        private void checkBoxChooseAll_CheckedChanged(object sender, EventArgs e)
        {
            RefreshEncodings();
        }

        /// <summary>
        /// Lists every installed encoding, or only the preset code pages plus the entry's current
        /// one, so the entry's own encoding can always be selected. Selecting it fires
        /// comboBoxEncoding_SelectedIndexChanged.
        /// </summary>
        private void RefreshEncodings()
        {
            var encs = Encoding.GetEncodings();
            comboBoxEncoding.Items.Clear();
            foreach (EncodingInfo info in encs)
            {
                if (checkBoxChooseAll.Checked)
                {
                    comboBoxEncoding.Items.Add(info);
                }
                else
                {
                    // The non-short-circuit '|' gives the same result here as '||'.
                    if (_selectedCodePages.Contains(info.CodePage) | _selectedDse.Encoding == info.CodePage)
                    {
                        comboBoxEncoding.Items.Add(info);
                    }
                }
                if (_selectedDse.Encoding == info.CodePage)
                {
                    comboBoxEncoding.SelectedItem = info;
                }
            }
        }

        private void comboBoxEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen code page into the entry.
            var encInfo = (EncodingInfo)comboBoxEncoding.SelectedItem;
            _selectedDse.Encoding = encInfo.CodePage;
            SettingsChanged = true;
        }

        private void checkBoxLog_CheckedChanged(object sender, EventArgs e)
        {
            _selectedDse.Log = checkBoxLog.Checked;
            SettingsChanged = true;
        }

        /// <summary>
        /// Restores factory defaults: the compatible entry gets the compatible defaults, and every
        /// other entry, including user-created ones, gets the international defaults. Name and Guid
        /// are kept. The controls are then reloaded and the encoding list goes back to the preset
        /// code pages.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Reset DSE with initial state
            DataSourceEntry des;
            if (_selectedDse.Guid == DataSourceEntries.GuidCompatible)
            {
                des = DataSourceEntries.FactoryCompatibleDataSourceEntry;
            }
            else
            {
                des = DataSourceEntries.FactoryInternationalDataSourceEntry;
            }

            _selectedDse.AddressFamily = des.AddressFamily;
            _selectedDse.Allowed = des.Allowed;
            _selectedDse.Allowed6 = des.Allowed6;
            _selectedDse.Echo = des.Echo;
            _selectedDse.Enabled = des.Enabled;
            _selectedDse.Encoding = des.Encoding;
            _selectedDse.Log = des.Log;
            _selectedDse.Port = des.Port;
            _selectedDse.Protocol = des.Protocol;
            _selectedDse.Separator = des.Separator;

            SettingsChanged = true;

            EntrySelected(_selectedDse);
            checkBoxChooseAll.Checked = false;
        }


        //============================================
        // New / Delete
        //============================================

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // Create a copy of ... (ISD => no artefacts from compatibility mode)
            DataSourceEntry newDse = new DataSourceEntry(DataSourceEntries.FactoryInternationalDataSourceEntry);
           
            // Unique guid,name,port
            newDse.Guid = Guid.NewGuid();
            string newName = Resources.GeOptionsDialogNewDataSource;

            bool valid = false;
            string potentialnewName = string.Empty;
            string finalnewName = potentialnewName;
            lock (DataSourceEntries.LockObject)
            {
                for (int i = 1; i < 1000; i++)
                {
                    potentialnewName = String.Format("{0}_{1}", newName, i);
                    valid = true;
                    foreach (DataSourceEntry dse in DataSourceEntries.List)
                    {
                        // Case-sensitive comparison, the same as in ValidateDataSourceEntryName.
                        if (dse.Name.Equals(potentialnewName))
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        finalnewName = potentialnewName;
                        break;
                    }
                }

                for (int i = 1238; i < 1238 + 1000; i++)
                {
                    valid = true;
                    foreach (DataSourceEntry dse in DataSourceEntries.List)
                    {
                        if (dse.Port == i)
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        newDse.Port = i;
                        break;
                    }
                }
                newDse.Name = finalnewName;
                
                // Add to List
                DataSourceEntries.List.Add(newDse);
            }

            // Select entry
            EntrySelected(newDse);
            RefreshDataSourceList();
            SettingsChanged = true;
        }

        /// <summary>
        /// Counts the generic event items whose "DataSource" property parses to this entry's Guid
        /// and asks for confirmation if any exist. It then removes the entry and selects the entry
        /// just before it in the list.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            List<Item> itemCfgs =
                Configuration.Instance.GetItemConfigurations(GenericEventsDefinition.GenericEventsPluginId,
                    null, GenericEventsDefinition.GenericEventsKind);
            StringBuilder sb = new StringBuilder();
            int num = 0;
            // Check whether used by any configured generic event
            foreach (Item item in itemCfgs)
            {
                string guid = item.Properties.ContainsKey("DataSource") ? item.Properties["DataSource"] : null;
                if (guid != null)
                {
                    // DataSourceEntry is not null
                    Guid dataSourceEntryGuid;
                    if (Guid.TryParse(guid, out dataSourceEntryGuid))
                    {
                        // DataSourceEntry is of type Guid
                        if (dataSourceEntryGuid == _selectedDse.Guid)
                        {
                            // a configured generic event is associated with this data source 
                            num++;
                            // Names up to 16 items, then adds a single "..." line; for example,
                            // with 20 items the message gives the count 20, 16 names and "...".
                            if (num < 17)
                            {
                                sb.Append("\r\n");
                                sb.Append(item.Name);
                            }
                            else if (num == 17)
                            {
                                sb.Append("\r\n...");
                            }
                        }
                    }
                }
            }

            // Ask Confirmation
            if (num > 0)
            {
                StringBuilder sbMessage = new StringBuilder();
                sbMessage.Append(string.Format(Resources.DataSourceInUse, num));
                sbMessage.Append("\r\n");
                sbMessage.Append(sb);
                var result = MessageBox.Show(sbMessage.ToString(), Resources.GenericEvents_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }

            lock (DataSourceEntries.LockObject)
            {
                // Delete DSE
                int index = 0;
                // Finds the entry's position by reference, before removing it.
                foreach (DataSourceEntry dse in DataSourceEntries.List)
                {
                    if (dse == _selectedDse)
                    {
                        break;
                    }
                    index++;
                }

                DataSourceEntries.List.Remove(_selectedDse);
                EntrySelected(DataSourceEntries.List[index - 1]);
            }

            RefreshDataSourceList();
            SettingsChanged = true;
            
        }

        #endregion Data Sources
        //============================================
        // Allowed IPv6
        //============================================

        private void textBoxAllowedAddressesIpv6_TextChanged(object sender, EventArgs e)
        {
            // IPv6 counterpart of textBoxAllowedAddresses_TextChanged, using the same two-stage
            // check and undo.
            if (_skipNextCheck)
            {
                _skipNextCheck = false;
                return;
            }
            string str = textBoxAllowedAddressesIpv6.Text;
            int selStart = textBoxAllowedAddressesIpv6.SelectionStart;

            try
            {
                if (string.IsNullOrEmpty(str) || ValidateIncompleteListofIpv6Addresses(str))
                {
                    _allowedListChanged6 = true;
                    _lastValidAllowedListTmp6 = str;

                    if (ValidateCompletedListofIpv6Addresses(str))
                    {
                        ShowTextValidation(textBoxAllowedAddressesIpv6, true, null);
                        _lastValidAllowedListFinal6 = str;
                    }
                }
                else
                {
                    // Undo last change
                    _skipNextCheck = true;
                    textBoxAllowedAddressesIpv6.Text = _lastValidAllowedListTmp6;
                    textBoxAllowedAddressesIpv6.SelectionStart = selStart > 0 ? selStart - 1 : 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// IPv6 counterpart of textBoxAllowedAddresses_Leave.
        /// </summary>
        private void textBoxAllowedAddressesIpv6_Leave(object sender, EventArgs e)
        {
            if (_allowedListChanged6)
            {
                string str = textBoxAllowedAddressesIpv6.Text;
                int selStart = textBoxAllowedAddressesIpv6.SelectionStart;

                try
                {
                    if (string.IsNullOrEmpty(str) || ValidateCompletedListofIpv6Addresses(str))
                    {
                        _lastValidAllowedListFinal6 = TrimIpList(str);
                        _selectedDse.Allowed6 = _lastValidAllowedListFinal6;
                        SettingsChanged = true;
                        ShowTextValidation(textBoxAllowedAddressesIpv6, true, _lastValidAllowedListFinal6);
                    }
                    else
                    {
                        _selectedDse.Allowed6 = _lastValidAllowedListFinal6;
                        SettingsChanged = true;
                        ShowTextValidation(textBoxAllowedAddressesIpv6, false, null);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void textBoxAllowedAddressesIpv6_Enter(object sender, EventArgs e)
        {
        }

        //============================================
        // IPv4 and IPv6 address validation
        //============================================ 

        // Called to check if we are allowed to move to another DSE. Valid addresses needed. Show MB if not.
        public bool ValidateFieldsWhichMayBeIncomplete()
        {
            // Checks both boxes against the complete patterns, whether or not they are enabled;
            // empty text passes. Shows an error box and returns false on the first failure.
            if (!ValidateCompletedListofIpv4Addresses(textBoxAllowedAddresses.Text))
            {
                MessageBox.Show(Resources.InvalidIPv4Address, Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!ValidateCompletedListofIpv6Addresses(textBoxAllowedAddressesIpv6.Text))
            {
                MessageBox.Show(Resources.InvalidIPv6Address, Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private bool ValidateIncompleteListofIpv6Addresses(string str)
        {
            return ValidateListofIpv6Addresses(str, false);
        }

        private bool ValidateCompletedListofIpv6Addresses(string str)
        {
            return ValidateListofIpv6Addresses(str, true);
        }

        // Checks for invalid groups, which are not seperated by : or ::
        // Does not check global structure (global ::)
        private bool ValidateListofIpv6Addresses(string str, bool complete)
        {
            // Splits the text into addresses at ';', '|' or whitespace and checks the groups of
            // each one. In complete mode every group after the first must have 1 to 4 hex digits,
            // so "fe80::1" passes while "1:::2" fails on its empty group. A leading empty group
            // lets "::1" pass.
            if (string.IsNullOrEmpty(str))
                return true;

            // '$' is used internally to mark "::", so it must not already be in the input.
            if (str.Contains('$'))
                return false;

            // Allow ; or white space to be a seperator
            Regex rep = new Regex("[;|\\s]+");
            string strTmp = rep.Replace(str, ";");

            // Mask :: with $
            rep = new Regex("::");
            strTmp = rep.Replace(strTmp, @"$");

            // Seperate into address entries
            var ipsTotal = strTmp.Split(new char[] { ';' });

            foreach (string ips in ipsTotal)
            {
                string[] address = ips.Split(new char[] { '$' });
                // More than one "::" in a single address is rejected.
                if (address.Length > 2)
                    return false;

                // Only 8 groups of numbers in total!
                int groupnumber = 0;
                // Reset for each address, so only that address's first group may be empty in
                // complete mode.
                bool first = true;
                foreach (string addressPart in address)
                {
                    string[] groups = addressPart.Split(new char[] { ':' });
                    foreach (string g in groups)
                    {
                        // Brackets around a group are removed before it is checked.
                        string gg = g.TrimStart(new char[] { '[' });
                        gg = gg.TrimEnd(new char[] { ']' });

                        // Each group may hold only hex digits and '-'.
                        if (Regex.IsMatch(gg, "[^0-9A-Fa-f-]"))
                            return false;


                        // Split range according dash
                        string[] range = gg.Split(new char[] { '-' });
                        // A group may be a range with at most one dash, such as "1-ff".
                        if (range.Length > 2)
                            return false;

                        foreach (string ran in range)
                        {
                            if (complete && !first)
                            {
                                if (ran.Length >= 1 && ran.Length <= 4)
                                {
                                    // ok
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                if (ran.Length > 4)
                                    return false;
                            }
                            first = false;

                            if (Regex.IsMatch(ran, "[^0-9A-Fa-f]"))
                                return false;
                        }

                        groupnumber++;
                    }
                }
                // Groups from both sides of "::" are counted together, so "1:2:3:4:5:6:7:8:9" (9
                // groups) is rejected.
                if (groupnumber > 8)
                    return false;
            }
            return true;
        }
    }
}
