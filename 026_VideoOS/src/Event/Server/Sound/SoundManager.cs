/*
 * Keeps the sound catalogue (id to name), the sound payloads waiting to be stored, and which sound
 * each priority plays, and persists them through the IConfigurable load and save cycle. Upload and
 * remove change the catalogue and record pending payload writes and deletions. SaveConfiguration
 * turns these into a snapshot Configuration and hands the pending sets over to it, and the same
 * snapshot is returned again until ConfigurationSaved clears it. DownloadSound looks for a payload
 * among pending uploads first, then in the unconfirmed snapshot, then in the configuration data
 * cache. The members that read or change these collections do so under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Subjects;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Config.Data;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Sound
{
    using Configuration = VideoOS.Event.Server.Config.Configuration;
    /// <summary>
    /// Each sound is stored in two parts: its name lives in the XML written by SaveConfiguration,
    /// while its XML payload travels as a separate ConfigurationData entry keyed by the sound id.
    /// </summary>
    public class SoundManager : IConfigurable
    {
        /// <summary>
        /// Guards the catalogue, the priority mappings, the pending upload and removal collections
        /// and the snapshot reference.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Sound id to display name; DownloadSound treats an id as known only if it is in this map.
        /// </summary>
        private readonly Dictionary<Guid, string> _configuration = new Dictionary<Guid, string>();
        /// <summary>
        /// Priority id to sound id; several priorities may point at the same sound, which is why
        /// RemoveSound scans the values.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _prioritySoundMappings = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Starts with nothing to persist; an upload or a removal is what raises ShouldSave.
        /// </summary>
        public SoundManager()
        {
            ShouldSave = false;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while other threads
        /// change the catalogue.
        /// </summary>
        public KeyValuePair<Guid, string>[] SoundConfiguration()
        {
            lock (_lock)
            {
                return _configuration.ToArray();
            }
        }

        /// <summary>
        /// Adds or replaces a sound: the name goes into the catalogue, the payload is parked in
        /// _configurationElements until the next SaveConfiguration, and a pending deletion of the
        /// same id is cancelled so the id is no longer listed as removed in the next snapshot.
        /// </summary>
        public void UploadSound(Guid id, string name, string xml, UserId[] userIds)
        {
            lock (_lock)
            {
                _configuration[id] = name;

                // The audit entry reads the name just stored, so a rename of an existing id is
                // logged with the new name.
                Server.Instance.AuditLogger().LogUploadSound(userIds, id,  _configuration[id]);
                if (_configurationElementsRemoved.Contains(id))
                {
                    _configurationElementsRemoved.Remove(id);
                }

                _configurationElements[id] = xml;
                ShouldSave = true;
            }
        }

        /// <summary>
        /// Returns (id, name, payload) for a known sound, or null when the id is not in the
        /// catalogue. The payload comes from the newest place that has it: a pending upload, then a
        /// snapshot built but not yet confirmed by ConfigurationSaved, and only then the
        /// configuration data cache.
        /// </summary>
        public Tuple<Guid, string, string> DownloadSound(Guid id)
        {
            lock (_lock)
            {
                if (_configuration.ContainsKey(id))
                {
                    //look in the cache for data that has been modified on the client and could not be found in the db
                    if (_configurationElements.ContainsKey(id))
                    {
                        return new Tuple<Guid, string, string>(id, _configuration[id], _configurationElements[id]);
                    }
                    
                    //look in the snapshot for data that was saved in the database
                    if (_snapshotConfiguration != null)
                    {
                        // The snapshot's payload list holds only the uploads that were pending
                        // when it was built; an id absent there falls through to the cache, which
                        // needs SetConfigurationDataCache to have been called first.
                        ConfigurationData cd =
                        new List<ConfigurationData>(_snapshotConfiguration.ConfigurationData).Find(x => x.Id.Equals(id));
                        if(cd!=null)
                            return new Tuple<Guid, string, string>(id, _configuration[id], cd.Data);
                    }
                    

                    //otherwise get the data from database
                    return new Tuple<Guid, string, string>(id, _configuration[id], _configurationDataCache.GetConfigurationData(id));
                }
                return null;
            }
        }

        /// <summary>
        /// Deletes a sound and every priority mapping that points to it, and records the id as
        /// removed so the next snapshot carries the deletion. The audit line looks up the name
        /// first, so an id not in the catalogue throws KeyNotFoundException before anything
        /// changes.
        /// </summary>
        public void RemoveSound(Guid id, UserId[] userIds)
        {
            lock (_lock)
            {
                Server.Instance.AuditLogger().LogDeleteSound(userIds, id, _configuration[id]);
                _configuration.Remove(id);
                if (_configurationElements.Keys.Contains(id))
                {
                    _configurationElements.Remove(id);
                }
                // Kept free of duplicates, so each id appears once in the snapshot's removed list.
                if (!_configurationElementsRemoved.Contains(id))
                {
                    _configurationElementsRemoved.Add(id);
                }

                //remove mappings
                List<Guid> forRemoval = new List<Guid>();
                // Matching keys are gathered first and removed in a second loop, because a
                // Dictionary cannot be changed while its keys are enumerated. Example: with P1 and
                // P2 mapped to S and P3 mapped to T, removing S leaves only P3 to T.
                foreach (Guid priorityId in _prioritySoundMappings.Keys)
                {
                    if (_prioritySoundMappings[priorityId].Equals(id))
                    {
                        forRemoval.Add(priorityId);
                    }
                }
                foreach(Guid f in forRemoval) 
                {
                    _prioritySoundMappings.Remove(f);
                }
                ShouldSave = true;
            }
        }

        /// <summary>
        /// An unknown priority id is ignored.
        /// </summary>
        public void RemovePriority(Guid id)
        {
            lock (_lock)
            {
                if (_prioritySoundMappings.ContainsKey(id))
                {
                    _prioritySoundMappings.Remove(id);
                }
            }
        }

        /// <summary>
        /// Replaces the whole mapping table. If a priority id repeats in the list, the later pair
        /// wins because the indexer overwrites instead of throwing.
        /// </summary>
        public void SetPrioritySoundMappings(List<Tuple<Guid, Guid>> mapping)
        {
            lock (_lock)
            {
                _prioritySoundMappings.Clear();
                foreach (Tuple<Guid, Guid> t in mapping)
                {
                    _prioritySoundMappings[t.Item1] = t.Item2;
                }
            }
        }

        /// <summary>
        /// Builds a fresh list, so later changes to the mappings do not show in the caller's copy.
        /// </summary>
        public List<Tuple<Guid, Guid>> GetPrioritySoundMappings()
        {
            lock (_lock)
            {
                List<Tuple<Guid, Guid>> mapping = new List<Tuple<Guid, Guid>>();
                foreach (Guid priorityId in _prioritySoundMappings.Keys)
                {
                    mapping.Add(new Tuple<Guid, Guid>(priorityId, _prioritySoundMappings[priorityId]));
                }
                return mapping;
            }
        }

        #region IConfigurable

        /// <summary>
        /// Matches the root element that SaveConfiguration writes.
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                return "SoundItems";
            }
        }

        /// <summary>
        /// Replaces all in-memory state with what the node holds; a null node leaves everything
        /// untouched. Entries missing an Id or Name (or PriorityId or SoundId) child, or whose text
        /// is not a Guid, are skipped silently.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode != null)
            {
                lock (_lock)
                {
                    // Pending uploads and removals are discarded along with the catalogue, so
                    // anything not yet saved is lost.
                    _configuration.Clear();
                    _configurationElements.Clear();
                    _configurationElementsRemoved.Clear();
                    _prioritySoundMappings.Clear();

                    // The .// path finds SoundItem elements at any depth below the node, not only
                    // direct children.
                    XmlNodeList soundNodes = configurationNode.SelectNodes(".//SoundItem");

                    foreach (XmlNode soundNode in soundNodes)
                    {
                        XmlNode idNode = soundNode.SelectSingleNode("Id");
                        XmlNode nameNode = soundNode.SelectSingleNode("Name");
                        if (idNode != null && nameNode != null)
                        {
                            Guid id;
                            bool idParsed = Guid.TryParse(idNode.InnerText, out id);
                            if (idParsed)
                            {
                                // Add throws ArgumentException if the same Id appears twice,
                                // leaving the catalogue partly loaded.
                                _configuration.Add(id, nameNode.InnerText);
                            }
                        }
                    }

                    soundNodes = configurationNode.SelectNodes(".//PrioritySoundItem");
                    foreach (XmlNode soundNode in soundNodes)
                    {
                        XmlNode priorityIdNode = soundNode.SelectSingleNode("PriorityId");
                        XmlNode soundIdNode = soundNode.SelectSingleNode("SoundId");
                        if (priorityIdNode != null && soundIdNode != null)
                        {
                            Guid priorityId;
                            bool prIdParsed = Guid.TryParse(priorityIdNode.InnerText, out priorityId);

                            Guid soundId;
                            bool soundIdParsed = Guid.TryParse(soundIdNode.InnerText, out soundId);

                            if (prIdParsed && soundIdParsed)
                            {
                                // A repeated PriorityId throws here in the same way.
                                _prioritySoundMappings.Add(priorityId, soundId);
                            }
                        }
                    }

                    // What was just loaded matches storage, so there is nothing to save.
                    ShouldSave = false;
                }
            }
        }

        public void CreateDefaultConfiguration()
        {
            // No default configuration is necessary...
        }

        /// <summary>
        /// Builds the Configuration to persist, or returns the existing snapshot unchanged while a
        /// previous one still awaits ConfigurationSaved; changes made in between stay pending for
        /// the save after that.
        /// </summary>
        public Configuration SaveConfiguration()
        {
            lock (_lock)
            {
                if (_snapshotConfiguration != null)
                {
                    return _snapshotConfiguration;
                }

                ShouldSave = false;

                StringBuilder sb = new StringBuilder();

                // The output is a SoundItems root holding one SoundItem (Id, Name) per sound
                // followed by one PrioritySoundItem (PriorityId, SoundId) per mapping, with no XML
                // declaration; this is the shape LoadConfiguration reads back.
                using (XmlWriter xmlWriter = XmlWriter.Create(
                    sb,
                    new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true
                    }))
                {
                    xmlWriter.WriteStartElement("SoundItems");
                    foreach (Guid id in _configuration.Keys)
                    {
                        xmlWriter.WriteStartElement("SoundItem");
                        xmlWriter.WriteElementString("Id", id.ToString());
                        xmlWriter.WriteElementString("Name", _configuration[id]);
                        xmlWriter.WriteEndElement();
                    }
                    foreach (Guid id in _prioritySoundMappings.Keys)
                    {
                        xmlWriter.WriteStartElement("PrioritySoundItem");
                        xmlWriter.WriteElementString("PriorityId", id.ToString());
                        xmlWriter.WriteElementString("SoundId", _prioritySoundMappings[id].ToString());
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }

                // Only payloads uploaded since the last snapshot go into the data list; sounds
                // unchanged since then are not sent again.
                var data = new List<ConfigurationData>();
                foreach (var elem in _configurationElements)
                {
                    data.Add(new ConfigurationData(elem.Key, elem.Value));
                }

                // The snapshot takes over the pending uploads and removals, and new empty
                // collections replace them, so changes made after this point are kept apart for
                // the next save.
                _snapshotConfiguration = new Configuration(sb.ToString(), data.ToArray(), _configurationElementsRemoved.ToArray());
                _configurationElements  = new Dictionary<Guid, string>();
                _configurationElementsRemoved = new List<Guid>();
                return _snapshotConfiguration;
            }
        }

        /// <summary>
        /// Set by SaveConfiguration and cleared by ConfigurationSaved; while set, DownloadSound can
        /// still find payloads that have already left _configurationElements.
        /// </summary>
        private Configuration _snapshotConfiguration = null;

        /// <summary>
        /// Payloads uploaded since the last snapshot, keyed by sound id; replaced rather than
        /// cleared when a snapshot is built.
        /// </summary>
        private Dictionary<Guid, string> _configurationElements = new Dictionary<Guid, string>();
        /// <summary>
        /// Ids deleted since the last snapshot; an UploadSound of the same id takes it out again.
        /// </summary>
        private List<Guid> _configurationElementsRemoved = new List<Guid>();
        private ConfigurationDataCache _configurationDataCache = null;

        /// <summary>
        /// Called once the snapshot has been stored; the next SaveConfiguration then builds a new
        /// one from the current state.
        /// </summary>
        public void ConfigurationSaved()
        {
            lock (_lock)
            {
                _snapshotConfiguration = null;
            }
        }

        /// <summary>
        /// Assigned without taking the lock; must happen before DownloadSound has to fall back to
        /// the cache.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            _configurationDataCache = configurationDataCache;
        }

        /// <summary>
        /// True after an upload or removal, false after LoadConfiguration or after a new snapshot
        /// is built.
        /// </summary>
        public bool ShouldSave { get; private set; }
        #endregion
    }
}
