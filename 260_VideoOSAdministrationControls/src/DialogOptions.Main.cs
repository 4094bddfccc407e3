using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Configuration;
using VideoOS.LogServer.Communication.LogConfiguration;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The state of the options dialog: the system settings it edits, the codecs of the AVI page,
    /// the settings of each server log and the evidence lock options.
    /// </summary>
    public partial class DialogOptions
    {
        /// <summary>
        /// The longest audit log retention that the dialog accepts without asking.
        /// </summary>
        private const int MaxAuditLogRetentionDays = 365;

        /// <summary>
        /// The server logs whose settings the log tab shows, as their tree nodes name them.
        /// </summary>
        private readonly string[] _logNames = { "System", "Audit", "Rule" };

        private readonly Hashtable _logSettings = new Hashtable();
        private SystemSettings _settings;
        private AviCodec64 _codec;
        private List<AviCodec64> _codecList = new List<AviCodec64>();
        private bool _compressorsLoaded;
        private Thread _getCompressorsThread;
        private ILogConfigurationHandler _logServerConfigurationHandler;
        private LogRetentions _originalLogRetentions;
        private bool _originalDisableLegacySecurity;
        private int _listViewOptionsSelectedItemIndex;

        public DialogOptions()
        {
            InitializeComponent();
            foreach (LogLevel level in new[] { LogLevel.Info, LogLevel.Warning, LogLevel.Error })
                cmbLogLevel.Items.Add(level);
        }

        #region Evidence lock options

        /// <summary>
        /// Adds a retention time to the option (the selected one when none is given), or takes it
        /// away.
        /// </summary>
        private void UpdateOption(RetentionTime time, bool add, RetentionTimeOption option)
        {
            if (option == null && _listViewOptionsSelectedItemIndex < listViewOptions.Items.Count)
                option = GetRetentionTimeOptionFromItem(listViewOptions.Items[_listViewOptionsSelectedItemIndex]);
            if (option == null || time == null)
                return;
            if (add)
                option.RetentionTimes.Add(time);
            else
                option.RetentionTimes.Remove(time);
        }

        private void AddOptionToList(RetentionTimeOption option)
        {
            listViewOptions.Items.Add(new ListViewItem(option.Name) { Tag = option });
        }

        /// <summary>
        /// The name followed by the first number from <paramref name="number"/> on that no option
        /// has yet.
        /// </summary>
        private string GetNewName(string name, int number)
        {
            string newName = string.Format(CultureInfo.CurrentCulture, "{0} {1}", name, number);
            foreach (ListViewItem item in listViewOptions.Items)
            {
                if (string.Equals(item.Text, newName, StringComparison.CurrentCultureIgnoreCase))
                    return GetNewName(name, number + 1);
            }
            return newName;
        }

        /// <summary>
        /// The selected option's name goes to the name box and its retention times to their list.
        /// </summary>
        private void listViewOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewOptions.SelectedItems.Count == 0)
                return;
            _listViewOptionsSelectedItemIndex = listViewOptions.SelectedItems[0].Index;
            RetentionTimeOption option = GetRetentionTimeOptionFromItem(listViewOptions.SelectedItems[0]);
            textBoxOptionName.Text = option.Name;
            listViewTimes.Items.Clear();
            foreach (RetentionTime time in option.RetentionTimes)
            {
                listViewTimes.Items.Add(new ListViewItem(RetentionOptionsXmlManager.GetOptionTimeDisplayName(time.Option, time.Unit)) { Tag = time });
            }
        }

        /// <summary>
        /// A name typed for the selected option renames it; an empty one is not taken.
        /// </summary>
        private void textBoxOptionName_Leave(object sender, EventArgs e)
        {
            string name = textBoxOptionName.Text.Trim();
            if (name.Length == 0 || _listViewOptionsSelectedItemIndex >= listViewOptions.Items.Count)
                return;
            ListViewItem item = listViewOptions.Items[_listViewOptionsSelectedItemIndex];
            GetRetentionTimeOptionFromItem(item).Name = name;
            item.Text = name;
        }

        #endregion

        #region Log settings

        /// <summary>
        /// Shows the settings of the log whose node was selected.
        /// </summary>
        private void treeLogs_AfterSelect(object sender, SelectEventArgs e)
        {
            LogSettings settings = e.NewSelections.Count > 0 && e.NewSelections[0].Tag is string
                ? _logSettings[(string)e.NewSelections[0].Tag] as LogSettings
                : null;
            grLogSettings.Enabled = settings != null;
            if (settings == null)
                return;
            chkEnabled.Enabled = settings.CanBeDisabled;
            chkEnabled.Checked = settings.Enabled;
            cmbLogLevel.Enabled = settings.CanUseLogLevels;
            cmbLogLevel.SelectedItem = settings.LogLevel;
            txtDaysToKeep.Value = settings.DaysToKeep;
            chkUserAccessLogging.Visible = lblPlaybackSeqLength.Visible = lblSecounds.Visible = txtPlaybackSequenceLength.Visible =
                txtFramesBeforeLogging.Visible = lblFramesBeforeLogging.Visible = lblRecords.Visible = settings.ShowUserAccessLogging;
            chkUserAccessLogging.Checked = settings.EnableUserAccessLogging;
            txtPlaybackSequenceLength.Value = settings.PlaybackSequenceSizeInSec;
            txtFramesBeforeLogging.Value = settings.LogAuditPlaybackFramesBeforeLogging;
        }

        private void cmbLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count == 0 || !(cmbLogLevel.SelectedItem is LogLevel))
                return;
            LogSettings settings = _logSettings[treeLogs.SelectedNodes[0].Tag as string ?? string.Empty] as LogSettings;
            if (settings != null)
                settings.LogLevel = (LogLevel)cmbLogLevel.SelectedItem;
        }

        #endregion
    }

    /// <summary>
    /// The settings of one server log as the log tab edits them.
    /// </summary>
    internal class LogSettings
    {
        public bool Enabled { get; set; }

        public bool CanBeDisabled { get; set; }

        public bool CanUseLogLevels { get; set; }

        public LogLevel LogLevel { get; set; } = LogLevel.Info;

        public long DaysToKeep { get; set; }

        /// <summary>Only the audit log logs the users' access.</summary>
        public bool ShowUserAccessLogging { get; set; }

        public bool EnableUserAccessLogging { get; set; }

        public long LogAuditPlaybackFramesBeforeLogging { get; set; }

        public long PlaybackSequenceSizeInSec { get; set; }
    }

    /// <summary>
    /// A kind of retention time in the evidence lock page's list, shown by its text.
    /// </summary>
    internal class EvidenceLockComboBoxItem
    {
        public EvidenceLockComboBoxItem(OptionType optionType, string text)
        {
            OptionType = optionType;
            Text = text;
        }

        public OptionType OptionType { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
