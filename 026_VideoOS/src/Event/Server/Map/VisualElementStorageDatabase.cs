/*
 * Keeps an in-memory store of visual element storage objects, indexed by element id and owner id,
 * by owner, by local relation and by foreign relation, with root, cyclic and deleted sets and the
 * newest timestamp per type. Beside it sits a map of display data strings keyed by Guid.
 * LoadConfiguration rebuilds every index from an XML node and then has the utility object
 * recompute the root and cyclic sets. SaveConfiguration writes the elements, the root ids and the
 * pending display data changes into a snapshot, which is reused until ConfigurationSaved drops it.
 * Two recursive reader-writer locks guard the state, one for the element indexes and one for
 * display data and the snapshot; where both are taken, the element lock is entered first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Config.Data;
using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.WebService.Map;
using System.ServiceModel;
using System.Text;
using VideoOS.EventServer.Map;

namespace VideoOS.Event.Server.Map
{
    using Configuration = VideoOS.Event.Server.Config.Configuration;
    public class VisualElementStorageDatabase : IVisualElementStorageDatabase, VideoOS.Event.Server.Config.IConfigurable, IDisposable
    {
        /// <summary>
        /// Built around this database so that LoadConfiguration can have it recompute the root and
        /// cyclic sets from the indexes.
        /// </summary>
        private VisualElementManagerUtils _visualElementManagerUtils;
        /// <summary>
        /// Creates each element during LoadConfiguration, bound to this database; the second
        /// constructor replaces it.
        /// </summary>
        private readonly IVisualElementStorageFactory _visualElementStorageFactory = new VisualElementStorageFactory();
        
        public VisualElementStorageDatabase()
        {
            // The utility receives this instance before the collections below are assigned, so it
            // can reach the indexes through the public properties later.
            _visualElementManagerUtils = new VisualElementManagerUtils(this);
            _elements = new Dictionary<string, Dictionary<string, IVisualElementStorage>>();
            _ownerElements = new Dictionary<string, Dictionary<string, IVisualElementStorage>>();
            _relationElements = new Dictionary<string, Dictionary<string, IVisualElementStorage>>();
            _rootElements = new Dictionary<string, IVisualElementStorage>();
            _foreignRelationElements = new Dictionary<string, Dictionary<string, IVisualElementStorage>>();
            _cyclicElements = new Dictionary<string, Dictionary<string, IVisualElementStorage>>();
            _typeTimestamps = new Dictionary<Guid, DateTime>();
            _deletedElements = new List<IVisualElementStorage>();
            _displayData = new Dictionary<Guid, string>();
            _removedDisplayData = new HashSet<Guid>();
            // A fresh database has no unsaved changes.
            ShouldSave = false;
        }

        /// <summary>
        /// The this() call runs first, so every collection exists before the field initializer's
        /// factory is replaced by the given one.
        /// </summary>
        public VisualElementStorageDatabase(IVisualElementStorageFactory visualElementStorageFactory)
            :this()
        {
            _visualElementStorageFactory = visualElementStorageFactory;
        }

        /// <summary>
        /// Normalizes an id to Guid's default lower-case hyphenated form, so an id written in upper
        /// case or in braces gives the same dictionary key as its plain form. Null becomes the
        /// empty string, which is also the key used for "no owner". A value that does not parse,
        /// such as "abc", is returned unchanged and used as a key as it is.
        /// </summary>
        private string ConvertGuidString(string guid)
        {
            try
            {
                if (guid == null) return "";
                return new Guid(guid).ToString();
            }
            catch (ArgumentNullException)
            {
                return guid;
            }
            catch (FormatException)
            {
                return guid;
            }
            catch (OverflowException)
            {
                return guid;
            }
        }

        /// <summary>
        /// A relation counts as local only when it has a non-empty Id and its ServerId equals
        /// Guid.Empty. Any other server id makes it foreign, and a null relation is not local.
        /// </summary>
        private bool HasLocalRelation(ITypeIdStorage relationID)
        {
            if (relationID != null) {
                string relId = string.Empty;
                if(!string.IsNullOrEmpty(relationID.Id)) 
                {
                    relId = relationID.Id;
                }

                if (!string.IsNullOrEmpty(relId) && relationID.ServerId.Equals(Guid.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps, for each element type, the latest timestamp seen. The first element of a type
        /// adds an entry, and a later element replaces it only if its timestamp is strictly newer.
        /// Calling this from LoadConfiguration, which already holds the write lock, works because
        /// the lock allows recursion.
        /// </summary>
        private void UpdateTypeTimestamp(IVisualElementStorage visualElementStorage)
        {
            EnterWriteLock();
            try
            {
                DateTime typeTimestamp;
                if (TypeTimestamps.TryGetValue(visualElementStorage.ID.Type, out typeTimestamp))
                {
                    if (visualElementStorage.Timestamp.CompareTo(typeTimestamp) > 0)
                    {
                        TypeTimestamps[visualElementStorage.ID.Type] = visualElementStorage.Timestamp;
                    }
                }
                else
                {
                    TypeTimestamps.Add(visualElementStorage.ID.Type, visualElementStorage.Timestamp);
                }
            }
            finally
            {
                ExitWriteLock();
            }
        }

        #region IDisposable Member
        /// <summary>
        /// Standard dispose pattern: managed locks are released only on an explicit Dispose, and
        /// the flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // After this, any Enter or Exit call on either lock throws
                    // ObjectDisposedException.
                    _readerWriterLock.Dispose();
                    _displayDataLock.Dispose();
                }

                _disposed = true;
            }
        }
        #endregion

        #region IVisualElementStorageDatabase Member
        /// <summary>
        /// These wrappers expose the element lock so that callers can hold it across several index
        /// operations. Every Enter must be matched by the corresponding Exit on the same thread.
        /// </summary>
        public void EnterReadLock()
        {
            _readerWriterLock.EnterReadLock();
        }

        public void EnterUpgradeableReadLock()
        {
            _readerWriterLock.EnterUpgradeableReadLock();
        }

        public void EnterWriteLock()
        {
            _readerWriterLock.EnterWriteLock();
        }

        public void ExitReadLock()
        {
            _readerWriterLock.ExitReadLock();
        }

        public void ExitUpgradeableReadLock()
        {
            _readerWriterLock.ExitUpgradeableReadLock();
        }

        public void ExitWriteLock()
        {
            _readerWriterLock.ExitWriteLock();
        }

        /// <summary>
        /// Outer key is the normalized element id and inner key is the normalized owner id, or ""
        /// with no owner, so one element id can appear under several owners. Like the other index
        /// properties, this returns the live dictionary, so callers must hold the element lock
        /// while using it.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Inverse of Elements: outer key is the owner id and inner key is the element id.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> OwnerElements
        {
            get { return _ownerElements; }
        }

        /// <summary>
        /// Local relations only: outer key is the normalized relation id and inner key is the
        /// element id.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> RelationElements
        {
            get { return _relationElements; }
        }

        public virtual Dictionary<string, IVisualElementStorage> RootElements
        {
            get { return _rootElements; }
        }

        /// <summary>
        /// Relations that are not local: outer key is the element id and inner key is the owner id.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> ForeignRelationElements
        {
            get {   return _foreignRelationElements; }
        }

        public Dictionary<string, Dictionary<string, IVisualElementStorage>> CyclicElements
        {
            get { return _cyclicElements; }
        }

        public virtual Dictionary<Guid, DateTime> TypeTimestamps
        {
            get { return _typeTimestamps; }
        }

        public virtual List<IVisualElementStorage> DeletedElements
        {
            get { return _deletedElements; }
        }

        /// <summary>
        /// Records a pending value and drops any earlier deletion mark. For example, after
        /// DeleteDisplayData(g) then UpdateDisplayData(g, "x"), GetDisplayData(g) returns "x".
        /// </summary>
        public virtual void UpdateDisplayData(Guid id, string data)
        {
            _displayDataLock.EnterWriteLock();
            try
            {
                if (_removedDisplayData.Contains(id))
                {
                    _removedDisplayData.Remove(id);
                }
                _displayData[id] = data;
            }
            finally
            {
                _displayDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes any pending value and marks the id as removed. The mark makes GetDisplayData
        /// return null instead of the snapshot or cache value, and it goes into the removed list of
        /// the next saved configuration.
        /// </summary>
        public virtual void DeleteDisplayData(Guid id)
        {
            _displayDataLock.EnterWriteLock();
            try
            {
                if (_displayData.ContainsKey(id))
                {
                    _displayData.Remove(id);
                }
                if (!_removedDisplayData.Contains(id))
                {
                    _removedDisplayData.Add(id);
                }
            }
            finally
            {
                _displayDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Lookup order is the deletion mark (null), then pending values, then the unsaved
        /// snapshot's data, then the configuration data cache.
        /// </summary>
        public virtual string GetDisplayData(Guid id)
        {
            _displayDataLock.EnterReadLock();
            try
            {
                string data;
                if (_removedDisplayData.Contains(id))
                {
                    return null;
                }
                if (_displayData.TryGetValue(id, out data))
                {
                    return data;
                }
                else if(_snapshotConfiguration != null)
                {
                    // Copies the snapshot's data into a list and searches it linearly for the
                    // first entry with a matching Id.
                    VideoOS.Event.Server.Config.Data.ConfigurationData displayDataItem = new List<VideoOS.Event.Server.Config.Data.ConfigurationData>(_snapshotConfiguration.ConfigurationData).Find(x => x.Id.Equals(id));
                    if(displayDataItem != null)
                    {
                        return displayDataItem.Data;
                    }
                }
            }
            finally
            {
                _displayDataLock.ExitReadLock();
            }
            // Reached only when neither pending data nor the snapshot has the id. It runs after
            // the display lock is released.
            return _configurationDataCache.GetConfigurationData(id);
        }
        #endregion

        #region member variables
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _elements;
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _ownerElements;
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _relationElements;
        private Dictionary<string, IVisualElementStorage> _rootElements;
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _foreignRelationElements;
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _cyclicElements;
        private Dictionary<Guid, DateTime> _typeTimestamps;
        private List<IVisualElementStorage> _deletedElements;

        /// <summary>
        /// Assigned only through SetConfigurationDataCache.
        /// </summary>
        private ConfigurationDataCache _configurationDataCache;

        /// <summary>
        /// Recursion support lets a thread that already holds the write lock, as LoadConfiguration
        /// does, enter it again through Clear and UpdateTypeTimestamp.
        /// </summary>
        private ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private Dictionary<Guid, string> _displayData;
        private HashSet<Guid> _removedDisplayData;
        #endregion

        /// <summary>
        /// Empties every index and all display data under both locks and marks the store as needing
        /// a save. The saved snapshot, if any, is kept.
        /// </summary>
        public void Clear()
        {
            EnterWriteLock();
            try
            {
                _displayDataLock.EnterWriteLock();
                try
                {
                    _elements.Clear();
                    _ownerElements.Clear();
                    _relationElements.Clear();
                    _rootElements.Clear();
                    _cyclicElements.Clear();
                    _foreignRelationElements.Clear();
                    _typeTimestamps.Clear();
                    _deletedElements.Clear();
                    _displayData.Clear();
                    _removedDisplayData.Clear();
                    ShouldSave = true;
                }
                finally
                {
                    _displayDataLock.ExitWriteLock();
                }
            }
            finally
            {
                ExitWriteLock();
            }
        }


        #region IConfigurable
        public string ConfigurationName
        {
            get { return "visualElements"; }
        }

        /// <summary>
        /// A null node leaves the current contents untouched. Otherwise, child elements are read in
        /// document order: each visualElement is loaded through the factory and indexed, and each
        /// rootElements section adds root ids.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode == null)
                return;
            EnterWriteLock();
            try
            {
                _displayDataLock.EnterWriteLock();
                try
                {
                    // Clear sets ShouldSave to true; it is reset at the end of a successful load.
                    Clear();
                    foreach (XmlElement element in configurationNode)
                    {
                        if (element.Name.Equals("visualElement"))
                        {
                            IVisualElementStorage visualElementStorage = _visualElementStorageFactory.newObject(this);
                            visualElementStorage.LoadXML(element);

                            // Elements whose loaded ID is missing or empty are dropped without
                            // being indexed.
                            if (visualElementStorage.ID != null && !String.IsNullOrEmpty(visualElementStorage.ID.Id))
                            {
                                string id = ConvertGuidString(visualElementStorage.ID.Id);
                                string ownerId = "";
                                if (visualElementStorage.VisualOwnerID != null)
                                {
                                    ownerId = ConvertGuidString(visualElementStorage.VisualOwnerID.Id);
                                }

                                Dictionary<string, IVisualElementStorage> tmpElements;
                                if (Elements.TryGetValue(id, out tmpElements))
                                {
                                    // A second element with the same id and owner aborts the load
                                    // with a fault. The indexes then hold only what was added
                                    // before that point, because Clear has already run.
                                    if (tmpElements.ContainsKey(ownerId))
                                    {
                                        throw new FaultException<MapServiceFault>(new MapServiceFault("ID allready in use", MapFaultType.InvalidID));
                                    }
                                    tmpElements.Add(ownerId, visualElementStorage);
                                }
                                else
                                {
                                    tmpElements = new Dictionary<string, IVisualElementStorage>();
                                    tmpElements.Add(ownerId, visualElementStorage);
                                    Elements.Add(id, tmpElements);
                                }

                                Dictionary<string, IVisualElementStorage> ownerElement;
                                if (OwnerElements.TryGetValue(ownerId, out ownerElement))
                                {
                                    // This cannot collide, because a repeated (id, owner) pair was
                                    // rejected above.
                                    ownerElement.Add(id, visualElementStorage);
                                }
                                else
                                {
                                    ownerElement = new Dictionary<string, IVisualElementStorage>();
                                    ownerElement.Add(id, visualElementStorage);
                                    OwnerElements.Add(ownerId, ownerElement);
                                }

                                if (visualElementStorage.RelationID != null && !String.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                                {
                                    Dictionary<string, IVisualElementStorage> relationElement;
                                    // Local relations are grouped by relation id. Foreign ones are
                                    // filed by element id and owner instead, so their relation id
                                    // is not a key anywhere.
                                    if (HasLocalRelation(visualElementStorage.RelationID))
                                    {
                                        string relationId = ConvertGuidString(visualElementStorage.RelationID.Id);
                                        if (RelationElements.TryGetValue(relationId, out relationElement))
                                        {
                                            // A second element with the same id, even under a
                                            // different owner, pointing to the same local relation
                                            // aborts the load.
                                            if (relationElement.ContainsKey(id))
                                            {
                                                throw new FaultException<MapServiceFault>(new MapServiceFault("RelationID allready in use", MapFaultType.InvalidID));
                                            }
                                            relationElement.Add(id, visualElementStorage);
                                        }
                                        else
                                        {
                                            relationElement = new Dictionary<string, IVisualElementStorage>();
                                            relationElement.Add(id, visualElementStorage);
                                            RelationElements.Add(relationId, relationElement);
                                        }
                                    }
                                    else
                                    {
                                        if (ForeignRelationElements.TryGetValue(id, out relationElement))
                                        {
                                            // This cannot collide for the same reason as the
                                            // OwnerElements add: the (id, owner) pair is already
                                            // unique.
                                            relationElement.Add(ownerId, visualElementStorage);
                                        }
                                        else
                                        {
                                            relationElement = new Dictionary<string, IVisualElementStorage>();
                                            relationElement.Add(ownerId, visualElementStorage);
                                            ForeignRelationElements.Add(id, relationElement);
                                        }
                                    }
                                }

                                if (visualElementStorage.IsDeleted)
                                {
                                    DeletedElements.Add(visualElementStorage);
                                    // The list is re-sorted with TimestampComparer after each
                                    // addition, so it stays ordered throughout the load.
                                    DeletedElements.Sort(new TimestampComparer());
                                }

                                // Only a root entry that already exists is updated, whatever the
                                // owner. An id listed in a rootElements section before its element
                                // appears gets its placeholder replaced here.
                                if (RootElements.ContainsKey(id))
                                {
                                    RootElements[id] = visualElementStorage;
                                }
                                UpdateTypeTimestamp(visualElementStorage);
                            }
                        }
                        else if (element.Name.Equals("rootElements"))
                        {
                            foreach (XmlElement rootElements in element)
                            {
                                if (rootElements.Name.Equals("rootElement") && rootElements.HasChildNodes)
                                {
                                    // Only the first visualID child is used, and its text becomes
                                    // the key as written, without ConvertGuidString normalization.
                                    XmlElement visualIDs = rootElements["visualID"];
                                    if (visualIDs != null && visualIDs.HasChildNodes)
                                    {
                                        string id = visualIDs.InnerText;
                                        Dictionary<string, IVisualElementStorage> tmpElements;
                                        IVisualElementStorage tmpVisualElement = null;
                                        if (Elements.TryGetValue(id, out tmpElements))
                                        {
                                            // The root value is the already loaded element with no
                                            // owner. It stays null if that element comes later in
                                            // the XML or exists only under an owner.
                                            tmpElements.TryGetValue("", out tmpVisualElement);
                                        }
                                        // For duplicate root ids, the first occurrence wins.
                                        if (!RootElements.ContainsKey(id))
                                        {
                                            RootElements.Add(id, tmpVisualElement);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Both sets are recomputed only after all children have been read, so they see
                    // the complete indexes.
                    _visualElementManagerUtils.RediscoverRootElements();
                    _visualElementManagerUtils.RediscoverCyclicElements();
                    ShouldSave = false;
                }
                finally
                {
                    _displayDataLock.ExitWriteLock();
                }
            }
            finally
            {
                ExitWriteLock();
            }
        }

        /// <summary>
        /// Nothing to create; an empty store is the default.
        /// </summary>
        public void CreateDefaultConfiguration() 
        { 
        }


        /// <summary>
        /// Set by SaveConfiguration and cleared by ConfigurationSaved. While set, it is returned
        /// again by SaveConfiguration and searched by GetDisplayData.
        /// </summary>
        Configuration _snapshotConfiguration;

        /// <summary>
        /// This method should create a snapshot of the configuration for saving.
        /// Note that we return a new Configuration containing all the configuration data
        /// so as not to leave data in the current VisualElementStorageDatabase
        /// </summary>
        public Configuration SaveConfiguration()
        {
            // The element indexes are only read here, but display data is cleared, so that lock is
            // taken for writing.
            EnterReadLock();
            try
            {
                _displayDataLock.EnterWriteLock();
                try
                {
                    // Repeated calls before ConfigurationSaved return the same snapshot, even if
                    // elements or display data changed in between.
                    if (_snapshotConfiguration != null)
                    {
                        return _snapshotConfiguration;
                    }
                    StringBuilder sb = new StringBuilder();
                    using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                    {
                        w.WriteStartElement("visualElements");
                        // Each element is written once per owner entry, and its GetXML output is
                        // inserted without escaping.
                        foreach (Dictionary<string, IVisualElementStorage> l in OwnerElements.Values)
                        {
                            foreach (IVisualElementStorage s in l.Values)
                            {
                                w.WriteRaw(s.GetXML("visualElement"));
                            }
                        }

                        if (RootElements.Count > 0)
                        {
                            w.WriteStartElement("rootElements");
                            // Only root ids are written; LoadConfiguration looks the elements up
                            // again from the loaded indexes.
                            foreach (string id in RootElements.Keys)
                            {
                                w.WriteStartElement("rootElement");
                                w.WriteElementString("visualID", id);
                                w.WriteEndElement();
                            }
                            w.WriteEndElement();
                        }

                        w.WriteEndElement();
                    }
                    List<ConfigurationData> displayConfiguration = new List<ConfigurationData>();
                    List<Guid> removedDisplayConfiguration = new List<Guid>();
                    foreach (var kv in _displayData)
                    {
                        displayConfiguration.Add(new VideoOS.Event.Server.Config.Data.ConfigurationData(kv.Key, kv.Value));
                    }

                    removedDisplayConfiguration.AddRange(_removedDisplayData);

                    // Pending changes now live only in the snapshot, so GetDisplayData finds these
                    // values there until ConfigurationSaved.
                    _displayData.Clear();
                    _removedDisplayData.Clear();
                    ShouldSave = false;

                    _snapshotConfiguration = new Configuration(sb.ToString(), displayConfiguration.ToArray(), removedDisplayConfiguration.ToArray());
                    return _snapshotConfiguration;
                }
                finally
                {
                    _displayDataLock.ExitWriteLock();
                }
            }
            finally
            {
                ExitReadLock();
            }
        }

        /// <summary>
        /// Dropping the snapshot makes the next SaveConfiguration build a fresh one, and makes
        /// GetDisplayData fall back to the cache for saved values.
        /// </summary>
        public void ConfigurationSaved()
        {
            _displayDataLock.EnterWriteLock();
            try
            {
                _snapshotConfiguration = null;
            }
            finally
            {
                _displayDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Not locked. GetDisplayData reads this cache whenever no pending or snapshot value
        /// exists.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            _configurationDataCache = configurationDataCache;
        }

        /// <summary>
        /// Stored as 0 or 1 so that Interlocked can update it.
        /// </summary>
        int _shouldSave;

        public virtual bool ShouldSave
        {
            get 
            {
                return (_shouldSave != 0); 
            }
            set 
            {
                // The write is atomic; the getter reads the int directly.
                Interlocked.Exchange(ref _shouldSave, value ? 1 : 0);
            }
        }
        #endregion

        private bool _disposed;
        /// <summary>
        /// Guards the display data, the removal marks and the snapshot, separately from the element
        /// lock.
        /// </summary>
        private ReaderWriterLockSlim _displayDataLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    }
}
