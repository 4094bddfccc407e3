/*
 * Keeps the stored form of a map visual element: its ID, owner and relation identifiers, name,
 * bounds, own and child timestamps, deleted flag and access list. The display XML is held apart,
 * in an IVisualElementStorageDatabase under a generated Guid. The storage is filled from a web
 * service VisualElement (through the constructors or Update) or from saved XML (through LoadXML).
 * GetXML writes it back out, and the To methods turn it into full, minimal or simple web service
 * views. Because the display XML setter writes to the database, copying an element that has
 * display XML stores that XML at once.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.WebService.Map;


namespace VideoOS.Event.Server.Map.Data
{
    public class VisualElementStorage : IVisualElementStorage, IEquatable<VisualElementStorage>
    {
        #region Member variables

        private ITypeIdStorage _ID;
        private ITypeIdStorage _visualOwnerID;
        private ITypeIdStorage _relationID;
        private string _name;
        private IBoundsStorage _bounds;
        /// <summary>
        /// Holds the display XML text; this class keeps only its key, in _displayDataID.
        /// </summary>
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        private DateTime _timestamp;
        private bool _deleted;
        private IAccessListStorage _accessListStorage;
        /// <summary>
        /// Field initializers supply the default factories; the injecting constructors replace them
        /// afterwards.
        /// </summary>
        private readonly ITypeIdStorageFactory _typeIDStorageFactory = new TypeIDStorageFactory();
        private readonly IBoundsStorageFactory _boundsStorageFactory = new BoundsStorageFactory();
        private readonly IAccessListStorageFactory _accessListStorageFactory = new AccessListStorageFactory();
        /// <summary>
        /// Guid.Empty means no display data is stored, and the getter then returns null without a
        /// database call.
        /// </summary>
        private Guid _displayDataID = Guid.Empty;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first value given to ChildTimestamp is accepted.
        /// </summary>
        private DateTime _childTimestamp = DateTime.MinValue;
        private DateTime _childDeletedTimestamp = DateTime.MinValue;

        /// <summary>
        /// A fixed en-US culture, so numeric timestamps are written and parsed the same way on any
        /// machine.
        /// </summary>
        private readonly CultureInfo _cultureInfo;
        private static string _enUsCultureId = "en-US";

        /// <summary>
        /// Element names shared by LoadXML and GetXML. Changing one stops XML saved earlier from
        /// being read.
        /// </summary>
        private static string _visualIDNode = "visualID";
        private static string _visualOwnerIDNode = "visualOwnerID";
        private static string _relationIDNode = "relationID";
        private static string _displayXMLFileNameNode = "displayXMLFileName";
        private static string _nameNode = "name";
        private static string _boundsNode = "bounds";
        private static string _timestampNode = "timestamp";
        private static string _childTimestampNode = "childTimestamp";
        private static string _childDeletedTimestampNode = "childDeletedTimestamp";
        private static string _deletedNode = "deleted";
        private static string _accessListNode = "accessList";
        #endregion


        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _visualElementStorageDatabase = visualElementStorageDatabase;
            // A new storage is stamped with the local current time, and its ID, owner, relation,
            // name and bounds start null.
            Timestamp = DateTime.Now;
            // In every constructor the access list starts as a fresh object from the factory.
            _accessListStorage = _accessListStorageFactory.newObject();
        }


        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase,
                                    ITypeIdStorageFactory typeIDStorageFactory,
                                    IBoundsStorageFactory boundsStorageFactory,
                                    IAccessListStorageFactory accessListStorageFactory)
        {
            // The field initializers have already run, and these assignments replace the default
            // factories.
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _typeIDStorageFactory = typeIDStorageFactory;
            _boundsStorageFactory = boundsStorageFactory;
            _accessListStorageFactory = accessListStorageFactory;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            Timestamp = DateTime.Now;
            _accessListStorage = _accessListStorageFactory.newObject();
        }


        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement)
        {
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _visualElementStorageDatabase = visualElementStorageDatabase;
            // Each identifier is copied through the factory into a new storage, or left null when
            // the element has none.
            ID = null;
            if (visualElement.ID != null)
            {
                ID = _typeIDStorageFactory.copyObject(visualElement.ID);
            }

            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
            {
                VisualOwnerID = _typeIDStorageFactory.copyObject(visualElement.VisualOwnerID);
            }

            RelationID = null;
            if (visualElement.RelationID != null)
            {
                RelationID = _typeIDStorageFactory.copyObject(visualElement.RelationID);
            }
            
            // Goes through the DisplayXML setter, so non-null text is written to the database now,
            // under a new key.
            DisplayXML = visualElement.DisplayXML;
            Name = visualElement.Name;

            Bounds = null;
            if(visualElement.Bounds != null)
            {
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            }
            // Keeps the element's timestamp instead of the current time; the access list is not
            // taken from the element.
            Timestamp = visualElement.Timestamp;
            _accessListStorage = _accessListStorageFactory.newObject();
        }


        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase, 
                                    VisualElement visualElement, 
                                    ITypeIdStorageFactory typeIDStorageFactory,
                                    IBoundsStorageFactory boundsStorageFactory,
                                    IAccessListStorageFactory accessListStorageFactory)
        {
            // The same copy as the constructor above, but using the injected factories instead of
            // the defaults.
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _typeIDStorageFactory = typeIDStorageFactory;
            _boundsStorageFactory = boundsStorageFactory;
            _accessListStorageFactory = accessListStorageFactory;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            ID = null;
            if (visualElement.ID != null)
            {
                ID = _typeIDStorageFactory.copyObject(visualElement.ID);
            }

            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
            {
                VisualOwnerID = _typeIDStorageFactory.copyObject(visualElement.VisualOwnerID);
            }

            RelationID = null;
            if (visualElement.RelationID != null)
            {
                RelationID = _typeIDStorageFactory.copyObject(visualElement.RelationID);
            }
            
            DisplayXML = visualElement.DisplayXML;
            Name = visualElement.Name;

            Bounds = null;
            if (visualElement.Bounds != null)
            {
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            }
            Timestamp = visualElement.Timestamp;
            _accessListStorage = _accessListStorageFactory.newObject();
        }


        /// <summary>
        /// Overwrites the identifiers, display XML, name, bounds and timestamp from the element,
        /// and a null part clears the matching field. The access list, deleted flag and child
        /// timestamps keep their values.
        /// </summary>
        public virtual void Update(VisualElement visualElement)
        {
            ID = null;
            if (visualElement.ID != null)
            {
                ID = _typeIDStorageFactory.copyObject(visualElement.ID);
            }

            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
            {
                VisualOwnerID = _typeIDStorageFactory.copyObject(visualElement.VisualOwnerID);
            }

            RelationID = null;
            if (visualElement.RelationID != null)
            {
                RelationID = _typeIDStorageFactory.copyObject(visualElement.RelationID);
            }

            // Replacing the text deletes the old database entry and stores the new text under the
            // same key.
            DisplayXML = visualElement.DisplayXML;
            Name = visualElement.Name;

            Bounds = null;
            if (visualElement.Bounds != null)
            {
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            }
            Timestamp = visualElement.Timestamp;
        }


        /// <summary>
        /// A null argument clears the bounds; otherwise a copy made by the factory is kept.
        /// </summary>
        public virtual void UpdateBounds(Bounds bounds)
        {
            Bounds = null;
            if (bounds != null)
            {
                Bounds = _boundsStorageFactory.copyObject(bounds);
            }
        }

        public virtual ITypeIdStorage VisualOwnerID
        {
            get => _visualOwnerID;
            set => _visualOwnerID = value;
        }

        public virtual ITypeIdStorage ID
        {
            get => _ID;
            set => _ID = value;
        }


        public virtual ITypeIdStorage RelationID
        {
            get => _relationID;
            set => _relationID = value;
        }


        public virtual string DisplayXML
        {
            // Every read goes to the database, so each access costs one lookup.
            get => _displayDataID.Equals(Guid.Empty) ? null : _visualElementStorageDatabase.GetDisplayData(_displayDataID);
            set
            {
                // The old entry is always removed first. Example: setting "a" creates key G and
                // stores "a". Setting "b" deletes G and writes "b" under G. Setting null deletes G
                // and resets the key to Guid.Empty.
                if (!_displayDataID.Equals(Guid.Empty))
                {
                    _visualElementStorageDatabase.DeleteDisplayData(_displayDataID);
                }

                if (value != null)
                {
                    if (_displayDataID.Equals(Guid.Empty))
                    {
                        _displayDataID = Guid.NewGuid();
                    }

                    _visualElementStorageDatabase.UpdateDisplayData(_displayDataID, value);
                }
                else
                {
                    _displayDataID = Guid.Empty;
                }
            }
        }


        public virtual string Name
        {
            get => _name;
            set => _name = value;
        }


        public virtual IBoundsStorage Bounds
        {
            get => _bounds;
            set => _bounds = value;
        }

        
        public virtual DateTime Timestamp
        {
            get => _timestamp;
            set => _timestamp = value;
        }

        public virtual DateTime ChildTimestamp
        {
            get => _childTimestamp;
            set
            {
                // Only a later time is kept. Example: with 10:00 stored, setting 09:00 is ignored
                // and setting 11:00 replaces it. LoadXML writes the field directly and bypasses
                // this rule.
                if (value.CompareTo(_childTimestamp) > 0)
                {
                    _childTimestamp = value;
                }
            }
        }

        public virtual DateTime ChildDeletedTimestamp
        {
            get => _childDeletedTimestamp;
            // Unlike ChildTimestamp, this accepts any value, earlier ones included.
            set => _childDeletedTimestamp = value;
        }


        public virtual bool IsDeleted => _deleted;


        /// <summary>
        /// Does nothing when no display data is stored. Otherwise it removes the entry and resets
        /// the key.
        /// </summary>
        public virtual void DeleteDisplayXML()
        {
            if (!_displayDataID.Equals(Guid.Empty))
            {
                _visualElementStorageDatabase.DeleteDisplayData(_displayDataID);
                _displayDataID = Guid.Empty;
            }
        }


        /// <summary>
        /// Only sets the flag. Nothing here removes data or clears the flag, though LoadXML sets it
        /// from XML.
        /// </summary>
        public virtual void MarkAsDeleted()
        {
            _deleted = true;
        }

        public virtual IAccessListStorage AccessList => _accessListStorage;

        /// <summary>
        /// Each part is optional, and a missing element leaves the current value. Identifiers and
        /// bounds are loaded into new storages from the factories, while the access list is loaded
        /// into the existing object.
        /// </summary>
        public virtual void LoadXML(XmlElement node)
        {
            var visualIDNode = node[_visualIDNode];
            if (visualIDNode != null)
            {
                var _visualIDStorage = _typeIDStorageFactory.newObject();
                _visualIDStorage.LoadXml(visualIDNode);
                _ID = _visualIDStorage;
            }

            visualIDNode = node[_visualOwnerIDNode];
            if (visualIDNode != null)
            {
                var visualOwnerIDStorage = _typeIDStorageFactory.newObject();
                visualOwnerIDStorage.LoadXml(visualIDNode);
                _visualOwnerID = visualOwnerIDStorage;
            }

            var relationIDNode = node[_relationIDNode];
            if (relationIDNode != null)
            {
                var relationIDStorage = _typeIDStorageFactory.newObject();
                relationIDStorage.LoadXml(relationIDNode);
                _relationID = relationIDStorage;
            }

            var innerNode = node[_displayXMLFileNameNode];
            if (innerNode != null)
            {
                if (innerNode.HasChildNodes)
                {
                    // Sets the key directly without touching the database, so it points at display
                    // data stored earlier. Guid.Parse throws FormatException for text that is not
                    // a Guid.
                    _displayDataID = Guid.Parse(innerNode.InnerText);
                }
            }

            var nameNode = node[_nameNode];
            if (nameNode != null)
            {
                if (nameNode.HasChildNodes)
                {
                    _name = nameNode.InnerText;
                }
            }

            var boundsNode = node[_boundsNode];
            if (boundsNode != null)
            {
                var boundsStorage = _boundsStorageFactory.newObject();
                boundsStorage.LoadXML(boundsNode);
                _bounds = boundsStorage;
            }

            innerNode = node[_timestampNode];
            if (innerNode != null)
            {
                // Timestamps are DateTime.ToBinary values, which also keep the DateTime kind. Text
                // that does not parse leaves the field as it was.
                if (long.TryParse(innerNode.InnerText, NumberStyles.Any, _cultureInfo, out var binaryTimestamp))
                {
                    _timestamp = DateTime.FromBinary(binaryTimestamp);
                }
            }

            innerNode = node[_childTimestampNode];
            if (innerNode != null)
            {
                if (long.TryParse(innerNode.InnerText, NumberStyles.Any, _cultureInfo, out var binaryTimestamp))
                {
                    _childTimestamp = DateTime.FromBinary(binaryTimestamp);
                }
            }

            innerNode = node[_childDeletedTimestampNode];
            if (innerNode != null)
            {
                if (long.TryParse(innerNode.InnerText, NumberStyles.Any, _cultureInfo, out var binaryTimestamp))
                {
                    _childDeletedTimestamp = DateTime.FromBinary(binaryTimestamp);
                }
            }

            innerNode = node[_deletedNode];
            if (innerNode != null)
            {
                // Compared after lower-casing, because GetXML writes bool.ToString, which gives
                // "True" or "False". Any other text counts as false.
                _deleted = innerNode.InnerText.ToLower(_cultureInfo).Equals("true");
            }

            innerNode = node[_accessListNode];
            if (innerNode != null)
            {
                _accessListStorage.LoadXML(innerNode);
            }
        }


        /// <summary>
        /// Writes the child elements in a fixed order: identifiers, displayXMLFileName, name,
        /// bounds, the three timestamps, deleted and then accessList. The display key is always
        /// written, Guid.Empty included, and Guid.Parse reads it back to the same value.
        /// </summary>
        public virtual string GetXML(string rootName)
        {
            string resultedXML;
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                // Disposing the writer leaves the memory stream open, so the stream is closed only
                // by its own using block.
                settings.CloseOutput = false;

                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartElement(rootName);

                    // ID
                    if (_ID != null)
                    {
                        var id = _ID;
                        // The nested storage returns its XML as a string. It is parsed again with
                        // XmlTextReader and copied in with WriteNode, so it becomes real child
                        // elements rather than escaped text.
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(id.GetXml(_visualIDNode)))), true);
                    }

                    // visualOwnerID
                    if (_visualOwnerID != null)
                    {
                        var visualOwnerId = _visualOwnerID;
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(visualOwnerId.GetXml(_visualOwnerIDNode)))), true);
                    }

                    // relationID
                    if (_relationID != null)
                    {
                        var relationId = _relationID;
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(relationId.GetXml(_relationIDNode)))), true);
                    }

                    // displayXMLFileName
                    writer.WriteElementString(_displayXMLFileNameNode, _displayDataID.ToString());

                    // name
                    if (_name != null)
                    {
                        // A null name is omitted, and LoadXML then keeps whatever name the target
                        // holds.
                        writer.WriteElementString(_nameNode, _name);
                    }

                    // bounds
                    if (_bounds != null)
                    {
                        var bounds = _bounds;
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(bounds.GetXML(_boundsNode)))), true);
                    }

                    // timestamp
                    writer.WriteElementString(_timestampNode, _timestamp.ToBinary().ToString(_cultureInfo));
                    // All three timestamps are always written, MinValue included, as ToBinary
                    // longs formatted with the fixed culture.
                    writer.WriteElementString(_childTimestampNode, _childTimestamp.ToBinary().ToString(_cultureInfo));
                    writer.WriteElementString(_childDeletedTimestampNode, _childDeletedTimestamp.ToBinary().ToString(_cultureInfo)); 

                    // deleted
                    writer.WriteElementString(_deletedNode, _deleted.ToString(_cultureInfo));

                    // accesslist
                    if (_accessListStorage.Any)
                    {
                        // When Any is false the element is left out, and LoadXML then leaves the
                        // target's access list untouched.
                        var id = _accessListStorage;
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(id.GetXML(_accessListNode)))), true);
                    }

                    writer.WriteEndElement();
                    // The flush must come before the seek, so all buffered output is in the stream
                    // when it is read back.
                    writer.Flush();

                    stream.Seek(0, SeekOrigin.Begin);
                    resultedXML = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
            }
            return resultedXML;
        }


        /// <summary>
        /// Starts from the minimal view, then replaces its ID and owner with full identifiers and
        /// adds the relation, name, display XML and bounds. The timestamp stays the latest of the
        /// three, as computed by ToMinimalVisualElement.
        /// </summary>
        public virtual VisualElement ToVisualElement()
        {
            var visualElement = ToMinimalVisualElement();
            if (ID != null)
            {
                var id = ID;
                visualElement.ID = new TypeID(id.ToTypeId());
            }
            if (VisualOwnerID != null)
            {
                var visualOwnerId = VisualOwnerID;
                visualElement.VisualOwnerID = new TypeID(visualOwnerId.ToTypeId());
            }
            if (RelationID != null)
            {
                var relationId = RelationID;
                visualElement.RelationID = new TypeID(relationId.ToTypeId());
            }
            visualElement.Name = Name;
            // Reads the display XML from the database; this is null when no key is stored.
            visualElement.DisplayXML = DisplayXML;
            if (Bounds != null)
            {
                var bounds = Bounds;
                visualElement.Bounds = new Bounds(bounds.ToBounds());
            }
            return visualElement;
        }


        /// <summary>
        /// Carries only the Id strings of ID and owner, with Type and ServerID set to Guid.Empty,
        /// plus a timestamp, and needs no database read. The timestamp is the latest of Timestamp,
        /// ChildTimestamp and ChildDeletedTimestamp, so a later child change or child deletion
        /// raises it. Example: 10:00, 11:00 and 10:30 give 11:00.
        /// </summary>
        public virtual VisualElement ToMinimalVisualElement()
        {
            VisualElement visualElement = new VisualElement();
            if (ID != null)
            {
                var id = ID;
                visualElement.ID = new TypeID(id.Id, Guid.Empty, Guid.Empty);
            }
            if (VisualOwnerID != null)
            {
                var visualOwnerId = VisualOwnerID;
                visualElement.VisualOwnerID = new TypeID(visualOwnerId.Id, Guid.Empty, Guid.Empty);
            }
            visualElement.Timestamp = Timestamp;
            if (ChildTimestamp.CompareTo(visualElement.Timestamp) > 0)
            {
                visualElement.Timestamp = ChildTimestamp;
            }
            if (ChildDeletedTimestamp.CompareTo(visualElement.Timestamp) > 0)
            {
                visualElement.Timestamp = ChildDeletedTimestamp;
            }
            
            return visualElement;
        }


        /// <summary>
        /// Gives the full identifiers, the name and the same latest timestamp as the minimal view,
        /// but no display XML or bounds, so it also needs no database read.
        /// </summary>
        public SimpleVisualElement ToSimpleVisualElement()
        {
            var simpleVisualElement = new SimpleVisualElement();

            if (ID != null)
            {
                var id = ID;
                simpleVisualElement.Id = new TypeID(id.ToTypeId());
            }
            if (VisualOwnerID != null)
            {
                var visualOwnerId = VisualOwnerID;
                simpleVisualElement.VisualOwnerId = new TypeID(visualOwnerId.ToTypeId());
            }
            if (RelationID != null)
            {
                var relationId = RelationID;
                simpleVisualElement.RelationId = new TypeID(relationId.ToTypeId());
            }
            simpleVisualElement.Timestamp = Timestamp;
            if (ChildTimestamp.CompareTo(simpleVisualElement.Timestamp) > 0)
            {
                simpleVisualElement.Timestamp = ChildTimestamp;
            }
            if (ChildDeletedTimestamp.CompareTo(simpleVisualElement.Timestamp) > 0)
            {
                simpleVisualElement.Timestamp = ChildDeletedTimestamp;
            }
            simpleVisualElement.Name = Name;
            return simpleVisualElement;
        }

        // IEquatable<T> members
        public bool Equals(VisualElementStorage other)
        {
            // Two storages are equal only when they hold the very same ID storage object. Separate
            // storages whose ID text matches are not equal.
            if (other == null) return false;

            return ReferenceEquals(other.ID, ID);
        }

        public override bool Equals(object obj)
        {
            if (obj is VisualElementStorage other)
            {
                // The same reference test on ID as the typed overload.
                return ReferenceEquals(other.ID, ID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
        // End IEquatable<T> members
    }
}
