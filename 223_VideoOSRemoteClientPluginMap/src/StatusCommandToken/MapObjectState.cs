/*
 * Describes the state of one map object as two data contracts. MapObjectState holds the object's
 * string ID, the server it belongs to, Guids for its type and state, and three nested parts for
 * alarms, disabling and suppressed status; AlarmObjectState is the alarm part and counts new and
 * in-progress alarms. Both classes store values through setters that raise PropertyChanged only on
 * a change, so a bound view can react when a nested part is replaced. The two contracts declare
 * different XML namespaces, so each is matched during deserialization by its own name and
 * namespace.
 */
namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandToken
{
#pragma warning disable 1591

    /// <summary>
    /// Every member is optional: one absent from a message leaves null for ID and for the three
    /// nested parts and Guid.Empty for ServerID, State and Type, so readers need to check the
    /// nested parts for null before use.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name ="MapObjectState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    [global::System.SerializableAttribute()]
    public class MapObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Keeps members received that this contract does not define, so they are written back
        /// unchanged; binary serialization leaves it out.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private StatusCommandToken.AlarmObjectState AlarmsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private StatusCommandToken.DisableObjectState DisableField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ServerIDField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid StateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private StatusCommandToken.SuppressStatusObjectState SuppressStatusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TypeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public StatusCommandToken.AlarmObjectState Alarms {
            get {
                return this.AlarmsField;
            }
            set {
                // Replacing the nested alarm part with another instance raises Alarms here;
                // changing counts inside the current instance raises that part's own
                // InProgressAlarms or NewAlarms notice instead, so a listener that must see both
                // has to subscribe to the nested object as well.
                if ((object.ReferenceEquals(this.AlarmsField, value) != true)) {
                    this.AlarmsField = value;
                    this.RaisePropertyChanged("Alarms");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public StatusCommandToken.DisableObjectState Disable {
            get {
                return this.DisableField;
            }
            set {
                // Same rule as for Alarms: only swapping in another instance raises Disable on
                // this object.
                if ((object.ReferenceEquals(this.DisableField, value) != true)) {
                    this.DisableField = value;
                    this.RaisePropertyChanged("Disable");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ID {
            get {
                return this.IDField;
            }
            set {
                // Compared by reference, so assigning an equal string from another instance raises
                // ID again.
                if ((object.ReferenceEquals(this.IDField, value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServerID {
            get {
                return this.ServerIDField;
            }
            set {
                // Guid compared by value: assigning the same server id again raises no notice.
                if ((this.ServerIDField.Equals(value) != true)) {
                    this.ServerIDField = value;
                    this.RaisePropertyChanged("ServerID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid State {
            get {
                return this.StateField;
            }
            set {
                // State and Type are plain Guids, not enums, so this class puts no limit on them;
                // any Guid the server sends is stored, and only a different value raises the
                // notice.
                if ((this.StateField.Equals(value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public StatusCommandToken.SuppressStatusObjectState SuppressStatus {
            get {
                return this.SuppressStatusField;
            }
            set {
                // Same rule as for Alarms: only swapping in another instance raises SuppressStatus
                // on this object.
                if ((object.ReferenceEquals(this.SuppressStatusField, value) != true)) {
                    this.SuppressStatusField = value;
                    this.RaisePropertyChanged("SuppressStatus");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copies the handler to a local before the null check so that an unsubscribe in
            // between cannot leave the call on null.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Counts alarms for one map object; both counts stay 0 when the message omits them, and
    /// nothing here bounds them, so any int the sender gives is stored as it is.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AlarmObjectState", Namespace="http://videoos.net/2/CentralServerStatusCommand")]
    [global::System.SerializableAttribute()]
    public class AlarmObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int InProgressAlarmsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NewAlarmsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int InProgressAlarms {
            get {
                return this.InProgressAlarmsField;
            }
            set {
                // int.Equals compares by value: setting InProgressAlarms from 2 to 2 raises
                // nothing, while from 2 to 3 it raises InProgressAlarms once.
                if ((this.InProgressAlarmsField.Equals(value) != true)) {
                    this.InProgressAlarmsField = value;
                    this.RaisePropertyChanged("InProgressAlarms");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int NewAlarms {
            get {
                return this.NewAlarmsField;
            }
            set {
                // Same value rule: NewAlarms from 0 to 4 raises one notice, and setting 4 again
                // raises none.
                if ((this.NewAlarmsField.Equals(value) != true)) {
                    this.NewAlarmsField = value;
                    this.RaisePropertyChanged("NewAlarms");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Local copy of the handler keeps the null check and the call on the same delegate.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

#pragma warning restore 1591
}
