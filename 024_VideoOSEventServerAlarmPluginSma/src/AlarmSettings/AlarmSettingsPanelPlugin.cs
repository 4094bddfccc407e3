/*
 * Builds the alarm page of the settings dialog from the user's saved private options and writes it
 * back when the dialog saves. GenerateUserControl loads the stored options, reads the server
 * profile setting, and creates the controls. TrySaveChanges validates the offset, stores every
 * value as a string property, saves the options, and then posts the change message. _playSound
 * doubles as a marker that the page is open, which links the two methods.
 */
using System;
using System.Windows.Controls;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using Strings = VideoOS.EventServer.AlarmPlugin.SmartClient.resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings
{
    /// <summary>
    /// The alarm page of the Smart Client's settings: sound and desktop notifications, preview of
    /// the most recent alarm and the preview offset. The choices are kept as the user's private
    /// options under AlarmOptionsDialogPluginId, where the notifiers and views read them, and a
    /// "AlarmSettingsPanelPlugin.PropertiesUpdated" message tells them of a change.
    /// </summary>
    public class AlarmSettingsPanelPlugin : SettingsPanelPlugin
    {
        /// <summary>
        /// A fixed id, so the saved options can be found again by any code that reads them under
        /// the same id.
        /// </summary>
        internal static readonly Guid AlarmOptionsDialogPluginId = new Guid("4EAC5101-21F2-471D-B019-C02C0C6A9D59");
        private CheckBox _playSound;
        private CheckBox _desktopNotifications;
        private CheckBox _followServer;
        private CheckBox _previewMostRecentAlarm;
        private TextBox _previewOffset;

        public override Guid Id => AlarmOptionsDialogPluginId;

        public override string Title => Strings.AlarmSettingsPanelNotificationsHeader;

        public override void Init()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// A desktop notification setting that the server's profile locks cannot be changed here.
        /// </summary>
        public override UserControl GenerateUserControl()
        {
            // Loaded before the controls are built, so Read and GetProperty see the saved values;
            // with no saved node, every control falls back to its default.
            var node = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(AlarmOptionsDialogPluginId, true);
            if (node != null)
            {
                Deserialize(node);
            }
            var serverSetting = new AlarmSettingsSCSetting(ClientControl.Instance.GetSmartClientProfileSetting(AlarmNotifyManager.AlarmManagerEnableDesktopNotificationsSettingKey));
            _playSound = new CheckBox { Content = Strings.AlarmSettingsPanelPlaySoundNotificationCheckBox, IsChecked = Read("SoundNotification", false) };
            // Can be changed only when the server offers the setting and does not lock it.
            _followServer = new CheckBox { Content = Strings.AlarmSettingsPanelFollowServerCheckBox, IsChecked = Read("DisplayDesktopNotificationsFollowServer", serverSetting.FollowServer), IsEnabled = serverSetting.AvailableOnServer && !serverSetting.Locked };
            // When locked, the server's value is shown and the box is disabled, ignoring the
            // user's stored choice.
            _desktopNotifications = new CheckBox { Content = Strings.AlarmSettingsPanelDisplayAlarmDesktopNotificationCheckBox, IsChecked = serverSetting.Locked ? serverSetting.ServerValue : Read("DisplayDesktopNotifications", false), IsEnabled = !serverSetting.Locked };
            _previewMostRecentAlarm = new CheckBox { Content = Strings.PreviewMostRecentAlarm, IsChecked = Read("PreviewMostRecentAlarmNotification", false) };
            // A missing offset is shown as "0".
            _previewOffset = new TextBox { Text = GetProperty("AlarmPreviewOffset") ?? "0" };
            var panel = new StackPanel();
            foreach (Control control in new Control[] { _playSound, _desktopNotifications, _followServer, _previewMostRecentAlarm, new Label { Content = Strings.AlarmPreviewOffset }, _previewOffset })
            {
                panel.Children.Add(control);
            }
            return new UserControl { Content = panel };
        }

        /// <summary>
        /// Only _playSound is cleared, because TrySaveChanges tests just that field to know whether
        /// the page is open.
        /// </summary>
        public override void CloseUserControl()
        {
            _playSound = null;
        }

        /// <summary>
        /// The preview offset must be a whole number of seconds.
        /// </summary>
        public override bool TrySaveChanges(out string errorMessage)
        {
            errorMessage = null;
            // The page was never opened or has been closed: there is nothing to save, so this
            // counts as success.
            if (_playSound == null)
            {
                return true;
            }
            // Text such as "2.5", "abc" or an empty box fails, and then nothing at all is written.
            if (!int.TryParse(_previewOffset.Text, out int offset))
            {
                errorMessage = Strings.AlarmPreviewOffset;
                return false;
            }
            // bool.ToString gives "True" or "False", which Read parses back with bool.TryParse.
            SetProperty("SoundNotification", (_playSound.IsChecked == true).ToString());
            SetProperty("DisplayDesktopNotifications", (_desktopNotifications.IsChecked == true).ToString());
            SetProperty("DisplayDesktopNotificationsFollowServer", (_followServer.IsChecked == true).ToString());
            SetProperty("PreviewMostRecentAlarmNotification", (_previewMostRecentAlarm.IsChecked == true).ToString());
            SetProperty("AlarmPreviewOffset", offset.ToString());
            // Saved before the message is posted, so listeners that reread the options see the new
            // values.
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(AlarmOptionsDialogPluginId, true, SerializeToXmlNode());
            EnvironmentManager.Instance.PostMessage(new Message("AlarmSettingsPanelPlugin.PropertiesUpdated")
            {
                Data = new AlarmSettingsValues { SelectMostRecentAlarm = _previewMostRecentAlarm.IsChecked == true }
            });
            return true;
        }

        /// <summary>
        /// A missing or unparsable property gives the default; for example, "yes" reads as
        /// defaultValue.
        /// </summary>
        private bool Read(string key, bool defaultValue)
        {
            return bool.TryParse(GetProperty(key), out bool value) ? value : defaultValue;
        }
    }
}
