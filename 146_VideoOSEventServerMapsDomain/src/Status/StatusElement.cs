using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for one element 
	/// </summary>
    public class StatusElement : IStatusElement
    {
        /// <summary>
        /// Constant value for xml output used for state details.
        /// </summary>
        protected static readonly String XmlStringDetails = "details";

        /// <summary>
        /// Constant value for xml output used for state detail errors.
        /// </summary>
        protected static readonly String XmlStringDetailError = "details_error";

        /// <summary>
        /// Constant value for xml output used as the language attribute for state details.
        /// </summary>
        protected static readonly String XmlStringLanguage = "language";

        /// <summary>
        /// Constant value for xml output used for state detail.
        /// </summary>
        protected static readonly String XmlStringDetail = "detail";

        /// <summary>
        /// Constant value for xml output used as the unit attribute for a state detail element.
        /// </summary>
        protected static readonly String XmlStringUnit = "unit";

        /// <summary>
        /// Constant value for xml output used as the detailname attribute for a state detail element.
        /// </summary>
        protected static readonly String XmlStringDetailName = "detailname";

        /// <summary>
        /// Constant value for xml output used for detail string elements.
        /// </summary>
        protected static readonly String XmlStringDetailString = "detail_string";

        /// <summary>
        /// Constant value for xml output used for detail integer elements.
        /// </summary>
        protected static readonly String XmlStringDetailInteger = "detail_integer";

        /// <summary>
        /// Constant value for xml output used for detail int64 elements.
        /// </summary>
        protected static readonly String XmlStringDetailInt64 = "detail_int64";

        /// <summary>
        /// Constant value for xml output used for detail decimal elements.
        /// </summary>
        protected static readonly String XmlStringDetailDecimal = "detail_decimal";

        /// <summary>
        /// Constant value for xml output used for detail datetime start elements.
        /// </summary>
        protected static readonly String XmlStringDetailDateTimeStart = "detail_datetime_start";

        /// <summary>
        /// Constant value for xml output used for detail datetime end elements.
        /// </summary>
        protected static readonly String XmlStringDetailDateTimeEnd = "detail_datetime_end";

        /// <summary>
        /// Constant value for xml output used as the unit attribute for bits per second unit.
        /// </summary>
        protected static readonly String XmlStringUnitBitsPerSecond = "bitspersecond";

        /// <summary>
        /// Constant value for xml output used as the unit attribute for bytes per second unit.
        /// </summary>
        protected static readonly String XmlStringUnitBytesPerSecond = "bytespersecond";

        /// <summary>
        /// Constant value for xml output used as the unit attribute for bytes unit.
        /// </summary>
        protected static readonly String XmlStringUnitBytes = "bytes";

        /// <summary>
        /// Constant value for xml output used as the unit attribute for percent unit.
        /// </summary>
        protected static readonly String XmlStringUnitPercent = "percent";

        /// <summary>
        /// Constant value for the fallback culture if the supplied language is unavailable.
        /// </summary>
        protected static readonly String FallbackCultureString = "en-US";


        #region Private fields
        private string _id;
        private string _ownerId;
        private Guid _type;
        private Guid _serverId;
        private Dictionary<string, IStatusElement> _children = new Dictionary<string, IStatusElement>();
        private Guid _state;
        private int _newAlarms;
        private int _inProgressAlarms;
        #endregion


        #region Constructors
		/// <summary>
		/// StatusElement constructor
		/// </summary>
		/// <param name="id">ID for the element</param>
		/// <param name="ownerId">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		/// <param name="serverId">Server id that this element is originating from (the server that owns ownerId)</param>
        public StatusElement(string id, string ownerId, Guid type, Guid serverId)
        {
            // Null ids become empty strings, so Id and OwnerId are never null when built through
            // this constructor.
            _id = "";
            if (id != null)
                _id = id;
            
            _ownerId = "";
            if (ownerId != null)
                _ownerId = ownerId;
            
            _type = type;
            _serverId = serverId;
            // Guid.Empty marks "not yet computed"; reading State before UpdateState or an explicit
            // set throws.
            _state = Guid.Empty;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }

        /// <summary>
        /// StatusElement contructor
        /// </summary>
		/// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        public StatusElement(IVisualElementStorage visualElementStorage)
        {
            // No null checks on the storage or its ID here, unlike the owner id below; a null
            // storage or ID throws immediately.
            _id = visualElementStorage.ID.Id;
            _serverId = visualElementStorage.ID.ServerId;
            _ownerId = "";
            // A missing owner or owner id leaves OwnerId as an empty string rather than null.
            if (visualElementStorage.VisualOwnerID != null)
            {
                if (visualElementStorage.VisualOwnerID.Id != null)
                    _ownerId = visualElementStorage.VisualOwnerID.Id;
            }
            _type = visualElementStorage.ID.Type;
            _state = Guid.Empty;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }
        #endregion

        #region Protected helpers
        /// <summary>
        /// Returns the id in standard guid format if it is a guid, otherwise the id unchanged
        /// </summary>
        /// <param name="id">Id to convert</param>
        /// <returns>Converted id, or empty string if id is null</returns>
        protected static string ConvertGuidString(string id)
        {
            // Normalises ids so lookups match regardless of the guid text form; for example
            // "{ABC...}" and uppercase forms both become the lowercase dashed form. Non-guid ids
            // pass through unchanged.
            if (id == null)
                return "";

            Guid guid;
            if (Guid.TryParse(id, out guid))
                return guid.ToString();

            return id;
        }
        #endregion



        #region Properties

		/// <summary>
		/// Id of this StatusElement
		/// </summary>
        public virtual string Id
        {
            get { return _id; }
        }

		/// <summary>
		/// Id of owner of status element. Usually a map.
		/// </summary>
        public virtual string OwnerId
        {
            get { return _ownerId; }
        }

		/// <summary>
		/// Type of element
		/// </summary>
        public virtual Guid Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Server id of server that owns OwnerId
        /// </summary>
        public virtual Guid ServerId
        {
            get { return _serverId; }
        }

		/// <summary>
		/// List of all children
		/// </summary>
        public virtual IStatusElement[] Children
        {
            get
            {
                // Returns a snapshot copy, so callers can iterate while children are added without
                // affecting this array.
                IStatusElement[] list = new IStatusElement [_children.Values.Count];
                _children.Values.CopyTo(list, 0);
                return list;
            }
        }

		/// <summary>
		/// State of this element, including children
		/// </summary>
        public virtual Guid State
        {
            get 
            {
                // Guid.Empty is reserved as the "never computed" marker, so it cannot be a real
                // state value.
                if (_state.Equals(Guid.Empty))
                    throw new ApplicationException("State not updated");
                return _state; 
            }

            set
            {
                _state = value;
            }
        }


		/// <summary>
		/// Number of new alarms related to this element, including children
		/// </summary>
        public virtual int NewAlarms
        {
            get { return _newAlarms; }
            set { _newAlarms = value; }
        }


		/// <summary>
		/// Number of alarms in progress related to this element, including children
		/// </summary>
        public virtual int InProgressAlarms
        {
            get { return _inProgressAlarms; }
            set { _inProgressAlarms = value; }
        }

		/// <summary>
		/// Get the status details for this item
		/// </summary>
		/// <param name="language">Culture name of the requested language</param>
		/// <returns>Xml of status details</returns>
        public virtual string GetStatusDetails(string language)
        {
            // The declaration is kept and the encoding is UTF-8, so the returned string starts
            // with an XML declaration naming UTF-8.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.OmitXmlDeclaration = false;
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
                {
                    // This basic class doesn't have any details. Add a details element containing the requested language for compatibility.
                    xmlWriter.WriteStartElement(XmlStringDetails);
                    xmlWriter.WriteAttributeString(XmlStringLanguage, language);
                    xmlWriter.WriteEndElement();
                    // Flush before rewinding; otherwise buffered output would be missing from the
                    // read.
                    xmlWriter.Flush();

                    memoryStream.Seek(0, SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(memoryStream, Encoding.UTF8);
                    return reader.ReadToEnd();
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Virtual method to update state information
        /// </summary>
        /// <param name="rights">Rights that the user has for the element</param>
        public virtual void UpdateState(HashSet<string> rights)
        {
            // Children are updated first so that overrides can read child State and alarm counts
            // after this call returns.
            foreach (var element in _children.Values)
            {
                element.UpdateState(rights);
            }
            // Resets this element to Ok with zero alarms; derived classes call this first and then
            // overwrite the values, so anything set before this call is lost.
            _state = VisualElementStateTypes.Ok;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }

        /// <summary>
        /// Add child status element
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="statusElement"></param>
        public virtual void AddChild(string ID, IStatusElement statusElement)
        {
            // The first child registered under an ID wins; later adds with the same ID are ignored
            // without any error.
            if (!_children.ContainsKey(ID))
                _children.Add(ID, statusElement);
        }
        #endregion
    }
}
