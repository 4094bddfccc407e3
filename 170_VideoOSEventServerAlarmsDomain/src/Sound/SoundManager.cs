/*
 * Keeps the alarm sound catalogue (id to name), the sound file payloads and the mapping from alarm
 * priority to sound, all guarded by one lock. LoadConfiguration rebuilds names and mappings from a
 * "SoundItems" XML node and adds the built-in sounds. Uploads and removals are recorded as pending
 * payload changes and set ShouldSave. SaveConfiguration turns names, mappings and pending changes
 * into a snapshot that is returned unchanged until ConfigurationSaved clears it. DownloadSound
 * finds a payload in the pending uploads first, then in an unconfirmed snapshot, then in the
 * configuration data cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.Central.Util.Resources;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Sound
{
    public class SoundManager : IConfigurable, ISoundManager
    {
        /// <summary>
        /// Snapshot from the last SaveConfiguration; it is non-null until ConfigurationSaved
        /// confirms that it was stored.
        /// </summary>
        private VideoOS.EventServer.Common.Domain.Configuration.Configuration _snapshotConfiguration;
        private readonly object _lock = new object();
        /// <summary>
        /// Sound id to display name; this is the catalogue that reads and paging use.
        /// </summary>
        private readonly Dictionary<Guid, string> _configuration = new Dictionary<Guid, string>();
        private readonly IAuditLogger _auditLogger;

        /// <summary>
        /// Priority id to sound id; several priorities can share one sound.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _prioritySoundMappings = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Pending uploads as sound id to payload XML. SaveConfiguration replaces it with a new
        /// dictionary.
        /// </summary>
        private Dictionary<Guid, string> _configurationElements = new Dictionary<Guid, string>();
        /// <summary>
        /// Pending payload deletions; an id is never both here and in the pending uploads after
        /// UploadSound or RemoveSound.
        /// </summary>
        private List<Guid> _configurationElementsRemoved = new List<Guid>();

        /// <summary>
        /// Built-in sound ids that RemoveSound refuses to delete.
        /// </summary>
        private readonly List<Guid> _defaultSounds = new List<Guid>();
        private ConfigurationDataCache _configurationDataCache;

        public SoundManager(IAuditLogger auditLogger)
        {
            ShouldSave = false;
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
        }

        public KeyValuePair<Guid, string>[] SoundConfiguration()
        {
            lock (_lock)
            {
                return _configuration.ToArray();
            }
        }

        /// <summary>
        /// SoundConfiguration takes the same lock again, which Monitor allows for the owning
        /// thread. Paging runs over an array copy, so the deferred query stays valid after the lock
        /// is released. Example: page 2, size 10 skips the first 20 ids in Guid order.
        /// </summary>
        public IEnumerable<AlarmSound> GetSounds(int page, int size)
        {
            lock (_lock)
            {
                return SoundConfiguration()
                    .OrderBy(sound => sound.Key)
                    .Skip(page * size)
                    .Take(size)
                    .Select(sound => new AlarmSound { Id = sound.Key, Name = sound.Value });
            }
        }

        public AlarmSound GetSound(Guid id)
        {
            lock (_lock)
            {
                if (!_configuration.TryGetValue(id, out string soundName))
                    return null;

                return new AlarmSound { Id = id, Name = soundName };
            }
        }

        /// <summary>
        /// Adds or renames the sound and replaces its pending payload. Removing the id from the
        /// pending deletions cancels an earlier RemoveSound of the same id.
        /// </summary>
        public void UploadSound(Guid id, string name, string base64Sound, IUser[] userIds)
        {
            lock (_lock)
            {
                _configuration[id] = name;
                _auditLogger.LogUploadSound(userIds, id, _configuration[id]);

                _configurationElementsRemoved.Remove(id);
                _configurationElements[id] = BuildXml(id, base64Sound);

                ShouldSave = true;
            }
        }

        /// <summary>
        /// The base64 text is inserted as given, without XML escaping.
        /// </summary>
        private static string BuildXml(Guid id, string base64Sound)
        {
            return $"<sound><id>{id}</id><base64>{base64Sound}</base64></sound>";
        }

        /// <summary>
        /// Returns null for an unknown id. For a known id the payload comes from the pending
        /// uploads, then the unconfirmed snapshot, then the configuration data cache set through
        /// SetConfigurationDataCache.
        /// </summary>
        public AlarmSound DownloadSound(Guid id)
        {
            lock (_lock)
            {
                if (_configuration.TryGetValue(id, out string name))
                {
                    if (!_configurationElements.TryGetValue(id, out var configurationXml))
                    {
                        if (_snapshotConfiguration != null)
                        {
                            var configurationData = new List<ConfigurationData>(_snapshotConfiguration.ConfigurationData).Find(x => x.Id.Equals(id));
                            if (configurationData != null)
                            {
                                return new AlarmSound { Id = id, Name = name, SoundXml = configurationData.Data };
                            }
                        }

                        return new AlarmSound { Id = id, Name = _configuration[id], SoundXml = _configurationDataCache.GetConfigurationData(id) };
                    }

                    return new AlarmSound { Id = id, Name = name, SoundXml = configurationXml };
                }
                return null;
            }
        }


        /// <summary>
        /// An unknown id makes the _configuration indexer throw KeyNotFoundException before
        /// anything changes. The result is true if the id was in the catalogue or in the pending
        /// uploads.
        /// </summary>
        public bool RemoveSound(Guid id, IUser[] userIds)
        {
            var removed = false;
            lock (_lock)
            {
                if (_defaultSounds.Contains(id))
                    throw new InvalidOperationException("Default sound can not be removed");
                _auditLogger.LogDeleteSound(userIds, id, _configuration[id]);
                removed |= _configuration.Remove(id);
                removed |= _configurationElements.Remove(id);

                // Avoids duplicate entries, so each removed id appears once in the snapshot's
                // removal list.
                if (!_configurationElementsRemoved.Contains(id))
                {
                    _configurationElementsRemoved.Add(id);
                }

                // Keys are collected first because a Dictionary cannot be changed while its keys
                // are being enumerated.
                var removePriorities = new List<Guid>();
                foreach (var priorityId in _prioritySoundMappings.Keys)
                {
                    if (_prioritySoundMappings[priorityId].Equals(id))
                    {
                        removePriorities.Add(priorityId);
                    }
                }
                foreach (var priorityId in removePriorities)
                {
                    _prioritySoundMappings.Remove(priorityId);
                }

                ShouldSave = true;
            }
            return removed;
        }

        public void RemovePriority(Guid id)
        {
            lock (_lock)
            {
                _prioritySoundMappings.Remove(id);
            }
        }

        /// <summary>
        /// Replaces all mappings. If a priority id appears twice in the list, the last pair wins.
        /// </summary>
        public void SetPrioritySoundMappings(List<Tuple<Guid, Guid>> mapping)
        {
            lock (_lock)
            {
                _prioritySoundMappings.Clear();
                foreach (var item in mapping)
                {
                    _prioritySoundMappings[item.Item1] = item.Item2;
                }
            }
        }

        /// <summary>
        /// Returns null when the priority has no sound.
        /// </summary>
        public Guid? GetMappedSound(Guid priorityId)
        {
            lock (_lock)
            {
                if (_prioritySoundMappings.TryGetValue(priorityId, out var soundId))
                {
                    return soundId;
                }

            }
            return null;
        }

        /// <summary>
        /// Adds or overwrites a single mapping. Unlike UploadSound and RemoveSound, mapping changes
        /// do not set ShouldSave.
        /// </summary>
        public void AddPrioritySoundMappings(Guid priorityId, Guid soundId)
        {
            lock (_lock)
            {
                _prioritySoundMappings[priorityId] = soundId;
            }
        }

        public List<Tuple<Guid, Guid>> GetPrioritySoundMappings()
        {
            lock (_lock)
            {
                var map = new List<Tuple<Guid, Guid>>();
                foreach (var priorityId in _prioritySoundMappings.Keys)
                {
                    map.Add(new Tuple<Guid, Guid>(priorityId, _prioritySoundMappings[priorityId]));
                }
                return map;
            }
        }

        /// <summary>
        /// Name of the XML root element that SaveConfiguration writes.
        /// </summary>
        public string ConfigurationName => "SoundItems";

        /// <summary>
        /// A null node leaves every field unchanged. Otherwise all state except _defaultSounds is
        /// replaced, and a repeated Id or PriorityId makes Dictionary.Add throw ArgumentException
        /// out of this method.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode != null)
            {
                lock (_lock)
                {
                    _configuration.Clear();
                    _configurationElements.Clear();
                    _configurationElementsRemoved.Clear();
                    _prioritySoundMappings.Clear();

                    // Items with a missing Id or Name element, or an Id that is not a Guid, are
                    // skipped.
                    foreach (XmlNode node in configurationNode.SelectNodes(".//SoundItem"))
                    {
                        var idNode = node.SelectSingleNode("Id");
                        var nameNode = node.SelectSingleNode("Name");
                        if (idNode != null && nameNode != null)
                        {
                            if (Guid.TryParse(idNode.InnerText, out var guid))
                            {
                                _configuration.Add(guid, nameNode.InnerText);
                            }
                        }
                    }

                    foreach (XmlNode node in configurationNode.SelectNodes(".//PrioritySoundItem"))
                    {
                        var priorityIdNode = node.SelectSingleNode("PriorityId");
                        var soundIdNode = node.SelectSingleNode("SoundId");
                        if (priorityIdNode != null && soundIdNode != null)
                        {
                            var priorityIdParsed = Guid.TryParse(priorityIdNode.InnerText, out var priorityIdGuid);
                            var soundIdParsed = Guid.TryParse(soundIdNode.InnerText, out var soundIdGuid);
                            if (priorityIdParsed && soundIdParsed)
                            {
                                _prioritySoundMappings.Add(priorityIdGuid, soundIdGuid);
                            }
                        }
                    }

                    // Runs after the stored items, so a stored name for a built-in id is kept
                    // rather than replaced.
                    LoadDefaultSounds();

                    ShouldSave = false;
                }
            }
        }

        public void CreateDefaultConfiguration()
        {
        }

        private void LoadDefaultSounds()
        {
            _defaultSounds.Add(Constants.SoundNotification_Asterisk);
            _defaultSounds.Add(Constants.SoundNotification_Beep);
            _defaultSounds.Add(Constants.SoundNotification_Exclamation);
            _defaultSounds.Add(Constants.SoundNotification_Hand);
            _defaultSounds.Add(Constants.SoundNotification_Question);

            LoadDefaultSound(Constants.SoundNotification_Asterisk, StringResources.SystemSound_Asterisk);
            LoadDefaultSound(Constants.SoundNotification_Beep, StringResources.SystemSound_Beep);
            LoadDefaultSound(Constants.SoundNotification_Exclamation, StringResources.SystemSound_Exclamation);
            LoadDefaultSound(Constants.SoundNotification_Hand, StringResources.SystemSound_Hand);
            LoadDefaultSound(Constants.SoundNotification_Question, StringResources.SystemSound_Question);
        }

        /// <summary>
        /// Adds the built-in name only when the id is absent.
        /// </summary>
        private void LoadDefaultSound(Guid id, string name)
        {
            if (!_configuration.ContainsKey(id))
            {
                _configuration.Add(id, name);
            }
        }

        /// <summary>
        /// Returns the pending snapshot unchanged if the previous save has not been confirmed.
        /// Changes made since then stay in the new pending collections for the next snapshot.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            lock (_lock)
            {
                if (_snapshotConfiguration != null)
                    return _snapshotConfiguration;

                ShouldSave = false;
                var stringBuilder = new System.Text.StringBuilder();
                var xmlWriterSettings = new XmlWriterSettings
                {
                    OmitXmlDeclaration = true
                };
                using (var xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("SoundItems");
                    foreach (var soundId in _configuration.Keys)
                    {
                        xmlWriter.WriteStartElement("SoundItem");
                        xmlWriter.WriteElementString("Id", soundId.ToString());
                        xmlWriter.WriteElementString("Name", _configuration[soundId]);
                        xmlWriter.WriteEndElement();
                    }
                    foreach (var priorityId in _prioritySoundMappings.Keys)
                    {
                        xmlWriter.WriteStartElement("PrioritySoundItem");
                        xmlWriter.WriteElementString("PriorityId", priorityId.ToString());
                        xmlWriter.WriteElementString("SoundId", _prioritySoundMappings[priorityId].ToString());
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }

                // Only payloads changed since the last snapshot are included; names and mappings
                // are always written in full in the XML.
                var addedOrChanged = new List<ConfigurationData>();
                foreach (var configurationElement in _configurationElements)
                {
                    addedOrChanged.Add(new ConfigurationData(configurationElement.Key, configurationElement.Value));
                }

                // After this, the pending collections are new and empty, so later uploads do not
                // change the snapshot being saved.
                _snapshotConfiguration = new VideoOS.EventServer.Common.Domain.Configuration.Configuration(stringBuilder.ToString(), addedOrChanged.ToArray(), _configurationElementsRemoved.ToArray());
                _configurationElements = new Dictionary<Guid, string>();
                _configurationElementsRemoved = new List<Guid>();
                return _snapshotConfiguration;
            }
        }

        /// <summary>
        /// Must be called after a successful store; until then, SaveConfiguration keeps returning
        /// the same snapshot.
        /// </summary>
        public void ConfigurationSaved()
        {
            lock (_lock)
            {
                _snapshotConfiguration = null;
            }
        }

        /// <summary>
        /// Set by uploads and removals, and cleared by loading or by building a snapshot.
        /// </summary>
        public bool ShouldSave { get; private set; }

        /// <summary>
        /// Used by DownloadSound for payloads that are neither pending nor in the snapshot.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            _configurationDataCache = configurationDataCache;
        }
    }
}
