/*
 * Holds one visual element in storage form: its identity, owner and relation IDs, name, bounds,
 * three timestamps, deleted flag and access list. The display XML is not held in the object; it
 * lives in the shared element database under a Guid key, and only that key is kept here. An
 * instance is filled either from a VisualElement (constructor or Update) or from a stored XML
 * element (LoadXML). It is written back with GetXML, which uses the same node names, and handed
 * out as a VisualElement or SimpleVisualElement. Timestamps travel through XML as
 * DateTime.ToBinary longs formatted with a fixed en-US culture, so the text does not depend on the
 * machine's culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    /// <summary>
    /// Class that implements an IVisualElementStorage
    /// </summary>
    public class VisualElementStorage : IVisualElementStorage, IEquatable<VisualElementStorage>
    {
        /// <summary>
        /// Default factories used by the constructors without factory parameters; the
        /// factory-taking constructors replace them before any ID, bounds or access list is built,
        /// so every later Update and LoadXML uses the same factories.
        /// </summary>
        private readonly ITypeIdStorageFactory _typeIDStorageFactory = new TypeIDStorageFactory();
        private readonly IBoundsStorageFactory _boundsStorageFactory = new BoundsStorageFactory();
        private readonly IAccessListStorageFactory _accessListStorageFactory = new AccessListStorageFactory();
        /// <summary>
        /// Guid.Empty means no display XML is stored for this element; any other value is the key
        /// of an entry in the database's display data.
        /// </summary>
        private System.Guid _displayDataID = System.Guid.Empty;
        private ITypeIdStorage _ID;
        private ITypeIdStorage _visualOwnerID;
        private ITypeIdStorage _relationID;
        private string _name;
        private IBoundsStorage _bounds;
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        private DateTime _timestamp;
        /// <summary>
        /// Starts at DateTime.MinValue so that the first real value passed to the ChildTimestamp
        /// setter is always later and is accepted.
        /// </summary>
        private DateTime _childTimestamp = DateTime.MinValue;
        private DateTime _childDeletedTimestamp = DateTime.MinValue;
        private bool _deleted;
        private IAccessListStorage _accessListStorage;

        /// <summary>
        /// Culture used both to format the timestamp and deleted values in GetXML and to parse the
        /// timestamps in LoadXML, so the two stay symmetric.
        /// </summary>
        private CultureInfo _cultureInfo;
        private const string _enUsCultureId = "en-US";

        /// <summary>
        /// These element names are shared by LoadXML and GetXML; renaming one makes stored XML
        /// written under the old name load as if the node were missing.
        /// </summary>
        private const string _visualIDNode = "visualID";
        private const string _visualOwnerIDNode = "visualOwnerID";
        private const string _relationIDNode = "relationID";
        private const string _displayXMLFileNameNode = "displayXMLFileName";
        private const string _nameNode = "name";
        private const string _boundsNode = "bounds";
        private const string _timestampNode = "timestamp";
        private const string _childTimestampNode = "childTimestamp";
        private const string _childDeletedTimestampNode = "childDeletedTimestamp";
        private const string _deletedNode = "deleted";
        private const string _accessListNode = "accessList";

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementStorage"/> class.
        /// </summary>
        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _visualElementStorageDatabase = visualElementStorageDatabase;
            // DateTime.Now is local time; a fresh element is therefore always stamped with its
            // creation moment until Update or LoadXML replaces it.
            Timestamp = DateTime.Now;
            // Every instance gets its own empty access list; none of the constructors copy an
            // access list from elsewhere.
            _accessListStorage = _accessListStorageFactory.newObject();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementStorage"/> class.
        /// </summary>
        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase,
            ITypeIdStorageFactory typeIDStorageFactory,
            IBoundsStorageFactory boundsStorageFactory,
            IAccessListStorageFactory accessListStorageFactory)
        {
            _cultureInfo = new CultureInfo(_enUsCultureId);
            _typeIDStorageFactory = typeIDStorageFactory;
            _boundsStorageFactory = boundsStorageFactory;
            _accessListStorageFactory = accessListStorageFactory;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            Timestamp = DateTime.Now;
            _accessListStorage = _accessListStorageFactory.newObject();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementStorage"/> class.
        /// </summary>
        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement)
        {
            _cultureInfo = new CultureInfo(_enUsCultureId);
            // The database must be assigned before DisplayXML is set below, because the DisplayXML
            // setter calls into it whenever the value is not null.
            _visualElementStorageDatabase = visualElementStorageDatabase;
            // Each ID is reset to null first and only built through the factory's CopyObject when
            // the source has one, so a missing ID on the source leaves null here.
            ID = null;
            if (visualElement.ID != null)
                ID = _typeIDStorageFactory.CopyObject(visualElement.ID);
            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
                VisualOwnerID = _typeIDStorageFactory.CopyObject(visualElement.VisualOwnerID);
            RelationID = null;
            if (visualElement.RelationID != null)
                RelationID = _typeIDStorageFactory.CopyObject(visualElement.RelationID);

            // Goes through the property setter, which stores the text in the database under a new
            // Guid; a null source leaves no display data.
            DisplayXML = visualElement.DisplayXML;

            Name = visualElement.Name;
            Bounds = null;
            if (visualElement.Bounds != null)
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            Timestamp = visualElement.Timestamp;
            // The access list is never taken from the VisualElement; it starts empty and can only
            // be filled later through AccessList or LoadXML.
            _accessListStorage = _accessListStorageFactory.newObject();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementStorage"/> class.
        /// </summary>
        public VisualElementStorage(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement,
            ITypeIdStorageFactory typeIDStorageFactory,
            IBoundsStorageFactory boundsStorageFactory,
            IAccessListStorageFactory accessListStorageFactory)
        {
            _typeIDStorageFactory = typeIDStorageFactory;
            _boundsStorageFactory = boundsStorageFactory;
            _accessListStorageFactory = accessListStorageFactory;
            // As in the other constructors, the database is set before DisplayXML so the setter
            // can store the text.
            _visualElementStorageDatabase = visualElementStorageDatabase;
            ID = null;
            if (visualElement.ID != null)
                ID = _typeIDStorageFactory.CopyObject(visualElement.ID);
            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
                VisualOwnerID = _typeIDStorageFactory.CopyObject(visualElement.VisualOwnerID);
            RelationID = null;
            if (visualElement.RelationID != null)
                RelationID = _typeIDStorageFactory.CopyObject(visualElement.RelationID);

            DisplayXML = visualElement.DisplayXML;

            Name = visualElement.Name;
            Bounds = null;
            if (visualElement.Bounds != null)
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            Timestamp = visualElement.Timestamp;
            _accessListStorage = _accessListStorageFactory.newObject();
        }

        /// <summary>
        /// Updates this instance with content from parameter visualElement.
        /// </summary>
        /// <param name="visualElement">The visual element.</param>
        public virtual void Update(VisualElement visualElement)
        {
            // Replaces identity, display XML, name, bounds and Timestamp from the source; the
            // access list, deleted flag and both child timestamps are left as they were. Timestamp
            // is overwritten even when the new value is older.
            ID = null;
            if (visualElement.ID != null)
                ID = _typeIDStorageFactory.CopyObject(visualElement.ID);
            VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
                VisualOwnerID = _typeIDStorageFactory.CopyObject(visualElement.VisualOwnerID);
            RelationID = null;
            if (visualElement.RelationID != null)
                RelationID = _typeIDStorageFactory.CopyObject(visualElement.RelationID);

            // The setter removes the previous display data entry and, for a non-null value, stores
            // the new text under the same Guid key.
            DisplayXML = visualElement.DisplayXML;

            Name = visualElement.Name;
            Bounds = null;
            if (visualElement.Bounds != null)
                Bounds = _boundsStorageFactory.copyObject(visualElement.Bounds);
            Timestamp = visualElement.Timestamp;
        }

        /// <summary>
        /// Updates the bounds of this instance.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        public virtual void UpdateBounds(Bounds bounds)
        {
            // A null argument clears the bounds rather than keeping the old ones.
            Bounds = null;
            if (bounds != null)
                Bounds = _boundsStorageFactory.copyObject(bounds);
        }

        /// <summary>
        /// Gets or sets the type of the visual owner ID.
        /// </summary>
        /// <value>
        /// The type of the visual owner ID.
        /// </value>
        public virtual ITypeIdStorage VisualOwnerID
        {
            get { return _visualOwnerID; }
            set { _visualOwnerID = value; }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public virtual ITypeIdStorage ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Gets or sets the type of the relation ID.
        /// </summary>
        /// <value>
        /// The type of the relation ID.
        /// </value>
        public virtual ITypeIdStorage RelationID
        {
            get { return _relationID; }
            set { _relationID = value; }
        }

        /// <summary>
        /// Gets or sets the display XML.
        /// </summary>
        /// <value>
        /// The display XML.
        /// </value>
        public virtual string DisplayXML
        {
            get
            {
                // Each read goes to the database; nothing is cached in the object.
                if (!_displayDataID.Equals(System.Guid.Empty))
                {
                    return _visualElementStorageDatabase.GetDisplayData(_displayDataID);
                }
                return null;
            }
            set
            {
                // The existing entry is always deleted first. Example: with key G set, assigning
                // "x" deletes G and then stores "x" under G again; assigning null deletes G and
                // resets the key to Guid.Empty, so later reads return null.
                if (!_displayDataID.Equals(System.Guid.Empty))
                {
                    _visualElementStorageDatabase.DeleteDisplayData(_displayDataID);
                }
                if (value != null)
                {
                    // A new Guid is drawn only when no key exists yet, so the key stays stable
                    // across repeated updates.
                    if (_displayDataID.Equals(System.Guid.Empty))
                        _displayDataID = System.Guid.NewGuid();

                    _visualElementStorageDatabase.UpdateDisplayData(_displayDataID, value);
                }
                else
                {
                    // Delete it
                    _displayDataID = System.Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public virtual IBoundsStorage Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        public virtual DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Gets or sets the timestamp of the latest changed child.
        /// A value is only taken when it is later than the current one.
        /// </summary>
        public virtual DateTime ChildTimestamp
        {
            get { return _childTimestamp; }
            set
            {
                // The value only moves forward. Example: current 10:00, setting 09:00 is ignored,
                // setting 11:00 is taken. LoadXML writes the field directly and so can set an
                // earlier value.
                if (value.CompareTo(_childTimestamp) > 0)
                    _childTimestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the timestamp of the latest deleted visual element.
        /// </summary>
        /// <value>
        /// The child timestamp.
        /// </value>
        public virtual DateTime ChildDeletedTimestamp
        {
            get { return _childDeletedTimestamp; }
            // Unlike ChildTimestamp, any value is taken here, including an earlier one.
            set { _childDeletedTimestamp = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is marked as deleted; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDeleted
        {
            // Only MarkAsDeleted or LoadXML set the flag; the only way it returns to false is by
            // loading XML whose deleted node is not "true".
            get { return _deleted; }
        }

        /// <summary>
        /// Deletes the display XML.
        /// </summary>
        public virtual void DeleteDisplayXML()
        {
            // Has the same effect on the database as assigning null to DisplayXML, and does
            // nothing when no key is set.
            if (!_displayDataID.Equals(System.Guid.Empty))
            {
                _visualElementStorageDatabase.DeleteDisplayData(_displayDataID);
                _displayDataID = System.Guid.Empty;
            }
        }

        /// <summary>
        /// Marks as deleted.
        /// </summary>
        public virtual void MarkAsDeleted()
        {
            // Sets the flag only; the display data entry, timestamps and the rest of the element
            // are kept.
            _deleted = true;
        }

        /// <summary>
        /// Gets the access list.
        /// </summary>
        /// <value>
        /// The access list.
        /// </value>
        public virtual IAccessListStorage AccessList { get { return _accessListStorage; } }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="node">The node.</param>
        public virtual void LoadXML(XmlElement node)
        {
            // Every node is optional: a missing node, and for text values an empty or unparsable
            // one, leaves the current field value as it is. Fields are assigned directly, so the
            // property setters and their database calls are not run.
            var subNode = node[_visualIDNode];
            if (subNode != null)
            {
                var id = _typeIDStorageFactory.NewObject();
                id.LoadXml(subNode);
                _ID = id;
            }
            subNode = node[_visualOwnerIDNode];
            if (subNode != null)
            {
                var id = _typeIDStorageFactory.NewObject();
                id.LoadXml(subNode);
                _visualOwnerID = id;
            }
            subNode = node[_relationIDNode];
            if (subNode != null)
            {
                var id = _typeIDStorageFactory.NewObject();
                id.LoadXml(subNode);
                _relationID = id;
            }

            subNode = node[_displayXMLFileNameNode];
            if (subNode != null && subNode.HasChildNodes)
            {
                // Only the key is restored; the display data itself must already be in the
                // database under that key. Guid.Parse throws a FormatException if the text is not
                // a Guid.
                _displayDataID = System.Guid.Parse(subNode.InnerText);
            }
            subNode = node[_nameNode];
            if (subNode != null && subNode.HasChildNodes)
            {
                _name = subNode.InnerText;
            }
            subNode = node[_boundsNode];
            if (subNode != null)
            {
                var bounds = _boundsStorageFactory.newObject();
                bounds.LoadXML(subNode);
                _bounds = bounds;
            }
            subNode = node[_timestampNode];
            // NumberStyles.Any with the en-US culture accepts the plain integers written by
            // GetXML; DateTime.FromBinary restores both ticks and Kind from the long.
            if (subNode != null && long.TryParse(subNode.InnerText, NumberStyles.Any, _cultureInfo, out var lValue))
                _timestamp = DateTime.FromBinary(lValue);
            subNode = node[_childTimestampNode];
            if (subNode != null && long.TryParse(subNode.InnerText, NumberStyles.Any, _cultureInfo, out var lValue2))
                _childTimestamp = DateTime.FromBinary(lValue2);
            subNode = node[_childDeletedTimestampNode];
            if (subNode != null && long.TryParse(subNode.InnerText, NumberStyles.Any, _cultureInfo, out var lValue3))
                _childDeletedTimestamp = DateTime.FromBinary(lValue3);
            subNode = node[_deletedNode];
            if (subNode != null)
            {
                // Case-insensitive, so the "True" that bool.ToString writes in GetXML reads back
                // as true; any other text gives false.
                _deleted = subNode.InnerText.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

            subNode = node[_accessListNode];
            if (subNode != null)
            {
                // Loads into the access list this instance already holds instead of replacing it.
                _accessListStorage.LoadXML(subNode);
            }
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="rootName">Name of the root.</param>
        /// <returns></returns>
        public virtual string GetXML(string rootName)
        {
            using (var stream = new MemoryStream())
            {
                // CloseOutput is false so disposing the writer never closes the stream while it is
                // being read back. Encoding.UTF8 makes the writer emit a byte order mark, which
                // the StreamReader below detects and drops.
                var settings = new XmlWriterSettings
                {
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = true,
                    CloseOutput = false
                };
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartElement(rootName);
                    if (_ID != null)
                    {
                        // Each child object renders its own XML string, which is read back and
                        // copied into this document as a node under the given element name.
                        writer.WriteNode(SecureXmlReader.Create(_ID.GetXml(_visualIDNode)), true);
                    }
                    if (_visualOwnerID != null)
                    {
                        writer.WriteNode(SecureXmlReader.Create(_visualOwnerID.GetXml(_visualOwnerIDNode)), true);
                    }
                    if (_relationID != null)
                    {
                        writer.WriteNode(SecureXmlReader.Create(_relationID.GetXml(_relationIDNode)), true);
                    }

                    // Always written, even when no display data exists, in which case LoadXML
                    // reads it back as Guid.Empty.
                    writer.WriteElementString(_displayXMLFileNameNode, _displayDataID.ToString());
                    // A null name is left out, so loading the result keeps whatever name the
                    // target already had.
                    if (_name != null)
                        writer.WriteElementString(_nameNode, _name);
                    if (_bounds != null)
                    {
                        writer.WriteNode(SecureXmlReader.Create(_bounds.GetXML(_boundsNode)), true);
                    }
                    // ToBinary keeps the Kind along with the ticks, so FromBinary in LoadXML gives
                    // back the same DateTime.
                    writer.WriteElementString(_timestampNode, _timestamp.ToBinary().ToString(_cultureInfo));
                    writer.WriteElementString(_childTimestampNode, _childTimestamp.ToBinary().ToString(_cultureInfo));
                    writer.WriteElementString(_childDeletedTimestampNode, _childDeletedTimestamp.ToBinary().ToString(_cultureInfo));
                    writer.WriteElementString(_deletedNode, _deleted.ToString(_cultureInfo));
                    // The access list node is written only when the list reports any content;
                    // LoadXML then leaves the target's list unchanged.
                    if (_accessListStorage.Any)
                    {
                        writer.WriteNode(SecureXmlReader.Create(_accessListStorage.GetXML(_accessListNode)), true);
                    }
                    writer.WriteEndElement();
                    // Flush must come before the seek, or buffered output may not yet be in the
                    // stream and the read would return a truncated document.
                    writer.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Returns a copy of this instance as a VisualElement
        /// </summary>
        public virtual VisualElement ToVisualElement()
        {
            // Starts from the minimal form so the Timestamp already holds the latest of the three
            // timestamps, then replaces the stripped IDs with full TypeIDs.
            var visualElement = ToMinimalVisualElement();

            if (ID != null)
                visualElement.ID = new TypeID(ID.ToTypeId());
            if (VisualOwnerID != null)
                visualElement.VisualOwnerID = new TypeID(VisualOwnerID.ToTypeId());
            if (RelationID != null)
                visualElement.RelationID = new TypeID(RelationID.ToTypeId());
            visualElement.Name = Name;
            // Reads the display XML from the database, so this call reaches the database whenever
            // a key is set.
            visualElement.DisplayXML = DisplayXML;
            if (Bounds != null)
                visualElement.Bounds = new Bounds(Bounds.ToBounds());
            return visualElement;
        }

        /// <summary>
        /// Returns a copy of this instance as a VisualElement
        /// </summary>
        public virtual VisualElement ToMinimalVisualElement()
        {
            var visualElement = new VisualElement();

            // Only the Id string is kept; both Guid parts are set to Guid.Empty, and RelationID,
            // name, bounds and display XML are left out.
            if (ID != null)
                visualElement.ID = new TypeID(ID.Id, System.Guid.Empty, System.Guid.Empty);
            if (VisualOwnerID != null)
                visualElement.VisualOwnerID = new TypeID(VisualOwnerID.Id, System.Guid.Empty, System.Guid.Empty);
            // The result carries the latest of Timestamp, ChildTimestamp and
            // ChildDeletedTimestamp. Example: 10:00, 11:00 and 09:00 give 11:00.
            visualElement.Timestamp = Timestamp;
            if (ChildTimestamp.CompareTo(visualElement.Timestamp) > 0)
                visualElement.Timestamp = ChildTimestamp;
            if (ChildDeletedTimestamp.CompareTo(visualElement.Timestamp) > 0)
                visualElement.Timestamp = ChildDeletedTimestamp;
            return visualElement;
        }

        /// <summary>
        /// Returns a copy of this instance as a SimpleVisualElement
        /// </summary>
        public SimpleVisualElement ToSimpleVisualElement()
        {
            var simple = new SimpleVisualElement();

            if (ID != null)
                simple.Id = new TypeID(ID.ToTypeId());
            if (VisualOwnerID != null)
                simple.VisualOwnerId = new TypeID(VisualOwnerID.ToTypeId());
            if (RelationID != null)
                simple.RelationId = new TypeID(RelationID.ToTypeId());
            // Same latest-of-three rule as in ToMinimalVisualElement; display XML and bounds are
            // not included.
            simple.Timestamp = Timestamp;
            if (ChildTimestamp.CompareTo(simple.Timestamp) > 0)
                simple.Timestamp = ChildTimestamp;
            if (ChildDeletedTimestamp.CompareTo(simple.Timestamp) > 0)
                simple.Timestamp = ChildDeletedTimestamp;
            simple.Name = Name;

            return simple;
        }

        /// <summary>
        /// Two instances are equal only when they hold the very same ID object; separate ID objects
        /// with equal content compare unequal.
        /// </summary>
        public bool Equals(VisualElementStorage other)
        {
            return other != null && ReferenceEquals(other.ID, ID);
        }
        public override bool Equals(object obj)
        {
            return obj is VisualElementStorage other && ReferenceEquals(other.ID, ID);
        }

        /// <summary>
        /// Requires ID to be non-null. Because equality and hash both come from ID, replacing ID
        /// through Update, LoadXML or the setter while the instance sits in a hash set or
        /// dictionary makes it impossible to find there.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
