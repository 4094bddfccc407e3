/*
 * Carries one record of a disabled alarm between client and server as a data contract. It holds
 * the disabled source's id and name, the event types disabled for it and those available, a
 * comment, a time and the record's own id. Each property setter stores the new value and calls
 * RaisePropertyChanged only when it differs from the old one, so bound views refresh on real
 * changes. Members that the contract does not define are kept in ExtensionData, so a
 * read-then-write round trip does not drop them.
 */
namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandToken
{
#pragma warning disable 1591

    /// <summary>
    /// Every data member is optional, so a message that omits one leaves the field at its default:
    /// null for the arrays and strings, Guid.Empty for the two ids and DateTime.MinValue for Time.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DisableAlarmItem", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [global::System.SerializableAttribute()]
    public class DisableAlarmItem : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds the received members that this contract does not define; the data contract
        /// serializer fills it through ExtensionData when reading and writes it back when writing,
        /// while binary serialization leaves it out.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private StatusCommandToken.EventType[] AvailableEventTypesField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CommentField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid DisableAlarmItemIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private StatusCommandToken.EventType[] EventTypesField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid SourceIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SourceNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimeField;
        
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
        public StatusCommandToken.EventType[] AvailableEventTypes {
            get {
                return this.AvailableEventTypesField;
            }
            set {
                // Arrays are compared by reference, not by content: assigning a new array with the
                // same event types still raises AvailableEventTypes, while changing an element in
                // place raises nothing.
                if ((object.ReferenceEquals(this.AvailableEventTypesField, value) != true)) {
                    this.AvailableEventTypesField = value;
                    this.RaisePropertyChanged("AvailableEventTypes");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment {
            get {
                return this.CommentField;
            }
            set {
                // Strings are compared by reference too, so an equal string held in another
                // instance raises Comment again; listeners may get repeated notices carrying the
                // same text.
                if ((object.ReferenceEquals(this.CommentField, value) != true)) {
                    this.CommentField = value;
                    this.RaisePropertyChanged("Comment");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DisableAlarmItemId {
            get {
                return this.DisableAlarmItemIdField;
            }
            set {
                // Guid is a value type compared by value here, so assigning the same id again
                // raises no notice.
                if ((this.DisableAlarmItemIdField.Equals(value) != true)) {
                    this.DisableAlarmItemIdField = value;
                    this.RaisePropertyChanged("DisableAlarmItemId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public StatusCommandToken.EventType[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.EventTypesField, value) != true)) {
                    this.EventTypesField = value;
                    this.RaisePropertyChanged("EventTypes");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                if ((this.SourceIdField.Equals(value) != true)) {
                    this.SourceIdField = value;
                    this.RaisePropertyChanged("SourceId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName {
            get {
                return this.SourceNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceNameField, value) != true)) {
                    this.SourceNameField = value;
                    this.RaisePropertyChanged("SourceName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                // DateTime.Equals compares ticks only, so a value that differs from the stored one
                // just in Kind counts as unchanged and is not stored.
                if ((this.TimeField.Equals(value) != true)) {
                    this.TimeField = value;
                    this.RaisePropertyChanged("Time");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copies the handler to a local first so that a subscriber removed on another thread
            // between the null check and the call cannot leave the call on null; the sender is
            // this item and the argument carries the public property name.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

#pragma warning restore 1591
}
