/*
 * Describes the current state of one map object as a serializable data contract: a string ID,
 * three Guid values for state, type and server, and three nested contracts for alarm counts,
 * disabled alarms and suppress status. The nested parts are AlarmObjectState, DisableObjectState
 * and SuppressStatusObjectState, each serialized as its own member. MapObjectStateTreeNode wraps
 * an instance together with an owner ID. Both non-default constructors set members through the
 * virtual properties, so a subclass override of a setter runs during construction.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapObjectState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public partial class MapObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Kept as a string while the other identifiers are Guids; the serialized member name is
        /// ID, taken from the property, so renaming the property changes the wire name.
        /// </summary>
        private string _ID;

        private System.Guid _state;

        private System.Guid _type;

        private System.Guid _serverID;

        private AlarmObjectState _alarms;
        
        private DisableObjectState _disable;        

        private global::VideoOS.EventServer.Maps.Domain.Dto.SuppressStatusObjectState _suppressStatus;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string ID {
            get {
                return _ID;
            }
            set {
                _ID = value;
            }
        }
        
        /// <summary>
        /// Guid members left unset stay Guid.Empty; DataContractSerializer writes these members in
        /// alphabetical order by name, not in declaration order.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid State {
            get {
                return this._state;
            }
            set {
                this._state = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid Type {
            get {
                return this._type;
            }
            set {
                this._type = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid ServerID {
            get {
                return this._serverID;
            }
            set {
                this._serverID = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual AlarmObjectState Alarms {
            get {
                return this._alarms;
            }
            set {
                this._alarms = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual DisableObjectState Disable
        {
            get
            {
                return this._disable;
            }
            set
            {
                this._disable = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual global::VideoOS.EventServer.Maps.Domain.Dto.SuppressStatusObjectState SuppressStatus {
            get
            {
                return this._suppressStatus;
            }
            set
            {
                this._suppressStatus = value;
            }
        }

        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        public MapObjectState() {
        }
        
        /// <summary>
        /// The parameter named ID hides the ID property, which is why the assignment needs this.ID;
        /// the nested state objects are stored by reference, and null for any of them is accepted.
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
        /// Shallow copy: Alarms, Disable and SuppressStatus point to the same instances as the
        /// source, so editing a nested count through the copy changes the source too. ExtensionData
        /// is not copied, and a null argument throws NullReferenceException.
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
