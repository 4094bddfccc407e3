/*
 * Converts SDK-side settings, view-group, metadata and retention objects into the WCF proxy types
 * the server client expects, and sends alert queries through CallWithRetry as lambdas over that
 * client. It also re-raises each completion event of the WCF client as its own event, with the
 * decorator as sender. The static constructor installs a process-wide HTTPS certificate check
 * before the type is first used. Dispose ends the object's life by calling CloseConnection. The
 * Create overloads share no state and can be called in any order.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Shared.ServerAPI
{
    public partial class ServerApiSvcDecorator : IServerService, IDisposable
    {
        public string Url { get; set; }
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// A static constructor runs once per AppDomain, before the first instance is created or a
        /// static member is used. The callback it sets on ServicePointManager is process-wide, so
        /// it covers every HttpWebRequest-based HTTPS connection in the process, not only this
        /// class's. Assigning it replaces any callback set before, and another component that
        /// assigns later replaces this one.
        /// </summary>
        static ServerApiSvcDecorator()
        {
            // Accept server certificates only when they pass standard validation
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    // A certificate is accepted only when the platform reports no policy errors at
                    // all. A name mismatch, an unavailable certificate or a chain error each make
                    // this return false, which fails the TLS handshake and the call that needed
                    // it.
                    return sslPolicyErrors == SslPolicyErrors.None;
                }
            );
        }

        /// <summary>
        /// Each instance gets its own lock object, so locking on it serializes work on a single
        /// decorator only and never across decorators.
        /// </summary>
        private object _lockOpenCall = new object();
        /// <summary>
        /// The constructor opens nothing, so no server connection exists until a call is made.
        /// </summary>
        public ServerApiSvcDecorator()
        {
        }
        /// <summary>
        /// Dispose only forwards to CloseConnection. Whether a second Dispose is harmless therefore
        /// depends on how CloseConnection treats a connection that is already closed.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
        }
        /// <summary>
        /// Copies the XML string and the data version into a new WCF CustomSettingInternalData and
        /// returns it as the SDK interface. A null customSetting throws NullReferenceException on
        /// the first property read.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.ICustomSettingData Create(VideoOS.Platform.SDK.Config.Svc.CustomSettingData customSetting)
        {
            // The local is typed as the interface, so the assignments below go through the
            // interface's setters on the WCF object.
            VideoOS.Platform.SDK.Interface.ICustomSettingData settingData = new VideoOS.Common.Proxy.Server.WCF.CustomSettingInternalData();
            settingData.CustomSettingDataXml = customSetting.CustomSettingDataXml;
            settingData.DataVersion = customSetting.DataVersion;
            return settingData;
        }
        /// <summary>
        /// ViewGroupDataXml is an XML node on the input, and OuterXml turns it into the markup
        /// string the WCF type stores. A null node throws NullReferenceException while the object
        /// initializer runs, before any object is returned.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IViewGroupData Create(VideoOS.Platform.SDK.Config.Svc.ViewGroupData viewGroupData)
        {
            return new VideoOS.Common.Proxy.Server.WCF.ViewGroupInternalData
            {
                DataVersion = viewGroupData.DataVersion,
                ViewGroupDataXml = viewGroupData.ViewGroupDataXml.OuterXml,
                XmlVersion = viewGroupData.XmlVersion,
            };
        }
        /// <summary>
        /// Builds a WCF array of the same length and copies Key and Value element by element, so an
        /// empty input gives an empty array. A null array, or a null element, throws
        /// NullReferenceException.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IKeyValue[] Create(VideoOS.Platform.SDK.Config.Svc.KeyValue[] metadata)
        {
            // The array's runtime type stays WCF KeyValue[] even though it is returned as
            // IKeyValue[] through array covariance. Storing any other IKeyValue implementation
            // into the returned array throws ArrayTypeMismatchException.
            VideoOS.Common.Proxy.Server.WCF.KeyValue[] keyValues = new VideoOS.Common.Proxy.Server.WCF.KeyValue[metadata.Length];
            for (int i = 0; i < metadata.Length; i++)
            {
                // A new reference-type array holds only nulls, so each slot needs its own object
                // before Key and Value can be set.
                keyValues[i] = new VideoOS.Common.Proxy.Server.WCF.KeyValue();
                keyValues[i].Key = metadata[i].Key;
                keyValues[i].Value = metadata[i].Value;
            }
            return keyValues;
        }
        /// <summary>
        /// RetentionUnits is copied as is, and the type is mapped member by member between the SDK
        /// enum and the WCF enum.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IRetentionOption Create(VideoOS.Platform.SDK.Config.Svc.RetentionOption retentionOption)
        {
            VideoOS.Common.Proxy.Server.WCF.RetentionOption ret = new VideoOS.Common.Proxy.Server.WCF.RetentionOption();
            ret.RetentionUnits = retentionOption.RetentionUnits;
            // Matching by member name rather than by casting keeps the mapping correct even if the
            // two enums give a member different numeric values.
            switch (retentionOption.RetentionOptionType)
            {
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Days: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Days; break;
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Indefinite; break;
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Months: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Months; break;
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Weeks; break;
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Years: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Years; break;
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.UserDefined; break;

                // Unused and any value not listed both fall through to Unused. For example,
                // (RetentionOptionType)99 on the input becomes WCF Unused, while its
                // RetentionUnits is still copied.
                case VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused:
                default: ret.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused; break;
            }
            return ret;
        }
        #region AlertsGetAroundWithSpan
        /// <summary>
        /// Converts both durations to WCF TimeDuration by copying only MicroSeconds, then hands the
        /// call to CallWithRetry. The value the lambda returns comes back as the IAlertOccurrence[]
        /// result. A null maxTimeBefore or maxTimeAfter throws here, before any request starts.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IAlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, VideoOS.Platform.SDK.Interface.ITimeDuration maxTimeBefore, int maxCountBefore, VideoOS.Platform.SDK.Interface.ITimeDuration maxTimeAfter, int maxCountAfter)
        {
            var mtBefore = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            var mtAfter = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;
            // The converted durations are built once, outside the lambda, so every invocation of
            // the lambda sends the same two objects and the same captured arguments.
            return CallWithRetry(client => client.AlertsGetAroundWithSpan(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter));
        }

        /// <summary>
        /// Re-raises the client's completion event with this decorator as sender, passing the event
        /// args through unchanged. Subscribers therefore never receive the inner WCF client. The
        /// null check means the event is raised only when someone has subscribed.
        /// </summary>
        private void AlertsGetAroundWithSpanCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.AlertsGetAroundWithSpanCompletedEventArgs e)
        {
            if (AlertsGetAroundWithSpanCompleted != null) { AlertsGetAroundWithSpanCompleted(this, e); }
        }

        /// <summary>
        /// Runs the same duration conversion as the synchronous version, then starts the
        /// asynchronous client call through CallWithRetry. Nothing is returned: the result reaches
        /// callers as AlertsGetAroundWithSpanCompleted, which the handler above raises.
        /// </summary>
        public void AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, VideoOS.Platform.SDK.Interface.ITimeDuration maxTimeBefore, int maxCountBefore, VideoOS.Platform.SDK.Interface.ITimeDuration maxTimeAfter, int maxCountAfter)
        {
            var mtBefore = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            var mtAfter = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;
            CallWithRetry(client => client.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter));
        }
        #endregion

        #region CheckSmartClientVersion
        /// <summary>
        /// Every handler from here to the end follows one pattern: check that the decorator's event
        /// has subscribers, then raise it with this as sender and the client's args unchanged, so
        /// any Result or Error on the args reaches the subscriber as the client produced it.
        /// </summary>
        private void CheckSmartClientVersionCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.CheckSmartClientVersionCompletedEventArgs e)
        {
            if (CheckSmartClientVersionCompleted != null) { CheckSmartClientVersionCompleted(this, e); }
        }
        #endregion

        #region EventTrigger
        /// <summary>
        /// This operation returns no value, so it uses plain AsyncCompletedEventArgs. Subscribers
        /// get only Error, Cancelled and UserState.
        /// </summary>
        private void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (EventTriggerCompleted != null) { EventTriggerCompleted(this, e); }
        }
        #endregion

        #region EventTriggerWithMetadata
        private void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (EventTriggerWithMetadataCompleted != null) { EventTriggerWithMetadataCompleted(this, e); }
        }
        #endregion

        #region GetClientProfile
        private void GetClientProfileCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetClientProfileCompletedEventArgs e)
        {
            if (GetClientProfileCompleted != null) { GetClientProfileCompleted(this, e); }
        }
        #endregion

        #region GetConfiguration
        private void GetConfigurationCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetConfigurationCompletedEventArgs e)
        {
            if (GetConfigurationCompleted != null) { GetConfigurationCompleted(this, e); }
        }
        #endregion

        #region GetCustomSettingDataGlobal
        private void GetCustomSettingDataGlobalCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetCustomSettingDataGlobalCompletedEventArgs e)
        {
            if (GetCustomSettingDataGlobalCompleted != null) { GetCustomSettingDataGlobalCompleted(this, e); }
        }
        #endregion

        #region GetCustomSettingDataUser
        private void GetCustomSettingDataUserCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetCustomSettingDataUserCompletedEventArgs e)
        {
            if (GetCustomSettingDataUserCompleted != null) { GetCustomSettingDataUserCompleted(this, e); }
        }
        #endregion

        #region GetProductInfo
        private void GetProductInfoCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetProductInfoCompletedEventArgs e)
        {
            if (GetProductInfoCompleted != null) { GetProductInfoCompleted(this, e); }
        }
        #endregion

        #region GetServerVersion
        private void GetServerVersionCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetServerVersionCompletedEventArgs e)
        {
            if (GetServerVersionCompleted != null) { GetServerVersionCompleted(this, e); }
        }
        #endregion

        #region GetSmartClientVersion
        private void GetSmartClientVersionCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetSmartClientVersionCompletedEventArgs e)
        {
            if (GetSmartClientVersionCompleted != null) { GetSmartClientVersionCompleted(this, e); }
        }
        #endregion

        #region GetSystemLicenseInfo
        private void GetSystemLicenseInfoCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetSystemLicenseInfoCompletedEventArgs e)
        {
            if (GetSystemLicenseInfoCompleted != null) { GetSystemLicenseInfoCompleted(this, e); }
        }
        #endregion

        #region GetUserInfo
        private void GetUserInfoCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetUserInfoCompletedEventArgs e)
        {
            if (GetUserInfoCompleted != null) { GetUserInfoCompleted(this, e); }
        }
        #endregion

        #region GetVersion
        private void GetVersionCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetVersionCompletedEventArgs e)
        {
            if (GetVersionCompleted != null) { GetVersionCompleted(this, e); }
        }
        #endregion

        #region GetVmoServicesList
        private void GetVmoServicesListCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.GetVmoServicesListCompletedEventArgs e)
        {
            if (GetVmoServicesListCompleted != null) { GetVmoServicesListCompleted(this, e); }
        }
        #endregion

        #region Login
        /// <summary>
        /// The args carry the login result as the WCF client delivered it. This handler does not
        /// keep a token or any other state from it, so storing one is left to subscribers.
        /// </summary>
        private void LoginCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.LoginCompletedEventArgs e)
        {
            if (LoginCompleted != null) { LoginCompleted(this, e); }
        }
        #endregion

        #region Logout
        /// <summary>
        /// Logout completion carries no result, so subscribers learn only whether the call failed
        /// or was cancelled.
        /// </summary>
        private void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (LogoutCompleted != null) { LogoutCompleted(this, e); }
        }
        #endregion

        #region MatrixMonitorActivateCamera
        private void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (MatrixMonitorActivateCameraCompleted != null) { MatrixMonitorActivateCameraCompleted(this, e); }
        }
        #endregion

        #region QueryChanges
        private void QueryChangesCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.QueryChangesCompletedEventArgs e)
        {
            if (QueryChangesCompleted != null) { QueryChangesCompleted(this, e); }
        }
        #endregion

        #region QueryRecorderInfo
        private void QueryRecorderInfoCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.QueryRecorderInfoCompletedEventArgs e)
        {
            if (QueryRecorderInfoCompleted != null) { QueryRecorderInfoCompleted(this, e); }
        }
        #endregion

        #region SetCustomSettingDataGlobal
        private void SetCustomSettingDataGlobalCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataGlobalCompletedEventArgs e)
        {
            if (SetCustomSettingDataGlobalCompleted != null) { SetCustomSettingDataGlobalCompleted(this, e); }
        }
        #endregion

        #region SetCustomSettingDataUser
        private void SetCustomSettingDataUserCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataUserCompletedEventArgs e)
        {
            if (SetCustomSettingDataUserCompleted != null) { SetCustomSettingDataUserCompleted(this, e); }
        }
        #endregion

        #region Bookmark Create
        /// <summary>
        /// The bookmark handlers below map one to one onto client completion events. Delete is the
        /// only one with plain AsyncCompletedEventArgs, because it returns no data.
        /// </summary>
        private void BookmarkCreateCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkCreateCompletedEventArgs e)
        {
            if (BookmarkCreateCompleted != null) { BookmarkCreateCompleted(this, e); }
        }
        #endregion
        #region Bookmark Update
        private void BookmarkUpdateCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkUpdateCompletedEventArgs e)
        {
            if (BookmarkUpdateCompleted != null) { BookmarkUpdateCompleted(this, e); }
        }
        #endregion
        #region Bookmark SearchTime
        private void BookmarkSearchTimeCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkSearchTimeCompletedEventArgs e)
        {
            if (BookmarkSearchTimeCompleted != null) { BookmarkSearchTimeCompleted(this, e); }
        }
        #endregion
        #region Bookmark SearchFromBookmark
        private void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            if (BookmarkSearchFromBookmarkCompleted != null) { BookmarkSearchFromBookmarkCompleted(this, e); }
        }
        #endregion
        #region Bookmark GetNewReference
        private void BookmarkGetNewReferenceCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkGetNewReferenceCompletedEventArgs e)
        {
            if (BookmarkGetNewReferenceCompleted != null) { BookmarkGetNewReferenceCompleted(this, e); }
        }
        #endregion
        #region Bookmark Delete
        private void BookmarkDeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (BookmarkDeleteCompleted != null) { BookmarkDeleteCompleted(this, e); }
        }
        #endregion
        #region Bookmark Get
        private void BookmarkGetCompletedEventHandler(object sender, VideoOS.Common.Proxy.Server.WCF.BookmarkGetCompletedEventArgs e)
        {
            if (BookmarkGetCompleted != null) { BookmarkGetCompleted(this, e); }
        }
        #endregion

        #region MarkedData
        /// <summary>
        /// This event is declared next to its handler, so its delegate type
        /// MarkedDataSearchCompletedEventHandler decides the signature subscribers must match.
        /// </summary>
        public event MarkedDataSearchCompletedEventHandler MarkedDataSearchCompleted;
        void _serverCommandService_MarkedDataSearchCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataSearchCompletedEventArgs e)
        {
            if (MarkedDataSearchCompleted != null) { MarkedDataSearchCompleted(this, e); }
        }
        /// <summary>
        /// The Get, Delete, Update, Create and GetNewReference handlers repeat the search handler's
        /// forwarding, each with its own WCF args type, so results reach subscribers in the
        /// client's own types.
        /// </summary>
        void _serverCommandService_MarkedDataGetCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataGetCompletedEventArgs e)
        {
            if (MarkedDataGetCompleted != null) { MarkedDataGetCompleted(this, e); }
        }
        void _serverCommandService_MarkedDataDeleteCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataDeleteCompletedEventArgs e)
        {
            if (MarkedDataDeleteCompleted != null) { MarkedDataDeleteCompleted(this, e); }
        }
        void _serverCommandService_MarkedDataUpdateCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataUpdateCompletedEventArgs e)
        {
            if (MarkedDataUpdateCompleted != null) { MarkedDataUpdateCompleted(this, e); }
        }
        void _serverCommandService_MarkedDataCreateCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataCreateCompletedEventArgs e)
        {
            if (MarkedDataCreateCompleted != null) { MarkedDataCreateCompleted(this, e); }
        }
        void _serverCommandService_MarkedDataGetNewReferenceCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.MarkedDataGetNewReferenceCompletedEventArgs e)
        {
            if (MarkedDataGetNewReferenceCompleted != null) { MarkedDataGetNewReferenceCompleted(this, e); }
        }
        #endregion
        #region Preset
        /// <summary>
        /// The preset events are declared beside their handlers. Order, UpdatePosition, Delete and
        /// UpdateName use plain AsyncCompletedEventArgs because they return nothing, while Create
        /// and Get carry WCF result args.
        /// </summary>
        public event OrderPresetsCompletedEventHandler OrderPresetsCompleted;
        void _serverCommandService_OrderPresetsCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (OrderPresetsCompleted != null) { OrderPresetsCompleted(this, e); }
        }

        public event CreatePresetCompletedEventHandler CreatePresetCompleted;
        /// <summary>
        /// Any value the create call returns arrives in the WCF CreatePresetCompletedEventArgs,
        /// which passes through unchanged.
        /// </summary>
        void _serverCommandService_CreatePresetCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.CreatePresetCompletedEventArgs e)
        {
            if (CreatePresetCompleted != null) { CreatePresetCompleted(this, e); }
        }

        public event UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted;
        void _serverCommandService_UpdatePresetPositionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (UpdatePresetPositionCompleted != null) { UpdatePresetPositionCompleted(this, e); }
        }

        public event DeletePresetCompletedEventHandler DeletePresetCompleted;
        void _serverCommandService_DeletePresetCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (DeletePresetCompleted != null) { DeletePresetCompleted(this, e); }
        }

        public event UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted;
        void _serverCommandService_UpdatePresetNameCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (UpdatePresetNameCompleted != null) { UpdatePresetNameCompleted(this, e); }
        }

        /// <summary>
        /// Subscribers receive the WCF GetPresetsCompletedEventArgs as is, so reading its result
        /// ties them to the WCF proxy types rather than the SDK interfaces.
        /// </summary>
        public event GetPresetsCompletedEventHandler GetPresetsCompleted;
        void _serverCommandService_GetPresetsCompleted(object sender, VideoOS.Common.Proxy.Server.WCF.GetPresetsCompletedEventArgs e)
        {
            if (GetPresetsCompleted != null) { GetPresetsCompleted(this, e); }
        }
        #endregion
    }
}
