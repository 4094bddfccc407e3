using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Thread = System.Threading.Thread;
using VideoOS.Central.Util;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Client.Notify;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Admin;
using System.Media;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// Responsible for playing sound notifications on the Management Client.
    /// </summary>
    public class SoundNotify
    {
        /// <summary>
        /// Volatile so the server threads polling it in their retry loop see the write from Close
        /// without taking a lock.
        /// </summary>
        private volatile bool _stop;

        /// <summary>
        /// WAV bytes keyed by sound id. Only Notify reads or writes this, and always inside
        /// _prioritySoundLock.
        /// </summary>
        private Dictionary<Guid, byte[]> _soundCache = new Dictionary<Guid, byte[]>();
        /// <summary>
        /// Maps a sound id to a file path. Notify checks it after the memory cache and before
        /// downloading.
        /// </summary>
        private Dictionary<Guid, string> _diskSoundCache = new Dictionary<Guid, string>();
        private List<Thread> _serverThreads = new List<Thread>();
        private bool _playNotificationOption;

        /// <summary>
        /// Guards _prioritySoundMappings, which one thread per Event Server writes and alarm
        /// arrival reads. The sound caches are also used under it in Notify.
        /// </summary>
        private object _prioritySoundLock = new object();
        /// <summary>
        /// Key is a priority id and value is the sound id to play for it. When several servers
        /// report the same priority id, the last thread to write wins.
        /// </summary>
        private Dictionary<Guid, Guid> _prioritySoundMappings = new Dictionary<Guid, Guid>();

        private object _messageObject;
        private string _diskSoundCachePath;
        private ConfigurationClientManager _configurationClientManager;
        private AlarmNotifyManager _alarmNotifyManager;

        /// <summary>
        /// Only prepares fields. Nothing is subscribed to or started until Init.
        /// </summary>
        internal SoundNotify(AlarmNotifyManager alarmNotifyManager)
        {
            _alarmNotifyManager = alarmNotifyManager;

            _configurationClientManager = new ConfigurationClientManager();

            // setup cache path on disk
            _diskSoundCachePath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CentralConstants.CompanyName), "SoundCache");

            // Notify plays nothing while this is false. Only UpdateConfiguration turns it on.
            _playNotificationOption = false;
        }

        /// <summary>
        /// Initialize Sound Notify.
        /// Loads configuration, register for property changes, and finds priority and sound association and saves the values locally.
        /// </summary>
        public void Init()
        {
            // Reset so that Init after Close starts working threads again.
            _stop = false;

            // listen to AO property  changes and update COnfiguration while doing so
            _messageObject = EnvironmentManager.Instance.RegisterReceiver(PropertyChangedReceiver, new MessageIdFilter(AlarmOptionConstants.PropertiesUpdated));

            // start a thread for every Event Server in the system to lookup priority to sound files association
            var serverReceiver = new ServerReceiver();
            // One worker thread is started per returned server. Each fetches the mapping of its
            // own server.
            List<Item> items = serverReceiver.ServersWithEventServer(3);
            foreach (Item item in items)
            {
                var thread = new Thread(ServerThreadFunction);
                thread.Name = "SoundNotify ServerThread: " + item.FQID.ServerId.ServerHostname;
                thread.IsBackground = true; // automatically ends if application close
                // Each thread gets its server id plus the shared ConfigurationClientManager.
                // ServerThreadFunction ignores any other parameter type.
                thread.Start(new Tuple<ServerId, ConfigurationClientManager>(item.FQID.ServerId, _configurationClientManager));
                // Close clears this list without joining. The threads end on their own through
                // _stop, or with the process because they are background threads.
                _serverThreads.Add(thread);
            }

            // Runs after the threads start, so alarms can arrive before any mapping is loaded.
            // Notify then finds no mapping and stays silent.
            UpdateConfiguration(); // read initial configuration for Alarm Options
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Close()
        {
            // Set first so that server threads waiting to retry return within about 100 ms.
            _stop = true;

            if (_messageObject != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageObject);
                _messageObject = null;
            }

            _alarmNotifyManager.UnRegisterNotifyer(this);
            // Removing a handler that was never added is a no-op, so this works whether or not
            // notifications were on.
            _alarmNotifyManager.AlarmsReceivedEvent -= _alarmNotifyManager_AlarmsReceivedEvent;

            _configurationClientManager.Close();

            _serverThreads.Clear();
        }

        /// <summary>
        /// Receive message for property changed of Alarm Options property.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dest"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private object PropertyChangedReceiver(Message message, FQID dest, FQID source)
        {
            // Every PropertiesUpdated message rereads the option and registers or unregisters for
            // alarms to match.
            UpdateConfiguration();
            return null;
        }

        /// <summary>
        /// Receive alarms and for the alarm with the highest priority play the corresponding sound.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        internal void _alarmNotifyManager_AlarmsReceivedEvent(object sender, AlarmsReceivedArgs args)
        {
            // A null or empty batch plays nothing.
            if (args.Alarms != null && args.Alarms.Length > 0)
            {
                // Starting from the first alarm means ties keep the earliest one in the array.
                AlarmView.ObservableAlarm prioritizedAlarm = args.Alarms[0]; // first callback element is the alarm we want to work with

                // work through the alarms in the io alarm list as there might be alarms with higher priority and we want to use that one for notification
                foreach (var normalAlarm in args.Alarms)
                {
                    // The lower Priority value wins. For priorities 3, 1, 2 the alarm with 1 is
                    // notified; for 1, 1 the first is kept. Only one sound plays per batch.
                    if (normalAlarm.Priority < prioritizedAlarm.Priority) // prioritizedAlarm is from a collection item and updated automatically when its Priority changes/updates
                    {
                        prioritizedAlarm = normalAlarm;
                    }
                }
                Notify(prioritizedAlarm);
            }
        }

        /// <summary>
        /// Thread function subscribing for priority to sound files association.
        /// </summary>
        /// <param name="parameterObject">Received parameter, for instance tuple of ServerId and ConfigurationClientManager.</param>
        private void ServerThreadFunction(object parameterObject)
        {
            // Anything other than the expected tuple makes the thread exit at once.
            var serverIdCCMTuple = parameterObject as Tuple<ServerId, ConfigurationClientManager>;
            if (serverIdCCMTuple != null)
            {
                bool done = false;
                // Loops until one fetch succeeds or Close sets _stop.
                while (!done && !_stop)
                {
                    try
                    {
                        IConfigurationClient configurationClient = serverIdCCMTuple.Item2.GetConfigurationClient(serverIdCCMTuple.Item1);
                        // A null result counts as success: nothing is stored and the thread ends
                        // without retrying.
                        Tuple<Guid, Guid>[] mappings = configurationClient.GetPrioritySoundMappings();
                        if (mappings != null)
                        {
                            foreach (var mapping in mappings)
                            {
                                lock (_prioritySoundLock)
                                {
                                    _prioritySoundMappings[mapping.Item1] = mapping.Item2;
                                }
                            }
                        }
                        done = true; // done with the job
                    }
                    catch (Exception)
                    {
                        // try again later unless closing thread
                        for (int i = 0; i < 30; i++) // poll for stop variable each 100mS instead of sleeping 3s
                        {
                            // Waits 30 × 100 ms = 3 s between attempts. It checks _stop every 100
                            // ms so Close is not held up by a full sleep.
                            Thread.Sleep(100);
                            if (_stop)
                            {
                                return;
                            }
                        }
                        done = false;
                    }
                }
            }
        }

        /// <summary>
        /// Notify an alarm of high priority with a sound.
        /// </summary>
        /// <param name="alarm">The alarm used.</param>
        private void Notify(AlarmView.ObservableAlarm alarm)
        {
            // Guid.Empty means no priority could be resolved, and the alarm is then silent.
            Guid priorityId = _alarmNotifyManager.GetPriorityIdFromAlarm(alarm);
            
            // play sound if Notification is turned on in Alarm Options
            if(priorityId != Guid.Empty && _playNotificationOption)
            {
                // Cache lookup, any disk read or download, and playback all run under the mapping
                // lock. They are serialized with each other and with mapping updates.
                lock (_prioritySoundLock)
                {
                    if (_prioritySoundMappings.ContainsKey(priorityId))
                    {
                        var soundId = _prioritySoundMappings[priorityId];

                        // Built-in system sound ids are checked first and need no cache or
                        // download.
                        if(soundId.Equals(Constants.SoundNotification_Asterisk))
                        {
                            SystemSounds.Asterisk.Play();
                        }
                        else if(soundId.Equals(Constants.SoundNotification_Beep))
                        {
                            SystemSounds.Beep.Play();
                        }
                        else if(soundId.Equals(Constants.SoundNotification_Exclamation))
                        {
                            SystemSounds.Exclamation.Play();
                        }
                        else if (soundId.Equals(Constants.SoundNotification_Hand))
                        {
                            SystemSounds.Hand.Play();
                        }
                        else if (soundId.Equals(Constants.SoundNotification_Question))
                        {
                            SystemSounds.Question.Play();
                        }
                        else if (_soundCache.ContainsKey(soundId)) // sound in memory cache
                        {
                            PlaySound(_soundCache[soundId]);
                        }
                        else if (_diskSoundCache.ContainsKey(soundId)) // sound in disk cache
                        {
                            // load from disk and save in memory for next time
                            var soundBytes = LoadCachedSound(_diskSoundCache[soundId]);
                            // Promoted to the memory cache so later alarms skip the disk read.
                            _soundCache[soundId] = soundBytes;
                            PlaySound(soundBytes);
                        }
                        else // download, save in disk and memory cache, and then play
                        {
                            // Downloads from the server that raised the alarm. The bytes are
                            // cached in memory and played before the disk write, so the write does
                            // not delay the sound.
                            var soundBytes = DownloadSound(alarm.ServerId, soundId);
                            if (soundBytes.Length > 0)
                            {
                                _soundCache[soundId] = soundBytes;
                                PlaySound(soundBytes);

                                SaveCachedSound(soundBytes, soundId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read Alarm Options configuration and apply sound notification setting.
        /// </summary>
        private void UpdateConfiguration()
        {
            var optionsElement = Configuration.Instance.GetOptionsConfiguration(AlarmOptionsDialogPlugin.AlarmOptionsDialogPluginId, true);
            if (optionsElement != null)
            {
                var notificationPath = "//property[@name='" + AlarmOptionConstants.SoundNotificationProperty + "']//@value";
                var notificationNode = optionsElement.SelectSingleNode(notificationPath);
                if (notificationNode != null)
                {
                    // A missing node keeps the previous value. Convert.ToBoolean accepts "True" or
                    // "False" in any letter case and throws FormatException for other text.
                    _playNotificationOption = Convert.ToBoolean(notificationNode.InnerXml);
                }

                // Registration follows the option, so with notifications off no alarms reach this
                // class.
                if (_playNotificationOption)
                {
                    _alarmNotifyManager.RegisterNotifyer(this);
                    _alarmNotifyManager.AlarmsReceivedEvent -= _alarmNotifyManager_AlarmsReceivedEvent;
                    _alarmNotifyManager.AlarmsReceivedEvent += _alarmNotifyManager_AlarmsReceivedEvent;
                }
                else
                {
                    _alarmNotifyManager.UnRegisterNotifyer(this);
                    _alarmNotifyManager.AlarmsReceivedEvent -= _alarmNotifyManager_AlarmsReceivedEvent;
                }
            }
        }

        /// <summary>
        /// Play the sound using byte stream.
        /// </summary>
        /// <param name="soundBytes">The byte array with the data of the wav sound file.</param>
        private void PlaySound(byte[] soundBytes)
        {
            try
            {
                // Wraps the array without copying it, as a read-only stream with no public buffer.
                using (MemoryStream wavStream = new MemoryStream(soundBytes, 0, soundBytes.Length, false, false))
                {
                    SoundPlayer player = new SoundPlayer(wavStream);
                    player.Play();
                }
            }
            catch (Exception ex)
            {
                // Playback errors, including empty or non-WAV data, are only logged so alarm
                // handling continues.
                EnvironmentManager.Instance.Log("SoundNotify", true, "PlaySound", "Failed to play sound: " + ex.Message, null);
            }
        }

        /// <summary>
        /// Load a sound from disk to use it.
        /// </summary>
        /// <param name="path">Path and file name of the wav-file.</param>
        /// <returns>A byte array with the data of the wav sound file.</returns>
        private byte[] LoadCachedSound(string path)
        {
            try
            {
                using (FileStream wavStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    byte[] sound = new byte[wavStream.Length];
                    wavStream.Read(sound, 0, Convert.ToInt32(wavStream.Length));
                    return sound;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log("SoundNotify", true, "LoadCachedSound", "Failed to load sound from disk: " + ex.Message, null);
            }

            // An empty array on failure. Callers cache and play it like any other result.
            return new byte[] { };
        }

        /// <summary>
        /// Save a wav-sound data array to disk for future use.
        /// </summary>
        /// <param name="soundBytes">The data of the sound file to be saved.</param>
        /// <param name="soundId">The File identify.</param>
        private void SaveCachedSound(byte[] soundBytes, Guid soundId)
        {
            try
            {
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(_diskSoundCachePath))
                {
                    Directory.CreateDirectory(_diskSoundCachePath);
                }
                // One file per sound id, named "<soundId>.wav", under
                // CommonApplicationData\<CompanyName>\SoundCache.
                string path = Path.Combine(_diskSoundCachePath, soundId.ToString() + ".wav");
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                using (FileStream wavStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    wavStream.Write(soundBytes, 0, Convert.ToInt32(soundBytes.Length));
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log("SoundNotify", true, "SaveCachedSound", "Failed to save sound to disk: " + ex.Message, null);
            }
        }

        /// <summary>
        /// Download a sound file from the Event Server.
        /// </summary>
        /// <param name="serverId">The identify of the Event Server to receive the file from.</param>
        /// <param name="soundId">The identify of the Sound File.</param>
        /// <returns>The byte array containing the wav sound data.</returns>
        private byte[] DownloadSound(ServerId serverId, Guid soundId)
        {
            // use sound from configuration
            try
            {
                var ccm = new ConfigurationClientManager();
                IConfigurationClient client = ccm.GetConfigurationClient(serverId);
                SoundDataItem item = client.DownloadSound(soundId);
                if (item != null)
                {
                    var xmlDoc = new XmlDocument();
                    // A null resolver keeps LoadXml from fetching external DTDs or entities
                    // referenced in the server's XML.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(item.SoundXML);
                    // Expects the WAV data as base64 text in a base64 element under sound. If that
                    // element is absent, this falls through to the empty result.
                    XmlNode contentElement = xmlDoc.SelectSingleNode("//sound//base64");
                    if (contentElement != null)
                    {
                        return Convert.FromBase64String(contentElement.InnerXml);
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log("SoundNotify", true, "DownloadSound", "Failed to download sound from Event Server: " + ex.Message, null);
            }

            // Also reached when the server returns no item.
            return new byte[] { };
        }
    }
}
