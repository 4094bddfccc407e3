/*
 * Plays the configured sound for an alarm's priority. Init starts one background thread per
 * server. Each thread retries until it gets that server's priority-to-sound mappings, stores them,
 * then preloads each non-system sound. TryPlay maps alarm to priority to sound. It then plays
 * either a Windows system sound read from the registry or a custom sound found in memory, then on
 * disk, then downloaded from the server, and caches what it fetched. The SoundNotification option
 * turns playback on or off. It is reread whenever the alarm settings panel reports an update and
 * is passed on through OnOptionChangedReceived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using NAudio.Wave;
using VideoOS.Central.Util;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Manages sound notification when new alarms or events arrive
    /// </summary>
    public class SoundNotify : ISoundNotify
    {
        #region Private fields

        // Object used to keep track of client settings dialog message
        private object _drarivelMessageFromOptionDialogObject;
        /// <summary>
        /// Folder of &lt;sound id&gt;.wav files kept between runs; it is created on the first save.
        /// </summary>
        private readonly string _diskSoundCachePath;
        /// <summary>
        /// There are three locks: one for the disk files, one for the in-memory cache and one for
        /// the priority mappings. The per-server threads and TryPlay both use all three.
        /// </summary>
        private readonly object _diskSoundCacheLock = new object();
        private readonly object _soundCacheLock = new object();
        private readonly object _prioritySoundLock = new object();
        private readonly ConfigurationClientManager _configurationClientManager;
        private readonly IEnumerable<Guid> _systemSounds;
        /// <summary>
        /// Mirrors the SoundNotification option. It stays false until SetMustNotify finds the
        /// setting, so by default TryPlay plays nothing.
        /// </summary>
        private bool _mustNotify;
        /// <summary>
        /// Maps server to (priority id to sound id). Entries are added or overwritten, never
        /// removed.
        /// </summary>
        private readonly Dictionary<ServerId, Dictionary<Guid, Guid>> _prioritySoundMappings = new Dictionary<ServerId, Dictionary<Guid, Guid>>();
        /// <summary>
        /// Keyed by sound id alone, so the same id coming from two servers shares one entry.
        /// </summary>
        private Dictionary<Guid, byte[]> _soundCache = new Dictionary<Guid, byte[]>();
        /// <summary>
        /// volatile because the background threads poll it without a lock.
        /// </summary>
        private volatile bool _stop = false;
        /// <summary>
        /// The most recently created player. Each TryPlay replaces it, and Stop reaches only this
        /// one.
        /// </summary>
        private IAlarmSoundPlayer _alarmSoundPlayer;

        #endregion

        #region Public properties

        /// <summary>
        /// Supplied by the owner and required before TryPlay. TryPlay passes the selector p =&gt;
        /// p.Id, and a result of Guid.Empty means the alarm has no priority.
        /// </summary>
        public Func<ObservableAlarm, Func<AlarmPriority, Guid>, Guid> GetPriorityIdFromAlarm;

        /// <summary>
        /// Also true when nothing has been played yet, since then no player exists.
        /// </summary>
        public bool IsSoundOngoing => _alarmSoundPlayer == null || _alarmSoundPlayer.IsSoundOngoing;

        #endregion

        #region Public events

        /// <summary>
        /// Event showing client some option change has been received that the SoundNotify might be interested in knowing about
        /// </summary>
        public event OptionChangedReceivedEventHandler OnOptionChangedReceived;

        #endregion

        #region Constructors

        /// <summary>
        /// The cache path is CommonApplicationData\&lt;short company name&gt;\SoundCache, and no
        /// player is passed in.
        /// </summary>
        internal SoundNotify() : this(
            new ConfigurationClientManager(),
            Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    OemResources.CompanyNameShort), "SoundCache"), null)
        {
        }

        internal SoundNotify(ConfigurationClientManager configurationClientManager, string diskSoundCachePath, IAlarmSoundPlayer alarmSoundPlayer)
        {
            // The option is read first so _mustNotify holds the saved setting from construction
            // on.
            SetMustNotify();
            _configurationClientManager = configurationClientManager;
            _diskSoundCachePath = diskSoundCachePath;
            _alarmSoundPlayer = alarmSoundPlayer;
            _systemSounds = new List<Guid>()
            {
                Constants.SoundNotification_Asterisk,
                Constants.SoundNotification_Beep,
                Constants.SoundNotification_Exclamation,
                Constants.SoundNotification_Hand,
                Constants.SoundNotification_Question
            };
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the sound cache and starts the update process.
        /// </summary>
        public void Init()
        {
            // Cleared so the threads started here are not ended by a flag left over from an
            // earlier Stop.
            _stop = false;
            // Register to listen to Alarm Options Dialog being closed
            _drarivelMessageFromOptionDialogObject = EnvironmentManager.Instance.RegisterReceiver(OptionChangedReceived,
                new MessageIdFilter("AlarmSettingsPanelPlugin.PropertiesUpdated"));

            // One thread is started per returned server, so a server that keeps failing delays
            // only its own mappings.
            var serverItems = new ServerReceiver().ServersWithEventServer(3);

            foreach (var serverItem in serverItems)
            {
                // Background threads do not keep the process alive at shutdown.
                var thread = new System.Threading.Thread(UpdatePrioritiesAndSounds)
                {
                    Name = "SoundNotify ServerThread: " + serverItem.FQID.ServerId.ServerHostname,
                    IsBackground = true
                };
                thread.Start(new Tuple<ServerId, ConfigurationClientManager>(serverItem.FQID.ServerId,
                    _configurationClientManager));
            }

            // Passes the current option to subscribers once at start.
            RaiseOptionChangedReceived();
        }

        public void Close()
        {
            // Stop also sets _stop, which ends the per-server retry loops.
            Stop();
            if (_drarivelMessageFromOptionDialogObject != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_drarivelMessageFromOptionDialogObject);
                _drarivelMessageFromOptionDialogObject = null;
            }
            _configurationClientManager.Close();
        }

        public bool TryPlay(ObservableAlarm alarm, bool looping)
        {
            if (!_mustNotify)
                return false;

            SoundResult result = null;
            // The selector returns the priority's Id; Guid.Empty means there is nothing to look
            // up.
            var priorityId = GetPriorityIdFromAlarm(alarm, p => p.Id);
            if (priorityId == Guid.Empty)
                return false;

            var soundId = Guid.Empty;
            lock (_prioritySoundLock)
            {
                // A server whose mappings have not arrived yet has no entry, so its alarms return
                // false here.
                if (_prioritySoundMappings.TryGetValue(alarm.ServerId, out var alarmMapping))
                    alarmMapping.TryGetValue(priorityId, out soundId);
            }

            if (soundId == Guid.Empty)
                return false;

            // FirstOrDefault yields Guid.Empty when soundId is not one of the five system sounds,
            // so a custom sound id takes the GetSound branch.
            var systemSoundId = _systemSounds.FirstOrDefault(s => s.Equals(soundId));

            if (systemSoundId != Guid.Empty)
            {
                var systemSoundPlayer = new AlarmSystemSoundPlayer(systemSoundId);
                // Stays null when the registry lookup failed.
                result = systemSoundPlayer.SoundResult;
                _alarmSoundPlayer = new AlarmSoundResultPlayer(result);
            }
            else
            {
                result = GetSound(soundId, alarm.ServerId);
                _alarmSoundPlayer = new AlarmSoundResultPlayer(result);
            }

            if (looping)
            {
                _alarmSoundPlayer.PlayLooping();
            }
            else
            {
                _alarmSoundPlayer.PlayOnce();
            }

            // Caching runs after playback has started, and CacheSound uses the result's Source to
            // decide what to store.
            if (result != null)
            {
                CacheSound(soundId, result);
            }

            return true;
        }

        public void Stop()
        {
            try
            {
                // Only the WaveOut-based player is stopped here.
                if ((_alarmSoundPlayer as AlarmSoundResultPlayer) != null)
                {
                    (_alarmSoundPlayer as AlarmSoundResultPlayer)?.Stop();
                }
                // Ends the retry loops of the per-server threads.
                _stop = true;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log("SoundNotify", true, "PlaySound", "Failed to play sound: " + e.Message);
            }
        }

        #endregion

        #region Private methods

        private void UpdatePrioritiesAndSounds(object parameterObject)
        {
            var parameterTuple = parameterObject as Tuple<ServerId, ConfigurationClientManager>;
            if (parameterTuple == null)
            {
                return;
            }

            var serverId = parameterTuple.Item1;
            Tuple<Guid, Guid>[] mappings = null;
            var success = false;
            // Loops until one fetch succeeds or Stop is called.
            while (!success && !_stop)
            {
                try
                {
                    mappings = parameterTuple.Item2.GetConfigurationClient(serverId).GetPrioritySoundMappings();
                    UpdatePrioritySoundMappings(mappings, serverId);
                    success = true;
                }
                catch
                {
                    // Thirty 100 ms naps make a 3-second pause between attempts while still
                    // noticing _stop within 100 ms.
                    foreach (var ix in Enumerable.Range(0, 30))
                    {
                        System.Threading.Thread.Sleep(100);
                        if (_stop)
                            return;
                    }

                    success = false;
                }
            }

            // Preloading happens only once mappings are known and is skipped when Stop ended the
            // loop first.
            if (mappings != null)
                UpdateCacheSound(mappings, serverId);
        }

        private void UpdateCacheSound(Tuple<Guid, Guid>[] mappings, ServerId serverId)
        {
            if (mappings == null)
            {
                throw new ArgumentNullException(nameof(mappings));
            }

            // System sounds are read from the registry at play time, so only custom sound ids are
            // fetched. A sound mapped to several priorities is fetched again, but the second fetch
            // hits the memory cache.
            foreach (var soundId in mappings.Where(m => !_systemSounds.Contains(m.Item2)).Select(m => m.Item2))
            {
                var soundResult = GetSound(soundId, serverId);
                CacheSound(soundId, soundResult);
            }
        }

        private void UpdatePrioritySoundMappings(Tuple<Guid, Guid>[] mappings, ServerId serverId)
        {
            if (mappings == null)
            {
                return;
            }

            // A later tuple for the same priority overwrites an earlier one. The lock is taken per
            // entry, so TryPlay can read between updates.
            foreach (var (priorityId, soundId) in mappings)
            {
                lock (_prioritySoundLock)
                {
                    if (!_prioritySoundMappings.TryGetValue(serverId, out var alarmMapping))
                    {
                        alarmMapping = new Dictionary<Guid, Guid>();
                        _prioritySoundMappings.Add(serverId, alarmMapping);
                    }

                    alarmMapping[priorityId] = soundId;
                }
            }
        }

        /// <summary>
        /// Looks in memory, then on disk, then on the server. The result is tagged with where it
        /// came from so CacheSound knows what to store.
        /// </summary>
        private SoundResult GetSound(Guid soundId, ServerId serverId)
        {
            byte[] soundBytes;

            // try cache first
            lock (_soundCacheLock)
            {
                if (_soundCache.TryGetValue(soundId, out soundBytes))
                {
                    return new SoundResult()
                    {
                        SoundBytes = soundBytes,
                        Source = SoundSource.SoundCache
                    };
                }
            }

            // if not in cache, try disk cache...
            var path = CreateFileName(soundId);
            if (!TryLoadCachedSoundFromDisk(path, out soundBytes))
            {
                // ...if not in disk cache, fetch from the server
                soundBytes = DownloadSoundFromServer(serverId, soundId);
                // A failed download yields an empty array marked as Server, which is not cached so
                // a later call downloads it again.
                return new SoundResult()
                {
                    SoundBytes = soundBytes,
                    Source = SoundSource.Server
                };
            }

            return new SoundResult()
            {
                SoundBytes = soundBytes,
                Source = SoundSource.Disk
            };
        }

        /// <summary>
        /// By Source: SoundCache stores nothing. Disk goes into memory only. Server with bytes goes
        /// into memory and is written to disk. Server with a null or empty array is dropped.
        /// </summary>
        private void CacheSound(Guid soundId, SoundResult result)
        {
            if (result.Source == SoundSource.Server && (result.SoundBytes == null || result.SoundBytes.Length == 0))
                return;

            if (result.Source != SoundSource.SoundCache)
            {
                lock (_soundCacheLock)
                {
                    _soundCache[soundId] = result.SoundBytes;
                }
            }

            if (result.Source == SoundSource.Server)
            {
                // only save on disk if sound was downloaded from the server
                SaveCachedSoundOnDisk(result.SoundBytes, soundId);
            }
        }

        private bool TryLoadCachedSoundFromDisk(string path, out byte[] soundBytes)
        {
            // Shares its lock with SaveCachedSoundOnDisk, so this process never reads a file it is
            // still writing.
            lock (_diskSoundCacheLock)
            {
                // load cached sound from disk
                if (File.Exists(path))
                {
                    try
                    {
                        using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            soundBytes = new byte[fs.Length];
                            // Convert.ToInt32 throws for files over int.MaxValue bytes, and that
                            // exception is caught below.
                            fs.Read(soundBytes, 0, Convert.ToInt32(fs.Length));
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed read returns false, so GetSound falls back to downloading.
                        EnvironmentManager.Instance.Log("SoundNotify", true, "LoadCachedSound", "Failed to load sound from disk: " + e.Message);
                    }
                }

                soundBytes = null;
                return false;
            }
        }

        private void SaveCachedSoundOnDisk(byte[] soundBytes, Guid soundId)
        {
            lock (_diskSoundCacheLock)
            {
                // save cached sound on disk
                try
                {
                    // create directory if not already created
                    if (!Directory.Exists(_diskSoundCachePath))
                    {
                        Directory.CreateDirectory(_diskSoundCachePath);
                    }
                    var fileName = CreateFileName(soundId);

                    // delete previously existing file
                    if (File.Exists(fileName))
                    {
                        // Any earlier file is removed before the new bytes are written.
                        File.Delete(fileName);
                    }

                    using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(soundBytes, 0, Convert.ToInt32(soundBytes.Length));
                    }
                }
                catch (Exception e)
                {
                    // Errors are only logged, and the sound still sits in the memory cache for
                    // this run.
                    EnvironmentManager.Instance.Log("SoundNotify", true, MethodInfo.GetCurrentMethod().Name, "Failed to save sound to disk: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The file name is the GUID in its default 36-character hyphenated form plus ".wav",
        /// inside the cache folder.
        /// </summary>
        private string CreateFileName(Guid soundId) => Path.Combine(_diskSoundCachePath, soundId + ".wav");

        private byte[] DownloadSoundFromServer(ServerId serverId, Guid soundId)
        {
            try
            {
                // The server returns XML. The sound is the text of the first base64 element under
                // a sound element, decoded to WAV bytes.
                var soundData = _configurationClientManager.GetConfigurationClient(serverId).DownloadSound(soundId);

                if (soundData != null)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(soundData.SoundXML);
                    var base64Node = xmlDoc.SelectSingleNode("//sound//base64");

                    if (base64Node != null)
                    {
                        return Convert.FromBase64String(base64Node.InnerXml);
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log("SoundNotify", true, "DownloadSound", "Failed to download sound from Event Server: " + e.Message);
            }

            // An empty array, never null, on null data, a missing node or any error.
            return Array.Empty<byte>();
        }

        /// <summary>
        /// Receiver for the settings panel's PropertiesUpdated message; it returns null as its
        /// reply.
        /// </summary>
        private object OptionChangedReceived(Message message, FQID sender, FQID related)
        {
            SetMustNotify();
            RaiseOptionChangedReceived();
            return null;
        }

        private void SetMustNotify()
        {
            var optionsNode = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(AlarmSettingsPanelPlugin.AlarmOptionsDialogPluginId, true);
            // A missing options node keeps the previous value.
            if (optionsNode == null)
                return;

            var xPath = "//property[@name='SoundNotification']//@value";
            var mustNotifyXml = optionsNode.SelectSingleNode(xPath);
            if (mustNotifyXml != null)
                _mustNotify = Convert.ToBoolean(mustNotifyXml.InnerXml);
        }

        private void RaiseOptionChangedReceived()
        {
            // Subscribers receive the current _mustNotify.
            OnOptionChangedReceived?.Invoke(this, new OptionChangedReceivedEventArgs(_mustNotify));
        }

        #endregion
    }
}
