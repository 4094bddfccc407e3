/*
 * Declares the fault contract the alarm security service returns and two service proxies that ask
 * that service which users are permitted. AlarmSecurityServiceFault carries an error description
 * and an AlarmSecurityFaultType reason. AlarmSecurityTokenClient sends a token string as the first
 * argument of each call. AlarmSecurityClient makes the same calls without a token and adds
 * GetAllUsers. Every proxy method makes a single call on ClientBase's Channel and returns its
 * Identity array unchanged. Connection setup, endpoint choice and communication errors therefore
 * all come from ClientBase and the binding or endpoint configuration passed to a constructor.
 */
namespace VideoOS.Event.PlatformPlugin.AlarmSecurityClient
{
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmSecurityServiceFault : object, global::System.Runtime.Serialization.IExtensibleDataObject
    {
        
        /// <summary>
        /// Holds incoming data members that this contract does not declare, so re-serializing the
        /// fault keeps them.
        /// </summary>
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Backing field for the ErrorDescription data member.
        /// </summary>
        private string ErrorDescriptionField;
        
        /// <summary>
        /// Backing field for ErrorReason; it keeps the enum's default value when a received fault
        /// leaves the member out.
        /// </summary>
        private global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.AlarmSecurityFaultType ErrorReasonField;
        
        /// <summary>
        /// Part of IExtensibleDataObject; DataContractSerializer fills and reads it during
        /// deserialization and serialization.
        /// </summary>
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
        /// The DataMember attribute has no Name, so the member is serialized under the property
        /// name.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription
        {
            get
            {
                return this.ErrorDescriptionField;
            }
            set
            {
                this.ErrorDescriptionField = value;
            }
        }
        
        /// <summary>
        /// Serialized under the property name, like ErrorDescription.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.AlarmSecurityFaultType ErrorReason
        {
            get
            {
                return this.ErrorReasonField;
            }
            set
            {
                this.ErrorReasonField = value;
            }
        }
    }
    
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmSecurityTokenClient : global::System.ServiceModel.ClientBase<global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurityToken>, global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurityToken
    {
        
        /// <remarks/>
        public AlarmSecurityTokenClient()
        {
        }
        
        /// <remarks/>
        public AlarmSecurityTokenClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityTokenClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId)
        {
            // Channel is created by ClientBase when it is first used; the token and object id pass
            // to the service as given.
            return base.Channel.GetUsersPermittedByObject(token, objectId);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string token, string[] objectIdList)
        {
            // Asks about several objects in one call; the result is one combined Identity array.
            return base.Channel.GetUsersPermittedByObjectList(token, objectIdList);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(string token, System.Guid type)
        {
            // Filters by a kind Guid rather than by an object id.
            return base.Channel.GetUsersPermittedByKind(token, type);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(string token, System.Guid type, string[] serverIds)
        {
            // Same as the kind query, restricted to the listed server ids.
            return base.Channel.GetUsersPermittedByKindOnServer(token, type, serverIds);
        }
    }
    
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmSecurityClient : global::System.ServiceModel.ClientBase<global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurity>, global::VideoOS.Event.PlatformPlugin.AlarmSecurityClient.IAlarmSecurity
    {
        
        /// <remarks/>
        public AlarmSecurityClient()
        {
        }
        
        /// <remarks/>
        public AlarmSecurityClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <remarks/>
        public AlarmSecurityClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId)
        {
            // There is no token argument, so any caller identity comes from the binding and
            // channel this client was built with.
            return base.Channel.GetUsersPermittedByObject(objectId);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            // List form of the object query, without a token.
            return base.Channel.GetUsersPermittedByObjectList(objectIdList);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(System.Guid type)
        {
            // Kind query without a token.
            return base.Channel.GetUsersPermittedByKind(type);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(System.Guid type, string[] serverIds)
        {
            // Kind query limited to the given servers, without a token.
            return base.Channel.GetUsersPermittedByKindOnServer(type, serverIds);
        }
        
        /// <remarks/>
        public global::VideoOS.Management.Common.Identity[] GetAllUsers()
        {
            // Only this proxy offers GetAllUsers; the token proxy has no matching method.
            return base.Channel.GetAllUsers();
        }
    }
}
