using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Header section of an Event (identical for all events)
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "EventHeader", Namespace = "urn:calbevia-systems")]
    public class EventHeader : System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        ///  Local data extension framework
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        /// <summary>
        /// Event ID (mandatory)
        /// </summary>
        private System.Guid IDField;
        /// <summary>
        /// Time when the event occurred (mandatory)
        /// </summary>
        private System.DateTime TimestampField;
        /// <summary>
        /// Class of event (optional)
        /// </summary>
        private string ClassField;
        /// <summary>
        /// Type of event (optional)
        /// </summary>
        private string TypeField;
        /// <summary>
        /// Event data format version. Built-in events uses 1.0 for all data.
        /// </summary>
        private string VersionField = "1.0";
        /// <summary>
        /// Priority(optional)
        /// </summary>
        private ushort PriorityField;
        /// <summary>
        /// Textual representation of priority (optional)
        /// </summary>
        private string PriorityNameField;
        /// <summary>
        /// Event name (optional)
        /// </summary>
        private string NameField;
        /// <summary>
        /// Message text (optional)
        /// </summary>
        private string MessageField;
        /// <summary>
        /// Custom event tag (optional)
        /// </summary>
        private string CustomTagField;
        /// <summary>
        /// Event source (optional)
        /// </summary>
        private EventSource SourceField;
        /// <summary>
        /// Event expiration time (discouraged from being used)
        /// </summary>
        private System.DateTime ExpireTimestampField;
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        /// <summary>
        /// Event ID
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public System.Guid ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }

        /// <summary>
        /// Event occurrence time 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = true)]
        public System.DateTime Timestamp
        {
            get
            {
                return this.TimestampField;
            }
            set
            {
                if ((value.Kind == System.DateTimeKind.Unspecified))
                {
                    value = System.DateTime.SpecifyKind(value, DateTimeKind.Utc);
                }
                this.TimestampField = value;
            }
        }

        /// <summary>
        /// Event class
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 2)]
        public string Class
        {
            get
            {
                return this.ClassField;
            }
            set
            {
                this.ClassField = value;
            }
        }
        /// <summary>
        /// Event type
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public string Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                this.TypeField = value;
            }
        }

        /// <summary>
        /// Version of event
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 4)]
        public string Version
        {
            get
            {
                return this.VersionField;
            }
            set
            {
                this.VersionField = value;
            }
        }

        /// <summary>
        /// Priority (0x0000-0xFFFF). Use C.3 tools to define priority.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 5)]
        public ushort Priority
        {
            get
            {
                return this.PriorityField;
            }
            set
            {
                this.PriorityField = value;
            }
        }

        /// <summary>
        /// Textual representation of priority
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 6)]
        public string PriorityName
        {
            get
            {
                return this.PriorityNameField;
            }
            set
            {
                this.PriorityNameField = value;
            }
        }

        /// <summary>
        /// Event name 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 7)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        /// <summary>
        /// Message text 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 8)]
        public string Message
        {
            get
            {
                return this.MessageField;
            }
            set
            {
                this.MessageField = value;
            }
        }

        /// <summary>
        /// Custom event tag, free form text in UTF8
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 9)]
        public string CustomTag
        {
            get
            {
                return this.CustomTagField;
            }
            set
            {
                this.CustomTagField = value;
            }
        }
        /// <summary>
        /// Source information about the sender of this event
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 10)]
        public VideoOS.Platform.Data.EventSource Source
        {
            get
            {
                return this.SourceField;
            }
            set
            {
                this.SourceField = value;
            }
        }
        /// <summary>
        /// Time after which the event expires (discouraged from being used, uptake of poor-mans state machines).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 11)]
        public System.DateTime ExpireTimestamp
        {
            get
            {
                return this.ExpireTimestampField;
            }
            set
            {
                if ((value.Kind == System.DateTimeKind.Unspecified))
                {
                    value = System.DateTime.SpecifyKind(value, DateTimeKind.Utc);
                }
                this.ExpireTimestampField = value;
            }
        }

		/// <summary>
        /// Sender specified identification (optional)
        /// </summary>
		private System.Guid MessageIdField;

		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 12)]
		public System.Guid MessageId
		{
			get
			{
				return this.MessageIdField;
			}
			set
			{
				this.MessageIdField = value;
			}
		}

		/// <summary>
		/// The zones the event happened in (optional), such as the access-control zones of a door
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 13)]
		public ZoneList ZoneList { get; set; }
	}
}
