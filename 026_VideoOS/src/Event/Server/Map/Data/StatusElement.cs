/*
 * Holds one node of a status tree for visual elements: an id, an owner id, a type GUID, a server
 * GUID, child nodes, a state GUID and two alarm counters. Callers build the tree with AddChild and
 * then call UpdateState on a root. UpdateState updates every child before setting the node's own
 * state, and only after that may State be read. Derived element kinds override UpdateState and
 * GetStatusDetails, and use the shared XML names and the id helper here so their details documents
 * share one format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.UserValidation.Data;

using Microsoft.Win32;

using Xml = System.Xml;


namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElement : IStatusElement
    {
        /// <summary>
        /// Element and attribute names shared by every details document the derived classes write.
        /// Changing one changes the XML that readers of GetStatusDetails receive.
        /// </summary>
        protected static readonly string XmlStringDetails = "details";
        protected static readonly string XmlStringDetailError = "details_error";
        protected static readonly string XmlStringLanguage = "language";
        protected static readonly string XmlStringDetail = "detail";
        protected static readonly string XmlStringUnit = "unit";
        protected static readonly string XmlStringDetailName = "detailname";
        protected static readonly string XmlStringDetailString = "detail_string";
        protected static readonly string XmlStringDetailInteger = "detail_integer";
        protected static readonly string XmlStringDetailInt64 = "detail_int64";
        protected static readonly string XmlStringDetailDecimal = "detail_decimal";
        protected static readonly string XmlStringDetailDateTimeStart = "detail_datetime_start";
        protected static readonly string XmlStringDetailDateTimeEnd = "detail_datetime_end";
        protected static readonly string XmlStringUnitBitsPerSecond = "bitspersecond";
        protected static readonly string XmlStringUnitBytesPerSecond = "bytespersecond";
        protected static readonly string XmlStringUnitBytes = "bytes";
        protected static readonly string XmlStringUnitPercent = "percent";
        /// <summary>
        /// Culture used when the resource manager has no resource set for the requested language.
        /// </summary>
        protected static readonly string FallbackCultureString = "en-US";
        private string _id;
        private string _ownerId;
        private Guid _type;
        private Guid _serverId;
        /// <summary>
        /// Children are keyed by the ID given to AddChild. The field is protected so derived
        /// classes can reach it directly.
        /// </summary>
        protected Dictionary<string, IStatusElement> _children;
        /// <summary>
        /// Guid.Empty means the state has not been updated yet, and the State getter throws while
        /// it holds that value.
        /// </summary>
        private Guid _state;
        private int _newAlarms;
        private int _inProgressAlarms;

        public StatusElement(string id, string ownerId, Guid type, Guid serverId)
        {
            _children = new Dictionary<string, IStatusElement>();
            // A null id or owner id becomes an empty string, so this constructor never leaves Id
            // or OwnerId null.
            _id = "";
            if (id != null)
            {
                _id = id;
            }
            _ownerId = "";
            if (ownerId != null)
            {
                _ownerId = ownerId;
            }
            _type = type;
            _serverId = serverId;
            _state = Guid.Empty;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }

        /// <summary>
        /// Copies identity from the storage record. The owner id falls back to empty when the
        /// record has no owner or its owner has a null id. State starts unset, as in the other
        /// constructor.
        /// </summary>
        public StatusElement(IVisualElementStorage visualElementStorage)
        {
            _children = new Dictionary<string, IStatusElement>();
            _id = visualElementStorage.ID.Id;
            _serverId = visualElementStorage.ID.ServerId;
            _ownerId = "";
            if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
            {
                _ownerId = visualElementStorage.VisualOwnerID.Id;
            }
            _type = visualElementStorage.ID.Type;
            _state = Guid.Empty;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }
        /// <summary>
        /// Turns a GUID-shaped id into the lowercase hyphenated form Guid.ToString produces, so an
        /// id written with braces or uppercase letters matches the same lookup key. Any other
        /// string comes back unchanged, and null becomes empty.
        /// </summary>
        protected static string ConvertGuidString(string id)
        {
            if (id == null)
            {
                return "";
            }
            Guid g;
            if (Guid.TryParse(id, out g))
            {
                return g.ToString();
            }
            return id;
        }


        public virtual string Id { get { return _id; } }

        public virtual string OwnerId { get { return _ownerId; } }

        public virtual Guid Type { get { return _type; } }

        public virtual Guid ServerId { get { return _serverId; } }

        /// <summary>
        /// Returns a new array on each call, so callers cannot add or remove children through it.
        /// Its order follows the dictionary's enumeration.
        /// </summary>
        public virtual IStatusElement[] Children
        {
            get
            {
                IStatusElement[] array = new IStatusElement[_children.Values.Count];
                _children.Values.CopyTo(array, 0);
                return array;
            }
        }

        public virtual Guid State
        {
            get
            {
                // Reading State before UpdateState, or before a derived class assigns it, throws,
                // because both constructors leave the value at Guid.Empty.
                if (_state.Equals(Guid.Empty))
                {
                    throw new ApplicationException("State not updated");
                }
                return _state;
            }
            set { _state = value; }
        }

        public virtual int NewAlarms
        {
            get { return _newAlarms; }
            set { _newAlarms = value; }
        }

        public virtual int InProgressAlarms
        {
            get { return _inProgressAlarms; }
            set { _inProgressAlarms = value; }
        }

        public virtual void UpdateState(HashSet<string> rights)
        {
            // Children are updated first, depth first, so when a derived override runs the whole
            // subtree below it already has a state. The base result is always Ok with both alarm
            // counts cleared, and overrides then replace these values.
            foreach (IStatusElement child in _children.Values)
            {
                child.UpdateState(rights);
            }
            _state = VisualElementStateTypes.Ok;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }

        public virtual void AddChild(string ID, IStatusElement statusElement)
        {
            // A second child with an ID already present is ignored without error, and the first
            // one added stays.
            if (!_children.ContainsKey(ID))
            {
                _children.Add(ID, statusElement);
            }
        }

        /// <summary>
        /// Writes only an empty details element carrying the language attribute. Derived classes
        /// override this to add detail entries.
        /// </summary>
        public virtual string GetStatusDetails(string language)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                Xml.XmlWriterSettings xmlSettings = new Xml.XmlWriterSettings();
                xmlSettings.Encoding = Encoding.UTF8;
                xmlSettings.OmitXmlDeclaration = false;
                using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(memStream, xmlSettings))
                {
                    // start document
                    xmlWriter.WriteStartElement(XmlStringDetails);
                    xmlWriter.WriteAttributeString(XmlStringLanguage, language);

                    // End document

                    xmlWriter.WriteEndElement();
                    // The writer buffers its output, so it must be flushed before the stream is
                    // rewound and read back, or the returned string would be incomplete.
                    xmlWriter.Flush();
                    memStream.Seek(0, SeekOrigin.Begin);
                    string data = new StreamReader(memStream, Encoding.UTF8).ReadToEnd();
                    return data;
                }
            }
        }
    }

}
