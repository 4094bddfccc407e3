namespace VideoOS.Platform.Util.Svc
{
    using System.Runtime.Serialization;
    using System;
    using System.Collections.Generic;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceInfo", Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo : object, System.Runtime.Serialization.IExtensibleDataObject, IServiceInfo
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string descriptionField;
        
        private bool enabledField;
        
        private System.Guid instanceField;
        
        private string nameField;
        
        private bool trustedField;
        
        private System.Guid typeField;
        
        private string[] uriField;
	    
	    private string endpointdefinitionField;
	    
	    private ServiceEndpoint[] endpointsField;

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

	    [System.Runtime.Serialization.DataMemberAttribute()]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.descriptionField, value) != true))
                {
                    this.descriptionField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                if ((this.enabledField.Equals(value) != true))
                {
                    this.enabledField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid instance
        {
            get
            {
                return this.instanceField;
            }
            set
            {
                if ((this.instanceField.Equals(value) != true))
                {
                    this.instanceField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.nameField, value) != true))
                {
                    this.nameField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool trusted
        {
            get
            {
                return this.trustedField;
            }
            set
            {
                if ((this.trustedField.Equals(value) != true))
                {
                    this.trustedField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                if ((this.typeField.Equals(value) != true))
                {
                    this.typeField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] uri
        {
            get
            {
                return this.uriField;
            }
            set
            {
                if ((object.ReferenceEquals(this.uriField, value) != true))
                {
                    this.uriField = value;
                }
            }
        }
	    
	    [System.Runtime.Serialization.DataMemberAttribute()]
	    public string endpointdefinition
	    {
		    get
		    {
			    return this.endpointdefinitionField;
		    }
		    set
		    {
			    if ((object.ReferenceEquals(this.endpointdefinitionField, value) != true))
			    {
				    this.endpointdefinitionField = value;
			    }
		    }
	    }
	    
	    [System.Runtime.Serialization.DataMemberAttribute()]
	    public ServiceEndpoint[] endpoints
	    {
		    get
		    {
			    return this.endpointsField;
		    }
		    set
		    {
			    if ((object.ReferenceEquals(this.endpointsField, value) != true))
			    {
				    this.endpointsField = value;
			    }
		    }
	    }

        public List<Configuration.RegistrationServiceEndpoint> ServiceEndpoints
        {
            get
            {
                List<Configuration.RegistrationServiceEndpoint> retVal = new List<Configuration.RegistrationServiceEndpoint>();
                if (endpoints != null)
                {
                    foreach (var endpoint in endpoints)
                    {
                        retVal.Add(new Configuration.RegistrationServiceEndpoint
                        {
                            Authentication = endpoint.authentication,
                            Description = endpoint.description,
                            Name = endpoint.name,
                            Uri = endpoint.uri
                        });
                    }
                }

                return retVal;
            }
        }
    }


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceEndpoint", Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceEndpoint : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string authenticationField;
        
        private string descriptionField;
        
        private string nameField;
        
        private string uriField;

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

	    [System.Runtime.Serialization.DataMemberAttribute()]
        public string authentication
        {
            get
            {
                return this.authenticationField;
            }
            set
            {
                if ((object.ReferenceEquals(this.authenticationField, value) != true))
                {
                    this.authenticationField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.descriptionField, value) != true))
                {
                    this.descriptionField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.nameField, value) != true))
                {
                    this.nameField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uri
        {
            get
            {
                return this.uriField;
            }
            set
            {
                if ((object.ReferenceEquals(this.uriField, value) != true))
                {
                    this.uriField = value;
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceRegistrationServiceClient : System.ServiceModel.ClientBase<IServiceRegistrationService>, IServiceRegistrationService
    {
        
        public ServiceRegistrationServiceClient()
        {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public ServiceRegistrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData)
        {
            return this.Channel.RegisterService(type, instance, uri, name, description, customData);
        }
        
        public bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return this.Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }
        
        public void UnregisterService(System.Guid instance)
        {
            this.Channel.UnregisterService(instance);
        }
        
        public void EnableService(System.Guid instance, bool enabled)
        {
            this.Channel.EnableService(instance, enabled);
        }
        
        public VideoOS.Platform.Util.Svc.ServiceInfo[] GetServices()
        {
            return this.Channel.GetServices();
        }
        
        public VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesIncludingDisabled()
        {
            return this.Channel.GetServicesIncludingDisabled();
        }
        
        public bool SetServiceData(System.Guid instance, string customData)
        {
            return this.Channel.SetServiceData(instance, customData);
        }
        
        public string GetServiceData(System.Guid instance)
        {
            return this.Channel.GetServiceData(instance);
        }
    }
}
