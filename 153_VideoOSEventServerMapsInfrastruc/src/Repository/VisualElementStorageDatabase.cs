/*
 * Holds the map's visual elements in memory under several indexes that all point at the same
 * storage objects, and loads them from and saves them to an XML configuration section named
 * visualElements. LoadConfiguration clears everything and builds the element, owner, relation,
 * foreign relation and root indexes from the XML. It also records deleted elements and the newest
 * timestamp per type, then asks VisualElementManagerUtils to rediscover root and cyclic elements.
 * Display data is kept apart under its own lock: pending updates and removals stay in memory until
 * SaveConfiguration moves them into a snapshot, which every save returns again until
 * ConfigurationSaved drops it. Where both locks are taken, the element lock is entered before the
 * display data lock.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using ConfigurationData = VideoOS.EventServer.Common.Domain.Config.Data.ConfigurationData;

namespace VideoOS.EventServer.Maps.Infrastructure.Repository
{
    using Configuration = VideoOS.EventServer.Common.Domain.Configuration.Configuration;

    public class VisualElementStorageDatabase : IVisualElementStorageDatabase, IConfigurable, IDisposable
    {
        /// <summary>
        /// Guards the element indexes. Recursion is allowed because LoadConfiguration calls Clear
        /// and UpdateTypeTimestamp, which take this same write lock again while it is already held.
        /// </summary>
        private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly IVisualElementStorageFactory _visualElementStorageFactory = new VisualElementStorageFactory();
        /// <summary>
        /// Guards display data and the snapshot separately from the element indexes, so the display
        /// data methods do not wait on element readers or writers.
        /// </summary>
        private readonly ReaderWriterLockSlim _displayDataLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Built with this database and used after a load to rediscover root and cyclic elements.
        /// </summary>
        private VisualElementManagerUtils _visualElementManagerUtils;

        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _elements;            //ElementId, OwnerId
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _ownerElements;       //OwnerId, ElementId
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _relationElements;   //RelationID, ElementId
        private Dictionary<string, IVisualElementStorage> _rootElements;                            //ElementId
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _foreignRelationElements;  //ElementId, OwnerId
        private Dictionary<string, Dictionary<string, IVisualElementStorage>> _cyclicElements;      //OwnerId, ElementId
        /// <summary>
        /// Holds the newest timestamp seen for each element type Guid, as maintained by
        /// UpdateTypeTimestamp.
        /// </summary>
        private Dictionary<Guid, DateTime> _typeTimestamps;
        private List<IVisualElementStorage> _deletedElements;
        private ConfigurationDataCache _configurationDataCache;
        /// <summary>
        /// Display data changed since the last snapshot, keyed by id; entries here take precedence
        /// over the snapshot and the cache in GetDisplayData.
        /// </summary>
        private Dictionary<Guid, string> _displayData;
        /// <summary>
        /// Ids deleted since the last snapshot; until the next save they hide any older value held
        /// in the snapshot or the cache.
        /// </summary>
        private HashSet<Guid> _removedDisplayData;
        /// <summary>
        /// The last configuration built by SaveConfiguration, kept until ConfigurationSaved so that
        /// repeated saves return the same object and reads can still see the display data it took
        /// over.
        /// </summary>
        private Configuration _snapshotConfiguration;
        /// <summary>
        /// Stored as an int so it can be read and written with Interlocked; 1 means true and 0
        /// means false.
        /// </summary>
        private int _shouldSave;
        private bool _disposed;

        public VisualElementStorageDatabase()
        {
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
            this.ShouldSave = false;
        }

        /// <summary>
        /// The chained constructor runs first and builds every collection and a default factory;
        /// this constructor then replaces that factory with the given one.
        /// </summary>
        public VisualElementStorageDatabase(IVisualElementStorageFactory visualElementStorageFactory)
            : this()
        {
            _visualElementStorageFactory = visualElementStorageFactory;
        }
        /// <summary>
        /// Normalizes an id so index keys match however the GUID was written: a braced or uppercase
        /// GUID comes back in lowercase hyphenated form, null becomes an empty string, and text
        /// that is not a GUID is returned unchanged rather than rejected.
        /// </summary>
        private static string ConvertGuidString(string guid)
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
        ///                                         Test to see if the relation is pointing at a locally server or at a different server. 
        /// </summary>
        /// <param name="relationID">ITypeId with the relation</param>
        /// <returns>bool true of the relation is locally pointing. False if the relation is pointing at a sub site instead.</returns>
        private static bool HasLocalRelation(ITypeIdStorage relationID)
        {
            if (relationID != null)
            {
                //Test for snap shoot GUID - none existent server id
                string relationItemId = string.Empty;

                if (string.IsNullOrEmpty(relationID.Id) == false)
                {
                    relationItemId = relationID.Id;
                }

                if (string.IsNullOrEmpty(relationItemId) == false)
                {
                    //guid is EmptyGuid or none existent in configuration.
                    //Both is okay - it is pointing at a local server.
                    return relationID.ServerId.Equals(Guid.Empty);
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps only the newest timestamp per element type. If the type holds 10:00, an element
        /// stamped 09:00 changes nothing, while one stamped 11:00 replaces it; a type seen for the
        /// first time is added with its element's timestamp.
        /// </summary>
        private void UpdateTypeTimestamp(IVisualElementStorage visualElementStorage)
        {
            EnterWriteLock();
            try
            {
                DateTime timestamp;
                if (TypeTimestamps.TryGetValue(visualElementStorage.ID.Type, out timestamp))
                {
                    if (visualElementStorage.Timestamp.CompareTo(timestamp) > 0)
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

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the two locks are disposed; afterwards the Enter and Exit methods fail with
        /// ObjectDisposedException from ReaderWriterLockSlim.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._readerWriterLock.Dispose();
                    this._displayDataLock.Dispose();
                }

                this._disposed = true;
            }
        }

        /// <summary>
        /// These methods expose the same element lock used internally, so outside code that reads
        /// or changes the index collections can take part in the same locking.
        /// </summary>
        public void EnterReadLock()
        {
            this._readerWriterLock.EnterReadLock();
        }

        public void EnterUpgradeableReadLock()
        {
            this._readerWriterLock.EnterUpgradeableReadLock();
        }

        public void EnterWriteLock()
        {
            this._readerWriterLock.EnterWriteLock();
        }

        public void ExitReadLock()
        {
            this._readerWriterLock.ExitReadLock();
        }

        public void ExitUpgradeableReadLock()
        {
            this._readerWriterLock.ExitUpgradeableReadLock();
        }

        public void ExitWriteLock()
        {
            this._readerWriterLock.ExitWriteLock();
        }

        /// <summary>
        /// Gets a list of objects, one per object ID.
        /// The objects are that were physically created and which optionally also has been placed on a map. The object is only stored
        /// once, but additional indexes are created where it exists with a reference to the same object.
        /// These are the additional indexes:
        ///      1. ElementID 	(Dictionary with Owner ID)
        ///      2. RootID 	(with Owner ID)
        ///      3. OwnerID 	(with ElementID)
        ///      4. RelationID (with ElementID)
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Like the other index properties, this returns the live dictionary and does no locking of
        /// its own.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> OwnerElements
        {
            get { return _ownerElements; }
        }

        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> RelationElements
        {
            get { return _relationElements; }
        }

        public virtual Dictionary<string, IVisualElementStorage> RootElements
        {
            get { return _rootElements; }
        }

        public virtual Dictionary<string, Dictionary<string, IVisualElementStorage>> ForeignRelationElements
        {
            get { return _foreignRelationElements; }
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
        /// Any pending removal of the id is cancelled first, so a delete followed by an update
        /// leaves only the new value pending.
        /// </summary>
        public virtual void UpdateDisplayData(Guid id, string data)
        {
            _displayDataLock.EnterWriteLock();
            try
            {
                _removedDisplayData.Remove(id);
                _displayData[id] = data;
            }
            finally
            {
                _displayDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The removal is recorded even when no pending value exists, so the id is also hidden from
        /// the snapshot and the cache and is reported as removed on the next save.
        /// </summary>
        public virtual void DeleteDisplayData(Guid id)
        {
            _displayDataLock.EnterWriteLock();
            try
            {
                _displayData.Remove(id);
                _removedDisplayData.Add(id);
            }
            finally
            {
                _displayDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Checks, in this order, pending removals, pending values, the current snapshot and then
        /// the configuration data cache; a pending removal returns null even when older data exists
        /// further down.
        /// </summary>
        public virtual string GetDisplayData(Guid id)
        {
            _displayDataLock.EnterReadLock();
            try
            {
                string value;
                if (_removedDisplayData.Contains(id))
                    return null;
                if (_displayData.TryGetValue(id, out value))
                    return value;

                if (_snapshotConfiguration != null)
                {
                    // The snapshot's data is copied into a list only so Find can be used; the
                    // first entry with a matching id wins.
                    var tempDatas = new List<ConfigurationData>(_snapshotConfiguration.ConfigurationData);
                    var current = tempDatas.Find(x => x.Id.Equals(id));
                    if (current != null)
                        return current.Data;
                }
            }
            finally
            {
                _displayDataLock.ExitReadLock();
            }

            // The cache is read after the display data lock has been released, and only when none
            // of the in-memory sources held the id.
            return _configurationDataCache.GetConfigurationData(id);
        }

        /// <summary>
        /// Empties every index and all pending display data and marks the database as needing a
        /// save; an existing snapshot is left unchanged.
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
                    this.ShouldSave = true;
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

        public string ConfigurationName => "visualElements";

        public void LoadConfiguration(XmlNode configurationNode)
        {
            // A null node returns without clearing, so the current contents stay as they are.
            if (configurationNode == null) return;
            EnterWriteLock();
            try
            {
                _displayDataLock.EnterWriteLock();
                try
                {
                    // Clear enters both locks again recursively and sets ShouldSave, which is set
                    // back to false once loading finishes.
                    Clear();
                    // Build search dictionaries from configuration file.
                    // For performance reasons (fast searching) many dictionaries are created.
                    // - Objects are searched based on their ID
                    // - Sub-Objects are searched based on OwnerID and type
                    // - Related Objects (connections to sub-sites) are searched using the RelationID
                    foreach (XmlElement element in configurationNode)
                    {
                        if (element.Name.Equals("visualElement", StringComparison.OrdinalIgnoreCase))
                        {
                            IVisualElementStorage visualElement = _visualElementStorageFactory.newObject(this);
                            visualElement.LoadXML(element);

                            if ((visualElement.ID != null) && !string.IsNullOrEmpty(visualElement.ID.Id))
                            {
                                // Element and owner ids are normalized before they are used as
                                // keys; an element with no VisualOwnerID is filed under the empty
                                // owner id.
                                var elementId = ConvertGuidString(visualElement.ID.Id);
                                var ownerId = "";
                                if (visualElement.VisualOwnerID != null)
                                    ownerId = ConvertGuidString(visualElement.VisualOwnerID.Id);
                                // Add element in Elements index
                                Dictionary<string, IVisualElementStorage> owner;
                                if (Elements.TryGetValue(elementId, out owner))
                                {
                                    // A repeated element id under the same owner is rejected with
                                    // a MapServiceFault, which also means the OwnerElements add
                                    // below can never meet a duplicate key.
                                    if (owner.ContainsKey(ownerId))
                                    {
                                        //ERROR - ID already in use
                                        throw new FaultException<MapServiceFault>(
                                            new MapServiceFault("ID allready in use", MapFaultType.InvalidElementID));
                                    }
                                    owner.Add(ownerId, visualElement);
                                }
                                else
                                {
                                    owner = new Dictionary<string, IVisualElementStorage>();
                                    owner.Add(ownerId, visualElement);
                                    Elements.Add(elementId, owner);
                                }

                                // Add element in OwnerElements index
                                Dictionary<string, IVisualElementStorage> element2;
                                if (OwnerElements.TryGetValue(ownerId, out element2))
                                {
                                    element2.Add(elementId, visualElement);
                                }
                                else
                                {
                                    element2 = new Dictionary<string, IVisualElementStorage>();
                                    element2.Add(elementId, visualElement);
                                    OwnerElements.Add(ownerId, element2);
                                }

                                //Add elements in RelationElements index
                                if ((visualElement.RelationID != null) &&
                                    !string.IsNullOrEmpty(visualElement.RelationID.Id))
                                {
                                    Dictionary<string, IVisualElementStorage> relations;
                                    // Local relations are indexed by relation id and then element
                                    // id; relations that point at another server go to
                                    // ForeignRelationElements, keyed by element id and then owner
                                    // id.
                                    if (HasLocalRelation(visualElement.RelationID))
                                    {
                                        string relationId = ConvertGuidString(visualElement.RelationID.Id);
                                        // Internal object relations - add element in RelationElements 
                                        if (RelationElements.TryGetValue(relationId, out relations))
                                        {
                                            if (relations.ContainsKey(elementId))
                                            {
                                                //ERROR - RelationID already in use
                                                throw new FaultException<MapServiceFault>(
                                                    new MapServiceFault("RelationID allready in use",
                                                        MapFaultType.InvalidElementID));
                                            }
                                            relations.Add(elementId, visualElement);
                                        }
                                        else
                                        {
                                            relations = new Dictionary<string, IVisualElementStorage>();
                                            relations.Add(elementId, visualElement);
                                            RelationElements.Add(relationId, relations);
                                        }
                                    }
                                    else if (ForeignRelationElements.TryGetValue(elementId, out relations))
                                    {
                                        // The foreign index has no duplicate check of its own; the
                                        // Elements check above has already rejected any repeated
                                        // element and owner pair.
                                        relations.Add(ownerId, visualElement);
                                    }
                                    else
                                    {
                                        relations = new Dictionary<string, IVisualElementStorage>();
                                        relations.Add(ownerId, visualElement);
                                        ForeignRelationElements.Add(elementId, relations);
                                    }
                                }

                                // Add deleted element to the list of deleted elements - sorted after timestamp
                                if (visualElement.IsDeleted)
                                {
                                    // Sorting after every add keeps DeletedElements ordered by
                                    // TimestampComparer at each point of the load.
                                    DeletedElements.Add(visualElement);
                                    DeletedElements.Sort(new TimestampComparer());
                                }

                                // Need to update item in root items, as it is impossible to force the Owner to be set first...
                                if (RootElements.ContainsKey(elementId))
                                {
                                    RootElements[elementId] = visualElement;
                                }

                                // Deleted elements also pass through here, so they count toward
                                // the newest timestamp of their type.
                                UpdateTypeTimestamp(visualElement);
                            }
                        }
                        else if (element.Name.Equals("rootElements", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (XmlElement rootElementDetails in element)
                            {
                                // Only rootElement children that have content are read; children
                                // with other names inside rootElements are skipped.
                                if (rootElementDetails.Name == "rootElement" && rootElementDetails.HasChildNodes)
                                {
                                    XmlElement visualIdNode = rootElementDetails["visualID"];
                                    if (visualIdNode != null && visualIdNode.HasChildNodes)
                                    {
                                        // The visual id text is used exactly as written, without
                                        // ConvertGuidString, to look up the element stored under
                                        // the empty owner id.
                                        string visualId = visualIdNode.InnerText;
                                        IVisualElementStorage visualElementStorage = null;
                                        // Temporary fetch the (visual) element by its visual id, when loading the configuration.
                                        // The visual owner id will be unknown at this time.
                                        Dictionary<string, IVisualElementStorage> ownerElement;
                                        if (Elements.TryGetValue(visualId, out ownerElement))
                                        {
                                            ownerElement.TryGetValue("", out visualElementStorage);
                                        }

                                        // If that element has not been loaded yet, the root entry
                                        // is stored with a null value; a visualElement with the
                                        // same id read later fills it in.
                                        if (!RootElements.ContainsKey(visualId))
                                        {
                                            // Add the (visual) element to the RootElements index by element id
                                            RootElements.Add(visualId, visualElementStorage);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Cleanup and find the last information pr root element (in order to find the latest.) As the tree is build in a queue. 
                    // (In case someone offline changed the config).
                    _visualElementManagerUtils.RediscoverRootElements();
                    _visualElementManagerUtils.RediscoverCyclicElements();
                    // A load does not count as a change, so ShouldSave ends false even though
                    // Clear set it to true.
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

        public void CreateDefaultConfiguration()
        {
            //Not needed.
        }

        /// <summary>
        /// Takes only a read lock on the elements, which are only serialized, but a write lock on
        /// display data, which is moved into the snapshot and cleared.
        /// </summary>
        public Configuration SaveConfiguration()
        {
            EnterReadLock();
            try
            {
                _displayDataLock.EnterWriteLock();
                try
                {
                    // While a snapshot exists it is returned unchanged, so changes made after it
                    // wait for the first save that follows ConfigurationSaved.
                    if (_snapshotConfiguration != null)
                        return _snapshotConfiguration;
       
                    var stringWriter = new System.Text.StringBuilder();
                    using (var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings{OmitXmlDeclaration = true }))
                    {
                        xmlWriter.WriteStartElement("visualElements");
                        // Save VisualElements
                        foreach (Dictionary<string, IVisualElementStorage> ownerHashtable in OwnerElements.Values)
                        {
                            foreach (IVisualElementStorage visualElement in ownerHashtable.Values)
                            {
                                xmlWriter.WriteRaw(visualElement.GetXML("visualElement"));
                            }
                        }

                        // Root elements are saved by id only; LoadConfiguration links them back to
                        // their elements through that id.
                        if (RootElements.Count > 0)
                        {
                            xmlWriter.WriteStartElement("rootElements");
                            foreach (string elemId in RootElements.Keys)
                            {
                                xmlWriter.WriteStartElement("rootElement");
                                xmlWriter.WriteElementString("visualID", elemId);
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();
                    }

                    var configData = new List<ConfigurationData>();
                    var removedData = new List<Guid>();
                    // Save DisplayData
                    foreach (var entry in _displayData)
                    {
                        configData.Add(new ConfigurationData(entry.Key, entry.Value));
                    }

                    // Removed ids are saved alongside the data, so the snapshot carries both
                    // updates and deletions.
                    removedData.AddRange(_removedDisplayData);

                    // Clear display data as they are saved
                    _displayData.Clear();
                    _removedDisplayData.Clear();

                    this.ShouldSave = false;

                    _snapshotConfiguration = new Configuration(stringWriter.ToString(), configData.ToArray(), removedData.ToArray());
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
        /// Dropping the snapshot lets the next SaveConfiguration build a new one and makes
        /// GetDisplayData fall back to the cache for values that were saved.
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
        /// GetDisplayData reads from this cache for ids that none of the in-memory sources hold.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            _configurationDataCache = configurationDataCache;
        }

        /// <summary>
        /// Interlocked.CompareExchange with equal values serves as an atomic read that leaves the
        /// flag unchanged.
        /// </summary>
        public virtual bool ShouldSave
        {
            get { return Interlocked.CompareExchange(ref _shouldSave, 0, 0) != 0; }
            set { Interlocked.Exchange(ref _shouldSave, value ? 1 : 0); }
        }
    }
}
