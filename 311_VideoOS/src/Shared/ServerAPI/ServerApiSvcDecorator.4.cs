/*
 * Adapts IServerService calls onto an underlying service client by passing each call to
 * CallWithRetry as a lambda that receives the client instance. Each operation comes in up to three
 * forms: a direct call, Async variants with and without a userState that return nothing here, and
 * Begin/End pairs where the IAsyncResult from Begin is handed back to End. Most arguments are
 * forwarded unchanged. The alert query copies ITimeDuration values into new TimeDuration objects,
 * and the metadata triggers cast the IKeyValue array to KeyValue[], so the client receives
 * concrete types. These conversions run once, before CallWithRetry, so every invocation of the
 * delegate sees the same converted values.
 */
using System;
using System.ServiceModel;

using VideoOS.Platform.SDK.Interface;
using VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.Shared.ServerAPI
{
    public partial class ServerApiSvcDecorator : IServerService, IDisposable
    {
        #region IServerService Members


        /// <summary>
        /// Async variant of the alert query around centerTime: nothing is returned here, and
        /// userState is handed to the client untouched next to the converted spans and the two
        /// count limits.
        /// </summary>
        public void AlertsGetAroundWithSpanAsync(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, object userState)
        {
            // Only MicroSeconds is copied from each ITimeDuration, so any other state on the
            // caller's object is not sent. A null maxTimeBefore or maxTimeAfter throws
            // NullReferenceException on these lines, before CallWithRetry is reached. For example,
            // a before-span of 5 seconds arrives as MicroSeconds = 5000000 and leaves as a new
            // TimeDuration holding 5000000.
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;

            // The lambda captures the TimeDuration copies built above rather than building them
            // itself, so if the delegate runs more than once it reuses the same two objects.
            CallWithRetry(
                f =>
                    {
                        f.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter, userState);
                    });
        }

        /// <summary>
        /// Begin half of the alert query; it uses the same MicroSeconds copy as the Async variant
        /// and the same null rule for the two spans.
        /// </summary>
        public IAsyncResult BeginAlertsGetAroundWithSpan(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, AsyncCallback callback, object asyncState)
        {
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;

            // callback and asyncState are forwarded unchanged; the returned IAsyncResult is what
            // the caller must later pass to EndAlertsGetAroundWithSpan.
            return CallWithRetry(client => client.BeginAlertsGetAroundWithSpan(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter, callback, asyncState));
        }

        /// <summary>
        /// Completes the Begin call above by forwarding asyncResult to the client and returning its
        /// alerts as IAlertOccurrence[].
        /// </summary>
        public IAlertOccurrence[] EndAlertsGetAroundWithSpan(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndAlertsGetAroundWithSpan(asyncResult));
        }

        /// <summary>
        /// The version to check is split into integer major and minor parts and a string revision,
        /// all forwarded as given; the client's ISmartClientVersion answer is returned directly.
        /// </summary>
        public ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            return CallWithRetry(client => client.CheckSmartClientVersion(major, minor, revision));
        }

        /// <summary>
        /// Async overload without userState; it differs from the next method only in that no state
        /// object reaches the client.
        /// </summary>
        public void CheckSmartClientVersionAsync(int major, int minor, string revision)
        {
            CallWithRetry(
                f =>
                {
                    f.CheckSmartClientVersionAsync(major, minor, revision);
                });


        }

        public void CheckSmartClientVersionAsync(int major, int minor, string revision, object userState)
        {
            CallWithRetry(
                f =>
                {
                    f.CheckSmartClientVersionAsync(major, minor, revision, userState);
                });
        }

        /// <summary>
        /// The IAsyncResult from the client is returned as is, to be given back to
        /// EndCheckSmartClientVersion.
        /// </summary>
        public IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState));
        }

        public ISmartClientVersion EndCheckSmartClientVersion(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndCheckSmartClientVersion(asyncResult));
        }

        /// <summary>
        /// Nothing is returned, so CallWithRetry is called with a statement lambda rather than one
        /// that yields a value.
        /// </summary>
        public void EventTrigger(string token, Guid eventId)
        {
            CallWithRetry(
                f =>
                    {
                        f.EventTrigger(token, eventId);
                    });
        }

        /// <summary>
        /// Async form of EventTrigger; the token and eventId are captured by the lambda and sent
        /// unchanged.
        /// </summary>
        public void EventTriggerAsync(string token, Guid eventId)
        {
            CallWithRetry(
                f =>
                    {
                        f.EventTriggerAsync(token, eventId);
                    });
        }

        public void EventTriggerAsync(string token, Guid eventId, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.EventTriggerAsync(token, eventId, userState);
                    });
        }

        /// <summary>
        /// Begin half of EventTrigger; callback and asyncState pass through to the client
        /// untouched.
        /// </summary>
        public IAsyncResult BeginEventTrigger(string token, Guid eventId, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginEventTrigger(token, eventId, callback, asyncState));
        }

        /// <summary>
        /// End calls go through CallWithRetry too, with the captured asyncResult passed on
        /// unchanged even though there is no result to return.
        /// </summary>
        public void EndEventTrigger(IAsyncResult asyncResult)
        {
            CallWithRetry(
                f =>
                    {
                        f.EndEventTrigger(asyncResult);
                    });
        }

        /// <summary>
        /// Same as EventTrigger plus a metadata array that must be converted before it reaches the
        /// client.
        /// </summary>
        public void EventTriggerWithMetadata(string token, Guid eventId, IKeyValue[] metadata)
        {
            // The as-cast succeeds only when the array object itself is a KeyValue[] (or an array
            // of a type derived from KeyValue); an array created as IKeyValue[] gives null even if
            // every element is a KeyValue, and a null metadata also gives null. Either way no
            // exception is thrown here and null is what the client receives. For example, new
            // KeyValue[2] passed as IKeyValue[] arrives intact, while new IKeyValue[2] arrives as
            // null.
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(
                f =>
                    {
                        f.EventTriggerWithMetadata(token, eventId, data);
                    });
        }

        public void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata)
        {
            // Same array cast as EventTriggerWithMetadata, with the same null result for arrays
            // not created as KeyValue[].
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(
                f =>
                    {
                        f.EventTriggerWithMetadataAsync(token, eventId, data);
                    });
        }

        public void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata, object userState)
        {
            // Same cast again; userState is forwarded beside the converted array.
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(
                f =>
                    {
                        f.EventTriggerWithMetadataAsync(token, eventId, data, userState);
                    });
        }

        public IAsyncResult BeginEventTriggerWithMetadata(string token, Guid eventId, IKeyValue[] metadata, AsyncCallback callback, object asyncState)
        {
            // The cast runs before the Begin call, so the converted array is what the later End
            // call relates to.
            KeyValue[] data = metadata as KeyValue[];

            return CallWithRetry(client => client.BeginEventTriggerWithMetadata(token, eventId, data, callback, asyncState));
        }

        /// <summary>
        /// Completes BeginEventTriggerWithMetadata; nothing is returned.
        /// </summary>
        public void EndEventTriggerWithMetadata(IAsyncResult asyncResult)
        {
            CallWithRetry(
                f =>
                    {
                        f.EndEventTriggerWithMetadata(asyncResult);
                    });
        }

        /// <summary>
        /// withSetting is forwarded as given; the client's IClientProfile is returned unchanged.
        /// </summary>
        public IClientProfile GetClientProfile(string token, bool withSetting)
        {
            return CallWithRetry(client => client.GetClientProfile(token, withSetting));
        }

        /// <summary>
        /// Async form of GetClientProfile; the profile is not returned by this method.
        /// </summary>
        public void GetClientProfileAsync(string token, bool withSetting)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetClientProfileAsync(token, withSetting);
                    });
        }

        public void GetClientProfileAsync(string token, bool withSetting, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetClientProfileAsync(token, withSetting, userState);
                    });
        }

        /// <summary>
        /// Begin half of GetClientProfile, paired with EndGetClientProfile below.
        /// </summary>
        public IAsyncResult BeginGetClientProfile(string token, bool withSetting, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetClientProfile(token, withSetting, callback, asyncState));
        }

        public IClientProfile EndGetClientProfile(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetClientProfile(asyncResult));
        }
        
        /// <summary>
        /// Token-only query; the client's IConfigurationInfo is returned directly.
        /// </summary>
        public IConfigurationInfo GetConfiguration(string token)
        {
            return CallWithRetry(client => client.GetConfiguration(token));
        }

        public void GetConfigurationAsync(string token)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetConfigurationAsync(token);
                    });
        }

        /// <summary>
        /// Only userState separates this overload from the one above.
        /// </summary>
        public void GetConfigurationAsync(string token, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetConfigurationAsync(token, userState);
                    });
        }

        /// <summary>
        /// callback and asyncState reach the client unchanged; the IAsyncResult goes to
        /// EndGetConfiguration.
        /// </summary>
        public IAsyncResult BeginGetConfiguration(string token, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetConfiguration(token, callback, asyncState));
        }

        public IConfigurationInfo EndGetConfiguration(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetConfiguration(asyncResult));
        }

        /// <summary>
        /// Global and User custom-setting reads take the same token and customSettingId and differ
        /// only in which client method is called.
        /// </summary>
        public ICustomSetting GetCustomSettingDataGlobal(string token, Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataGlobal(token, customSettingId));
        }

        public void GetCustomSettingDataGlobalAsync(string token, Guid customSettingId)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetCustomSettingDataGlobalAsync(token, customSettingId);
                    });
        }

        /// <summary>
        /// Async global read with a userState passed through.
        /// </summary>
        public void GetCustomSettingDataGlobalAsync(string token, Guid customSettingId, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetCustomSettingDataGlobalAsync(token, customSettingId, userState);
                    });
        }

        /// <summary>
        /// Begin half of the global read; finish it with EndGetCustomSettingDataGlobal.
        /// </summary>
        public IAsyncResult BeginGetCustomSettingDataGlobal(string token, Guid customSettingId, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState));
        }

        public ICustomSetting EndGetCustomSettingDataGlobal(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetCustomSettingDataGlobal(asyncResult));
        }

        /// <summary>
        /// Per-user counterpart of GetCustomSettingDataGlobal; it returns the same ICustomSetting
        /// type.
        /// </summary>
        public ICustomSetting GetCustomSettingDataUser(string token, Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataUser(token, customSettingId));
        }

        public void GetCustomSettingDataUserAsync(string token, Guid customSettingId)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetCustomSettingDataUserAsync(token, customSettingId);
                    });
        }

        /// <summary>
        /// Async per-user read with a userState passed through.
        /// </summary>
        public void GetCustomSettingDataUserAsync(string token, Guid customSettingId, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetCustomSettingDataUserAsync(token, customSettingId, userState);
                    });
        }

        /// <summary>
        /// Begin half of the per-user read; finish it with EndGetCustomSettingDataUser.
        /// </summary>
        public IAsyncResult BeginGetCustomSettingDataUser(string token, Guid customSettingId, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState));
        }

        public ICustomSetting EndGetCustomSettingDataUser(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetCustomSettingDataUser(asyncResult));
        }

        /// <summary>
        /// Takes no token, unlike the user and configuration queries, so the lambda captures
        /// nothing.
        /// </summary>
        public IProductInfo GetProductInfo()
        {
            return CallWithRetry(client => client.GetProductInfo());
        }

        public void GetProductInfoAsync()
        {
            CallWithRetry(
                f =>
                    {
                        f.GetProductInfoAsync();
                    });
        }

        /// <summary>
        /// userState is the only captured value for this overload.
        /// </summary>
        public void GetProductInfoAsync(object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetProductInfoAsync(userState);
                    });
        }

        /// <summary>
        /// Begin half of GetProductInfo, paired with EndGetProductInfo.
        /// </summary>
        public IAsyncResult BeginGetProductInfo(AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetProductInfo(callback, asyncState));
        }

        public IProductInfo EndGetProductInfo(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetProductInfo(asyncResult));
        }

        /// <summary>
        /// Returns the server version as a string, while GetVersion further down returns an int.
        /// </summary>
        public string GetServerVersion()
        {
            return CallWithRetry(client => client.GetServerVersion());
        }

        public void GetServerVersionAsync()
        {
            CallWithRetry(
                f =>
                    {
                        f.GetServerVersionAsync();
                    });
        }

        /// <summary>
        /// Async string-version query with userState forwarded.
        /// </summary>
        public void GetServerVersionAsync(object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetServerVersionAsync(userState);
                    });
        }

        /// <summary>
        /// Begin half of GetServerVersion; the string result comes from EndGetServerVersion.
        /// </summary>
        public IAsyncResult BeginGetServerVersion(AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetServerVersion(callback, asyncState));
        }

        public string EndGetServerVersion(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetServerVersion(asyncResult));
        }

        /// <summary>
        /// Parameterless read of the smart client version; contrast CheckSmartClientVersion, which
        /// sends a version to the client.
        /// </summary>
        public ISmartClientVersion GetSmartClientVersion()
        {
            return CallWithRetry(client => client.GetSmartClientVersion());
        }

        public void GetSmartClientVersionAsync()
        {
            CallWithRetry(
                f =>
                    {
                        f.GetSmartClientVersionAsync();
                    });
        }

        /// <summary>
        /// Async form with userState forwarded unchanged.
        /// </summary>
        public void GetSmartClientVersionAsync(object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetSmartClientVersionAsync(userState);
                    });
        }

        /// <summary>
        /// Begin half; finish with EndGetSmartClientVersion.
        /// </summary>
        public IAsyncResult BeginGetSmartClientVersion(AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetSmartClientVersion(callback, asyncState));
        }

        public ISmartClientVersion EndGetSmartClientVersion(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetSmartClientVersion(asyncResult));
        }

        /// <summary>
        /// Explicit interface implementation, so this call is reachable only through an
        /// IServerService reference, not through the class type; the Async, Begin and End forms
        /// below are public members.
        /// </summary>
        ISystemLicenseInfo IServerService.GetSystemLicenseInfo()
        {
            return CallWithRetry(client => client.GetSystemLicenseInfo());
        }

        /// <summary>
        /// Async license query without userState; the result is not returned here.
        /// </summary>
        public void GetSystemLicenseInfoAsync()
        {
            CallWithRetry(
                f =>
                    {
                        f.GetSystemLicenseInfoAsync();
                    });
        }

        public void GetSystemLicenseInfoAsync(object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetSystemLicenseInfoAsync(userState);
                    });
        }

        /// <summary>
        /// Begin half of the license query; EndGetSystemLicenseInfo returns the ISystemLicenseInfo.
        /// </summary>
        public IAsyncResult BeginGetSystemLicenseInfo(AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetSystemLicenseInfo(callback, asyncState));
        }

        public ISystemLicenseInfo EndGetSystemLicenseInfo(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetSystemLicenseInfo(asyncResult));
        }

        /// <summary>
        /// The token is forwarded unchanged and the client's IUserInfo is returned directly.
        /// </summary>
        public IUserInfo GetUserInfo(string token)
        {
            return CallWithRetry(client => client.GetUserInfo(token));
        }

        public void GetUserInfoAsync(string token)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetUserInfoAsync(token);
                    });
        }

        /// <summary>
        /// Async user query with userState forwarded.
        /// </summary>
        public void GetUserInfoAsync(string token, object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetUserInfoAsync(token, userState);
                    });
        }

        /// <summary>
        /// Begin half of GetUserInfo, paired with EndGetUserInfo.
        /// </summary>
        public IAsyncResult BeginGetUserInfo(string token, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetUserInfo(token, callback, asyncState));
        }

        public IUserInfo EndGetUserInfo(IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetUserInfo(asyncResult));
        }

        /// <summary>
        /// Integer version query; the number is returned as the client gives it.
        /// </summary>
        public int GetVersion()
        {
            return CallWithRetry(client => client.GetVersion());
        }

        public void GetVersionAsync()
        {
            CallWithRetry(
                f =>
                    {
                        f.GetVersionAsync();
                    });
        }

        /// <summary>
        /// Async integer-version query with userState forwarded.
        /// </summary>
        public void GetVersionAsync(object userState)
        {
            CallWithRetry(
                f =>
                    {
                        f.GetVersionAsync(userState);
                    });
        }

        /// <summary>
        /// The IAsyncResult returned here is the one to hand to the matching End call for this
        /// query.
        /// </summary>
        public IAsyncResult BeginGetVersion(AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetVersion(callback, asyncState));
        }


        #endregion
    }
}
