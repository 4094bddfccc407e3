using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

using System.Xml.Serialization;

namespace VideoOS.CertificateRegistration.Common.ServiceRegistrationService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceInfo", Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool enabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string endpointdefinitionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ServiceEndpoint[] endpointsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid instanceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool trustedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid typeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] uriField;

        /// <summary>
        /// The ExtensionDataObject property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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
        /// The description property.
        /// </summary>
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
                    this.RaisePropertyChanged("description");
                }
            }
        }

        /// <summary>
        /// The enabled property.
        /// </summary>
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
                    this.RaisePropertyChanged("enabled");
                }
            }
        }

        /// <summary>
        /// The endpointdefinition property.
        /// </summary>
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
                    this.RaisePropertyChanged("endpointdefinition");
                }
            }
        }

        /// <summary>
        /// The endpoints property.
        /// </summary>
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
                    this.RaisePropertyChanged("endpoints");
                }
            }
        }

        /// <summary>
        /// The instance property.
        /// </summary>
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
                    this.RaisePropertyChanged("instance");
                }
            }
        }

        /// <summary>
        /// The name property.
        /// </summary>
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
                    this.RaisePropertyChanged("name");
                }
            }
        }

        /// <summary>
        /// The trusted property.
        /// </summary>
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
                    this.RaisePropertyChanged("trusted");
                }
            }
        }

        /// <summary>
        /// The type property.
        /// </summary>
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
                    this.RaisePropertyChanged("type");
                }
            }
        }

        /// <summary>
        /// The uri property.
        /// </summary>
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
                    this.RaisePropertyChanged("uri");
                }
            }
        }

        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A method to raise the PropertyChanged event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceEndpoint", Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceEndpoint : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string authenticationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string uriField;

        /// <summary>
        /// The ExtensionDataObject property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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
        /// The authentication property.
        /// </summary>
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
                    this.RaisePropertyChanged("authentication");
                }
            }
        }

        /// <summary>
        /// The description property.
        /// </summary>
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
                    this.RaisePropertyChanged("description");
                }
            }
        }

        /// <summary>
        /// The name property.
        /// </summary>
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
                    this.RaisePropertyChanged("name");
                }
            }
        }

        /// <summary>
        /// The uri property.
        /// </summary>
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
                    this.RaisePropertyChanged("uri");
                }
            }
        }

        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A method to raise the PropertyChanged event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName = "ServiceRegistrationService.IServiceRegistrationService")]
    public interface IServiceRegistrationService
    {
        /// <summary>
        /// RegisterService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceResponse")]
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        /// <summary>
        /// RegisterService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceResponse")]
        System.Threading.Tasks.Task<bool> RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        /// <summary>
        /// RegisterServiceWithEndpoints
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpoints", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpointsResponse")]
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        /// <summary>
        /// RegisterServiceWithEndpoints
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpoints", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpointsResponse")]
        System.Threading.Tasks.Task<bool> RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        /// <summary>
        /// UnregisterService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterServiceResponse")]
        void UnregisterService(System.Guid instance);

        /// <summary>
        /// UnregisterService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterServiceResponse")]
        System.Threading.Tasks.Task UnregisterServiceAsync(System.Guid instance);

        /// <summary>
        /// EnableService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableServiceResponse")]
        void EnableService(System.Guid instance, bool enabled);

        /// <summary>
        /// EnableService
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableServiceResponse")]
        System.Threading.Tasks.Task EnableServiceAsync(System.Guid instance, bool enabled);

        /// <summary>
        /// GetServices
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServices", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesResponse")]
        ServiceInfo[] GetServices();

        /// <summary>
        /// GetServices
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServices", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesResponse")]
        System.Threading.Tasks.Task<ServiceInfo[]> GetServicesAsync();

        /// <summary>
        /// GetServicesIncludingDisabled
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabled", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabledResponse")]
        ServiceInfo[] GetServicesIncludingDisabled();

        /// <summary>
        /// GetServicesIncludingDisabled
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabled", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabledResponse")]
        System.Threading.Tasks.Task<ServiceInfo[]> GetServicesIncludingDisabledAsync();

        /// <summary>
        /// SetServiceData
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceDataResponse")]
        bool SetServiceData(System.Guid instance, string customData);

        /// <summary>
        /// SetServiceData
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceDataResponse")]
        System.Threading.Tasks.Task<bool> SetServiceDataAsync(System.Guid instance, string customData);

        /// <summary>
        /// GetServiceData
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceDataResponse")]
        string GetServiceData(System.Guid instance);

        /// <summary>
        /// GetServiceData
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceDataResponse")]
        System.Threading.Tasks.Task<string> GetServiceDataAsync(System.Guid instance);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceRegistrationServiceClient : System.ServiceModel.ClientBase<IServiceRegistrationService>, IServiceRegistrationService
    {
        public ServiceRegistrationServiceClient()
        {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName) 
            : base(endpointConfigurationName)
        {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName, string remoteAddress) 
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) 
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public ServiceRegistrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) 
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// RegisterService
        /// </summary>
        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData)
        {
            return base.Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        /// <summary>
        /// RegisterService
        /// </summary>
        public System.Threading.Tasks.Task<bool> RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData)
        {
            return base.Channel.RegisterServiceAsync(type, instance, uri, name, description, customData);
        }

        /// <summary>
        /// RegisterServiceWithEndpoints
        /// </summary>
        public bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return base.Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }

        /// <summary>
        /// RegisterServiceWithEndpoints
        /// </summary>
        public System.Threading.Tasks.Task<bool> RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return base.Channel.RegisterServiceWithEndpointsAsync(type, instance, uri, name, description, customData, endpointDefinition);
        }

        /// <summary>
        /// UnregisterService
        /// </summary>
        public void UnregisterService(System.Guid instance)
        {
            base.Channel.UnregisterService(instance);
        }

        /// <summary>
        /// UnregisterService
        /// </summary>
        public System.Threading.Tasks.Task UnregisterServiceAsync(System.Guid instance)
        {
            return base.Channel.UnregisterServiceAsync(instance);
        }

        /// <summary>
        /// EnableService
        /// </summary>
        public void EnableService(System.Guid instance, bool enabled)
        {
            base.Channel.EnableService(instance, enabled);
        }

        /// <summary>
        /// EnableService
        /// </summary>
        public System.Threading.Tasks.Task EnableServiceAsync(System.Guid instance, bool enabled)
        {
            return base.Channel.EnableServiceAsync(instance, enabled);
        }

        /// <summary>
        /// GetServices
        /// </summary>
        public ServiceInfo[] GetServices()
        {
            return base.Channel.GetServices();
        }

        /// <summary>
        /// GetServices
        /// </summary>
        public System.Threading.Tasks.Task<ServiceInfo[]> GetServicesAsync()
        {
            return base.Channel.GetServicesAsync();
        }

        /// <summary>
        /// GetServicesIncludingDisabled
        /// </summary>
        public ServiceInfo[] GetServicesIncludingDisabled()
        {
            return base.Channel.GetServicesIncludingDisabled();
        }

        /// <summary>
        /// GetServicesIncludingDisabled
        /// </summary>
        public System.Threading.Tasks.Task<ServiceInfo[]> GetServicesIncludingDisabledAsync()
        {
            return base.Channel.GetServicesIncludingDisabledAsync();
        }

        /// <summary>
        /// SetServiceData
        /// </summary>
        public bool SetServiceData(System.Guid instance, string customData)
        {
            return base.Channel.SetServiceData(instance, customData);
        }

        /// <summary>
        /// SetServiceData
        /// </summary>
        public System.Threading.Tasks.Task<bool> SetServiceDataAsync(System.Guid instance, string customData)
        {
            return base.Channel.SetServiceDataAsync(instance, customData);
        }

        /// <summary>
        /// GetServiceData
        /// </summary>
        public string GetServiceData(System.Guid instance)
        {
            return base.Channel.GetServiceData(instance);
        }

        /// <summary>
        /// GetServiceData
        /// </summary>
        public System.Threading.Tasks.Task<string> GetServiceDataAsync(System.Guid instance)
        {
            return base.Channel.GetServiceDataAsync(instance);
        }
    }
}
