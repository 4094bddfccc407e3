#pragma warning disable 1591

namespace VideoOS.Platform.Messaging.Internal
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CommunicationFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Messaging.Interna" +
        "l")]
    [System.SerializableAttribute()]
    public class CommunicationFilter : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="EndPoint", Order=2, EmitDefaultValue=false)]
        public VideoOS.Platform.FQID EndPoint;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Id", Order=4, EmitDefaultValue=false)]
        public System.Guid Id;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="RequestedEndPoint", Order=5, EmitDefaultValue=false)]
        public VideoOS.Platform.FQID RequesterEndPoint;
        
        [System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public long NumberOfFilterHits;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="CommunicationIdFilter", Order=1, EmitDefaultValue=false)]
        public VideoOS.Platform.Messaging.CommunicationIdFilter CommunicationIdFilter { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="EndPointType", Order=3, EmitDefaultValue=false)]
        public VideoOS.Platform.Messaging.EndPointType EndPointType = VideoOS.Platform.Messaging.EndPointType.Any;
        
    }
    
    internal abstract class ICommunicationClient
    {
        internal abstract void Init();
        internal abstract void Close();
        internal abstract bool IsConnected { get; set; }
        internal abstract System.Uri Uri { get; }
        internal abstract void StoreForRegistration(MessageReceiver messageReceiver, CommunicationFilter communicationFilter);
        internal abstract void WaitForServerRegistration(CommunicationIdFilter messageFilter, TimeSpan timeout);
        internal abstract void ToBeRemoved(Guid id);
        /// <summary>
        ///     Send a message to the destination using the destination EndPoint
        /// </summary>
        internal abstract void Transmit(Message message, FQID destinationEndPoint, FQID destinationObject, FQID sourceObject);
    }
}

#pragma warning restore 1591
