using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF.Converters;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.Shared.ServerAPI.WCF
{
    using RestrictedMedia = VideoOS.Common.Proxy.Server.WCF.RestrictedMedia;
    using RestrictedMediaLive = VideoOS.Common.Proxy.Server.WCF.RestrictedMediaLive;
    using CustomSettingInternalData = VideoOS.Common.Proxy.Server.CustomSettingInternalData;
    using SetCustomSettingResultType = VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType;
    using SortOrderOption = VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption;
    // The WCF decorator implements the WCF IServerService: its delegates, results and enums are the
    // WCF interface's (the SOAP-side copies in VideoOS.Shared.ServerAPI.Interface have the same names).
    using AuthorizationActionType = VideoOS.Shared.ServerAPI.WCF.Interface.AuthorizationActionType;
    using BookmarkCreateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkCreateCompletedEventHandler;
    using BookmarkDeleteCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkDeleteCompletedEventHandler;
    using BookmarkGetCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkGetCompletedEventHandler;
    using BookmarkGetNewReferenceCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkGetNewReferenceCompletedEventHandler;
    using BookmarkSearchFromBookmarkCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkSearchFromBookmarkCompletedEventHandler;
    using BookmarkSearchTimeCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkSearchTimeCompletedEventHandler;
    using BookmarkUpdateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.BookmarkUpdateCompletedEventHandler;
    using CreatePresetCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.CreatePresetCompletedEventHandler;
    using DeletePresetCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.DeletePresetCompletedEventHandler;
    using EventTriggerCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.EventTriggerCompletedEventHandler;
    using EventTriggerWithMetadataCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.EventTriggerWithMetadataCompletedEventHandler;
    using GetPresetsCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.GetPresetsCompletedEventHandler;
    using GetServerVersionCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.GetServerVersionCompletedEventHandler;
    using GetUserInfoCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.GetUserInfoCompletedEventHandler;
    using GetVmoServicesListCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.GetVmoServicesListCompletedEventHandler;
    using IClientProfile = VideoOS.Shared.ServerAPI.WCF.Interface.IClientProfile;
    using IMarkedData = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedData;
    using IMarkedDataResult = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult;
    using IRetentionOption = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption;
    using IServerService = VideoOS.Shared.ServerAPI.WCF.Interface.IServerService;
    using ISmartClientVersion = VideoOS.Shared.ServerAPI.WCF.Interface.ISmartClientVersion;
    using ISystemLicenseInfo = VideoOS.Shared.ServerAPI.WCF.Interface.ISystemLicenseInfo;
    using IUserInfo = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo;
    using LoginCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.LoginCompletedEventHandler;
    using LogoutCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.LogoutCompletedEventHandler;
    using MarkedDataCreateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataCreateCompletedEventHandler;
    using MarkedDataDeleteCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataDeleteCompletedEventHandler;
    using MarkedDataGetCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataGetCompletedEventHandler;
    using MarkedDataGetNewReferenceCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataGetNewReferenceCompletedEventHandler;
    using MarkedDataSearchCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataSearchCompletedEventHandler;
    using MarkedDataUpdateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MarkedDataUpdateCompletedEventHandler;
    using MatrixMonitorActivateCameraCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.MatrixMonitorActivateCameraCompletedEventHandler;
    using MediaDeviceType = VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType;
    using OrderPresetsCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.OrderPresetsCompletedEventHandler;
    using QueryChangesCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.QueryChangesCompletedEventHandler;
    using QueryRecorderInfoCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.QueryRecorderInfoCompletedEventHandler;
    using RestrictedMediaCreateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaCreateCompletedEventHandler;
    using RestrictedMediaDeleteCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaDeleteCompletedEventHandler;
    using RestrictedMediaLiveDeleteCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaLiveDeleteCompletedEventHandler;
    using RestrictedMediaLiveModeEnterCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaLiveModeEnterCompletedEventHandler;
    using RestrictedMediaLiveModeExitCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaLiveModeExitCompletedEventHandler;
    using RestrictedMediaLiveQueryAllCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaLiveQueryAllCompletedEventHandler;
    using RestrictedMediaLiveUpdateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaLiveUpdateCompletedEventHandler;
    using RestrictedMediaQueryAllCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaQueryAllCompletedEventHandler;
    using RestrictedMediaUpdateCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.RestrictedMediaUpdateCompletedEventHandler;
    using SetCustomSettingDataGlobalCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingDataGlobalCompletedEventHandler;
    using UpdatePresetNameCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.UpdatePresetNameCompletedEventHandler;
    using UpdatePresetPositionCompletedEventHandler = VideoOS.Shared.ServerAPI.WCF.Interface.UpdatePresetPositionCompletedEventHandler;

    /// <summary>
    /// This class decorates the IServerService interface with additional methods matching the ones in IServerCommandService
    /// </summary>
    public class ServerApiSvcDecorator : IServerService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// The field is null until the first call and after each Url, DualAuthorizationId or
        /// Dispose change. OpenConnection fills it.
        /// </summary>
        private IServerCommandServiceManager _serverCommandServiceManager;
        private readonly IClientCredentials _credentials;
        private readonly ITokenCache _identityTokenCache;
        private Uri _url;
        private string _dualAuthorizationId;
        private bool _disposed;
        /// <summary>
        /// This lock guards creating and disposing _serverCommandServiceManager. Reads in the
        /// CallWithRetry helpers take no lock.
        /// </summary>
        private object _lock = new object();

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ServerApiSvcDecorator class.
        ///
        /// Represents a new connection to the server.
        /// Instantiate before calling methods in this interface.
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="identityTokenCache"></param>
        public ServerApiSvcDecorator([NotNull] IClientCredentials credentials, [CanBeNull] ITokenCache identityTokenCache)
        {
            // Credentials are required because OpenConnection reads them on every new manager. The
            // token cache may be null.
            credentials.NullCheck(nameof(credentials));
            _credentials = credentials;
            // The token cache is only handed to the manager when the credentials are OAuth.
            _identityTokenCache = identityTokenCache;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when the Server process posts an event trigger successfully.
        /// </summary>
        public event EventTriggerCompletedEventHandler EventTriggerCompleted;

        /// <summary>
        /// Occurs when the Server process posts an event trigger with metadta successfully.
        /// </summary>
        public event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;

        /// <summary>
        /// Occurs when the Server process returns data on a GetServerVersion request successfully.
        /// </summary>
        public event GetServerVersionCompletedEventHandler GetServerVersionCompleted;

        /// <summary>
        /// Occurs when the Server process returns data on a GetUserInfo request successfully.
        /// </summary>
        public event GetUserInfoCompletedEventHandler GetUserInfoCompleted;

        /// <summary>
        /// Occurs when the Server process returns data on a GetVmoServicesList request successfully.
        /// </summary>
        public event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;

        /// <summary>
        /// Occurs when the Server process posts a login successfully.
        /// </summary>
        public event LoginCompletedEventHandler LoginCompleted;

        /// <summary>
        /// Occurs when the Server process posts a logout  successfully.
        /// </summary>
        public event LogoutCompletedEventHandler LogoutCompleted;

        /// <summary>
        /// Occurs when the Server process posts a matrix monitor activate camera successfully.
        /// </summary>
        public event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;

        /// <summary>
        /// Occurs when the Server process returns data for a query changes request successfully.
        /// </summary>
        public event QueryChangesCompletedEventHandler QueryChangesCompleted;

        /// <summary>
        /// Occurs when the Server process returns recorder info for a QueryRecorderInfo request successfully.
        /// </summary>
        public event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;

        /// <summary>
        /// Occurs when the Server process sets custom setting data global request successfully.
        /// </summary>
        public event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;

        /// <summary>
        /// Occurs when the Server process sets custom setting data user request successfully.
        /// </summary>
        public event VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;

        /// <summary>
        /// Occurs when the Server process completes a get client profile request.
        /// </summary>
        public event VideoOS.Shared.ServerAPI.WCF.Interface.GetClientProfileCompletedEventHandler GetClientProfileCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark create request successfully.
        /// </summary>
        public event BookmarkCreateCompletedEventHandler BookmarkCreateCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark update request successfully.
        /// </summary>
        public event BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark search time request successfully.
        /// </summary>
        public event BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark search from bookmark request successfully.
        /// </summary>
        public event BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted;

        /// <summary>
        /// Occurs when the Server process returns bookmark gets new reference request successfully.
        /// </summary>
        public event BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark delete request successfully.
        /// </summary>
        public event BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted;

        /// <summary>
        /// Occurs when the Server process sets bookmark get request successfully.
        /// </summary>
        public event BookmarkGetCompletedEventHandler BookmarkGetCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media create request successfully.
        /// </summary>
        public event RestrictedMediaCreateCompletedEventHandler RestrictedMediaCreateCompleted;

        /// <summary>
        /// Occurs when the Server process returns restricted media query all request successfully.
        /// </summary>
        public event RestrictedMediaQueryAllCompletedEventHandler RestrictedMediaQueryAllCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media update request successfully.
        /// </summary>
        public event RestrictedMediaUpdateCompletedEventHandler RestrictedMediaUpdateCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media delete request successfully.
        /// </summary>
        public event RestrictedMediaDeleteCompletedEventHandler RestrictedMediaDeleteCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media live mode enter request successfully.
        /// </summary>
        public event RestrictedMediaLiveModeEnterCompletedEventHandler RestrictedMediaLiveModeEnterCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media live mode exit request successfully.
        /// </summary>
        public event RestrictedMediaLiveModeExitCompletedEventHandler RestrictedMediaLiveModeExitCompleted;

        /// <summary>
        /// Occurs when the Server process returns restricted media live query all request successfully.
        /// </summary>
        public event RestrictedMediaLiveQueryAllCompletedEventHandler RestrictedMediaLiveQueryAllCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media live update request successfully.
        /// </summary>
        public event RestrictedMediaLiveUpdateCompletedEventHandler RestrictedMediaLiveUpdateCompleted;

        /// <summary>
        /// Occurs when the Server process sets restricted media live delete request successfully.
        /// </summary>
        public event RestrictedMediaLiveDeleteCompletedEventHandler RestrictedMediaLiveDeleteCompleted;

        /// <summary>
        /// Occurs when the Server process returns marked data get new reference request successfully.
        /// </summary>
        public event MarkedDataGetNewReferenceCompletedEventHandler MarkedDataGetNewReferenceCompleted;

        /// <summary>
        /// Occurs when the Server process sets marked data create request successfully.
        /// </summary>
        public event MarkedDataCreateCompletedEventHandler MarkedDataCreateCompleted;

        /// <summary>
        /// Occurs when the Server process sets marked data update request successfully.
        /// </summary>
        public event MarkedDataUpdateCompletedEventHandler MarkedDataUpdateCompleted;

        /// <summary>
        /// Occurs when the Server process sets marked data delete request successfully.
        /// </summary>
        public event MarkedDataDeleteCompletedEventHandler MarkedDataDeleteCompleted;

        /// <summary>
        /// Occurs when the Server process sets marked data get request successfully.
        /// </summary>
        public event MarkedDataGetCompletedEventHandler MarkedDataGetCompleted;

        /// <summary>
        /// Occurs when the Server process sets marked data search request successfully.
        /// </summary>
        public event MarkedDataSearchCompletedEventHandler MarkedDataSearchCompleted;

        /// <summary>
        /// Occurs when the Server process returns presets get request successfully.
        /// </summary>
        public event GetPresetsCompletedEventHandler GetPresetsCompleted;

        /// <summary>
        /// Occurs when the Server process returns preset orderring request successfully.
        /// </summary>
        public event OrderPresetsCompletedEventHandler OrderPresetsCompleted;

        /// <summary>
        /// Occurs when the Server process returns preset name change request successfully.
        /// </summary>
        public event UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted;

        /// <summary>
        /// Occurs when the Server process returns preset position update request successfully.
        /// </summary>
        public event UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted;

        /// <summary>
        /// Occurs when the Server process returns preset create request successfully.
        /// </summary>
        public event CreatePresetCompletedEventHandler CreatePresetCompleted;

        /// <summary>
        /// Occurs when the Server process returns preset delete request successfully.
        /// </summary>
        public event DeletePresetCompletedEventHandler DeletePresetCompleted;

        #endregion Events

        /// <summary>
        /// URL to the server
        /// </summary>
        public Uri Url
        {
            get { return _url; }
            set
            {
                if (value != _url)
                {
                    _url = value;
                    // A new address cannot reuse the old channel, so the manager is dropped. The
                    // next call opens one against the new Url. Assigning the same Uri again keeps
                    // the open connection.
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Creates an ICustomSettingData from a CustomSettingData instance
        /// </summary>
        /// <param name="customSetting">The CustomSettingData instance to create from.</param>
        /// <returns>The created ICustomSettingData instance.</returns>
        public ICustomSettingData Create(CustomSettingData customSetting)
        {
            // The result is the internal proxy type, which the custom-setting setters require when
            // they cast. Only the XML and the version are copied.
            ICustomSettingData result = new CustomSettingInternalData
            {
                CustomSettingDataXml = customSetting.CustomSettingDataXml?.OuterXml,
                DataVersion = customSetting.DataVersion
            };
            return result;
        }

        /// <summary>
        /// Creates an IKeyValue array from a KeyValue array
        /// </summary>
        /// <param name="metadata">The KeyValue array to create from.</param>
        /// <returns>The created IKeyValue array.</returns>
        public IKeyValue[] Create(KeyValue[] metadata)
        {
            // The result is built as proxy KeyValue objects, so the array passes the cast in
            // EventTriggerWithMetadata. A null metadata throws here, and an empty one gives an
            // empty array.
            VideoOS.Common.Proxy.Server.WCF.KeyValue[] result = new VideoOS.Common.Proxy.Server.WCF.KeyValue[metadata.Length];
            for (int i = 0; i < metadata.Length; i++)
            {
                // Each pair is copied into a new object, so later changes to the input entries do
                // not reach the array that is sent.
                result[i] = new VideoOS.Common.Proxy.Server.WCF.KeyValue();
                result[i].Key = metadata[i].Key;
                result[i].Value = metadata[i].Value;
            }

            IKeyValue[] resultReturn = result;

            return resultReturn;
        }

        /// <summary>
        /// Creates an IRetentionOption from a RetentionOption instance.
        /// </summary>
        /// <param name="retentionOption">The RetentionOption instance to create from.</param>
        /// <returns>The created IRetentionOption instance.</returns>
        public IRetentionOption Create(RetentionOption retentionOption)
        {
            // The result is the proxy RetentionOption, which MarkedDataCreate and MarkedDataUpdate
            // cast to directly. RetentionUnits is copied unchanged.
            VideoOS.Common.Proxy.Server.WCF.RetentionOption result = new VideoOS.Common.Proxy.Server.WCF.RetentionOption();
            result.RetentionUnits = retentionOption.RetentionUnits;
            switch (retentionOption.RetentionOptionType)
            {
                case RetentionOptionType.Days:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Days;
                    break;
                case RetentionOptionType.Indefinite:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Indefinite;
                    break;
                case RetentionOptionType.Months:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Months;
                    break;
                case RetentionOptionType.Weeks:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Weeks;
                    break;
                case RetentionOptionType.Years:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Years;
                    break;
                case RetentionOptionType.UserDefined:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.UserDefined;
                    break;
                case RetentionOptionType.Unused:
                // Unused and any unrecognised option type are both sent as Unused.
                default:
                    result.RetentionOptionType = Common.Proxy.Server.WCF.RetentionOptionType.Unused;
                    break;
            }

            return result;
        }

        #region Private help functions

        private void EventTriggerCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            // The delegate is copied once, so a handler removed between the null check and the
            // call cannot cause a NullReferenceException.
            var handler = EventTriggerCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void EventTriggerWithMetadataCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            // This uses the same snapshot-then-check pattern, so an empty event is skipped rather
            // than throwing.
            var handler = EventTriggerWithMetadataCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void GetServerVersionCompletedEventHandler(object sender, GetServerVersionCompletedEventArgs e)
        {
            var handler = GetServerVersionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e)
        {
            var handler = GetUserInfoCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void GetVmoServicesListCompletedEventHandler(object sender, GetVmoServicesListCompletedEventArgs e)
        {
            var handler = GetVmoServicesListCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e)
        {
            // LoginAsync reaches LoginCompleted through this helper, which tolerates no
            // subscribers. The sender is always this decorator, not the original sender.
            var handler = LoginCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void LogoutCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            var handler = LogoutCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void MatrixMonitorActivateCameraCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            var handler = MatrixMonitorActivateCameraCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void QueryChangesCompletedEventHandler(object sender, QueryChangesCompletedEventArgs e)
        {
            var handler = QueryChangesCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void QueryRecorderInfoCompletedEventHandler(object sender, QueryRecorderInfoCompletedEventArgs e)
        {
            var handler = QueryRecorderInfoCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void SetCustomSettingDataGlobalCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataGlobalCompletedEventArgs e)
        {
            var handler = SetCustomSettingDataGlobalCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkCreateCompletedEventHandler(object sender, BookmarkCreateCompletedEventArgs e)
        {
            var handler = BookmarkCreateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkUpdateCompletedEventHandler(object sender, BookmarkUpdateCompletedEventArgs e)
        {
            var handler = BookmarkUpdateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkSearchTimeCompletedEventHandler(object sender, BookmarkSearchTimeCompletedEventArgs e)
        {
            var handler = BookmarkSearchTimeCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, BookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            var handler = BookmarkSearchFromBookmarkCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkGetNewReferenceCompletedEventHandler(object sender, BookmarkGetNewReferenceCompletedEventArgs e)
        {
            var handler = BookmarkGetNewReferenceCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkDeleteCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            var handler = BookmarkDeleteCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void BookmarkGetCompletedEventHandler(object sender, BookmarkGetCompletedEventArgs e)
        {
            var handler = BookmarkGetCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataSearchCompleted(object sender, MarkedDataSearchCompletedEventArgs e)
        {
            var handler = MarkedDataSearchCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataGetCompleted(object sender, MarkedDataGetCompletedEventArgs e)
        {
            var handler = MarkedDataGetCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataDeleteCompleted(object sender, MarkedDataDeleteCompletedEventArgs e)
        {
            var handler = MarkedDataDeleteCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataUpdateCompleted(object sender, MarkedDataUpdateCompletedEventArgs e)
        {
            var handler = MarkedDataUpdateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataCreateCompleted(object sender, MarkedDataCreateCompletedEventArgs e)
        {
            var handler = MarkedDataCreateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_MarkedDataGetNewReferenceCompleted(object sender, MarkedDataGetNewReferenceCompletedEventArgs e)
        {
            var handler = MarkedDataGetNewReferenceCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_OrderPresetsCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var handler = OrderPresetsCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_CreatePresetCompleted(object sender, CreatePresetCompletedEventArgs e)
        {
            var handler = CreatePresetCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_UpdatePresetPositionCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var handler = UpdatePresetPositionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_DeletePresetCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var handler = DeletePresetCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_UpdatePresetNameCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var handler = UpdatePresetNameCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _serverCommandService_GetPresetsCompleted(object sender, GetPresetsCompletedEventArgs e)
        {
            var handler = GetPresetsCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Private help functions

        #region IServerCommandService

        /// <summary>
        /// Calls the method CheckSmartClientVersion().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginCheckSmartClientVersion"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndCheckSmartClientVersion"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="major">.</param>
        /// <param name="minor">.</param>
        /// <param name="revision">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the SmartClientVersion result value.</returns>
        public Task<ISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken)
        {
            // Revision is sent as a string alongside the numeric major and minor parts, without
            // any parsing here.
            return CallWithRetryAsync<ISmartClientVersion>(
                (client, callback, asyncState) => client.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState),
                (client, asyncResult) => client.EndCheckSmartClientVersion(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method IsOnline().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginIsOnline"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndIsOnline"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the Boolean result value.</returns>
        public Task<bool> IsOnlineAsync(CancellationToken cancellationToken)
        {
            // The begin and end pair is retried by the manager as a unit. The returned task
            // carries any final failure.
            return CallWithRetryAsync<bool>((client, callback, asyncState) => client.BeginIsOnline(callback, asyncState), (client, asyncResult) => client.EndIsOnline(asyncResult), cancellationToken);
        }

        /// <summary>
        /// Calls the method EventTrigger().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        public void EventTrigger(string token, Guid eventId)
        {
            CallWithRetry(client => client.EventTrigger(token, eventId));
        }

        /// <summary>
        /// Calls the method EventTrigger().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        public void EventTriggerAsync(string token, Guid eventId)
        {
            // This passes a null userState, which the completion event carries back unchanged.
            EventTriggerAsync(token, eventId, null);
        }

        /// <summary>
        /// Calls the method EventTrigger().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        /// <param name="userState">.</param>
        public async void EventTriggerAsync(string token, Guid eventId, object userState)
        {
            // EventTriggerCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.EventTrigger(token, eventId),
                (exception, isCanceled) => EventTriggerCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method EventTriggerWithMetadata().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        /// <param name="metadata">.</param>
        public void EventTriggerWithMetadata(string token, Guid eventId, IKeyValue[] metadata)
        {
            // The `as` cast only succeeds for an array of the proxy KeyValue type, which
            // Create(KeyValue[]) produces. Any other IKeyValue array reaches the server as null
            // metadata.
            VideoOS.Common.Proxy.Server.WCF.KeyValue[] data = metadata as VideoOS.Common.Proxy.Server.WCF.KeyValue[];
            CallWithRetry(client => client.EventTriggerWithMetadata(token, eventId, data));
        }

        /// <summary>
        /// Calls the method EventTriggerWithMetadata().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        /// <param name="metadata">.</param>
        public void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata)
        {
            EventTriggerWithMetadataAsync(token, eventId, metadata, null);
        }

        /// <summary>
        /// Calls the method EventTriggerWithMetadata().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="eventId">.</param>
        /// <param name="metadata">.</param>
        /// <param name="userState">.</param>
        public async void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata, object userState)
        {
            // The same cast rule applies as in the synchronous form. Build the metadata with
            // Create(KeyValue[]) so it survives the cast.
            VideoOS.Common.Proxy.Server.WCF.KeyValue[] data = metadata as VideoOS.Common.Proxy.Server.WCF.KeyValue[];
            await CallWithRetryAsync(
                client => client.EventTriggerWithMetadata(token, eventId, data),
                (exception, isCanceled) => EventTriggerWithMetadataCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method GetClientProfile().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetClientProfile"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetClientProfile"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="withSetting">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ClientProfile result value.</returns>
        public Task<IClientProfile> GetClientProfileAsync(string token, bool withSetting, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<IClientProfile>(
                (client, callback, asyncState) => client.BeginGetClientProfile(token, withSetting, callback, asyncState),
                (client, asyncResult) => client.EndGetClientProfile(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetClientProfile2().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetClientProfile2"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetClientProfile2"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="withSetting">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ClientProfile result value.</returns>
        public Task<IClientProfile> GetClientProfile2Async(string token, bool withSetting, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<IClientProfile>(
                (client, callback, asyncState) => client.BeginGetClientProfile2(token, withSetting, callback, asyncState),
                (client, asyncResult) => client.EndGetClientProfile2(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetClientProfile3().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetClientProfile3"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetClientProfile3"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="withSetting">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ClientProfile result value.</returns>
        public Task<IClientProfile> GetClientProfile3Async(string token, bool withSetting, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<IClientProfile>(
                (client, callback, asyncState) => client.BeginGetClientProfile3(token, withSetting, callback, asyncState),
                (client, asyncResult) => client.EndGetClientProfile3(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetConfiguration().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetConfiguration"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetConfiguration"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the IConfigurationInfo result value.</returns>
        public Task<IConfigurationInfo> GetConfigurationAsync(string token, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<IConfigurationInfo>(
                (client, callback, asyncState) => client.BeginGetConfiguration(token, callback, asyncState),
                (client, asyncResult) => client.EndGetConfiguration(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataGlobal().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        public ICustomSetting GetCustomSettingDataGlobal(string token, Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataGlobal(token, customSettingId));
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataGlobal().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetCustomSettingDataGlobal"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetCustomSettingDataGlobal"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ICustomSetting result value.</returns>
        public Task<ICustomSetting> GetCustomSettingDataGlobalAsync(string token, Guid customSettingId, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<ICustomSetting>(
                (client, callback, asyncState) => client.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState),
                (client, asyncResult) => client.EndGetCustomSettingDataGlobal(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataUser().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        public ICustomSetting GetCustomSettingDataUser(string token, Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataUser(token, customSettingId));
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataUser().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetCustomSettingDataUser"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetCustomSettingDataUser"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ICustomSetting result value.</returns>
        public Task<ICustomSetting> GetCustomSettingDataUserAsync(string token, Guid customSettingId, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<ICustomSetting>(
                (client, callback, asyncState) => client.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState),
                (client, asyncResult) => client.EndGetCustomSettingDataUser(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataUser2().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        public ICustomSetting GetCustomSettingDataUser2(string token, Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataUser2(token, customSettingId));
        }

        /// <summary>
        /// Calls the method GetCustomSettingDataUser2().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetCustomSettingDataUser2"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetCustomSettingDataUser2"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the ICustomSetting result value.</returns>
        public Task<ICustomSetting> GetCustomSettingDataUser2Async(string token, Guid customSettingId, CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<ICustomSetting>(
                (client, callback, asyncState) => client.BeginGetCustomSettingDataUser2(token, customSettingId, callback, asyncState),
                (client, asyncResult) => client.EndGetCustomSettingDataUser2(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetProductInfo().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetProductInfo"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetProductInfo"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the IProductInfo result value.</returns>
        public string Authorize(string userDomainName, AuthorizationActionType type)
        {
            return CallWithRetry<string>(client => client.Authorize(userDomainName, (VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType)type));
        }

        public ILoginInfo Login(Guid instanceId, string currentToken)
        {
            return CallWithRetry<ILoginInfo>(client => client.Login(instanceId, currentToken));
        }

        public bool IsOnline()
        {
            return CallWithRetry<bool>(client => client.IsOnline());
        }

        public IProductInfo GetProductInfo()
        {
            return CallWithRetry<IProductInfo>(client => client.GetProductInfo());
        }

        public ISmartClientVersion GetSmartClientVersion()
        {
            return CallWithRetry<ISmartClientVersion>(client => client.GetSmartClientVersion());
        }

        public ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            return CallWithRetry<ISmartClientVersion>(client => client.CheckSmartClientVersion(major, minor, revision));
        }

        public ISystemLicenseInfo GetSystemLicenseInfo()
        {
            return CallWithRetry<ISystemLicenseInfo>(client => client.GetSystemLicenseInfo());
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo GetConfiguration(string token)
        {
            return CallWithRetry<VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo>(client => client.GetConfiguration(token));
        }

        public VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo[] GetDevicesDisabled(string token)
        {
            return CallWithRetry<VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo[]>(client => client.GetDevicesDisabled(token));
        }

        public IClientProfile GetClientProfile(string token, bool withSetting)
        {
            return CallWithRetry<IClientProfile>(client => client.GetClientProfile(token, withSetting));
        }

        public IClientProfile GetClientProfile2(string token, bool withSetting)
        {
            return CallWithRetry<IClientProfile>(client => client.GetClientProfile2(token, withSetting));
        }

        public IClientProfile GetClientProfile3(string token, bool withSetting)
        {
            return CallWithRetry<IClientProfile>(client => client.GetClientProfile3(token, withSetting));
        }

        public Task<IProductInfo> GetProductInfoAsync(CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<IProductInfo>(
                (client, callback, asyncState) => client.BeginGetProductInfo(callback, asyncState),
                (client, asyncResult) => client.EndGetProductInfo(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetServerVersion().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <returns>.</returns>
        public string GetServerVersion()
        {
            return CallWithRetry(client => client.GetServerVersion());
        }

        /// <summary>
        /// Calls the method GetServerVersion().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        public void GetServerVersionAsync()
        {
            GetServerVersionAsync(null);
        }

        /// <summary>
        /// Calls the method GetServerVersion().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="userState">.</param>
        public async void GetServerVersionAsync(object userState)
        {
            // GetServerVersionCompleted is raised only when it has a subscriber. The string result is
            // wrapped as the single element of the results array.
            await CallWithRetryAsync(
                client => client.GetServerVersion(),
                (result, exception, isCanceled) => GetServerVersionCompleted?.Invoke(
                    this,
                    new GetServerVersionCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method GetSmartClientVersion().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetSmartClientVersion"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetSmartClientVersion"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the SmartClientVersion result value.</returns>
        public Task<ISmartClientVersion> GetSmartClientVersionAsync(CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<ISmartClientVersion>(
                (client, callback, asyncState) => client.BeginGetSmartClientVersion(callback, asyncState),
                (client, asyncResult) => client.EndGetSmartClientVersion(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetSystemLicenseInfo().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetSystemLicenseInfo"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetSystemLicenseInfo"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the SystemLicenseInfo result value.</returns>
        public Task<ISystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<ISystemLicenseInfo>(
                (client, callback, asyncState) => client.BeginGetSystemLicenseInfo(callback, asyncState),
                (client, asyncResult) => client.EndGetSystemLicenseInfo(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method GetUserInfo().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <returns>.</returns>
        public IUserInfo GetUserInfo(string token)
        {
            return CallWithRetry(client => client.GetUserInfo(token));
        }

        /// <summary>
        /// Calls the method GetUserInfo().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        public void GetUserInfoAsync(string token)
        {
            GetUserInfoAsync(token, null);
        }

        /// <summary>
        /// Calls the method GetUserInfo().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="userState">.</param>
        public async void GetUserInfoAsync(string token, object userState)
        {
            // GetUserInfoCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.GetUserInfo(token),
                (result, exception, isCanceled) => GetUserInfoCompleted?.Invoke(
                    this,
                    new GetUserInfoCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method GetVersion().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <returns>.</returns>
        public int GetVersion()
        {
            return CallWithRetry(client => client.GetVersion());
        }

        /// <summary>
        /// Calls the method GetVersion().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginGetVersion"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndGetVersion"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the Int32 result value.</returns>
        public Task<int> GetVersionAsync(CancellationToken cancellationToken)
        {
            return CallWithRetryAsync<int>((client, callback, asyncState) => client.BeginGetVersion(callback, asyncState), (client, asyncResult) => client.EndGetVersion(asyncResult), cancellationToken);
        }

        /// <summary>
        /// Gets or sets a DualAuthorization ID
        /// </summary>
        public string DualAuthorizationId
        {
            get { return _dualAuthorizationId; }
            // The id is baked into the manager at construction. Changing it therefore closes the
            // connection, so the next call builds a manager carrying the new id. Setting an equal
            // string keeps the current connection.
            set { if (_dualAuthorizationId != value) { _dualAuthorizationId = value; CloseConnection(); } }
        }

        /// <summary>
        /// Calls the method Authorize().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginAuthorize"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndAuthorize"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="userDomainName">.</param>
        /// <param name="type">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the the Session ID result value.</returns>
        public Task<string> AuthorizeAsync(string userDomainName, AuthorizationActionType type, CancellationToken cancellationToken)
        {
            // The action type is converted before the call, so every value except LogOn reaches
            // the server as None.
            return CallWithRetryAsync<string>(
                (client, callback, asyncState) => client.BeginAuthorize(userDomainName, ConvertAuthorizationActionType(type), callback, asyncState),
                (client, asyncResult) => client.EndAuthorize(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method Login().
        /// <para>Encapsulates the Async-Pattern (APM) <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.BeginLogin"/> and <see cref="VideoOS.Common.Proxy.Server.WCF.IServerCommandService.EndLogin"/> as a Task.</para>
        /// <para>If this function fails with an EndpointNotFound exception, the authentication is caused to be checked again before the function returns.</para>
        /// </summary>
        /// <param name="instanceId">.</param>
        /// <param name="currentToken">.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>An awaitable task that will provide the LoginInfo result value.</returns>
        public Task<ILoginInfo> LoginAsync(Guid instanceId, string currentToken, CancellationToken cancellationToken)
        {
            // This task form returns the login info. The event form below raises LoginCompleted
            // instead.
            return CallWithRetryAsync<ILoginInfo>(
                (client, callback, asyncState) => client.BeginLogin(instanceId, currentToken, callback, asyncState),
                (client, asyncResult) => client.EndLogin(asyncResult),
                cancellationToken);
        }

        /// <summary>
        /// Calls the method Login().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="instanceId">.</param>
        /// <param name="currentToken">.</param>
        /// <param name="userState">.</param>
        public async void LoginAsync(Guid instanceId, string currentToken, object userState)
        {
            // This overload goes through the private helper, which checks for subscribers.
            await CallWithRetryAsync(
                client => client.Login(instanceId, currentToken),
                (result, exception, isCanceled) => LoginCompletedEventHandler(
                    this,
                    new LoginCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method RegisterPluginIntegrations().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="plugins">.</param>
        public void RegisterPluginIntegrations(string token, PluginIntegration[] plugins)
        {
            // The instance id is the machine name's hash written in invariant culture. A negative
            // hash keeps its minus sign, so -12345 gives "-12345" whatever the user's locale.
            var instanceId = Environment.MachineName.GetHashCode().ToString(CultureInfo.InvariantCulture);
            CallWithRetry(client => client.RegisterPluginIntegrations(token, instanceId, IntegrationType.Client, plugins));
        }

        /// <summary>
        /// Calls the method Logout().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="instanceId">.</param>
        /// <param name="currentToken">.</param>
        public void Logout(Guid instanceId, string currentToken)
        {
            CallWithRetry(client => client.Logout(instanceId, currentToken));
        }

        /// <summary>
        /// Calls the method Logout().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="instanceId">.</param>
        /// <param name="currentToken">.</param>
        public void LogoutAsync(Guid instanceId, string currentToken)
        {
            // This passes a null userState, so handlers get null as UserState.
            LogoutAsync(instanceId, currentToken, null);
        }

        /// <summary>
        /// Calls the method Logout().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="instanceId">.</param>
        /// <param name="currentToken">.</param>
        /// <param name="userState">.</param>
        public async void LogoutAsync(Guid instanceId, string currentToken, object userState)
        {
            // LogoutCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.Logout(instanceId, currentToken),
                (exception, isCanceled) => LogoutCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method MatrixMonitorActivateCamera().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="matrixMonitorId">.</param>
        /// <param name="deviceId">.</param>
        public void MatrixMonitorActivateCamera(string token, Guid matrixMonitorId, Guid deviceId)
        {
            CallWithRetry(client => client.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId));
        }

        /// <summary>
        /// Calls the method MatrixMonitorActivateCamera().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="matrixMonitorId">.</param>
        /// <param name="deviceId">.</param>
        public void MatrixMonitorActivateCameraAsync(string token, Guid matrixMonitorId, Guid deviceId)
        {
            MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId, null);
        }

        /// <summary>
        /// Calls the method MatrixMonitorActivateCamera().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="matrixMonitorId">.</param>
        /// <param name="deviceId">.</param>
        /// <param name="userState">.</param>
        public async void MatrixMonitorActivateCameraAsync(string token, Guid matrixMonitorId, Guid deviceId, object userState)
        {
            // MatrixMonitorActivateCameraCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId),
                (exception, isCanceled) => MatrixMonitorActivateCameraCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method QueryChanges().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="changesFrom">.</param>
        /// <returns>.</returns>
        public IChange[] QueryChanges(string token, DateTime changesFrom)
        {
            // The retried delegate returns the server array as is. No null-to-empty mapping
            // happens here, unlike the restricted media queries.
            return CallWithRetry(client =>
                                    {
                                        IChange[] result = client.QueryChanges(token, changesFrom);
                                        return result;
                                    });
        }

        /// <summary>
        /// Calls the method QueryChanges().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="changesFrom">.</param>
        public void QueryChangesAsync(string token, DateTime changesFrom)
        {
            QueryChangesAsync(token, changesFrom, null);
        }

        /// <summary>
        /// Calls the method QueryChanges().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="changesFrom">.</param>
        /// <param name="userState">.</param>
        public async void QueryChangesAsync(string token, DateTime changesFrom, object userState)
        {
            // QueryChangesCompleted is raised only when it has a subscriber. The result array sits at
            // index 0 of the event's results.
            await CallWithRetryAsync(
                client =>
                    {
                        IChange[] result = client.QueryChanges(token, changesFrom);
                        return result;
                    },
                (result, exception, isCanceled) => QueryChangesCompleted?.Invoke(
                    this,
                    new QueryChangesCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method QueryRecorderInfo().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="recorderId">.</param>
        /// <returns>.</returns>
        public IRecorderInfo QueryRecorderInfo(string token, Guid recorderId)
        {
            return CallWithRetry(client => client.QueryRecorderInfo(token, recorderId));
        }

        /// <summary>
        /// Calls the method QueryRecorderInfo().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="recorderId">.</param>
        public void QueryRecorderInfoAsync(string token, Guid recorderId)
        {
            QueryRecorderInfoAsync(token, recorderId, null);
        }

        /// <summary>
        /// Calls the method QueryRecorderInfo().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="recorderId">.</param>
        /// <param name="userState">.</param>
        public async void QueryRecorderInfoAsync(string token, Guid recorderId, object userState)
        {
            // QueryRecorderInfoCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.QueryRecorderInfo(token, recorderId),
                (result, exception, isCanceled) => QueryRecorderInfoCompleted?.Invoke(
                    this,
                    new QueryRecorderInfoCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Calls the method SetCustomSettingDataGlobal().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="customSettingData">.</param>
        /// <param name="forceOverride">.</param>
        /// <returns>.</returns>
        public SetCustomSettingResultType SetCustomSettingDataGlobal(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            // Only a CustomSettingInternalData, as built by Create(CustomSettingData), survives
            // this cast. Any other ICustomSettingData implementation is sent as null.
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;
            var result = CallWithRetry(client => client.SetCustomSettingDataGlobal(token, customSettingId, data, forceOverride));
            // The proxy enum is mapped to the interface enum. Any value not listed in
            // ConvertSetCustomSettingResult comes back as UnspecifiedError.
            var response = ConvertSetCustomSettingResult(result);
            return response;
        }

        /// <summary>
        /// Calls the method SetCustomSettingDataGlobal().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="customSettingData">.</param>
        /// <param name="forceOverride">.</param>
        public void SetCustomSettingDataGlobalAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            SetCustomSettingDataGlobalAsync(token, customSettingId, customSettingData, forceOverride, null);
        }

        /// <summary>
        /// Calls the method SetCustomSettingDataGlobal().
        /// <para>Use if this interface is used for asynchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="customSettingData">.</param>
        /// <param name="forceOverride">.</param>
        /// <param name="userState">.</param>
        public async void SetCustomSettingDataGlobalAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState)
        {
            // The cast rule is the same as in the synchronous setter. A foreign ICustomSettingData
            // implementation becomes null before the call.
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;
            // SetCustomSettingDataGlobalCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.SetCustomSettingDataGlobal(token, customSettingId, data, forceOverride),
                (result, exception, isCanceled) =>
                    {
                        // The proxy result is converted before the event is raised. Subscribers
                        // get the interface enum, with unknown values mapped to UnspecifiedError.
                        SetCustomSettingResultType convertedResult = ConvertSetCustomSettingResult(result);
                        SetCustomSettingDataGlobalCompleted?.Invoke(
                            this,
                            new VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataGlobalCompletedEventArgs(new object[] { convertedResult }, exception, isCanceled, userState));
                    });
        }

        /// <summary>
        /// Calls the method SetCustomSettingDataUser().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="customSettingData">.</param>
        /// <param name="forceOverride">.</param>
        /// <returns>.</returns>
        public SetCustomSettingResultType SetCustomSettingDataUser(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            // The data is cast as in SetCustomSettingDataGlobal. Non-internal implementations
            // arrive at the server as null.
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;
            var result = CallWithRetry(client => client.SetCustomSettingDataUser(token, customSettingId, data, forceOverride));
            var response = ConvertSetCustomSettingResult(result);
            return response;
        }

        /// <summary>
        /// Calls the method SetCustomSettingDataUser2().
        /// <para>Use if this interface is used for synchronous communication.</para>
        /// </summary>
        /// <param name="token">.</param>
        /// <param name="customSettingId">.</param>
        /// <param name="customSettingData">.</param>
        /// <param name="forceOverride">.</param>
        /// <returns>.</returns>
        public SetCustomSettingResultType SetCustomSettingDataUser2(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            // The data is cast as in SetCustomSettingDataGlobal. Non-internal implementations
            // arrive at the server as null.
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;
            var result = CallWithRetry(client => client.SetCustomSettingDataUser2(token, customSettingId, data, forceOverride));
            var response = ConvertSetCustomSettingResult(result);
            return response;
        }

        #region Bookmark functions

        /// <summary>
        /// Creates a bookmark on the current DateTime.DataTime.Now time.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        /// <returns>The created bookmark.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark BookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Creates a bookmark on the current DateTime.DataTime.Now time.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        public void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, null);
        }

        /// <summary>
        /// Creates a bookmark on the current DateTime.DataTime.Now time.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        /// <param name="userState">The user state.</param>
        public async void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object userState)
        {
            // BookmarkCreateCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description),
                (result, exception, isCanceled) => BookmarkCreateCompleted?.Invoke(
                    this,
                    new BookmarkCreateCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Creates a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item or Guid.Empty for auto generated Guid</param>
        /// <param name="deviceIds">Array of devices to add the media to</param>
        /// <param name="header">Header - short descriptive text</param>
        /// <param name="description">Long descriptive text</param>
        /// <param name="timeStart">Start time of the item</param>
        /// <param name="timeEnd">End time of the item</param>
        /// <returns>Resulting restricted media item (only showing result for the exact media - not the media being live)</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IRestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return CallWithRetry(client => client.RestrictedMediaCreate(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd));
        }

        /// <summary>
        /// Creates a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item or Guid.Empty for auto generated Guid</param>
        /// <param name="deviceIds">Array of devices to add the media to</param>
        /// <param name="header">Header - short descriptive text</param>
        /// <param name="description">Long descriptive text</param>
        /// <param name="timeStart">Start time of the item</param>
        /// <param name="timeEnd">End time of the item</param>
        public void RestrictedMediaCreateAsync(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            RestrictedMediaCreateAsync(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Creates a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item or Guid.Empty for auto generated Guid</param>
        /// <param name="deviceIds">Array of devices to add the media to</param>
        /// <param name="header">Header - short descriptive text</param>
        /// <param name="description">Long descriptive text</param>
        /// <param name="timeStart">Start time of the item</param>
        /// <param name="timeEnd">End time of the item</param>
        /// <param name="userState">The user state.</param>
        public async void RestrictedMediaCreateAsync(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, object userState)
        {
            // RestrictedMediaCreateCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaCreate(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd),
                (result, exception, isCanceled) => RestrictedMediaCreateCompleted?.Invoke(
                    this,
                    new RestrictedMediaCreateCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Queries all restricted media items from the server.
        /// </summary>
        /// <returns>Array of all media items in database or null if no items</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public ReadOnlyCollection<IRestrictedMedia> RestrictedMediaQueryAll()
        {
            // A null array from the server is returned as null, not as an empty collection.
            // Callers must check for null before enumerating.
            return CallWithRetry(client =>
                {
                    RestrictedMedia[] rmService = client.RestrictedMediaQueryAll();
                    if (rmService == null)
                    {
                        return null;
                    }

                    // Wrapping in a ReadOnlyCollection stops callers from changing the list,
                    // though the items themselves are still the proxy objects.
                    return rmService.ToList<IRestrictedMedia>().AsReadOnly();
                });
        }

        /// <summary>
        /// Queries all restricted media items from the server.
        /// </summary>
        public void RestrictedMediaQueryAllAsync()
        {
            RestrictedMediaQueryAllAsync(null);
        }

        /// <summary>
        /// Queries all restricted media items from the server.
        /// </summary>
        /// <param name="asyncState">The user state.</param>
        public async void RestrictedMediaQueryAllAsync(object asyncState)
        {
            // The result is converted inside the retried call, so the event carries the read-only
            // collection or null, never the raw array.
            await CallWithRetryAsync(
                client =>
                    {
                        RestrictedMedia[] rmService = client.RestrictedMediaQueryAll();
                        if (rmService == null)
                        {
                            return null;
                        }

                        return rmService.ToList<IRestrictedMedia>().AsReadOnly();
                    },
                (result, exception, isCanceled) => RestrictedMediaQueryAllCompleted?.Invoke(
                    this,
                    new VideoOS.Common.Proxy.Server.WCF.RestrictedMediaQueryAllCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Updates a restricted media item - must exist in database.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item.</param>
        /// <param name="devicesToAdd">Array of devices to add to the media - can be null or devices identica to media</param>
        /// <param name="devicesToRemove">Array of devices to remove from the media - must not be null.</param>
        /// <param name="header">Header - please check client rules for formatting - can be null</param>
        /// <param name="description">New description - can be null</param>
        /// <param name="timeStart">New start time - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time - can be DateTime.MinValue</param>
        /// <returns>Resulting restricted media item</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.ArgumentDRARIVELException">Argument DRARIVEL error.</exception>
        public IRestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return CallWithRetry(client => client.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd));
        }

        /// <summary>
        /// Updates a restricted media item - must exist in database.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item.</param>
        /// <param name="devicesToAdd">Array of devices to add to the media - can be null or devices identica to media</param>
        /// <param name="devicesToRemove">Array of devices to remove from the media - must not be null.</param>
        /// <param name="header">Header - please check client rules for formatting - can be null</param>
        /// <param name="description">New description - can be null</param>
        /// <param name="timeStart">New start time - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time - can be DateTime.MinValue</param>
        public void RestrictedMediaUpdateAsync(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            RestrictedMediaUpdateAsync(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Updates a restricted media item - must exist in database.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the new item.</param>
        /// <param name="devicesToAdd">Array of devices to add to the media - can be null or devices identica to media</param>
        /// <param name="devicesToRemove">Array of devices to remove from the media - must not be null.</param>
        /// <param name="header">Header - please check client rules for formatting - can be null</param>
        /// <param name="description">New description - can be null</param>
        /// <param name="timeStart">New start time - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time - can be DateTime.MinValue</param>
        /// <param name="asyncState">The user state.</param>
        public async void RestrictedMediaUpdateAsync(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState)
        {
            // RestrictedMediaUpdateCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd),
                (result, exception, isCanceled) => RestrictedMediaUpdateCompleted?.Invoke(
                    this,
                    new RestrictedMediaUpdateCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Removes a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item.</param>
        /// <returns>Resulting restricted media item</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IRestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            return CallWithRetry(client => client.RestrictedMediaDelete(restrictedMediaId));
        }

        /// <summary>
        /// Removes a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item.</param>
        public void RestrictedMediaDeleteAsync(Guid restrictedMediaId)
        {
            RestrictedMediaDeleteAsync(restrictedMediaId, null);
        }

        /// <summary>
        /// Removes a restricted media item.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item.</param>
        /// <param name="asyncState">The user state.</param>
        /// <returns>Resulting restricted media item</returns>
        public async void RestrictedMediaDeleteAsync(Guid restrictedMediaId, object asyncState)
        {
            // RestrictedMediaDeleteCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaDelete(restrictedMediaId),
                (result, exception, isCanceled) => RestrictedMediaDeleteCompleted?.Invoke(
                    this,
                    new RestrictedMediaDeleteCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Informs the Server about activity in restricted media is entering live mode - any unprotected live streaming will be recorded into to the set of
        ///             restricted media items so that it is recorded indepedent of the recording state of the device.
        /// After calling this function the client is expected to start streaming - including metadata if needed.
        /// </summary>
        /// <param name="devices">Array of devices prospected to enter live mode.</param>
        /// <param name="timeStart">Start time of the item in live mode i.e. the trigger time.</param>
        /// <returns>If successful a restricted media result with the item in live mode</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart)
        {
            return CallWithRetry(client => client.RestrictedMediaLiveModeEnter(devices, timeStart));
        }

        /// <summary>
        /// Informs the Server about activity in restricted media is entering live mode - any unprotected live streaming will be recorded into to the set of
        ///             restricted media items so that it is recorded indepedent of the recording state of the device.
        /// After calling this function the client is expected to start streaming - including metadata if needed.
        /// </summary>
        /// <param name="devices">Array of devices prospected to enter live mode.</param>
        /// <param name="timeStart">Start time of the item in live mode i.e. the trigger time.</param>
        /// <returns>If successful a restricted media result with the item in live mode</returns>
        public void RestrictedMediaLiveModeEnterAsync(Guid[] devices, DateTime timeStart)
        {
            RestrictedMediaLiveModeEnterAsync(devices, timeStart, null);
        }

        /// <summary>
        /// Informs the Server about activity in restricted media is entering live mode - any unprotected live streaming will be recorded into to the set of
        ///             restricted media items so that it is recorded indepedent of the recording state of the device.
        /// After calling this function the client is expected to start streaming - including metadata if needed.
        /// </summary>
        /// <param name="devices">Array of devices prospected to enter live mode.</param>
        /// <param name="timeStart">Start time of the item in live mode i.e. the trigger time.</param>
        /// <param name="asyncState">The user state.</param>
        /// <returns>If successful a restricted media result with the item in live mode</returns>
        public async void RestrictedMediaLiveModeEnterAsync(Guid[] devices, DateTime timeStart, object asyncState)
        {
            // RestrictedMediaLiveModeEnterCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaLiveModeEnter(devices, timeStart),
                (result, exception, isCanceled) => RestrictedMediaLiveModeEnterCompleted?.Invoke(
                    this,
                    new RestrictedMediaLiveModeEnterCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Informs the Server live streaming is ended. This call will stop any recording according to the changed media.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item to be ended.</param>
        /// <param name="devices">Array of devices to be end time.</param>
        /// <param name="header">A new header - can be null</param>
        /// <param name="description">A new description - can be null</param>
        /// <param name="timeStart">New start time of the item - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time of the item - can be DateTime.MinValue</param>
        /// <returns>If successful a restricted media result item</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IRestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return CallWithRetry(client => client.RestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd));
        }

        /// <summary>
        /// Informs the Server live streaming is ended. This call will stop any recording according to the changed media.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item to be ended.</param>
        /// <param name="devices">Array of devices to be end time.</param>
        /// <param name="header">A new header - can be null</param>
        /// <param name="description">A new description - can be null</param>
        /// <param name="timeStart">New start time of the item - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time of the item - can be DateTime.MinValue</param>
        /// <returns>If successful a restricted media result item</returns>
        public void RestrictedMediaLiveModeExitAsync(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            RestrictedMediaLiveModeExitAsync(restrictedMediaId, devices, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Informs the Server live streaming is ended. This call will stop any recording according to the changed media.
        /// </summary>
        /// <param name="restrictedMediaId">Guid of the item to be ended.</param>
        /// <param name="devices">Array of devices to be end time.</param>
        /// <param name="header">A new header - can be null</param>
        /// <param name="description">A new description - can be null</param>
        /// <param name="timeStart">New start time of the item - can be DateTime.MinValue</param>
        /// <param name="timeEnd">New end time of the item - can be DateTime.MinValue</param>
        /// <param name="asyncState">The user state.</param>
        /// <returns>If successful a restricted media result item</returns>
        public async void RestrictedMediaLiveModeExitAsync(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState)
        {
            // RestrictedMediaLiveModeExitCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd),
                (result, exception, isCanceled) => RestrictedMediaLiveModeExitCompleted?.Invoke(
                    this,
                    new RestrictedMediaLiveModeExitCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Queries all cameras in live mode of restricted media.
        /// </summary>
        /// <returns>Array of devices</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public ReadOnlyCollection<IRestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            // A null array is returned as null, as in RestrictedMediaQueryAll.
            return CallWithRetry(client =>
                {
                    RestrictedMediaLive[] rmService = client.RestrictedMediaLiveQueryAll();
                    if (rmService == null)
                    {
                        return null;
                    }

                    return rmService.ToList<IRestrictedMediaLive>().AsReadOnly();
                });
        }

        /// <summary>
        /// Queries all cameras in live mode of restricted media.
        /// </summary>
        public void RestrictedMediaLiveQueryAllAsync()
        {
            RestrictedMediaLiveQueryAllAsync(null);
        }

        /// <summary>
        /// Queries all cameras in live mode of restricted media.
        /// </summary>
        /// <param name="asyncStateServer">The user state.</param>
        /// <returns>Array of devices</returns>
        public async void RestrictedMediaLiveQueryAllAsync(object asyncStateServer)
        {
            // As in the synchronous form, a null server array becomes a null result rather than an
            // empty collection.
            await CallWithRetryAsync(
                client =>
                    {
                        RestrictedMediaLive[] rmService = client.RestrictedMediaLiveQueryAll();
                        if (rmService == null)
                        {
                            return null;
                        }

                        return rmService.ToList<IRestrictedMediaLive>().AsReadOnly();
                    },
                (result, exception, isCanceled) => RestrictedMediaLiveQueryAllCompleted?.Invoke(
                    this,
                    new VideoOS.Common.Proxy.Server.WCF.RestrictedMediaLiveQueryAllCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncStateServer)));
        }

        /// <summary>
        /// Convenience function that updates all cameras in live mode of restricted media.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        /// <param name="timeStart">DateTime.MinValue or actual time of start</param>
        public void RestrictedMediaLiveUpdateAsync(Guid[] devices, DateTime timeStart)
        {
            // This form passes a null asyncState. The event's UserState will be null.
            RestrictedMediaLiveUpdateAsync(devices, timeStart, null);
        }

        /// <summary>
        /// Convenience function that updates all cameras in live mode of restricted media.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        /// <param name="timeStart">DateTime.MinValue or actual time of start</param>
        /// <param name="asyncState">The user state.</param>
        public async void RestrictedMediaLiveUpdateAsync(Guid[] devices, DateTime timeStart, object asyncState)
        {
            // RestrictedMediaLiveUpdateCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaLiveUpdate(devices, timeStart),
                (result, exception, isCanceled) => RestrictedMediaLiveUpdateCompleted?.Invoke(
                    this,
                    new RestrictedMediaLiveUpdateCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Convenience function that updates all cameras in live mode of restricted media.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        /// <param name="timeStart">DateTime.MinValue or actual time of start</param>
        /// <returns>Result</returns>
        public IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart)
        {
            return CallWithRetry(client => client.RestrictedMediaLiveUpdate(devices, timeStart));
        }

        /// <summary>
        /// Informs the server that a camera is no longer needed to update live mode of restricted media - actual deletion is time triggered so the collection of cameras in this mode may exist for a while.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        /// <param name="asyncState">The user state.</param>
        public async void RestrictedMediaLiveDeleteAsync(Guid[] devices, object asyncState)
        {
            // RestrictedMediaLiveDeleteCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.RestrictedMediaLiveDelete(devices),
                (result, exception, isCanceled) => RestrictedMediaLiveDeleteCompleted?.Invoke(
                    this,
                    new RestrictedMediaLiveDeleteCompletedEventArgs(new object[] { result }, exception, isCanceled, asyncState)));
        }

        /// <summary>
        /// Informs the server that a camera is no longer needed to update live mode of restricted media - actual deletion is time triggered so the collection of cameras in this mode may exist for a while.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        public void RestrictedMediaLiveDeleteAsync(Guid[] devices)
        {
            // This form passes a null asyncState into the overload that raises
            // RestrictedMediaLiveDeleteCompleted.
            RestrictedMediaLiveDeleteAsync(devices, null);
        }

        /// <summary>
        /// Informs the server that a camera is no longer needed to update live mode of restricted media - actual deletion is time triggered so the collection of cameras in this mode may exist for a while.
        /// </summary>
        /// <param name="devices">Array of devices</param>
        /// <returns>Result result</returns>
        public IRestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices)
        {
            return CallWithRetry(client => client.RestrictedMediaLiveDelete(devices));
        }

        /// <summary>
        /// Deletes a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        /// <exception cref="T:System.ArgumentException">The ID of the bookmark was missing (id list in <seealso cref="M:VideoOS.Server.SDK.Server.ManagementServer.BookmarkSearchInstance.ExecuteSearchFromBookmark(System.DateTime,System.Int32,VideoOS.Server.SDK.Server.ManagementServer.MediaDeviceType[],System.Guid[],System.String,System.String)" />.</exception>
        public void BookmarkDelete(string token, Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkDelete(token, bookmarkId));
        }

        /// <summary>
        /// Deletes a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        public void BookmarkDeleteAsync(string token, Guid bookmarkId)
        {
            BookmarkDeleteAsync(token, bookmarkId, null);
        }

        /// <summary>
        /// Deletes a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <param name="userState">The user state.</param>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        /// <exception cref="T:System.ArgumentException">The ID of the bookmark was missing (id list in <seealso cref="M:VideoOS.Server.SDK.Server.ManagementServer.BookmarkSearchInstance.ExecuteSearchFromBookmark(System.DateTime,System.Int32,VideoOS.Server.SDK.Server.ManagementServer.MediaDeviceType[],System.Guid[],System.String,System.String)" />.</exception>
        public async void BookmarkDeleteAsync(string token, Guid bookmarkId, object userState)
        {
            // BookmarkDeleteCompleted is raised only when it has a subscriber. Only the error
            // and cancel state are reported, since delete returns nothing.
            await CallWithRetryAsync(
                client => client.BookmarkDelete(token, bookmarkId),
                (exception, isCanceled) => BookmarkDeleteCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Get bookmark information for a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <returns>The created bookmark.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark BookmarkGet(string token, Guid bookmarkId)
        {
            return CallWithRetry(client => client.BookmarkGet(token, bookmarkId));
        }

        /// <summary>
        /// Get bookmark information for a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        public void BookmarkGetAsync(string token, Guid bookmarkId)
        {
            BookmarkGetAsync(token, bookmarkId, null);
        }

        /// <summary>
        /// Get bookmark information for a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The bookmark.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public async void BookmarkGetAsync(string token, Guid bookmarkId, object userState)
        {
            // BookmarkGetCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.BookmarkGet(token, bookmarkId),
                (result, exception, isCanceled) => BookmarkGetCompleted?.Invoke(
                    this,
                    new BookmarkGetCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Gets a new reference (string pointer) to a saved bookmark. In V3 used for VCA bookmarking.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="live">true if live. Recommended assumption on live to be correct, if it isn't to 'informal' to be correct.</param>
        /// <returns>The BookmarkReference.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmarkReference BookmarkGetNewReference(string token, Guid deviceId, bool live)
        {
            return CallWithRetry(client => client.BookmarkGetNewReference(token, deviceId, live));
        }

        /// <summary>
        /// Gets a new reference (string pointer) to a saved bookmark. In V3 used for VCA bookmarking.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="live">true if live. Recommended assumption on live to be correct, if it isn't to 'informal' to be correct.</param>
        public void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live)
        {
            BookmarkGetNewReferenceAsync(token, deviceId, live, null);
        }

        /// <summary>
        /// Gets a new reference (string pointer) to a saved bookmark. In V3 used for VCA bookmarking.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="live">true if live. Recommended assumption on live to be correct, if it isn't to 'informal' to be correct.</param>
        /// <param name="userState">The user state.</param>
        public async void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live, object userState)
        {
            // BookmarkGetNewReferenceCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.BookmarkGetNewReference(token, deviceId, live),
                (result, exception, isCanceled) => BookmarkGetNewReferenceCompleted?.Invoke(
                    this,
                    new BookmarkGetNewReferenceCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Search from a specified bookmark according to the search parameters
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The time limit is converted once before the retry loop, so every retry sends the
            // same proxy TimeDuration.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            // deviceTypes must not be null, because its Length is read here. An empty array gives
            // an empty proxy array.
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            // Each entry is mapped one for one. Any value ConvertMediaType does not list becomes
            // Camera, so {Microphone, (MediaDeviceType)99} is sent as {Microphone, Camera}.
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            return CallWithRetry(client =>
            {
                var result = client.BookmarkSearchFromBookmark(token, fromBookmarkId, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr);
                return result;
            });
        }

        /// <summary>
        /// Search from a specified bookmark according to the search parameters
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // This is the same conversion as the plain overload. It runs once, outside the retried
            // call.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            // A null deviceTypes throws NullReferenceException here, before any connection is
            // opened.
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            return CallWithRetry(client =>
            {
                var result = client.BookmarkSearchFromBookmark2(token, fromBookmarkId, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                return result;
            });
        }

        /// <summary>
        /// Find searches from a specified bookmark according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        public void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, null);
        }

        /// <summary>
        /// Find searches from a specified bookmark according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        public void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, null);
        }

        /// <summary>
        /// Find searches from a specified bookmark according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public async void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            // In this async void method, a null deviceTypes throws before the await, so it is
            // raised to the caller's context and no completion event fires.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            // The search goes to the first server operation, without the field flags. Both
            // overloads raise the same BookmarkSearchFromBookmarkCompleted event.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.BookmarkSearchFromBookmark(token, fromBookmarkId, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr);
                        return result;
                    },
                (result, exception, isCanceled) => BookmarkSearchFromBookmarkCompleted?.Invoke(
                    this,
                    new BookmarkSearchFromBookmarkCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Find searches from a specified bookmark according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="fromBookmarkId">From bookmark identifier.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public async void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState)
        {
            // Conversion runs before CallWithRetryAsync, so conversion errors never reach
            // BookmarkSearchFromBookmarkCompleted.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            // This overload calls the second server operation with the field flags and filters. It
            // still raises BookmarkSearchFromBookmarkCompleted, so handlers cannot tell the two
            // forms apart.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.BookmarkSearchFromBookmark2(token, fromBookmarkId, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                        return result;
                    },
                (result, exception, isCanceled) => BookmarkSearchFromBookmarkCompleted?.Invoke(
                    this,
                    new BookmarkSearchFromBookmarkCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Search around a specific time according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search from time-argument (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark[] BookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The time limit is converted once and reused across retries.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            // deviceTypes must be non-null. Unknown values map to Camera.
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            return CallWithRetry(client =>
            {
                var result = client.BookmarkSearchTime(token, time, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr);
                return result;
            });
        }

        /// <summary>
        /// Search around a specific time according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search from time-argument (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark[] BookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // This is converted once outside the retried call, as in the plain time search.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            // deviceTypes must be non-null. Unknown values map to Camera.
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            return CallWithRetry(client =>
            {
                var result = client.BookmarkSearchTime2(token, time, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                return result;
            });
        }

        /// <summary>
        /// Find searches around a specific time according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        public void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            BookmarkSearchTimeAsync(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, null);
        }

        /// <summary>
        /// Find searches from a specified bookmark according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        public void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            BookmarkSearchTimeAsync(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, null);
        }

        /// <summary>
        /// Find searches around a specific time according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public async void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            // Conversion errors here throw from the async void method instead of reaching
            // BookmarkSearchTimeCompleted.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            // This uses the plain time search. It shares BookmarkSearchTimeCompleted with the
            // flagged overload.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.BookmarkSearchTime(token, time, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr);
                        return result;
                    },
                (result, exception, isCanceled) => BookmarkSearchTimeCompleted?.Invoke(
                    this,
                    new BookmarkSearchTimeCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Find searches around a specific time according to the search parameters.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="time">Time for the center of the search.</param>
        /// <param name="timeLimit">The time limits to search in relation to the fromBookmark (Start, Trigger and End). Only negative and zero values are included in the search result.</param>
        /// <param name="countLimit">Maximum number of items to return in the search.</param>
        /// <param name="deviceTypes">The device types to search in.</param>
        /// <param name="optDeviceIds">Optional list of device IDs to filter on.</param>
        /// <param name="optUsers">Optional list of users by whom the bookmark is created. Filter on the Users column. Must be an exact match.</param>
        /// <param name="optSearchStr">Optional search string to search for. Searches in Header, Description, Users and References fields.</param>
        /// <param name="searchHeader">True if Header is to be included in the search</param>
        /// <param name="searchDescription">True if Description is to be included in the search</param>
        /// <param name="searchReference">True if References is to be included in the search</param>
        /// <param name="searchUser">True if Users is to be included in the search</param>
        /// <param name="headerFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="descriptionFilter">Optional filter to apply to Header regardless of the search. The filter must be an exact match and case insensitive.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The bookmarks found in the search.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public async void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState)
        {
            // The conversion happens before the await, so its failures never reach the completion
            // event.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration wcfTimeDuration = TimeDurationConverter.ConvertToServerSvc(timeLimit);

            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] wcfMediaDeviceTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                wcfMediaDeviceTypes[i] = ConvertMediaType(deviceTypes[i]);
            }

            // This calls the second time-search operation and raises the same completion event as
            // the plain form.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.BookmarkSearchTime2(token, time, wcfTimeDuration, countLimit, wcfMediaDeviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                        return result;
                    },
                (result, exception, isCanceled) => BookmarkSearchTimeCompleted?.Invoke(
                    this,
                    new BookmarkSearchTimeCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Update/change a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        /// <returns>The updated bookmark.</returns>
        /// <exception cref="T:VideoOS.Server.SDK.ConnectionLostException">Connection lost exception.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.DRARIVELCommandNotSupportedException">DRARIVEL command not supported.</exception>
        /// <exception cref="T:VideoOS.Server.SDK.RunTimeException">The processing of the command failed in the Server.</exception>
        public IBookmark BookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Update/change a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        public void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, null);
        }

        /// <summary>
        /// Update/change a bookmark.
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="bookmarkId">The bookmark identifier.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="timeBegin">Start</param>
        /// <param name="timeTrigged">triggered time of the bookmet</param>
        /// <param name="timeEnd">End time</param>
        /// <param name="reference">A string pointer to a saved older bookmark. In V3 used for VCA bookmarking.</param>
        /// <param name="header">Bookmark header text (one line text)</param>
        /// <param name="description">Bookmark description (multi line text)</param>
        /// <param name="userState">The user state.</param>
        /// <returns>The updated bookmark.</returns>
        public async void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object userState)
        {
            // BookmarkUpdateCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description),
                (result, exception, isCanceled) => BookmarkUpdateCompleted?.Invoke(
                    this,
                    new BookmarkUpdateCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Gets preset positions for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>Set of PTZ preset info</returns>
        public IPresetInfo[] GetPresets(string token, Guid deviceId)
        {
            // The presets array is returned exactly as the server sent it, with no conversion or
            // null handling.
            return CallWithRetry(client =>
            {
                IPresetInfo[] presetInfoInternalArray = client.GetPresets(token, deviceId);
                return presetInfoInternalArray;
            });
        }

        /// <summary>
        /// Gets preset positions for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void GetPresetsAsync(string token, Guid deviceId)
        {
            GetPresetsAsync(token, deviceId, null);
        }

        /// <summary>
        /// Gets preset positions for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="userState">The user state.</param>
        /// <returns>Set of PTZ preset info</returns>
        public async void GetPresetsAsync(string token, Guid deviceId, object userState)
        {
            // GetPresetsCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client =>
                    {
                        IPresetInfo[] presetInfoInternalArray = client.GetPresets(token, deviceId);
                        return presetInfoInternalArray;
                    },
                (result, exception, isCanceled) => GetPresetsCompleted?.Invoke(
                    this,
                    new GetPresetsCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Updates preset ordering for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="ids">The ids ordered as expected using 0 as the first preset in the list.</param>
        public void OrderPresets(string token, Guid deviceId, Guid[] ids)
        {
            CallWithRetry(client => client.OrderPresets(token, deviceId, ids));
        }

        /// <summary>
        /// Updates preset ordering for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="ids">The ids ordered as expected using 0 as the first preset in the list.</param>
        public void OrderPresetsAsync(string token, Guid deviceId, Guid[] ids)
        {
            OrderPresetsAsync(token, deviceId, ids, null);
        }

        /// <summary>
        /// Updates preset ordering for a PTZ device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="ids">The ids ordered as expected using 0 as the first preset in the list.</param>
        /// <param name="userState">The user state.</param>
        public async void OrderPresetsAsync(string token, Guid deviceId, Guid[] ids, object userState)
        {
            // OrderPresetsCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.OrderPresets(token, deviceId, ids),
                (exception, isCanceled) => OrderPresetsCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Updates preset name
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="newName">The new name.</param>
        public void UpdatePresetName(string token, Guid id, Guid deviceId, string newName)
        {
            CallWithRetry(client => client.UpdatePresetName(token, id, deviceId, newName));
        }

        /// <summary>
        /// Updates preset name
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="newName">The new name.</param>
        public void UpdatePresetNameAsync(string token, Guid id, Guid deviceId, string newName)
        {
            UpdatePresetNameAsync(token, id, deviceId, newName, null);
        }

        /// <summary>
        /// Updates preset name
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="userState">The user state.</param>
        public async void UpdatePresetNameAsync(string token, Guid id, Guid deviceId, string newName, object userState)
        {
            // UpdatePresetNameCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.UpdatePresetName(token, id, deviceId, newName),
                (exception, isCanceled) => UpdatePresetNameCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Update preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void UpdatePresetPosition(string token, Guid id, Guid deviceId)
        {
            CallWithRetry(client => client.UpdatePresetPosition(token, id, deviceId));
        }

        /// <summary>
        /// Update preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void UpdatePresetPositionAsync(string token, Guid id, Guid deviceId)
        {
            UpdatePresetPositionAsync(token, id, deviceId, null);
        }

        /// <summary>
        /// Update preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="userState">The user state.</param>
        public async void UpdatePresetPositionAsync(string token, Guid id, Guid deviceId, object userState)
        {
            // UpdatePresetPositionCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.UpdatePresetPosition(token, id, deviceId),
                (exception, isCanceled) => UpdatePresetPositionCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        /// <summary>
        /// Create a preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="name">The name of the preset</param>
        /// <returns>Preset</returns>
        public Guid CreatePreset(string token, Guid deviceId, string name)
        {
            return CallWithRetry(client => client.CreatePreset(token, deviceId, name));
        }

        /// <summary>
        /// Create a preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="name">The name of the preset</param>
        public void CreatePresetAsync(string token, Guid deviceId, string name)
        {
            CreatePresetAsync(token, deviceId, name, null);
        }

        /// <summary>
        /// Create a preset position with current PTZ device location
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="deviceId">The Guid of the device or a Guid.Empty</param>
        /// <param name="name">The name of the preset</param>
        /// <param name="userState">The user state.</param>
        /// <returns>Preset</returns>
        public async void CreatePresetAsync(string token, Guid deviceId, string name, object userState)
        {
            // CreatePresetCompleted is raised only when it has a subscriber. The new preset Guid is the
            // single element of the event's results.
            await CallWithRetryAsync(
                client => client.CreatePreset(token, deviceId, name),
                (result, exception, isCanceled) => CreatePresetCompleted?.Invoke(
                    this,
                    new VideoOS.Common.Proxy.Server.WCF.CreatePresetCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Delete a PTZ preset from a device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void DeletePreset(string token, Guid id, Guid deviceId)
        {
            CallWithRetry(client => client.DeletePreset(token, id, deviceId));
        }

        /// <summary>
        /// Delete a PTZ preset from a device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void DeletePresetAsync(string token, Guid id, Guid deviceId)
        {
            DeletePresetAsync(token, id, deviceId, null);
        }

        /// <summary>
        /// Delete a PTZ preset from a device
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="id">The id of the preset.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="userState">The user state.</param>
        public async void DeletePresetAsync(string token, Guid id, Guid deviceId, object userState)
        {
            // DeletePresetCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.DeletePreset(token, id, deviceId),
                (exception, isCanceled) => DeletePresetCompleted?.Invoke(
                    this,
                    new AsyncCompletedEventArgs(exception, isCanceled, userState)));
        }

        #endregion Bookmark functions

        #region Marked Data Functions

        /// <summary>
        /// Get Marked Data Reference for load
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="live">bool value when live shows the live track endpoint</param>
        /// <returns>Marked Data Result</returns>
        public IMarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live)
        {
            return CallWithRetry(client => client.MarkedDataGetNewReference(token, deviceId, live));
        }

        /// <summary>
        /// Get Marked Data Reference for load
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="live">bool value when live shows the live track endpoint</param>
        public void MarkedDataGetNewReferenceAsync(string token, Guid[] deviceId, bool live)
        {
            MarkedDataGetNewReferenceAsync(token, deviceId, live, null);
        }

        /// <summary>
        /// Get Marked Data Reference for load
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="live">bool value when live shows the live track endpoint</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataGetNewReferenceAsync(string token, Guid[] deviceId, bool live, object userState)
        {
            // MarkedDataGetNewReferenceCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.MarkedDataGetNewReference(token, deviceId, live),
                (result, exception, isCanceled) => MarkedDataGetNewReferenceCompleted?.Invoke(
                    this,
                    new MarkedDataGetNewReferenceCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Create a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedD ataId - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        /// <returns>Marked Data Result</returns>
        public IMarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption)
        {
            // This is a hard cast, unlike the `as` casts elsewhere. An IRetentionOption that is
            // not the proxy RetentionOption throws InvalidCastException, while null passes
            // through. Create(RetentionOption) yields the right type.
            return CallWithRetry(client => client.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (VideoOS.Common.Proxy.Server.WCF.RetentionOption)retentionOption));
        }

        /// <summary>
        /// Create a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedData Id - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        public void MarkedDataCreateAsync(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption)
        {
            MarkedDataCreateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, null);
        }

        /// <summary>
        /// Create a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedData Id - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataCreateAsync(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption, object userState)
        {
            // The same hard cast applies here. A foreign IRetentionOption throws
            // InvalidCastException inside the retried call, so it reaches the handler as its
            // exception.
            await CallWithRetryAsync(
                client => client.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (VideoOS.Common.Proxy.Server.WCF.RetentionOption)retentionOption),
                (result, exception, isCanceled) => MarkedDataCreateCompleted?.Invoke(
                    this,
                    new MarkedDataCreateCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Update a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedData Id - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        /// <returns>Marked Data Result</returns>
        public IMarkedDataResult MarkedDataUpdate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption)
        {
            // This is a hard cast as in MarkedDataCreate. Build the option with
            // Create(RetentionOption), or pass null.
            return CallWithRetry(client => client.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (VideoOS.Common.Proxy.Server.WCF.RetentionOption)retentionOption));
        }

        /// <summary>
        /// Update a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedData Id - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        public void MarkedDataUpdateAsync(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption)
        {
            MarkedDataUpdateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, null);
        }

        /// <summary>
        /// Update a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">MarkedData Id - guid of marked data</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="timeStart">Start Time</param>
        /// <param name="timeTag">Tag Time</param>
        /// <param name="timeEnd">End Time</param>
        /// <param name="reference">Reference</param>
        /// <param name="header">Header</param>
        /// <param name="description">Description</param>
        /// <param name="markedDataType">Marked Data Type</param>
        /// <param name="useRetention">Use Retention</param>
        /// <param name="retentionExpire">Retention Expire</param>
        /// <param name="retentionOption">Retention Option</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataUpdateAsync(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, IRetentionOption retentionOption, object userState)
        {
            // The hard cast runs inside the retried delegate, so a wrong option type surfaces
            // through MarkedDataUpdateCompleted.
            await CallWithRetryAsync(
                client => client.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (VideoOS.Common.Proxy.Server.WCF.RetentionOption)retentionOption),
                (result, exception, isCanceled) => MarkedDataUpdateCompleted?.Invoke(
                    this,
                    new MarkedDataUpdateCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Delete a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        /// <returns>Marked Data Result</returns>
        public IMarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataId)
        {
            // This returns one result per deleted id, as given by the server. An empty id array is
            // sent unchanged.
            return CallWithRetry(client =>
            {
                var result = client.MarkedDataDelete(token, markedDataId);
                return result;
            });
        }

        /// <summary>
        /// Delete a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        public void MarkedDataDeleteAsync(string token, Guid[] markedDataId)
        {
            MarkedDataDeleteAsync(token, markedDataId, null);
        }

        /// <summary>
        /// Delete a Marked Data
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataDeleteAsync(string token, Guid[] markedDataId, object userState)
        {
            // MarkedDataDeleteCompleted is raised only when it has a subscriber. The result array is
            // carried whole at index 0.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.MarkedDataDelete(token, markedDataId);
                        return result;
                    },
                (result, exception, isCanceled) => MarkedDataDeleteCompleted?.Invoke(
                    this,
                    new MarkedDataDeleteCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Get Marked Data By ID
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        /// <returns>Marked Data</returns>
        public IMarkedData MarkedDataGet(string token, Guid markedDataId)
        {
            return CallWithRetry(client => client.MarkedDataGet(token, markedDataId));
        }

        /// <summary>
        /// Get Marked Data By ID
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        public void MarkedDataGetAsync(string token, Guid markedDataId)
        {
            MarkedDataGetAsync(token, markedDataId, null);
        }

        /// <summary>
        /// Get Marked Data By ID
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="markedDataId">The Marked Data Id</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataGetAsync(string token, Guid markedDataId, object userState)
        {
            // MarkedDataGetCompleted is raised only when it has a subscriber.
            await CallWithRetryAsync(
                client => client.MarkedDataGet(token, markedDataId),
                (result, exception, isCanceled) => MarkedDataGetCompleted?.Invoke(
                    this,
                    new MarkedDataGetCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        /// <summary>
        /// Search Marked Datas
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="searchText">Serach Text</param>
        /// <param name="users">Users</param>
        /// <param name="createdFromTime">Created From Time</param>
        /// <param name="createdToTime">Created To Time</param>
        /// <param name="markedDataFromTime">Marked Data From Time</param>
        /// <param name="markedDataToTime">Marked Data To Time</param>
        /// <param name="tagTimeFromTime">Tag Time From Time</param>
        /// <param name="tagTimeToTime">Tag Time To Time</param>
        /// <param name="retentionExpireFrom">Retention Expire From</param>
        /// <param name="retentionExpireTo">Retention Expire To</param>
        /// <param name="pageIndex">Page Index</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="sortOrder">Set Sort Order</param>
        /// <param name="sortAscending">Sort Ascending</param>
        /// <returns>Marked Data List</returns>
        public IMarkedData[] MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            // The sort option is converted inside the delegate, and each retry converts it again
            // to the same value.
            return CallWithRetry(client =>
            {
                var result = client.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending);
                return result;
            });
        }

        /// <summary>
        /// Search Marked Datas
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="searchText">Serach Text</param>
        /// <param name="users">Users</param>
        /// <param name="createdFromTime">Created From Time</param>
        /// <param name="createdToTime">Created To Time</param>
        /// <param name="markedDataFromTime">Marked Data From Time</param>
        /// <param name="markedDataToTime">Marked Data To Time</param>
        /// <param name="tagTimeFromTime">Tag Time From Time</param>
        /// <param name="tagTimeToTime">Tag Time To Time</param>
        /// <param name="retentionExpireFrom">Retention Expire From</param>
        /// <param name="retentionExpireTo">Retention Expire To</param>
        /// <param name="pageIndex">Page Index</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="sortOrder">Set Sort Order</param>
        /// <param name="sortAscending">Sort Ascending</param>
        public void MarkedDataSearchAsync(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            MarkedDataSearchAsync(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, null);
        }

        /// <summary>
        /// Search Marked Datas
        /// </summary>
        /// <param name="token">Login key</param>
        /// <param name="deviceIds">Device Ids</param>
        /// <param name="searchText">Serach Text</param>
        /// <param name="users">Users</param>
        /// <param name="createdFromTime">Created From Time</param>
        /// <param name="createdToTime">Created To Time</param>
        /// <param name="markedDataFromTime">Marked Data From Time</param>
        /// <param name="markedDataToTime">Marked Data To Time</param>
        /// <param name="tagTimeFromTime">Tag Time From Time</param>
        /// <param name="tagTimeToTime">Tag Time To Time</param>
        /// <param name="retentionExpireFrom">Retention Expire From</param>
        /// <param name="retentionExpireTo">Retention Expire To</param>
        /// <param name="pageIndex">Page Index</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="sortOrder">Set Sort Order</param>
        /// <param name="sortAscending">Sort Ascending</param>
        /// <param name="userState">User current status</param>
        public async void MarkedDataSearchAsync(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object userState)
        {
            // The sort order is converted inside the retried call, so a retry converts it again
            // with the same result.
            await CallWithRetryAsync(
                client =>
                    {
                        var result = client.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending);
                        return result;
                    },
                (result, exception, isCanceled) => MarkedDataSearchCompleted?.Invoke(
                    this,
                    new MarkedDataSearchCompletedEventArgs(new object[] { result }, exception, isCanceled, userState)));
        }

        #endregion Marked Data Functions

        #region ViewGroup Functions

        /// <summary>
        /// Gets private info and template
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="viewGroupId">The viewGroup identifier.</param>
        /// <returns>The viewGroup data.</returns>
        public VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType SetViewGroupData(string token, Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            var data = ConvertToWcf(viewGroupdata);
            return CallWithRetry(client => client.SetViewGroupData(token, viewGroupId, data));
        }

        public IViewGroup GetViewGroupData(string token, Guid viewGroupId)
        {
            // The retry covers only the server call. Converting the result, including XML parsing,
            // happens once afterwards.
            var viewGroupInternal = CallWithRetry(client => client.GetViewGroupData(token, viewGroupId));
            return ConvertFromWcf(viewGroupInternal);
        }

        /// <summary>
        /// Gets private info and teplate
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="viewGroupId">The viewGroup identifier.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>The viewGroup data.</returns>
        public async Task<IViewGroup> GetViewGroupDataAsync(string token, Guid viewGroupId, CancellationToken cancellationToken)
        {
            // Only the begin and end pair is retried. ConvertFromWcf runs after the task
            // completes, so an XML error faults the returned task without a retry.
            ViewGroupInternal x = await CallWithRetryAsync<ViewGroupInternal>(
                (client, callback, asyncState) => client.BeginGetViewGroupData(token, viewGroupId, callback, asyncState),
                (client, asyncResult) => client.EndGetViewGroupData(asyncResult),
                cancellationToken);

            // The conversion runs on the awaited result. A null ViewGroupInternal throws
            // NullReferenceException inside ConvertFromWcf.
            return ConvertFromWcf(x);
        }

        /// <summary>
        /// Gets a list of views and viewGroup associated with the user
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <returns>A list of viewzoupgroups</returns>
        public IViewGroupInfo[] GetViewGroups(string token)
        {
            // The server array is not checked for null. A null result makes the foreach below
            // throw NullReferenceException.
            var viewGroupInfoArray = CallWithRetry(client => client.GetViewGroups(token));
            List<IViewGroupInfo> returnList = new List<IViewGroupInfo>();
            // Order is kept, so the returned array matches the server's ordering one for one.
            foreach (var viewGroup in viewGroupInfoArray)
            {
                returnList.Add(ConvertFromWcf(viewGroup));
            }

            // This returns a fresh array, so callers changing it do not affect anything cached by
            // the manager.
            return returnList.ToArray();
        }

        /// <summary>
        /// Gets a list of views and viewGroup associated with the user
        /// </summary>
        /// <param name="token">The authentication key.</param>
        /// <param name="cancellationToken">Token to monitor for cancellation requests. The value None is provided if cancellation is not needed.</param>
        /// <returns>A list of viewzoupgroups</returns>
        public async Task<IViewGroupInfo[]> GetViewGroupsAsync(string token, CancellationToken cancellationToken)
        {
            // As in GetViewGroups, a null array from the end method throws when enumerated.
            VideoOS.Common.Proxy.Server.WCF.ViewGroupInfo[] viewGroupInfoArray = await CallWithRetryAsync<VideoOS.Common.Proxy.Server.WCF.ViewGroupInfo[]>(
                (client, callback, asyncState) => client.BeginGetViewGroups(token, callback, asyncState),
                (client, asyncResult) => client.EndGetViewGroups(asyncResult),
                cancellationToken);
            {
                List<IViewGroupInfo> returnList = new List<IViewGroupInfo>();
                foreach (var viewGroup in viewGroupInfoArray)
                {
                    returnList.Add(ConvertFromWcf(viewGroup));
                }

                // The array is rebuilt from the converted list, so its length equals the server
                // array's length.
                return returnList.ToArray();
            }
        }

        #endregion ViewGroup Functions

        #endregion IServerCommandService

        #region Private functions

        private IServerCommandServiceManager OpenConnection()
        {
            // The lock makes the null check and the creation one step, so two racing first calls
            // build only one manager. The same lock is used by CloseConnection to dispose it.
            lock (_lock)
            {
                if (Url == null)
                {
                    // Url must be set before the first call. With no Url every call form throws
                    // here.
                    throw new InvalidOperationException("Url is null");
                }

                if (_serverCommandServiceManager == null)
                {
                    // IsOAuth is checked first and wins over ServerAuthentication. An OAuth
                    // credential never reaches the Basic or Negotiate branches whatever its
                    // ServerAuthentication value.
                    if (_credentials.IsOAuth)
                    {
                        // This is the only branch that uses the token cache, so a null cache
                        // passed to the constructor matters only for OAuth credentials.
                        _serverCommandServiceManager = new ServerCommandServiceManager(Url, _dualAuthorizationId, _identityTokenCache);
                    }
                    else if (_credentials.ServerAuthentication == WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser)
                    {
                        // Negotiate passes no user name or password, so the manager has to
                        // authenticate as the current Windows identity.
                        _serverCommandServiceManager = new ServerCommandServiceManager(Url, _dualAuthorizationId);
                    }
                    else if (_credentials.ServerAuthentication == WebService.Common.ServerAuthentication.LegacyBasic)
                    {
                        _serverCommandServiceManager = new ServerCommandServiceManager(Url, _dualAuthorizationId, _credentials.UserName, _credentials.Password);
                    }
                    else
                    {
                        // Any ServerAuthentication value other than WindowsNegotiate and Basic
                        // lands here and sends the domain along with the user name and password.
                        _serverCommandServiceManager = new ServerCommandServiceManager(Url, _dualAuthorizationId, _credentials.UserName, _credentials.Password, _credentials.Domain);
                    }

                    if (_serverCommandServiceManager == null)
                    {
                        throw new InvalidOperationException("Legacy Windows endpoints not supported");
                    }

                    // EnsureConnection runs only when a manager is first created. Later calls
                    // reuse the manager and rely on its CallWithRetry to recover the channel.
                    _serverCommandServiceManager.EnsureConnection();
                }

                return _serverCommandServiceManager;
            }
        }

        private void CloseConnection()
        {
            lock (_lock)
            {
                // A second CloseConnection, or one before any call, finds the field null and does
                // nothing.
                if (_serverCommandServiceManager != null)
                {
                    _serverCommandServiceManager.Dispose();
                    // Clearing the field makes the next call build a fresh manager with the
                    // current Url and DualAuthorizationId.
                    _serverCommandServiceManager = null;
                }
            }
        }

        private void CallWithRetry(Action<IServerCommandService> call)
        {
            // The manager is copied to a local so this call keeps using one manager even if Url,
            // DualAuthorizationId or Dispose clears the field meanwhile. OpenConnection only runs
            // when the field is null on this unlocked read.
            IServerCommandServiceManager tempManager = _serverCommandServiceManager ?? OpenConnection();
            // The manager's CallWithRetry decides how many attempts are made and which failures
            // count as retryable.
            tempManager.CallWithRetry(call);
        }

        private TResult CallWithRetry<TResult>(Func<IServerCommandService, TResult> call)
        {
            // This follows the same rule as the void overload. The field is read once into a
            // local, and OpenConnection creates the manager only if it is not there yet.
            IServerCommandServiceManager tempManager = _serverCommandServiceManager ?? OpenConnection();
            return tempManager.CallWithRetry(call);
        }

        private async Task CallWithRetryAsync(Action<IServerCommandService> asyncCall, Action<Exception, bool> eventHandler)
        {
            // The manager is resolved before the first await. So a null Url throws
            // InvalidOperationException out of the calling async void method, not through the
            // completion event.
            IServerCommandServiceManager tempManager = _serverCommandServiceManager ?? OpenConnection();
            // The eventHandler receives the exception and the canceled flag once the manager's
            // retries finish.
            await tempManager.CallWithRetryAsync(asyncCall, eventHandler);
        }

        private async Task CallWithRetryAsync<TResult>(Func<IServerCommandService, TResult> asyncCall, Action<TResult, Exception, bool> eventHandler)
        {
            // A connection failure while opening surfaces as an exception, not as the Exception
            // argument of eventHandler. The handler only reports what the manager's retry call
            // produces.
            IServerCommandServiceManager tempManager = _serverCommandServiceManager ?? OpenConnection();
            await tempManager.CallWithRetryAsync(asyncCall, eventHandler);
        }

        private Task<TResult> CallWithRetryAsync<TResult>(Func<IServerCommandService, AsyncCallback, object, IAsyncResult> beginMethod, Func<IServerCommandService, IAsyncResult, TResult> endMethod, CancellationToken cancellationToken)
        {
            // The cancellationToken goes to the manager unchanged. Any cancellation and retry
            // policy lives in the manager, not in this class.
            IServerCommandServiceManager tempManager = _serverCommandServiceManager ?? OpenConnection();
            return tempManager.CallWithRetryAsync(beginMethod, endMethod, cancellationToken);
        }

        /// <summary>
        /// Only Camera, Microphone and Speaker have a mapping. Every other value falls back to
        /// Camera.
        /// </summary>
        private static VideoOS.Common.Proxy.Server.WCF.MediaDeviceType ConvertMediaType(MediaDeviceType type)
        {
            switch (type)
            {
                case MediaDeviceType.Camera:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Camera;
                case MediaDeviceType.Microphone:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Microphone;
                case MediaDeviceType.Speaker:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Speaker;
                // Falling back to Camera means an unrecognised device type still searches cameras
                // rather than failing.
                default:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Camera;
            }
        }

        /// <summary>
        /// Key and Value are copied by reference into new proxy entries. input must not be null,
        /// and an empty array gives an empty result.
        /// </summary>
        private static VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[] ConvertDictionaryEntry(System.Collections.DictionaryEntry[] input)
        {
            VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[] result = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                VideoOS.Common.Proxy.Server.WCF.DictionaryEntry entry = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry();
                entry.Key = input[i].Key;
                entry.Value = input[i].Value;
                result[i] = entry;
            }

            return result;
        }

        /// <summary>
        /// Only LogOn maps across. Every other action type is sent to the server as None.
        /// </summary>
        private static VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType ConvertAuthorizationActionType(AuthorizationActionType type)
        {
            switch (type)
            {
                case AuthorizationActionType.Login:
                    return VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType.LogOn;
                default:
                    return VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType.None;
            }
        }

        /// <summary>
        /// ModifiedError, Success and UnspecifiedError map by name. Any other proxy value is
        /// reported as UnspecifiedError.
        /// </summary>
        private static SetCustomSettingResultType ConvertSetCustomSettingResult(VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType setCustomSettingResult)
        {
            switch (setCustomSettingResult)
            {
                case Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
                    return SetCustomSettingResultType.ModifiedError;
                case Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
                    return SetCustomSettingResultType.Success;
                case Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
                    return SetCustomSettingResultType.UnspecifiedError;
                default:
                    return SetCustomSettingResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Each listed option maps by name. CreateTime and any unlisted value both become
        /// CreateTime.
        /// </summary>
        private static Common.Proxy.Server.WCF.SortOrderOption ConvertSortOrderOption(SortOrderOption sortOrderOption)
        {
            switch (sortOrderOption)
            {
                case SortOrderOption.Header:
                    return Common.Proxy.Server.WCF.SortOrderOption.Header;
                case SortOrderOption.Description:
                    return Common.Proxy.Server.WCF.SortOrderOption.Description;
                case SortOrderOption.StartTime:
                    return Common.Proxy.Server.WCF.SortOrderOption.StartTime;
                case SortOrderOption.TagTime:
                    return Common.Proxy.Server.WCF.SortOrderOption.TagTime;
                case SortOrderOption.EndTime:
                    return Common.Proxy.Server.WCF.SortOrderOption.EndTime;
                case SortOrderOption.RetentionExpireTime:
                    return Common.Proxy.Server.WCF.SortOrderOption.RetentionExpireTime;
                case SortOrderOption.UserName:
                    return Common.Proxy.Server.WCF.SortOrderOption.UserName;
                case SortOrderOption.Size:
                    return Common.Proxy.Server.WCF.SortOrderOption.Size;
                case SortOrderOption.CreateTime:
                // An unrecognised sort option quietly sorts by creation time instead of throwing.
                default:
                    return Common.Proxy.Server.WCF.SortOrderOption.CreateTime;
            }
        }

        /// <summary>
        /// Both parts are converted through the overloads below. A null ViewGroupData or
        /// ViewGroupInfo makes them throw NullReferenceException.
        /// </summary>
        private static IViewGroup ConvertFromWcf(VideoOS.Common.Proxy.Server.WCF.ViewGroupInternal viewGroup)
        {
            IViewGroup result = new BusinessData.ViewGroup();
            result.ViewGroupData = ConvertFromWcf(viewGroup.ViewGroupData);
            result.ViewGroupInfo = ConvertFromWcf(viewGroup.ViewGroupInfo);

            return result;
        }

        private static VideoOS.Common.Proxy.Server.WCF.ViewGroupInternalData ConvertToWcf(IViewGroupData viewGroupData)
        {
            return new VideoOS.Common.Proxy.Server.WCF.ViewGroupInternalData
            {
                DataVersion = viewGroupData.DataVersion,
                XmlVersion = viewGroupData.XmlVersion,
                ViewGroupDataXml = viewGroupData.ViewGroupDataXml?.OuterXml
            };
        }

        private static IViewGroupData ConvertFromWcf(VideoOS.Common.Proxy.Server.WCF.ViewGroupInternalData viewGroupData)
        {
            IViewGroupData result = new BusinessData.ViewGroupData();
            result.DataVersion = viewGroupData.DataVersion;
            result.XmlVersion = viewGroupData.XmlVersion;
            // The XML string is parsed into a new document. Malformed XML throws XmlException, and
            // there is no retry around this conversion.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(viewGroupData.ViewGroupDataXml);
            result.ViewGroupDataXml = doc;

            return result;
        }

        /// <summary>
        /// This copies the five listed fields by value. Nothing else on the proxy object is carried
        /// over.
        /// </summary>
        private static IViewGroupInfo ConvertFromWcf(VideoOS.Common.Proxy.Server.WCF.ViewGroupInfo viewGroupInfo)
        {
            IViewGroupInfo result = new BusinessData.ViewGroupInfo();
            result.Id = viewGroupInfo.Id;
            result.LastModifiedTime = viewGroupInfo.LastModifiedTime;
            result.LastModifiedUser = viewGroupInfo.LastModifiedUser;
            result.Name = viewGroupInfo.Name;
            result.ReadOnly = viewGroupInfo.ReadOnly;

            return result;
        }

        /// <summary>
        /// Nested aggregates are unwrapped until the inner exception is not itself an
        /// AggregateException. For example, Aggregate(Aggregate(TimeoutException)) gives the
        /// TimeoutException.
        /// </summary>
        private static Exception FlattenAggregateException(AggregateException exception)
        {
            // A null input gives null, so callers can pass a possibly missing aggregate straight
            // through.
            if (exception == null)
            {
                return null;
            }

            // Only InnerException is followed, which is the first inner exception. Any further
            // inner exceptions of the aggregate are dropped.
            if (exception.InnerException is AggregateException aggr)
            {
                return FlattenAggregateException(aggr);
            }

            return exception.InnerException;
        }

        #endregion Private functions

        #region Destructor / Dispose

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before cleanup, so a second Dispose, or a reentrant one, does
            // nothing.
            if (!_disposed)
            {
                _disposed = true;

                // On the finalizer path, disposing is false and the manager is left alone, since
                // it may already have been finalized itself.
                if (disposing)
                {
                    CloseConnection();
                }
            }
        }

        public void Dispose()
        {
            // Dispose(true) closes the connection through the same locked path that Url and
            // DualAuthorizationId changes use.
            Dispose(true);
            // The finalizer is suppressed because the managed cleanup has already run.
            GC.SuppressFinalize(this);
        }

        #endregion Destructor / Dispose
    }
}
