using System;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;

using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Class used to decorate a connection with server methods - same interface as ServerApiSvc
    /// </summary>
    public partial class ServerApiSvcDecorator : IServerService, IDisposable
    {
        #region private fields
        /// <summary>
        /// The WCF client for the server's command service; each forwarded call goes out over this
        /// one connection, so it stays set for the whole lifetime of the decorator and belongs to
        /// this instance, which releases it through IDisposable.
        /// </summary>
        private Common.Proxy.Server.WCF.ServerCommandServiceClient _serverCommandService;
        /// <summary>
        /// Holds the authorization id of the current login session, kept so later calls can travel
        /// under the same login instead of asking the server again.
        /// </summary>
        private string _loginAuthorizationId;
        #endregion

        #region EventHandlers
        /// <summary>
        /// Event Handler for AlertsGetAroundWithSpanCompletedEventHandler
        /// </summary>
        public event AlertsGetAroundWithSpanCompletedEventHandler AlertsGetAroundWithSpanCompleted;
        /// <summary>
        /// Event Handler for CheckSmartClientVersionCompletedEventHandler
        /// </summary>
        public event CheckSmartClientVersionCompletedEventHandler CheckSmartClientVersionCompleted;
        /// <summary>
        /// Event Handler for EventTriggerCompletedEventHandler
        /// </summary>
        public event EventTriggerCompletedEventHandler EventTriggerCompleted;
        /// <summary>
        /// Event Handler for EventTriggerWithMetadataCompletedEventHandler
        /// </summary>
        public event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;
        /// <summary>
        /// Event Handler for GetClientProfileCompletedEventHandler
        /// </summary>
        public event GetClientProfileCompletedEventHandler GetClientProfileCompleted;
        /// <summary>
        /// Event Handler for GetConfigurationCompletedEventHandler
        /// </summary>
        public event GetConfigurationCompletedEventHandler GetConfigurationCompleted;
        /// <summary>
        /// Event Handler for GetCustomSettingDataGlobalCompletedEventHandler
        /// </summary>
        public event GetCustomSettingDataGlobalCompletedEventHandler GetCustomSettingDataGlobalCompleted;
        /// <summary>
        /// Event Handler for GetCustomSettingDataUserCompletedEventHandler
        /// </summary>
        public event GetCustomSettingDataUserCompletedEventHandler GetCustomSettingDataUserCompleted;
        /// <summary>
        /// Event Handler for GetProductInfoCompletedEventHandler
        /// </summary>
        public event GetProductInfoCompletedEventHandler GetProductInfoCompleted;
        /// <summary>
        /// Event Handler for GetServerVersionCompletedEventHandler
        /// </summary>
        public event GetServerVersionCompletedEventHandler GetServerVersionCompleted;
        /// <summary>
        /// Event Handler for GetSmartClientVersionCompletedEventHandler
        /// </summary>
        public event GetSmartClientVersionCompletedEventHandler GetSmartClientVersionCompleted;
        /// <summary>
        /// Event Handler for GetSystemLicenseInfoCompletedEventHandler
        /// </summary>
        public event GetSystemLicenseInfoCompletedEventHandler GetSystemLicenseInfoCompleted;
        /// <summary>
        /// Event Handler for GetUserInfoCompletedEventHandler
        /// </summary>
        public event GetUserInfoCompletedEventHandler GetUserInfoCompleted;
        /// <summary>
        /// Event Handler for GetVersionCompletedEventHandler
        /// </summary>
        public event GetVersionCompletedEventHandler GetVersionCompleted;
        /// <summary>
        /// Event Handler for GetVmoServicesListCompletedEventHandler
        /// </summary>
        public event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;
        #endregion
    }
}
