/*
 * Carries two alarm counts for a map object as a serializable data contract, which MapObjectState
 * embeds as its Alarms member. Both counts travel as DataMember properties under their property
 * names. ExtensionData keeps any incoming members this class does not define, so they are written
 * back out when the object is serialized again. The copy constructor reads the source's
 * properties, so passing null throws NullReferenceException.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AlarmObjectState", Namespace="http://videoos.net/2/CentralServerStatusCommand")]
    public partial class AlarmObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Backing store for NewAlarms; there is no range check, so a negative count is stored and
        /// serialized as given.
        /// </summary>
        private int _newAlarms;

        private int _inProgressAlarms;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual int NewAlarms {
            get {
                return this._newAlarms;
            }
            set {
                this._newAlarms = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual int InProgressAlarms {
            get {
                return this._inProgressAlarms;
            }
            set {
                this._inProgressAlarms = value;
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

        public AlarmObjectState() {
        }
        
        public AlarmObjectState(int newAlarms, int inProgressAlarms)
        {
            this._newAlarms = newAlarms;
            this._inProgressAlarms = inProgressAlarms;
        }

        /// <summary>
        /// Copies the two counts only; the copy starts with null ExtensionData, so unknown members
        /// carried by the source are not kept.
        /// </summary>
        public AlarmObjectState(AlarmObjectState alarmObjectState)
        {
            this._newAlarms = alarmObjectState.NewAlarms;
            this._inProgressAlarms = alarmObjectState.InProgressAlarms;
        }
    }
}
