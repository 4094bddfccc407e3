using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client.Proxy
{
    #region Data Contracts

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceGroupInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class DeviceGroupInfo : ISimpleDataContract, IDataContract, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool BuiltInField;
        
        private string DescriptionField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private string ParentIdField;
        
        private VideoOS.Management.Common.DeviceTypes TypeField;

        #region ISimpleDataContract Members

        /// <summary>
        /// Gets the unique <see cref="ObjectKeyBase"/> of this instance.
        /// </summary>
        /// <returns>The unique <see cref="ObjectKeyBase"/> of this instance.</returns>
        public ObjectKeyBase GetObjectKey()
        {
            return new SimpleObjectKey(this.Id);
        }

        #endregion
		
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BuiltIn {
            get {
                return this.BuiltInField;
            }
            set {
                this.BuiltInField = value;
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
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentId {
            get {
                return this.ParentIdField;
            }
            set {
                this.ParentIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Common.DeviceTypes Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BasicUserInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class BasicUserInfo : ISimpleDataContract, IDataContract, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool CanChangePasswordField;
        
        private System.DateTime CreatedDateField;
        
        private string DescriptionField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private string SidField;

        #region ISimpleDataContract Members

        /// <summary>
        /// Gets the unique <see cref="ObjectKeyBase"/> of this instance.
        /// </summary>
        /// <returns>The unique <see cref="ObjectKeyBase"/> of this instance.</returns>
        public ObjectKeyBase GetObjectKey()
        {
            return new SimpleObjectKey(this.Id);
        }

        #endregion
		
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanChangePassword {
            get {
                return this.CanChangePasswordField;
            }
            set {
                this.CanChangePasswordField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                this.CreatedDateField = value;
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
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sid {
            get {
                return this.SidField;
            }
            set {
                this.SidField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="FailoverServerInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class FailoverServerInfo : ISimpleDataContract, IDataContract, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime CreatedDateField;
        
        private string DescriptionField;
        
        private FailoverServerOptions FailoverServerOptionsField;
        
        private string HotStandbyRecorderIdField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private int PositionField;
        
        private VideoOS.Management.Common.ServiceStatus StatusField;

        #region ISimpleDataContract Members

        /// <summary>
        /// Gets the unique <see cref="ObjectKeyBase"/> of this instance.
        /// </summary>
        /// <returns>The unique <see cref="ObjectKeyBase"/> of this instance.</returns>
        public ObjectKeyBase GetObjectKey()
        {
            return new SimpleObjectKey(this.Id);
        }

        #endregion
		
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                this.CreatedDateField = value;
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
        public FailoverServerOptions FailoverServerOptions {
            get {
                return this.FailoverServerOptionsField;
            }
            set {
                this.FailoverServerOptionsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HotStandbyRecorderId {
            get {
                return this.HotStandbyRecorderIdField;
            }
            set {
                this.HotStandbyRecorderIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Position {
            get {
                return this.PositionField;
            }
            set {
                this.PositionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Common.ServiceStatus Status {
            get {
                return this.StatusField;
            }
            set {
                this.StatusField = value;
            }
        }
    }
    
    #endregion
    
    #region Service Proxy Clients
	/// <summary>
    /// Base class for ProxyClients
    /// </summary>
    public abstract class ProxyClientBase
    {
        private ServerVersion _serverVersion;
        
        /// <summary>
        /// Gets the underlying <see cref="ICommunicationObject"/> instance of this service.
        /// </summary>
        public abstract ICommunicationObject CommunicationObject { get; }

        /// <summary>
        /// Gets the name of the service. 
        /// </summary>
        public abstract string ServiceName { get; }

        /// <summary>
        /// Gets the <see cref="Uri"/> that represents the addres of the service. 
        /// </summary>
        public abstract Uri ServiceAddress { get; }

        /// <summary>
        /// Initializes the <see cref="ProxyClientBase"/> instance.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Gets the <see cref="ConnectionSettings"/> used by this instance. 
        /// </summary>
        protected ConnectionSettings ConnectionSettings { get; private set; }

        /// <summary>
        /// Gets or sets a value that determines whether this instance is initalized and ready for consumption. 
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Gets the <see cref="ServerVersion"/> of the remote management server. 
        /// </summary>
        protected ServerVersion ServerVersion { get { return _serverVersion; } }

        internal ProxyClientBase(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// Provides extended Initialize method providing the <see cref="ProxyClientBase.ServerVersion"/> to the inherited instance. 
        /// </summary>
        public void Initialize(ServerVersion serverVersion)
        {
            _serverVersion = serverVersion;
			Initialize();
        }

        /// <summary>
        /// Gets the <see cref="Binding"/> instance from the associated <see cref="ConnectionSettings"/>.
        /// </summary>
        protected Binding GetBinding()
        {
            return ConnectionSettings.GetBinding();
        }

        /// <summary>
        /// Gets the <see cref="EndpointAddress"/> from the associated <see cref="ServerAddress"/> and
        /// <see cref="ServiceAddress"/>. 
        /// </summary>
        protected EndpointAddress GetEndpointAddress()
        {
            if (ServerVersion >= new ServerVersion(3, 1) && this.ConnectionSettings.LoginSecure)
                return new EndpointAddress(ServiceAddress, EndpointIdentity.CreateSpnIdentity("host/localhost"));
            else
                return new EndpointAddress(GetServerAddress(), EndpointIdentity.CreateSpnIdentity("host/localhost"));
        }

        /// <summary>
        /// Gets the <see cref="Uri"/> instance of the server address from the associated property <see cref="ConnectionSettings.ServerUri"/>
        /// combined with the instance of its own <see cref="ServiceName"/>. 
        /// </summary>
        protected Uri GetServerAddress()
        {
            UriBuilder serverAddress = new UriBuilder(ConnectionSettings.ServerUri);
            serverAddress.Path = "/ManagementServer/" + ServiceName;

            return serverAddress.Uri;
        }

        /// <summary>
        /// Gets the <see cref="NetworkCredential"/> from the associated <see cref="ConnectionSettings"/>.
        /// </summary>
        protected NetworkCredential GetClientCredentials()
        {
            if (ConnectionSettings.ConnectAsUser)
                return new NetworkCredential
                {
                    UserName = this.ConnectionSettings.ConnectAsUserName,
                    Password = this.ConnectionSettings.ConnectAsUserPassword
                };
            else
                return (NetworkCredential)CredentialCache.DefaultCredentials;
        }

        internal void ConfigureCredentials(ClientCredentials clientCredentials)
        {
            if (this.ConnectionSettings.LoginSecure)
                clientCredentials.Windows.ClientCredential = GetClientCredentials();
            else
            {
                clientCredentials.UserName.UserName = this.ConnectionSettings.ConnectAsUserName;
                clientCredentials.UserName.Password = this.ConnectionSettings.ConnectAsUserPassword;
            }
        }

        internal void ConfigureEndpoint(ServiceEndpoint serviceEndpoint)
        {
            foreach (OperationDescription od in serviceEndpoint.Contract.Operations)
            {
                IOperationBehavior ob = od.Behaviors[typeof(DataContractSerializerOperationBehavior)];
                DataContractSerializerOperationBehavior dcs;
                if (ob != null)
                {
                    dcs = ob as DataContractSerializerOperationBehavior;
                    if (dcs != null)
                        dcs.MaxItemsInObjectGraph = Int32.MaxValue;
                }
            }

            if (ServerVersion >= new ServerVersion(3, 1) && this.ConnectionSettings.LoginSecure)
                serviceEndpoint.Behaviors.Add(new ClientViaBehavior(GetServerAddress()));
        }

        protected Exception HandleException(Exception ex)
        {
            if (ex is TimeoutException)
            {
                return new VmoTimeoutException(Properties.VmoResources.OperationTimeout, ex);
            }
            else if (ex is FaultException<VMOExceptionDetail>)
                return ExceptionConverter.ConvertException((FaultException)(ex as FaultException<VMOExceptionDetail>));
            else if (ex is FaultException<ExceptionDetail>)
                return ExceptionConverter.ConvertException((FaultException)(ex as FaultException<ExceptionDetail>));
            else if (ex is FaultException)
                return ExceptionConverter.ConvertException(ex as FaultException);
            else if (ex is CommunicationException)
            {
                if (ex is EndpointNotFoundException)
                    return new ConnectionFailureException(string.Format("{0}:{1}", this.ConnectionSettings.ServerName, this.ConnectionSettings.ServerPort), ex);
                else if (ex is ServerTooBusyException)
                    return new ConnectionFailureException(string.Format("{0}:{1}", this.ConnectionSettings.ServerName, this.ConnectionSettings.ServerPort), ex);
                else if (ex is System.ServiceModel.Security.SecurityNegotiationException)
                    return new UsernamePasswordException(ex);
                else 
                    return new VmoException(ex.Message, ex);
            }
            else
                return ex;
        }

        public void Dispose()
        {
            if (CommunicationObject != null)
            try
            {
                CommunicationObject.Close();
            }
            catch (OutOfMemoryException) { throw; }
            catch
            {
                CommunicationObject.Abort();
            }
            this.IsInitialized = false;
        }
    }

    /// <summary>
    /// Base class for Client Services
    /// </summary>
    public abstract class ProxyClientServiceBase<TClient> : ProxyClientBase, IDisposable
        where TClient : class, new()
    {
        /// <summary>
        /// Gets or sets the <typeparamref name="TClient"/> instance encapsulated by this decorator.
        /// </summary>
        protected TClient ServiceClient { get; set; }

        internal ProxyClientServiceBase(ConnectionSettings connectionSettings)
            : base(connectionSettings) { }

        /// <summary>
        /// Sets the <paramref name="serviceClient"/> used by this instance. 
        /// </summary>
        /// <param name="serviceClient">A <typeparamref name="TClient"/> instance encapsulated by this decorator.</param>
        internal void Initialize(TClient serviceClient)
        {
            ServiceClient = serviceClient;
        }

        protected void Call(Action call)
        {
            Call<bool>(() =>
            {
                call();
                return false;
            });
        }

        protected TResult Call<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (FaultException) { throw; }
            catch (CommunicationException)
            {
                Initialize();
                return call();
            }
        }

        protected void CallWithRetry(Action call)
        {
            CallWithRetry<bool>(() =>
            {
                call();
                return false;
            });
        }

        protected TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (FaultException) { throw; }
            catch (CommunicationException)
            {
                Initialize();
                return call();
            }
            catch (ObjectDisposedException)
            {
                Initialize();
                return call();
            }
        }
    }

    /// <summary>
    /// Represents a proxy interface for for the <see cref="FailoverServerService"/> execution.
    /// </summary>
    internal sealed class FailoverServerClient : ProxyClientServiceBase<FailoverServerServiceClient>
    {
        public override string ServiceName
        {
            get { return "FailoverServerService.svc"; }
        }

        public override Uri ServiceAddress
        {
            get { return new Uri("urn:videoos:management:server:failoverserverservice"); }
        }

        public override ICommunicationObject CommunicationObject
        {
            get { return ServiceClient == null ? null : ServiceClient.ChannelFactory; }
        }
        
        internal FailoverServerClient(ConnectionSettings connectionSettings) : base(connectionSettings) { }

        public override void Initialize()
        {
            if (ServiceClient != null)
            try
            {
                ServiceClient.Close();
            }
            catch (OutOfMemoryException) { throw; }
            catch
            {
                ServiceClient.Abort();
            }
            ServiceClient = new FailoverServerServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            this.IsInitialized = true;
        }

        internal FailoverServerInfo[] QueryFailoverServers(string serverGroupId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryFailoverServers(serverGroupId));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal FailoverServerInfo QueryFailoverServer(string id)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryFailoverServer(id));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal FailoverServerInfo QueryFailoverServerByName(string failoverServerName)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryFailoverServer(failoverServerName));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal FailoverServerInfo CreateFailoverServer(string parentId, FailoverServerInfo failoverServerInfo)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.CreateFailoverServer(
                    parentId,
                    failoverServerInfo.Name,
                    failoverServerInfo.Description,
                    failoverServerInfo.Position,
                    failoverServerInfo.FailoverServerOptions));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal FailoverServerInfo UpdateFailoverServer(FailoverServerInfo failoverServerInfo)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.UpdateFailoverServer(
                    failoverServerInfo.Id,
                    failoverServerInfo.Name,
                    failoverServerInfo.Description,
                    failoverServerInfo.HotStandbyRecorderId,
                    failoverServerInfo.FailoverServerOptions));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal void DeleteFailoverServer(string failoverServerId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteFailoverServer(failoverServerId));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal void EnableFailoverServer(string failoverServerId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EnableFailoverServer(failoverServerId));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal void DisableFailoverServer(string failoverServerId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DisableFailoverServer(failoverServerId));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal void StopFailoverService(string failverServerId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.StopFailoverService(failverServerId));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }

        internal void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition)
        {
            try
            {
                CallWithRetry(() => ServiceClient.MoveFailoverServer(failoverServerId, newParentId, insertAtPosition));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex) { throw HandleException(ex); }
        }
    }
    #endregion
}
