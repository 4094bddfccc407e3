using System;
using System.Collections.Generic;

using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.Security;
using VideoOS.Management.Server.Service;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Per-request context: the authenticated user, client addresses, tracing and logging, and
    /// factories for the services and components used by the request. The Create* methods return
    /// new disposable components that the caller must dispose. The Get* service methods return
    /// shared services, which the caller must not dispose. EnterMethod and LeaveMethod must be
    /// paired, and only infrastructure code should call them. CreateComponent must not be used for
    /// backup or restore components.
    /// </summary>
    internal interface IGeminiRequestContext
    {
        /// <summary>
        /// Gets or sets the domain of the authenticated user of this request.
        /// </summary>
        /// <value>The domain name of the user.</value>
        string AuthenticatedUserDomain { get; set; }

        /// <summary>
        /// Gets or sets the name of the authenticated user for this request.
        /// </summary>
        /// <value>The name of the authenticated user.</value>
        string AuthenticatedUserName { get; set; }

        /// <summary>
        /// Gets or sets the SID of the authenticated user for this request.
        /// </summary>
        /// <value>The SID of the authenticated user.</value>
        string AuthenticatedUserSid { get; set; }

        /// <summary>
        /// Gets or sets the type of the authentication as found in the security tokens.
        /// </summary>
        /// <value>The authentication type as found in the security token.</value>
        string AuthenticationType { get; set; }

        /// <summary>
        /// Combines the user's domain and account name.
        /// </summary>
        string UserDomainAccountName
        {
            // Read-only; it changes through AuthenticatedUserDomain and AuthenticatedUserName.
            get;
        }

        /// <summary>
        /// True for a system request. Device searches that receive null roleIds behave as in this
        /// context and return all devices.
        /// </summary>
        bool IsSystemContext { get; }

        /// <summary>
        /// Distinguishes basic users from Windows identities. Role-filtered queries depend on it.
        /// </summary>
        bool IsBasicUser { get; }
        
        /// <summary>
        /// Marks users coming from an external VMS. Check it alongside IsBasicUser when branching
        /// on user kind.
        /// </summary>
        bool IsExternalVmsUser { get; }
        
        /// <summary>
        /// Gets the updated at (changed time).
        /// </summary>
        /// <value>The updated at.</value>
        DateTime UserUpdatedAt { get; }

        /// <summary>
        /// Descriptor of the current user, as passed to IIdentityService.IsMember.
        /// </summary>
        IdentityDescriptor UserContext { get; }

        /// <summary>
        /// Gets or sets the local IP address of this request.
        /// </summary>
        /// <value>The local IP address.</value>
        string LocalIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the remote IP address of this request.
        /// </summary>
        /// <value>The remote IP address.</value>
        string RemoteIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the remote port of this request.
        /// </summary>
        /// <value>The remote port.</value>
        string RemotePort { get; set; }

        /// <summary>
        /// Returns an interface for communicating with the server service that
        /// was requested by the service type that is the generic type parameter.
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <typeparam name="TReturnType"></typeparam>
        /// <returns></returns>
        TReturnType GetService<TService, TReturnType>()
            where TService : class, IGeminiServerService;

        /// <summary>
        /// Returns an interface for communicating with the server service that
        /// was requested by the service type that is the generic type parameter.
        /// </summary>
        TService GetService<TService>()
            where TService : class, IGeminiServerService;
        
        /// <summary>
        /// Returns an instance of the component of the type that is the generic
        /// type parameter. The caller is responsible for disposing this component.
        /// This type can be any component type other than backup or restore, which should
        /// use CreateAndRegisterComponent() instead.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <returns></returns>
        TComponent CreateComponent<TComponent>() where TComponent : GeminiResourceComponent, new();

        /// <summary>
        /// Gets the time request, which is used for reporting time information in the log.
        /// </summary>
        /// <value>An instance of an ITimeRequest interface for logging time information.</value>
        ITimeRequest RequestTimer { get; }

        /// <summary>
        /// Gets the trace request, which is used for reporting trace information in the log.
        /// </summary>
        /// <value>An instance of an ITracerRequest interface for logging trace information.</value>
        ITraceRequest RequestTracer { get; }

        /// <summary>
        /// Gets the log request, which is used for reporting log information in the log.
        /// </summary>
        /// <value>An instance of an ILogRequest interface for logging information.</value>
        ILogRequest RequestLogger { get; }

        /// <summary>
        /// Gets the CPU cycles used to execute this request so far.
        /// </summary>
        /// <value>The CPU cycles.</value>
        long CpuCycles { get; }

        /// <summary>
        /// Gets the method information for the method currently being traced. It should only
        /// be used internally.
        /// </summary>
        /// <remarks>If this is used outside the infrastructure code it can cause a conflict
        /// with how MethodInformation and the call tracing in general work.</remarks>
        /// <value>The method information.</value>
        MethodInformation Method { get; }

        /// <summary>
        /// Enters a method within the server infrastructure code for call tracing. This should
        /// NOT be done within the implementation of any IGeminiServerService.
        /// In that case, use one of the GetService or CreateComponent calls available on this IGeminiRequestContext interface.
        /// </summary>
        /// <param name="methodInformation">The method information catalog entry.</param>
        void EnterMethod(MethodInformation methodInformation);

        /// <summary>
        /// Leaves the last method that called EnterMethod.
        /// </summary>
        void LeaveMethod();

        /// <summary>
        /// Gets or sets the method execution thread id.
        /// </summary>
        /// <value>
        /// The method execution thread id.
        /// </value>
        int MethodExecutionThreadId { get; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        Dictionary<string, object> Items { get; }

        #region Helper Services
        /// <summary>
        /// Helper lookups held by the context rather than created per call, so they carry no
        /// disposal duty.
        /// </summary>
        IDeviceTypeLookup DeviceTypeLookup { get; }
        ISecurityObjectMapCache SecurityObjectMapCache { get; }
        IFeatureCacheManager FeatureCacheManager { get; }
        #endregion // Server services members

        #region Server service members
        /// <summary>
        /// Service accessors return shared instances, which callers must not dispose, unlike the
        /// Create* components below.
        /// </summary>
        ISystemMonitorEventQueueService GetSystemMonitorEventQueueService();
        INameLookupService GetNameLookupService();
        ISecurityManagerService GetSecurityManagerService();
        IIntegrationService GetIntegrationService();
        IIdentityService GetIdentityService();
        IGeminiIdentityService GetGeminiIdentityService();
        ITokenCacheService GetTokenCacheService();
        IUserDefinedEventIdService GetUserDefinedEventIdService();
        ISecurityObjectCacheService GetSecurityObjectCacheService();
        /// <summary>
        /// Returns the shared IEncryptionService.
        /// </summary>
        IEncryptionService GetEncryptionService();
        #endregion // Server service members

        #region Server component members
        /// <summary>
        /// Each Create* call returns a new component. The caller disposes it, typically with a
        /// using block, once the request work is done.
        /// </summary>
        IManagementServerComponent CreateManagementServerComponent();
        ISecurityComponent CreateSecurityComponent();
        ISecurityTokenComponent CreateSecurityTokenComponent();
        IDeviceComponent CreateDeviceComponent();
        IDeviceGroupComponent CreateDeviceGroupComponent();
        IHardwareComponent CreateHardwareComponent();
        IHardwareDefinitionComponent CreateHardwareDefinitionComponent();
        IHardwareDriverComponent CreateHardwareDriverComponent();
        IDriverSettingsComponent CreateDriverSettingsComponent();
        IRecordingStorageComponent CreateRecordingStorageComponent();
        IArchiveStorageComponent CreateArchiveStorageComponent();
        IPatrollingProfileComponent CreatePatrollingProfileComponent();
        IIdentityCacheComponent CreateIdentityCacheComponent();
        ILicenseComponent CreateLicenseComponent();
        IUserDefinedEventComponent CreateUserDefinedEventComponent();
        IRoleComponent CreateRoleComponent();
        IBasicUserComponent CreateBasicUserComponent();
        IRecordingServerComponent CreateRecordingServerComponent();
        IAuthorizeCookieComponent CreateAuthorizeCookieComponent();
        IPerformanceStateRuleConfigComponent CreatePerformanceStateRuleConfigComponent();
        ISiteComponent CreateSiteComponent();
        IDataCollectionComponent CreateDataCollectionComponent();
        IRetentionOptionRoleRelationComponent CreateRetentionOptionRoleRelationComponent();
        IVideoWallComponent CreateVideoWallComponent();
        IMonitorComponent CreateMonitorComponent();
        IClientProfileComponent CreateClientProfileComponent();
        IFailoverServerComponent CreateFailoverServerComponent();
        IHostedHardwareComponent CreateHostedHardwareComponent();
        IHostingServerComponent CreateHostingServerComponent();
        ITaskComponent CreateTaskComponent();
        IRegisteredServerComponent CreateRegisteredServerComponent();
        ICustomPropertyComponent CreateCustomPropertyComponent();
        ICustomSettingComponent CreateCustomSettingComponent();
        IBasicOwnerInfoComponent CreateBasicOwnerInfoComponent();
        IMarkedDataComponent CreateMarkedDataComponent();
        IRestrictedMediaComponent CreateRestrictedMediaComponent();
        IServerGroupComponent CreateServerGroupComponent();
        IPluginEventComponent CreatePluginEventComponent();
        IIntegrationRegistrationsComponent CreateIntegrationRegistrationsComponent();
        ITimeProfileComponent CreateTimeProfileComponent();
        IMIPActionComponent CreateDRARIVELActionComponent();
        IMIPObjectComponent CreateDRARIVELObjectComponent();
        IMIPItemComponent CreateDRARIVELItemComponent();
        IMIPKindComponent CreateDRARIVELKindComponent();
        IMIPServerGroupComponent CreateDRARIVELServerGroupComponent();
        IVideoWallFunctionalityComponent CreateVideoWallFunctionalityComponent();
        IVideoWallPresetComponent CreateVideoWallPresetComponent();
        IViewComponent CreateViewComponent();
        IViewLayoutComponent CreateViewLayoutComponent();
        IAudioMessageComponent<AudioMessage> CreateAudioMessageComponent();
        IRuleComponent CreateRuleComponent();
        IRuleSourceComponent CreateRuleSourceComponent();
        IEventTypeComponent CreateEventTypeComponent();
        /// <summary>
        /// Unlike the other members of this region, this returns settings, not a disposable
        /// component.
        /// </summary>
        IDatabaseSettings GetDatabaseSettings();
        /// <summary>
        /// Returns a log processor rather than a GeminiResourceComponent.
        /// </summary>
        VideoOS.Common.Integration.ISqlLogProcessor CreateLogManager();
        IEventTypeDataComponent CreateEventTypeDataComponent();
        IRecorderDataComponent CreateRecorderDataComponent();
        IHardwareDataComponent CreateHardwareDataComponent();
        IConfigurationDataComponent CreateConfigurationDataComponent();
        IDeviceDataComponent CreateDeviceDataComponent();
        IDeviceTrackDataComponent CreateDeviceTrackDataComponent();
        IDeviceDisabledDataComponent CreateDeviceDisabledDataComponent();
        IDeviceGroupDataComponent CreateDeviceGroupDataComponent();
        IDeviceLinkDataComponent CreateDeviceLinkDataComponent();
        IDeviceRecorderPluginDataComponent CreateDeviceRecorderPluginDataComponent();
        IRecorderPluginDataComponent CreateRecorderPluginDataComponent();
        IExternalPluginsDataComponent CreateExternalPluginsDataComponent();
        IMatrixViewDataComponent CreateMatrixViewDataComponent();
        IMetadataTypeDataComponent CreateMetadataTypeDataComponent();
        /// <summary>
        /// The member name says DataComponent, but it returns ISearchTemplateComponent.
        /// </summary>
        ISearchTemplateComponent CreateSearchTemplateDataComponent();
        IMetadataSearchComponent CreateMetadataSearchComponent();
        ILogServerConfigurationComponent CreateLogServerConfigurationComponent();
        IRegisteredClaimComponent CreateRegisteredClaimComponent();
        IStateGroupComponent CreateStateGroupComponent();
        /// <summary>
        /// Compressor access, which is also disposable.
        /// </summary>
        ICompressorComponent CreateCompressorComponent();
        #endregion // Server component members

        /// <summary>
        /// Declared outside the component region, but it is a component factory like the others.
        /// </summary>
        IMailNotificationProfileComponent CreateMailNotificationProfileComponent();
        
        #region Server component(updated members without using GetService<IManagementServerService>())
        /// <summary>
        /// Creates the accesscontrol member component.
        /// </summary>
        /// <returns>The component</returns>
        IAccessControlMemberComponent CreateAccessControlMemberComponent();

        /// <summary>
        /// Creates the zone component.
        /// </summary>
        /// <returns>The component</returns>
        IZoneComponent CreateZoneComponent();
        #endregion
    }
}
