using System;

namespace VideoOS.Event.PlatformPlugin.Client
{
    using VideoOS.Platform.Client;
    using VideoOS.Platform;
    using VideoOS.Platform.Messaging;

    public class AlarmOptionsDialogPlugin : OptionsDialogPlugin
    {
        /// <summary>
        /// Fixed identity of this options page; Id returns it, so it must stay stable.
        /// </summary>
        internal static readonly Guid AlarmOptionsDialogPluginId = new Guid("4EAC5101-21F2-471D-B019-C02C0C6A9D59");

        private AlarmOptionsDialogUserControl _userControl;

        #region OptionsDialogPlugin methods

        /// <summary>
        /// The plugin gets this call when it needs to close down the user control.
        /// </summary>
        public override void Close()
        {

        }

        /// <summary>
        /// Generate user control needed for the options dialog
        /// </summary>
        /// <returns>The user control to be show as a part of the options dialog</returns>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // A new control is made on every call, and SaveChanges reads from the most recent one.
            _userControl = new AlarmOptionsDialogUserControl();

            // If loading fails, the control keeps its default and the stored property is not read.
            bool loadOk = LoadProperties(true);
            if (loadOk)
            {
                string propertyValue = GetProperty(AlarmOptionConstants.SoundNotificationProperty);
                // Convert.ToBoolean returns false for null and throws FormatException for text
                // other than "True" or "False" in any case.
                bool playSoundNotifications = System.Convert.ToBoolean(propertyValue);
                _userControl.PlaySoundNotifications = playSoundNotifications;
            }
            return _userControl;
        }

        /// <summary>
        /// Gets the ID of the Alarm Options Dialog Plugin. 
        /// </summary>
        public override Guid Id
        {
            get { return AlarmOptionsDialogPluginId; }
        }


        /// <summary>
        /// The plugin gets this call at start up to let the plugin initialize.
        /// </summary>
        public override void Init()
        {

        }
        /// <summary>
        /// Gets the  name of the Alarm Options Dialog Plugin. 
        /// </summary>
        public override string Name
        {
            get { return Resources.Strings.StringResources.OptionsAlarm; }
        }


        /// <summary>
        /// This indicates if the user has made changes. The plugin purpose is to save the changes.
        /// </summary>
        /// <returns>Value indicating success.</returns>
        public override bool SaveChanges()
        {
            if (_userControl != null)
            {
                // Convert.ToString of a bool gives "True" or "False", the same text that
                // GenerateUserControl reads back with Convert.ToBoolean.
                string userPropertyValue = System.Convert.ToString(_userControl.PlaySoundNotifications);
                SetProperty(AlarmOptionConstants.SoundNotificationProperty, userPropertyValue);
                bool saveOk = SaveProperties(true);

                // Listeners are told the properties changed even when saving returned false.
                EnvironmentManager.Instance.PostMessage(new Message(AlarmOptionConstants.PropertiesUpdated));

                return saveOk;
            }

            // If no control was ever generated there is nothing to save, and that counts as
            // success.
            return true;
        }

        public override bool ShowHelp()
        {
            // Opens a fixed help topic, with the options control as the owner.
            VideoOS.Platform.ClientControl.Instance.ShowHelp(_userControl, 427);
            return true;
        }
        #endregion
    }
}
