namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemEventTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SystemEventTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISystemEventTypeInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        private EventSource EventSourceField;
        
        private System.Guid EventTypeIdField;
        
        private string NameField;
        
        /// <summary>
        /// Provides access to data that is not explicitly defined in the type defining this property and therefore would otherwise be lost during the serialization roundtrip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventSource EventSource {
            get {
                return this.EventSourceField;
            }
            set {
                this.EventSourceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid EventTypeId {
            get {
                return this.EventTypeIdField;
            }
            set {
                this.EventTypeIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISystemEventTypeInfo.EventSource {
            get {
                switch (this.EventSource)
                {
                    case EventSource.Device:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Device;
                    case EventSource.External:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.External;
                    case EventSource.Hardware:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Hardware;
                    case EventSource.Recorder:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Recorder;
                    case EventSource.Server:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Server;
                    case EventSource.System:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.System;
                    case EventSource.Timer:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Timer;
                    case EventSource.Undefined:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Undefined;
                    default:
                        return VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Undefined;
                }
            }
            set {
                switch (value)
                {
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Device:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Device;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.External:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.External;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Hardware:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Hardware;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Recorder:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Recorder;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Server:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Server;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.System:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.System;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Timer:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Timer;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.EventSource.Undefined:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Undefined;
                        break;
                    default:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.EventSource.Undefined;
                        break;
                }
            }
        }
    }
}
