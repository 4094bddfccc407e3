using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Client;
using System;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmOptions;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmOptions
{
    /// <summary>
    /// Options dialog plugin for the alarm list view
    /// </summary>
    public class AlarmOptionsDialogPlugin : OptionsDialogPlugin
    {
        internal static readonly Guid AlarmOptionsDialogPluginId = new Guid("4EAC5101-21F2-471D-B019-C02C0C6A9D59");
        private AlarmOptionsDialogUserControl _userControl;

        /// <summary>
        /// <see cref="AlarmOptionsDialogPlugin"/> Closed. Save any internal state information that you want preserved for next time Options Dialog is opened.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Called when the Options dialog plugin will be shown. Create your option user control and load options from the stored properties.
        /// </summary>
        /// <returns>User control to be shown in options dialog plugin page</returns>
        public override VideoOS.Platform.Client.OptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new AlarmOptionsDialogUserControl();

            // When no stored properties load, the control keeps its own default for sound
            // notifications.
            if (LoadProperties(true))
            {
                // The setting is stored as text; Convert.ToBoolean throws on text other than
                // "True" or "False", and a missing value gives false.
                bool playSound = System.Convert.ToBoolean(GetProperty(AlarmOptionConstants.SoundNotificationProperty));
                _userControl.PlaySoundNotifications = playSound;
            }
            return _userControl;
        }

        /// <summary>
        /// AlarmOptionsDialogPlugin id
        /// </summary>
        public override Guid Id
        {
            get { return AlarmOptionsDialogPluginId; }
        }

        /// <summary>
        /// <see cref="AlarmOptionsDialogPlugin"/> Init.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Name of this AlarmOptionsDialogPlugin
        /// </summary>
        public override string Name
        {
            get { return StringResources.OptionsAlarm; }
        }

        /// <summary>
        /// User pressed OK and validation has succeeded - save option values, if not stored in the user control.
        /// </summary>
        /// <returns>True if saved</returns>
        public override bool SaveChanges()
        {
            if (_userControl != null)
            {
                // Written as "True" or "False" so that GenerateUserControl can read it back with
                // Convert.ToBoolean.
                string soundNotification = System.Convert.ToString(_userControl.PlaySoundNotifications);
                SetProperty(AlarmOptionConstants.SoundNotificationProperty, soundNotification);

                bool result =  SaveProperties(true);
                // Posted even when saving failed, so listeners reload the setting on every OK.
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(AlarmOptionConstants.PropertiesUpdated), null, null);

                return result;
            }
            // With no page created there is nothing to save, so this counts as success.
            return true;
        }

        /// <summary>
        /// Display the help applicable to this Plugin
        /// </summary>
        /// <returns>True if help information was displayed</returns>
        public override bool ShowHelp()
        {
            // The user control is passed as the owner of the help display; it is null if the page
            // was never generated.
            ClientControl.Instance.ShowHelp(_userControl, 637);
            return true;
        }
    }
}
