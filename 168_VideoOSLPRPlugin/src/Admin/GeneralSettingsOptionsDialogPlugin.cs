/*
 * Options page for how long LPR events are kept, shown as a number of days between 1 and 3650.
 * Init registers the LPR provider with event retention and, if the page already exists, loads the
 * stored value into it. SaveChanges stores the value and then passes it on to event retention.
 * Without a generated page, the value is neither loaded nor saved.
 */
using System;
using System.Windows.Forms;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform.Admin;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// The LPR page of the admin client's options: how many days LPR events are kept. Saving it
    /// stores the value for the event server's LPR events and reports it to the event server's
    /// event retention under the LPR provider.
    /// </summary>
    public class GeneralSettingsOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        private GeneralSettingsOptionsDialogUserControl _userControl;

        public override Guid Id => LPRPluginDefinition.GeneralSettingsOptionsDialogPluginId;

        public override string Name => Strings.GeneralSettingsOptionsDialogPluginName;

        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new GeneralSettingsOptionsDialogUserControl();
            return _userControl;
        }

        public override void Init()
        {
            EventRetentionUpdateWrapper.RegisterProvider();
            // The stored value is read only when GenerateUserControl ran before Init; otherwise
            // the box keeps its starting value.
            if (_userControl != null)
            {
                _userControl.DaysToKeepLPREvents = GeneralSettingsManager.ReadDaysToKeepLPREvents();
            }
        }

        public override void Close()
        {
        }

        public override bool SaveChanges()
        {
            if (_userControl == null)
            {
                // With no page there is nothing to save, which still counts as success.
                return true;
            }

            GeneralSettingsManager.SaveDaysToKeepLPREvents(_userControl.DaysToKeepLPREvents);
            // Runs after the value is stored, so retention receives the same number; the second
            // argument is passed as null here.
            EventRetentionUpdateWrapper.SetRetentionValue(_userControl.DaysToKeepLPREvents, null);
            return true;
        }

        private sealed class GeneralSettingsOptionsDialogUserControl : ToolsOptionsDialogUserControl
        {
            private readonly NumericUpDown _daysToKeepLPREventsNumericUpDown = new NumericUpDown { Minimum = 1, Maximum = 3650, Left = 8, Top = 28 };

            public GeneralSettingsOptionsDialogUserControl()
            {
                Controls.Add(new Label { Text = "Days to keep LPR events:", AutoSize = true, Left = 8, Top = 8 });
                Controls.Add(_daysToKeepLPREventsNumericUpDown);
            }

            public int DaysToKeepLPREvents
            {
                get => (int)_daysToKeepLPREventsNumericUpDown.Value;
                // Clamped because NumericUpDown throws when Value falls outside its range. For
                // example, 0 becomes 1 and 5000 becomes 3650.
                set => _daysToKeepLPREventsNumericUpDown.Value = Math.Max(_daysToKeepLPREventsNumericUpDown.Minimum, Math.Min(_daysToKeepLPREventsNumericUpDown.Maximum, value));
            }
        }
    }
}
