using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.Recorder.Status2
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class EventStatus : StatusBase, Event.Server.Utils.IEventStatus
    {
        public KeyValuePair<string, string>[] EventMetadata
        {
            get
            {
                return CreateEventMetadata(Metadata);
            }
        }

        private static KeyValuePair<string, string>[] CreateEventMetadata(KeyValue[] keyValue)
        {
            if (keyValue == null)
                return Array.Empty<KeyValuePair<string, string>>();
            return keyValue.Select(kv => new KeyValuePair<string, string>(kv.Key, kv.Value)).ToArray();
        }

        private System.Guid eventIdField;
        
        private System.Guid sourceIdField;
        
        private KeyValue[] metadataField;

        public System.Guid EventId
        {
            get
            {
                return this.eventIdField;
            }
            set
            {
                this.eventIdField = value;
            }
        }

        public System.Guid SourceId
        {
            get
            {
                return this.sourceIdField;
            }
            set
            {
                this.sourceIdField = value;
            }
        }

        public KeyValue[] Metadata
        {
            get
            {
                return this.metadataField;
            }
            set
            {
                this.metadataField = value;
            }
        }
    }
}
