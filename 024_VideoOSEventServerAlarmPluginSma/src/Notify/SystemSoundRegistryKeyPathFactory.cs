/*
 * Maps each of the five system sound notification GUIDs to the registry path of that sound in the
 * current scheme, relative to the current-user hive. AlarmSystemSoundPlayer opens that path to
 * find the WAV file. The second constructor uses a map the caller supplies instead.
 */
using System;
using System.Collections.Generic;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public class SystemSoundRegistryKeyPathFactory : ISystemSoundRetriever
    {
        #region Constructors
        public SystemSoundRegistryKeyPathFactory()
        {
            // For example, the Hand entry becomes
            // AppEvents\Schemes\Apps\.Default\SystemHand\.Current.
            _registryKeyPaths = new Dictionary<Guid, string>
            {
                { Constants.SoundNotification_Asterisk, SoundRegistryPath + @"\" + AsteriskSoundRegistry + @"\.Current" },
                { Constants.SoundNotification_Beep, SoundRegistryPath + @"\" + BeepSoundRegistry + @"\.Current" },
                { Constants.SoundNotification_Exclamation, SoundRegistryPath + @"\" + ExclamationSoundRegistry + @"\.Current" },
                { Constants.SoundNotification_Hand, SoundRegistryPath + @"\" + HandSoundRegistry + @"\.Current" },
                { Constants.SoundNotification_Question, SoundRegistryPath + @"\" + QuestionSoundRegistry + @"\.Current" }
            };
        }

        public SystemSoundRegistryKeyPathFactory(IDictionary<Guid, string> registryKeyPaths)
        {
            // The given map is used as passed, without copying it.
            _registryKeyPaths = registryKeyPaths;
        }
        #endregion

        #region Const & Fields
        private const string SoundRegistryPath = @"AppEvents\Schemes\Apps\.Default";
        private const string AsteriskSoundRegistry = @"SystemAsterisk";
        /// <summary>
        /// Beep maps to the ".Default" event, giving
        /// AppEvents\Schemes\Apps\.Default\.Default\.Current.
        /// </summary>
        private const string BeepSoundRegistry = @".Default";
        private const string ExclamationSoundRegistry = @"SystemExclamation";
        private const string HandSoundRegistry = @"SystemHand";
        private const string QuestionSoundRegistry = @"SystemQuestion";

        private IDictionary<Guid, string>
            _registryKeyPaths;
        #endregion

        #region Public methods
        /// <summary>
        /// Looks the GUID up in the map. An unknown GUID throws ArgumentException rather than
        /// returning null.
        /// </summary>
        public string Retrieve(Guid systemSoundGuid)
        {
            if (!_registryKeyPaths.TryGetValue(systemSoundGuid, out string registryKeyPath))
                throw new ArgumentException("Sound Notification Guid provided does not exist in sound dictionary.");

            return registryKeyPath;
        }
        #endregion

    }
}
