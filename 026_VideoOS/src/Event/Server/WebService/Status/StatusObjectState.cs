/*
 * Data contracts for status messages: MapObjectState describes one object with its state, type and
 * server plus nested alarm counts, disabled alarm items and suppressed status items. The
 * DataContract names and namespaces fix the XML names on the wire, so changing them changes what
 * clients must send and accept. Each class implements IExtensibleDataObject, so
 * DataContractSerializer keeps members it does not recognise in ExtensionData and writes them back
 * out. Each class has an empty constructor, a field-setting constructor and a copy constructor,
 * and the copies share nested objects and arrays with their source.
 */
using System.Runtime.Serialization;
using VideoOS.EventServer.Disable;
using DisableAlarmItem = VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem;

namespace VideoOS.Event.Server.WebService.Status
{
    /// <summary>
    /// Its namespace differs from the Disable and SuppressStatus contracts, and the serializer
    /// matches elements on it.
    /// </summary>
    [DataContract(Name = "AlarmObjectState", Namespace = "http://videoos.net/2/CentralServerStatusCommand")]
    public class AlarmObjectState : IExtensibleDataObject
    {
        /// <summary>
        /// Protected, unlike the private fields of the disable and suppress contracts, so
        /// subclasses can set them directly.
        /// </summary>
        protected int _newAlarms;
        protected int _inProgressAlarms;
        protected ExtensionDataObject _extensionData;

        /// <summary>
        /// Number of new alarms
        /// </summary>
        [DataMember]
        public virtual int NewAlarms
        {
            get { return _newAlarms; }
            set { _newAlarms = value; }
        }

        /// <summary>
        /// Number of IN PROGRESS alarms
        /// </summary>
        [DataMember]
        public virtual int InProgressAlarms
        {
            get { return _inProgressAlarms; }
            set { _inProgressAlarms = value; }
        }

        /// <inheritdoc cref="IExtensibleDataObject.ExtensionData"/>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Both counts start at zero.
        /// </summary>
        public AlarmObjectState()
        {
        }

        public AlarmObjectState(int newAlarms, int inProgressAlarms)
        {
            _newAlarms = newAlarms;
            _inProgressAlarms = inProgressAlarms;
        }

        /// <summary>
        /// Copies only the two counts; ExtensionData is not carried over, and a null argument
        /// throws NullReferenceException.
        /// </summary>
        public AlarmObjectState(AlarmObjectState alarmObjectState)
        {
            _newAlarms = alarmObjectState.NewAlarms;
            _inProgressAlarms = alarmObjectState.InProgressAlarms;
        }
    }

    [DataContract(Name = "SuppressStatusObjectState", Namespace = "http://videoos.net/2/MapServerMapCommand")]
    public class SuppressStatusObjectState : IExtensibleDataObject
    {
        /// <summary>
        /// Null when no items were set or received.
        /// </summary>
        private SuppressStatusItem[] _items;
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Suppressed status items
        /// </summary>
        [DataMember]
        public virtual SuppressStatusItem[] Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <inheritdoc cref="IExtensibleDataObject.ExtensionData"/>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public SuppressStatusObjectState()
        {
        }

        public SuppressStatusObjectState(SuppressStatusItem[] items)
        {
            Items = items;
        }

        /// <summary>
        /// Assigns the same array, so changes to its elements show in both objects.
        /// </summary>
        public SuppressStatusObjectState(SuppressStatusObjectState disableObjectState)
        {
            Items = disableObjectState.Items;
        }
    }

    [DataContract(Name = "DisableObjectState", Namespace = "http://videoos.net/2/MapServerMapCommand")]
    public class DisableObjectState : IExtensibleDataObject
    {
        /// <summary>
        /// Same shape as SuppressStatusObjectState, holding DisableAlarmItem entries instead.
        /// </summary>
        private DisableAlarmItem[] _items;
        private ExtensionDataObject _extensionData;
        /// <summary>
        /// Disabled alarm items
        /// </summary>
        [DataMember]
        public virtual DisableAlarmItem[] Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <inheritdoc cref="IExtensibleDataObject.ExtensionData"/>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public DisableObjectState()
        {
        }

        public DisableObjectState(DisableAlarmItem[] items)
        {
            Items = items;
        }

        /// <summary>
        /// Shares the source's array rather than copying it.
        /// </summary>
        public DisableObjectState(DisableObjectState disableObjectState)
        {
            Items = disableObjectState.Items;
        }
    }

    /// <summary>
    /// This namespace has the DataContract default form for a CLR namespace, unlike the explicit
    /// service namespaces above.
    /// </summary>
    [DataContract(Name = "MapObjectState", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapObjectState : IExtensibleDataObject
    {
        /// <summary>
        /// Held as text rather than as a Guid, unlike the other id fields.
        /// </summary>
        protected string _ID;
        protected System.Guid _state;
        protected System.Guid _type;
        protected System.Guid _serverID;
        protected AlarmObjectState _alarms;
        protected DisableObjectState _disable;
        protected SuppressStatusObjectState _suppressStatus;
        protected ExtensionDataObject _extensionData;

        /// <summary>
        /// ID from configuration database (Guid)
        /// </summary>
        [DataMember]
        public virtual string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The overall object state
        /// </summary>
        [DataMember]
        public virtual System.Guid State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Object type
        /// </summary>
        [DataMember]
        public virtual System.Guid Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// ID of the server
        /// </summary>
        [DataMember]
        public virtual System.Guid ServerID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }

        /// <summary>
        /// Detailed alarm state
        /// </summary>
        [DataMember]
        public virtual AlarmObjectState Alarms
        {
            get { return _alarms; }
            set { _alarms = value; }
        }

        /// <summary>
        /// Detailed disable state
        /// </summary>
        [DataMember]
        public virtual DisableObjectState Disable
        {
            get { return _disable; }
            set { _disable = value; }
        }

        /// <summary>
        /// Detailed suppress status state
        /// </summary>
        [DataMember]
        public virtual SuppressStatusObjectState SuppressStatus
        {
            get { return _suppressStatus; }
            set { _suppressStatus = value; }
        }

        /// <inheritdoc cref="IExtensibleDataObject.ExtensionData"/>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public MapObjectState()
        {
        }

        /// <summary>
        /// Goes through the virtual property setters, so a subclass override of a setter runs
        /// during construction.
        /// </summary>
        public MapObjectState(string ID, System.Guid state, System.Guid type, System.Guid serverID, AlarmObjectState alarmObjectState, DisableObjectState disableObjectState, SuppressStatusObjectState suppressObjectState)
        {
            this.ID = ID;
            this.State = state;
            this.Type = type;
            this.ServerID = serverID;
            this.Alarms = alarmObjectState;
            this.Disable = disableObjectState;
            this.SuppressStatus = suppressObjectState;
        }

        /// <summary>
        /// Shallow copy: Alarms, Disable and SuppressStatus reference the same objects as the
        /// source, and ExtensionData is not copied.
        /// </summary>
        public MapObjectState(MapObjectState mapObjectState)
        {
            ID = mapObjectState.ID;
            State = mapObjectState.State;
            Type = mapObjectState.Type;
            ServerID = mapObjectState.ServerID;
            Alarms = mapObjectState.Alarms;
            Disable = mapObjectState.Disable;
            SuppressStatus = mapObjectState.SuppressStatus;
        }

    }

}
