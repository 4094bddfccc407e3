/*
 * Plays alert sounds in the background. Play hands the work to a thread-pool task and returns at
 * once. GetSound reads a cached file when there is one. Otherwise it downloads the sound XML from
 * the event server, decodes its base64 content and writes the bytes to the cache before returning
 * them. Any failure along the way is only logged.
 */
using System;
using System.IO;
using System.Media;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.AccessControl.SoundAlertManager
{
    /// <summary>
    /// Plays an event server's sound: from the disk cache (a .wav file by the sound's id), else
    /// downloaded from the event server and kept in the cache.
    /// </summary>
    internal class SoundAlertPlayer : ISoundAlertPlayer
    {
        private readonly ServerId _eventServerId;
        private readonly string _diskSoundCachePath;

        public SoundAlertPlayer(ServerId eventServerId, string diskSoundCachePath)
        {
            _eventServerId = eventServerId;
            _diskSoundCachePath = diskSoundCachePath;
        }

        public void Play(Guid soundId)
        {
            // The caller gets no task and never sees an exception; download, decoding and playback
            // errors all end in the log below.
            Task.Run(() =>
            {
                try
                {
                    byte[] sound = GetSound(soundId);
                    // An empty array, the result for a sound with no base64 node, plays nothing
                    // and is not an error.
                    if (sound.Length > 0)
                    {
                        using (var player = new SoundPlayer(new MemoryStream(sound)))
                        {
                            // PlaySync blocks the task's thread until the sound ends, so the
                            // player is disposed only after playback.
                            player.PlaySync();
                        }
                    }
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(true, nameof(SoundAlertPlayer), "Failed to play sound: " + e.Message);
                }
            });
        }

        internal byte[] GetSound(Guid soundId)
        {
            // The cache key is the Guid's default string plus ".wav", so players given the same
            // cache directory share cached files.
            string fileName = Path.Combine(_diskSoundCachePath, soundId + ".wav");
            if (File.Exists(fileName))
            {
                return File.ReadAllBytes(fileName);
            }

            var soundData = new ConfigurationClientManager().GetConfigurationClient(_eventServerId).DownloadSound(soundId);
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(soundData.SoundXML);
            var base64Node = xmlDocument.SelectSingleNode("//sound//base64");
            // A missing node yields an empty array, and that empty array is cached too. Later
            // calls then read zero bytes from disk and never ask the server again.
            byte[] sound = base64Node == null ? new byte[0] : Convert.FromBase64String(base64Node.InnerXml);
            // This creates the directory on the first download and does nothing when it already
            // exists.
            Directory.CreateDirectory(_diskSoundCachePath);
            File.WriteAllBytes(fileName, sound);
            return sound;
        }
    }
}
