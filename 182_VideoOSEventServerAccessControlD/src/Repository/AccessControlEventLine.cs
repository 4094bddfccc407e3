/*
 * Data contract for one row of an access control event list, holding display fields plus the full
 * event. The constructor copies the event type name, source name and time from the event header
 * and takes the system and cardholder names from the caller; LocalId stays 0 until set. Every
 * property is serialized, and IExtensibleDataObject keeps members unknown to this contract across
 * a round trip.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    /// <summary>
    /// Name and namespace fix the wire contract, so changing them breaks peers that use it.
    /// </summary>
    [DataContract(Name = "AccessControlEventLine", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class AccessControlEventLine : IExtensibleDataObject
    {
        private int _localId;
        private string _systemName;
        private DateTime _time;
        private string _sourceName;
        private string _eventTypeName;
        private string _cardholderName;
        private AccessControlEvent _event;

        /// <summary>
        /// accessControlEvent, its EventHeader and its Source must be non-null, because the
        /// constructor reads them directly.
        /// </summary>
        public AccessControlEventLine(AccessControlEvent accessControlEvent, string accessControlSystemName, string credentialHolderName)
        {
            _event = accessControlEvent;
            _systemName = accessControlSystemName;
            _cardholderName = credentialHolderName;
            // The header message serves as the event type name.
            _eventTypeName = _event.EventHeader.Message;
            _sourceName = _event.EventHeader.Source.Name;
            _time = _event.EventHeader.Timestamp;
        }

        [DataMember]
        public int LocalId
        {
            get { return _localId; }
            set { _localId = value; }
        }

        [DataMember]
        public String SystemName
        {
            get { return _systemName; }
            set { _systemName = value; }
        }

        [DataMember]
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        [DataMember]
        public String SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        [DataMember]
        public String EventTypeName
        {
            get { return _eventTypeName; }
            set { _eventTypeName = value; }
        }

        [DataMember]
        public String CardholderName
        {
            get { return _cardholderName; }
            set { _cardholderName = value; }
        }

        /// <summary>
        /// Setting FullEvent does not refresh the display fields that were copied from the earlier
        /// event.
        /// </summary>
        [DataMember]
        public AccessControlEvent FullEvent
        {
            get { return _event; }
            set { _event = value; }
        }

        /// <summary>
        /// Holds members unknown to this contract during deserialization so that they are written
        /// back out.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
    }
}
