/*
 * Loads a Windows system sound chosen by a notification GUID. The retriever turns the GUID into a
 * registry key path under the current-user hive. The key's default value names a WAV file, which
 * becomes a SoundPlayer, and its bytes, read whole into memory, become SoundResult. Callers such
 * as SoundNotify take that SoundResult and play it through another player.
 */
using System;
using System.IO;
using System.Media;
using Microsoft.Win32;
using System.Reflection;
using VideoOS.Central.Util;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public class AlarmSystemSoundPlayer : AlarmSoundPlayer
    {
        private readonly ISystemSoundRetriever _systemSoundRetriever;

        /// <summary>
        /// `new` hides the base get-only SoundResult, so the loaded bytes are seen only through
        /// this type.
        /// </summary>
        public new SoundResult SoundResult { get; set; }

        public AlarmSystemSoundPlayer(SoundPlayer soundPlayer) : base(soundPlayer)
        {
        }

        public AlarmSystemSoundPlayer(Guid soundNotification)
        {
            // The default retriever maps the five system sound GUIDs to paths in the current sound
            // scheme.
            _systemSoundRetriever = new SystemSoundRegistryKeyPathFactory();
            SoundPlayer = GetSoundPlayerFromSystemSoundNotification(soundNotification);
        }

        public AlarmSystemSoundPlayer(Guid soundNotification, ISystemSoundRetriever systemSoundRetriever)
        {
            _systemSoundRetriever = systemSoundRetriever;
            SoundPlayer = GetSoundPlayerFromSystemSoundNotification(soundNotification);
        }

        private SoundPlayer GetSoundPlayerFromSystemSoundNotification(Guid soundNotification)
        {
            SoundPlayer soundPlayer = null;
            try
            {
                // For a GUID the retriever does not know, Retrieve throws. The catch below logs it
                // and leaves both SoundPlayer and SoundResult null.
                var registryKey = Registry.CurrentUser.OpenSubKey(_systemSoundRetriever.Retrieve(soundNotification), false);
                if (registryKey != null)
                {
                    // An empty value name reads the key's default value, which holds the file
                    // path.
                    var filePath = (string)registryKey.GetValue("");
                    if (filePath != null)
                    {
                        soundPlayer = new SoundPlayer(filePath);
                        using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                        {
                            var bytes = new byte[fs.Length];
                            // The whole file is read with one Read call sized to its length.
                            fs.Read(bytes, 0, (int)fs.Length);
                            SoundResult = new SoundResult() { SoundBytes = bytes };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.Log("AlarmSystemSoundPlayer", true, MethodInfo.GetCurrentMethod().Name, "Failed to load sound from registry: " + exception.Message);
            }
            // Null when the key or value is missing or loading failed.
            return soundPlayer;
        }
    }
}
