/*
 * Lets the user edit five general settings, namely four day counts held in text boxes and a trace
 * flag held in a check box. FillContent keeps the given settings as a baseline and copies its
 * values into the controls. Settings builds a new item from whatever the controls hold now.
 * IsChanged compares the controls against the baseline, so FillContent must run before IsChanged
 * is read. The key and leave handlers keep each day box limited to digits.
 */
using System;
using System.Windows.Forms;
using VideoOS.Platform.Admin;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public partial class GeneralSettingsOptionsDialogUserControl : ToolsOptionsDialogUserControl
    {
        #region Private fields

        /// <summary>
        /// Baseline set by FillContent and read by IsChanged; it stays null until FillContent runs.
        /// </summary>
        private GeneralSettingsItem _initialSettings;

        #endregion

        #region Constructors

        public GeneralSettingsOptionsDialogUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Private properties

        private int DaysToKeepClosed
        {
            get
            {
                int days;
                // TryParse leaves days at 0 when the text does not parse, so empty text reads as
                // 0.
                int.TryParse(textBoxAlarmClosed.Text, out days);
                return days;
            }
            set
            {
                textBoxAlarmClosed.Text = value.ToString();
            }
        }

        private int DaysToKeepOther
        {
            get
            {
                int days;
                int.TryParse(textBoxAlarmDays.Text, out days);
                return days;
            }
            set
            {
                textBoxAlarmDays.Text = value.ToString();
            }
        }

        private int DaysToKeepEvents
        {
            get
            {
                int days;
                int.TryParse(textBoxEventDays.Text, out days);
                return days;
            }
            set
            {
                textBoxEventDays.Text = value.ToString();
            }
        }

        private int DaysToKeepLogs
        {
            get
            {
                int days;
                int.TryParse(textBoxLogDays.Text, out days);
                return days;
            }
            set
            {
                textBoxLogDays.Text = value.ToString();
            }
        }

        private bool Trace
        {
            get
            {
                return checkBoxTrace.Checked;
            }
            set
            {
                checkBoxTrace.Checked = value;
            }
        }

        #endregion

        #region Public properties

        public bool IsChanged
        {
            get
            {
                // True as soon as any one control differs from the baseline. For example, changing
                // only the check box is enough.
                return _initialSettings.DaysToKeepClosed != DaysToKeepClosed
                    || _initialSettings.DaysToKeepEvents != DaysToKeepEvents
                    || _initialSettings.DaysToKeepLogs != DaysToKeepLogs
                    || _initialSettings.DaysToKeepOther != DaysToKeepOther
                    || _initialSettings.Trace != Trace;
            }
        }

        #endregion

        #region Internal methods

        internal void FillContent(GeneralSettingsItem settings)
        {
            // The reference is kept as passed, so IsChanged compares against this same object.
            _initialSettings = settings;
            DaysToKeepClosed = settings.DaysToKeepClosed;
            DaysToKeepOther = settings.DaysToKeepOther;
            DaysToKeepEvents = settings.DaysToKeepEvents;
            DaysToKeepLogs = settings.DaysToKeepLogs;
            Trace = settings.Trace;
            // Enabled is set here, after the controls have been filled.
            Enabled = true;
        }

        internal GeneralSettingsItem Settings()
        {
            return new GeneralSettingsItem(new VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings
            {
                DaysToKeepClosed = DaysToKeepClosed,
                DaysToKeepOther = DaysToKeepOther,
                DaysToKeepEvents = DaysToKeepEvents,
                DaysToKeepLogs = DaysToKeepLogs,
                Trace = Trace
            });
        }

        #endregion

        #region Private methods

        private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters below 32 are control keys such as backspace (8), and they pass through so
            // editing still works. Any other key must be a digit, so 'a' (97) is rejected.
            if (e.KeyChar > 31)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                    e.Handled = true;
            }
        }

        private void NumericTextBox_Leave(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Leading zeros are dropped, so "007" becomes "7", and "000" becomes empty and is
                // then reset to "0".
                textBox.Text = textBox.Text.TrimStart('0');
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.Text = "0";
                    return;
                }
                // Text longer than five digits is capped, so "123456" becomes "99999".
                if (textBox.Text.Length > 5)
                    textBox.Text = "99999";
            }
        }

        #endregion
    }
}
