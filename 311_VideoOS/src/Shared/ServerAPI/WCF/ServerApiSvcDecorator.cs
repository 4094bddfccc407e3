/*
 * Implements IServerService by passing server operations on to a WCF ServerCommandServiceClient
 * that it creates only when first needed, using Url and Credentials. Each forwarded call, whether
 * synchronous, event-based Async, or Begin/End, runs through CallWithRetry. CallWithRetry connects
 * on first use. After a CommunicationException or ObjectDisposedException it closes the channel,
 * reconnects and repeats the call once. Completion events raised by the current client are
 * re-raised from this object's own events, so subscriptions made here outlive a reconnect, because
 * SetupEventlisteners wires each new client to the same forwarding methods. SDK-side argument
 * types and enums are converted into the proxy's types before a call, and proxy enums are mapped
 * back on the way out. A static constructor installs a process-wide certificate validation
 * callback on ServicePointManager.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Svc;
using System.ServiceModel.Description;

namespace VideoOS.Shared.ServerAPI.WCF
{
    /// <summary>
    /// Holds at most one client at a time in _serverCommandService, and a null field means
    /// disconnected. Dispose returns the object to that disconnected state rather than retiring it,
    /// so a forwarded call made after Dispose simply connects again. Subscribers to the public
    /// events are kept across connections because they live on this object, not on the client.
    /// </summary>
    public class ServerApiSvcDecorator : IServerService, IDisposable
    {
        /// <summary>
        /// The live proxy, or null when there is no connection. Connect assigns it and
        /// CloseConnection sets it back to null. The forwarding methods reach it only through the
        /// lambda that CallWithRetry hands the current value to, so they never read the field
        /// directly.
        /// </summary>
        private ServerCommandServiceClient _serverCommandService;

        /// <summary>
        /// These private backing events store the delegates that callers add through the public
        /// event accessors further down. Because they sit on this object and not on the proxy, a
        /// reconnect leaves them intact. Only the proxy-side wiring to the private forwarding
        /// methods is redone, by SetupEventlisteners, and those methods raise these events.
        /// </summary>
        private event AlertsGetAroundWithSpanCompletedEventHandler _AlertsGetAroundWithSpanCompleted;
        private event CheckSmartClientVersionCompletedEventHandler _CheckSmartClientVersionCompleted;
        private event EventTriggerCompletedEventHandler _EventTriggerCompleted;
        private event EventTriggerWithMetadataCompletedEventHandler _EventTriggerWithMetadataCompleted;
        private event GetClientProfileCompletedEventHandler _GetClientProfileCompleted;
        private event GetConfigurationCompletedEventHandler _GetConfigurationCompleted;
        private event GetCustomSettingDataGlobalCompletedEventHandler _GetCustomSettingDataGlobalCompleted;
        private event GetCustomSettingDataUserCompletedEventHandler _GetCustomSettingDataUserCompleted;
        private event GetProductInfoCompletedEventHandler _GetProductInfoCompleted;
        private event GetServerVersionCompletedEventHandler _GetServerVersionCompleted;
        private event GetSmartClientVersionCompletedEventHandler _GetSmartClientVersionCompleted;
        private event GetUserInfoCompletedEventHandler _GetUserInfoCompleted;
        private event GetVersionCompletedEventHandler _GetVersionCompleted;
        private event GetViewGroupDataCompletedEventHandler _GetViewGroupDataCompleted;
        private event GetViewGroupsCompletedEventHandler _GetViewGroupsCompleted;
        private event GetVmoServicesListCompletedEventHandler _GetVmoServicesListCompleted;
        private event LoginCompletedEventHandler _LoginCompleted;
        private event LogoutCompletedEventHandler _LogoutCompleted;
        private event MatrixMonitorActivateCameraCompletedEventHandler _MatrixMonitorActivateCameraCompleted;
        private event QueryChangesCompletedEventHandler _QueryChangesCompleted;
        private event QueryRecorderInfoCompletedEventHandler _QueryRecorderInfoCompleted;
        private event SetCustomSettingDataGlobalCompletedEventHandler _SetCustomSettingDataGlobalCompleted;
        private event SetCustomSettingDataUserCompletedEventHandler _SetCustomSettingDataUserCompleted;
        private event SetViewGroupDataCompletedEventHandler _SetViewGroupDataCompleted;
        private event BookmarkCreateCompletedEventHandler _BookmarkCreateCompleted;
        private event BookmarkUpdateCompletedEventHandler _BookmarkUpdateCompleted;
        private event BookmarkSearchTimeCompletedEventHandler _BookmarkSearchTimeCompleted;
        private event BookmarkSearchFromBookmarkCompletedEventHandler _BookmarkSearchFromBookmarkCompleted;
        private event BookmarkGetNewReferenceCompletedEventHandler _BookmarkGetNewReferenceCompleted;
        private event BookmarkDeleteCompletedEventHandler _BookmarkDeleteCompleted;
        private event BookmarkGetCompletedEventHandler _BookmarkGetCompleted;
        private event GetPresetsCompletedEventHandler _GetPresetsCompleted;
        private event OrderPresetsCompletedEventHandler _OrderPresetsCompleted;
        private event UpdatePresetNameCompletedEventHandler _UpdatePresetNameCompleted;
        private event UpdatePresetPositionCompletedEventHandler _UpdatePresetPositionCompleted;
        private event CreatePresetCompletedEventHandler _CreatePresetCompleted;
        private event DeletePresetCompletedEventHandler _DeletePresetCompleted;

        /// <summary>
        /// Read only inside Connect, so a new value applies from the next connection: the first
        /// forwarded call, or the reconnect after a failure or Dispose. UriBuilder treats a string
        /// with no scheme as http, and a null value makes Connect throw ArgumentNullException
        /// before any client exists.
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Passed both to the binding and to the client's credentials in Connect. As with Url,
        /// changing it while connected has no effect until the next Connect.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. It writes a
        /// global ServicePointManager setting, so it governs certificate checks for every
        /// connection that goes through that manager in the process, not only this client's. Any
        /// callback installed earlier is replaced.
        /// </summary>
        static ServerApiSvcDecorator()
        {
            // Accepts the server certificate exactly when the platform reports
            // SslPolicyErrors.None. A name mismatch, a chain error or a missing certificate makes
            // the lambda return false, and the TLS handshake is then rejected.
            ServicePointManager.ServerCertificateValidationCallback =
                (RemoteCertificateValidationCallback)((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None);
        }


        /// <summary>
        /// Does not connect. Url and Credentials must be set before the first forwarded call,
        /// because Connect reads them at that moment.
        /// </summary>
        public ServerApiSvcDecorator()
        {
        }

        #region Converters
        
        /// <summary>
        /// Copies the XML text and data version of a config-service custom setting into a new
        /// CustomSettingInternalData. SetCustomSettingDataGlobal and SetCustomSettingDataUser
        /// downcast their argument to exactly this type, so data built here survives that cast. A
        /// null customSetting throws NullReferenceException.
        /// </summary>
        public ICustomSettingData Create(VideoOS.Platform.SDK.Config.Svc.CustomSettingData customSetting)
        {
            ICustomSettingData ret = new CustomSettingInternalData();
            ret.CustomSettingDataXml = customSetting.CustomSettingDataXml;
            ret.DataVersion = customSetting.DataVersion;
            return ret;
        } 

        /// <summary>
        /// Serializes the XML node to text with OuterXml, so a null ViewGroupDataXml throws
        /// NullReferenceException. DataVersion and XmlVersion are copied as they are. The result is
        /// a ViewGroupInternalData, which is the type SetViewGroupData downcasts to.
        /// </summary>
        public IViewGroupData Create(VideoOS.Platform.SDK.Config.Svc.ViewGroupData viewGroupData)
        {
            IViewGroupData ret = new ViewGroupInternalData
                                     {
                                          DataVersion = viewGroupData.DataVersion,
                                          ViewGroupDataXml = viewGroupData.ViewGroupDataXml.OuterXml,
                                          XmlVersion = viewGroupData.XmlVersion
                                     };
            return ret;
        }

        /// <summary>
        /// Builds one new proxy KeyValue per input entry, in the same order. The array's runtime
        /// type is KeyValue[], which is what the as-cast in EventTriggerWithMetadata needs in order
        /// to succeed. Example: entries {a, 1} and {b, 2} give a two-element KeyValue[] holding the
        /// same pairs. An empty input gives an empty array, and a null input throws at
        /// metadata.Length.
        /// </summary>
        public IKeyValue[] Create(VideoOS.Platform.SDK.Config.Svc.KeyValue[] metadata)
        {
            KeyValue[] ret = new KeyValue[metadata.Length];
            for (int i = 0; i < metadata.Length; i++)
            {
                ret[i] = new KeyValue();
                ret[i].Key = metadata[i].Key;
                ret[i].Value = metadata[i].Value;
            }

            return ret;
        }

        #endregion

        #region Add asynchronous event support
        
        /// <summary>
        /// Closes the channel and nulls the proxy, but leaves the subscribers of this object's
        /// events registered. If anything calls a forwarding method afterwards, CallWithRetry opens
        /// a new connection.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
        }

        /// <summary>
        /// SetupEventlisteners subscribes this method to the proxy's event. It re-raises the event
        /// with this decorator as sender instead of the proxy. Subscribers therefore always see the
        /// same sender even though the proxy object is replaced on each reconnect.
        /// </summary>
        private void AlertsGetAroundWithSpanCompletedEventHandler(object sender, AlertsGetAroundWithSpanCompletedEventArgs e)
        {
            // Copying the delegate to a local before the null check means an unsubscribe on
            // another thread, between the check and the call, cannot leave a null delegate to
            // invoke.
            AlertsGetAroundWithSpanCompletedEventHandler handler = _AlertsGetAroundWithSpanCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Add and remove act only on the private backing event, never on the proxy. A subscription
        /// made before the first connection is therefore not lost, and neither is one that spans a
        /// reconnect.
        /// </summary>
        public event AlertsGetAroundWithSpanCompletedEventHandler AlertsGetAroundWithSpanCompleted
        {
            add { _AlertsGetAroundWithSpanCompleted += value; }
            remove { _AlertsGetAroundWithSpanCompleted -= value; }
        }

        /// <summary>
        /// Same forwarding shape as the alert handler. The typed event args from the proxy are
        /// passed on unchanged; only the sender is replaced.
        /// </summary>
        private void CheckSmartClientVersionCompletedEventHandler(object sender, CheckSmartClientVersionCompletedEventArgs e)
        {
            CheckSmartClientVersionCompletedEventHandler handler = _CheckSmartClientVersionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Completions of CheckSmartClientVersionAsync started through this object reach these
        /// subscribers once the current proxy raises its matching event.
        /// </summary>
        public event CheckSmartClientVersionCompletedEventHandler CheckSmartClientVersionCompleted
        {
            add { _CheckSmartClientVersionCompleted += value; }
            remove { _CheckSmartClientVersionCompleted -= value; }
        }

        /// <summary>
        /// The operation returns nothing, so the args are plain AsyncCompletedEventArgs.
        /// Subscribers can read only Error, Cancelled and UserState from them.
        /// </summary>
        private void EventTriggerCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            EventTriggerCompletedEventHandler handler = _EventTriggerCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Subscribers here learn whether an EventTriggerAsync call succeeded by checking Error on
        /// the plain args, since no result value exists.
        /// </summary>
        public event EventTriggerCompletedEventHandler EventTriggerCompleted
        {
            add { _EventTriggerCompleted += value; }
            remove { _EventTriggerCompleted -= value; }
        }

        /// <summary>
        /// Also takes plain AsyncCompletedEventArgs, because the metadata variant of the trigger
        /// returns no value either.
        /// </summary>
        private void EventTriggerWithMetadataCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            EventTriggerWithMetadataCompletedEventHandler handler = _EventTriggerWithMetadataCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted
        {
            add { _EventTriggerWithMetadataCompleted += value; }
            remove { _EventTriggerWithMetadataCompleted -= value; }
        }

        /// <summary>
        /// Forwards profile results from the proxy without touching them. The args type is the
        /// proxy's GetClientProfileCompletedEventArgs.
        /// </summary>
        private void GetClientProfileCompletedEventHandler(object sender, GetClientProfileCompletedEventArgs e)
        {
            GetClientProfileCompletedEventHandler handler = _GetClientProfileCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetClientProfileCompletedEventHandler GetClientProfileCompleted
        {
            add { _GetClientProfileCompleted += value; }
            remove { _GetClientProfileCompleted -= value; }
        }

        /// <summary>
        /// Configuration completions pass straight through. Nothing is converted into the SDK
        /// interface here, unlike in the synchronous GetConfiguration, whose return is typed
        /// IConfigurationInfo.
        /// </summary>
        private void GetConfigurationCompletedEventHandler(object sender, GetConfigurationCompletedEventArgs e)
        {
            GetConfigurationCompletedEventHandler handler = _GetConfigurationCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetConfigurationCompletedEventHandler GetConfigurationCompleted
        {
            add { _GetConfigurationCompleted += value; }
            remove { _GetConfigurationCompleted -= value; }
        }

        /// <summary>
        /// The global and user custom-setting completions have separate handlers and separate
        /// events, so a subscriber to one never sees the other's results.
        /// </summary>
        private void GetCustomSettingDataGlobalCompletedEventHandler(object sender, GetCustomSettingDataGlobalCompletedEventArgs e)
        {
            GetCustomSettingDataGlobalCompletedEventHandler handler = _GetCustomSettingDataGlobalCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetCustomSettingDataGlobalCompletedEventHandler GetCustomSettingDataGlobalCompleted
        {
            add { _GetCustomSettingDataGlobalCompleted += value; }
            remove { _GetCustomSettingDataGlobalCompleted -= value; }
        }

        private void GetCustomSettingDataUserCompletedEventHandler(object sender, GetCustomSettingDataUserCompletedEventArgs e)
        {
            GetCustomSettingDataUserCompletedEventHandler handler = _GetCustomSettingDataUserCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetCustomSettingDataUserCompletedEventHandler GetCustomSettingDataUserCompleted
        {
            add { _GetCustomSettingDataUserCompleted += value; }
            remove { _GetCustomSettingDataUserCompleted -= value; }
        }

        /// <summary>
        /// Forwards GetProductInfo completions. Like every handler here, it is attached only while
        /// a proxy exists, between Connect and CloseConnection.
        /// </summary>
        private void GetProductInfoCompletedEventHandler(object sender, GetProductInfoCompletedEventArgs e)
        {
            GetProductInfoCompletedEventHandler handler = _GetProductInfoCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetProductInfoCompletedEventHandler GetProductInfoCompleted
        {
            add { _GetProductInfoCompleted += value; }
            remove { _GetProductInfoCompleted -= value; }
        }

        private void GetServerVersionCompletedEventHandler(object sender, GetServerVersionCompletedEventArgs e)
        {
            GetServerVersionCompletedEventHandler handler = _GetServerVersionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetServerVersionCompletedEventHandler GetServerVersionCompleted
        {
            add { _GetServerVersionCompleted += value; }
            remove { _GetServerVersionCompleted -= value; }
        }

        private void GetSmartClientVersionCompletedEventHandler(object sender, GetSmartClientVersionCompletedEventArgs e)
        {
            GetSmartClientVersionCompletedEventHandler handler = _GetSmartClientVersionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetSmartClientVersionCompletedEventHandler GetSmartClientVersionCompleted
        {
            add { _GetSmartClientVersionCompleted += value; }
            remove { _GetSmartClientVersionCompleted -= value; }
        }

        private void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e)
        {
            GetUserInfoCompletedEventHandler handler = _GetUserInfoCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetUserInfoCompletedEventHandler GetUserInfoCompleted
        {
            add { _GetUserInfoCompleted += value; }
            remove { _GetUserInfoCompleted -= value; }
        }

        /// <summary>
        /// Forwards GetVersion completions. The int result stays inside the proxy's args.
        /// </summary>
        private void GetVersionCompletedEventHandler(object sender, GetVersionCompletedEventArgs e)
        {
            GetVersionCompletedEventHandler handler = _GetVersionCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetVersionCompletedEventHandler GetVersionCompleted
        {
            add { _GetVersionCompleted += value; }
            remove { _GetVersionCompleted -= value; }
        }

        private void GetViewGroupDataCompletedEventHandler(object sender, GetViewGroupDataCompletedEventArgs e)
        {
            GetViewGroupDataCompletedEventHandler handler = _GetViewGroupDataCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetViewGroupDataCompletedEventHandler GetViewGroupDataCompleted
        {
            add { _GetViewGroupDataCompleted += value; }
            remove { _GetViewGroupDataCompleted -= value; }
        }

        private void GetViewGroupsCompletedEventHandler(object sender, GetViewGroupsCompletedEventArgs e)
        {
            GetViewGroupsCompletedEventHandler handler = _GetViewGroupsCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetViewGroupsCompletedEventHandler GetViewGroupsCompleted
        {
            add { _GetViewGroupsCompleted += value; }
            remove { _GetViewGroupsCompleted -= value; }
        }

        /// <summary>
        /// Unlike the synchronous and End forms, the event path applies no ConvertDictionaryEntry.
        /// Subscribers receive the proxy's args with the proxy's result type.
        /// </summary>
        private void GetVmoServicesListCompletedEventHandler(object sender, GetVmoServicesListCompletedEventArgs e)
        {
            GetVmoServicesListCompletedEventHandler handler = _GetVmoServicesListCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted
        {
            add { _GetVmoServicesListCompleted += value; }
            remove { _GetVmoServicesListCompleted -= value; }
        }

        /// <summary>
        /// Login completions are forwarded like the others. A reconnect between start and
        /// completion would unwire the old proxy first, so that old proxy's later completion does
        /// not reach this event.
        /// </summary>
        private void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e)
        {
            LoginCompletedEventHandler handler = _LoginCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event LoginCompletedEventHandler LoginCompleted
        {
            add { _LoginCompleted += value; }
            remove { _LoginCompleted -= value; }
        }

        /// <summary>
        /// Logout returns nothing, so plain AsyncCompletedEventArgs are forwarded.
        /// </summary>
        private void LogoutCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            LogoutCompletedEventHandler handler = _LogoutCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event LogoutCompletedEventHandler LogoutCompleted
        {
            add { _LogoutCompleted += value; }
            remove { _LogoutCompleted -= value; }
        }

        /// <summary>
        /// Camera activation on a matrix monitor returns nothing, so only completion status and any
        /// Error reach subscribers.
        /// </summary>
        private void MatrixMonitorActivateCameraCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            MatrixMonitorActivateCameraCompletedEventHandler handler = _MatrixMonitorActivateCameraCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted
        {
            add { _MatrixMonitorActivateCameraCompleted += value; }
            remove { _MatrixMonitorActivateCameraCompleted -= value; }
        }

        /// <summary>
        /// Forwards QueryChanges completions with the proxy's typed args.
        /// </summary>
        private void QueryChangesCompletedEventHandler(object sender, QueryChangesCompletedEventArgs e)
        {
            QueryChangesCompletedEventHandler handler = _QueryChangesCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event QueryChangesCompletedEventHandler QueryChangesCompleted
        {
            add { _QueryChangesCompleted += value; }
            remove { _QueryChangesCompleted -= value; }
        }

        private void QueryRecorderInfoCompletedEventHandler(object sender, QueryRecorderInfoCompletedEventArgs e)
        {
            QueryRecorderInfoCompletedEventHandler handler = _QueryRecorderInfoCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted
        {
            add { _QueryRecorderInfoCompleted += value; }
            remove { _QueryRecorderInfoCompleted -= value; }
        }

        /// <summary>
        /// The args carry the proxy's SetCustomSettingResultType. The enum mapping done by the
        /// synchronous and End forms is not applied on this path.
        /// </summary>
        private void SetCustomSettingDataGlobalCompletedEventHandler(object sender, SetCustomSettingDataGlobalCompletedEventArgs e)
        {
            SetCustomSettingDataGlobalCompletedEventHandler handler = _SetCustomSettingDataGlobalCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted
        {
            add { _SetCustomSettingDataGlobalCompleted += value; }
            remove { _SetCustomSettingDataGlobalCompleted -= value; }
        }

        private void SetCustomSettingDataUserCompletedEventHandler(object sender, SetCustomSettingDataUserCompletedEventArgs e)
        {
            SetCustomSettingDataUserCompletedEventHandler handler = _SetCustomSettingDataUserCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted
        {
            add { _SetCustomSettingDataUserCompleted += value; }
            remove { _SetCustomSettingDataUserCompleted -= value; }
        }

        /// <summary>
        /// As with custom settings, the proxy's SetViewGroupDataResultType reaches subscribers
        /// unmapped.
        /// </summary>
        private void SetViewGroupDataCompletedEventHandler(object sender, SetViewGroupDataCompletedEventArgs e)
        {
            SetViewGroupDataCompletedEventHandler handler = _SetViewGroupDataCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event SetViewGroupDataCompletedEventHandler SetViewGroupDataCompleted
        {
            add { _SetViewGroupDataCompleted += value; }
            remove { _SetViewGroupDataCompleted -= value; }
        }
        
        /// <summary>
        /// Bookmark completion handlers follow the same copy-then-invoke pattern, and each is wired
        /// and unwired together with the rest in SetupEventlisteners and ShutdownEventlisteners.
        /// </summary>
        private void BookmarkCreateCompletedEventHandler(object sender, BookmarkCreateCompletedEventArgs e)
        {
            BookmarkCreateCompletedEventHandler handler = _BookmarkCreateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkCreateCompletedEventHandler BookmarkCreateCompleted
        {
            add { _BookmarkCreateCompleted += value; }
            remove { _BookmarkCreateCompleted -= value; }
        }

        private void BookmarkUpdateCompletedEventHandler(object sender, BookmarkUpdateCompletedEventArgs e)
        {
            BookmarkUpdateCompletedEventHandler handler = _BookmarkUpdateCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted
        {
            add { _BookmarkUpdateCompleted += value; }
            remove { _BookmarkUpdateCompleted -= value; }
        }

        private void BookmarkSearchTimeCompletedEventHandler(object sender, BookmarkSearchTimeCompletedEventArgs e)
        {
            BookmarkSearchTimeCompletedEventHandler handler = _BookmarkSearchTimeCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted
        {
            add { _BookmarkSearchTimeCompleted += value; }
            remove { _BookmarkSearchTimeCompleted -= value; }
        }

        private void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, BookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            BookmarkSearchFromBookmarkCompletedEventHandler handler = _BookmarkSearchFromBookmarkCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted
        {
            add { _BookmarkSearchFromBookmarkCompleted += value; }
            remove { _BookmarkSearchFromBookmarkCompleted -= value; }
        }
        private void BookmarkGetNewReferenceCompletedEventHandler(object sender, BookmarkGetNewReferenceCompletedEventArgs e)
        {
            BookmarkGetNewReferenceCompletedEventHandler handler = _BookmarkGetNewReferenceCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted
        {
            add { _BookmarkGetNewReferenceCompleted += value; }
            remove { _BookmarkGetNewReferenceCompleted -= value; }
        }
        /// <summary>
        /// Bookmark deletion returns nothing, hence the plain AsyncCompletedEventArgs parameter.
        /// </summary>
        private void BookmarkDeleteCompletedEventHandler(object sender, AsyncCompletedEventArgs e)
        {
            BookmarkDeleteCompletedEventHandler handler = _BookmarkDeleteCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted
        {
            add { _BookmarkDeleteCompleted += value; }
            remove { _BookmarkDeleteCompleted -= value; }
        }
        /// <summary>
        /// Last of the forwarding methods that SetupEventlisteners attaches.
        /// </summary>
        private void BookmarkGetCompletedEventHandler(object sender, BookmarkGetCompletedEventArgs e)
        {
            BookmarkGetCompletedEventHandler handler = _BookmarkGetCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event BookmarkGetCompletedEventHandler BookmarkGetCompleted
        {
            add { _BookmarkGetCompleted += value; }
            remove { _BookmarkGetCompleted -= value; }
        }
        public event GetPresetsCompletedEventHandler GetPresetsCompleted
        {
            add { _GetPresetsCompleted += value; }
            remove { _GetPresetsCompleted -= value; }
        }

        public event OrderPresetsCompletedEventHandler OrderPresetsCompleted
        {
            add { _OrderPresetsCompleted += value; }
            remove { _OrderPresetsCompleted -= value; }
        }
        public event UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted
        {
            add { _UpdatePresetNameCompleted += value; }
            remove { _UpdatePresetNameCompleted -= value; }
        }
        public event UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted
        {
            add { _UpdatePresetPositionCompleted += value; }
            remove { _UpdatePresetPositionCompleted -= value; }
        }
        public event CreatePresetCompletedEventHandler CreatePresetCompleted
        {
            add { _CreatePresetCompleted += value; }
            remove { _CreatePresetCompleted -= value; }
        }
        public event DeletePresetCompletedEventHandler DeletePresetCompleted
        {
            add { _DeletePresetCompleted += value; }
            remove { _DeletePresetCompleted -= value; }
        }
        #endregion

        #region Interface Implementation

        #region AlertsGetAroundWithSpan Method
        
        /// <summary>
        /// Copies each interface duration into a new proxy TimeDuration through MicroSeconds,
        /// because the proxy call takes its own type. The copies are made before CallWithRetry, so
        /// a retry after a reconnect sends the same objects again. A null maxTimeBefore or
        /// maxTimeAfter throws NullReferenceException before any connection attempt.
        /// </summary>
        public IAlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter)
        {
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;            
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;            
            
            // The generic CallWithRetry returns the proxy's array as IAlertOccurrence[] with no
            // per-element conversion. Example: a 10-second window arrives as MicroSeconds 10000000
            // and is copied to the proxy duration unchanged.
            return CallWithRetry(client => client.AlertsGetAroundWithSpan(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter));
        }

        /// <summary>
        /// Starts the event-based form. The result arrives later through
        /// AlertsGetAroundWithSpanCompleted as re-raised by this class. If starting fails with a
        /// communication error, the reconnect also rewires that event before the start is repeated.
        /// </summary>
        public void AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter)
        {
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;

            CallWithRetry(client => client.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter));
        }

        /// <summary>
        /// userState goes to the proxy untouched and comes back as UserState in the completion
        /// args. A caller running several requests at once can use it to tell the results apart.
        /// </summary>
        public void AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, Object userState)
        {
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;

            CallWithRetry(client => client.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter, userState));
        }

        /// <summary>
        /// Starts the Begin/End pair. The returned IAsyncResult must later be handed to
        /// EndAlertsGetAroundWithSpan, and callback and asyncState pass straight through to the
        /// proxy.
        /// </summary>
        public System.IAsyncResult BeginAlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, System.AsyncCallback callback, object asyncState)
        {
            TimeDuration mtBefore = new TimeDuration();
            mtBefore.MicroSeconds = maxTimeBefore.MicroSeconds;
            TimeDuration mtAfter = new TimeDuration();
            mtAfter.MicroSeconds = maxTimeAfter.MicroSeconds;

            return CallWithRetry(client => client.BeginAlertsGetAroundWithSpan(token, alertIds, centerTime, mtBefore, maxCountBefore, mtAfter, maxCountAfter, callback, asyncState));
        }

        /// <summary>
        /// Completes the operation started by BeginAlertsGetAroundWithSpan and returns its result.
        /// asyncResult must be the value Begin returned.
        /// </summary>
        public IAlertOccurrence[] EndAlertsGetAroundWithSpan(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndAlertsGetAroundWithSpan(asyncResult));
        }
        #endregion

        #region CheckSmartClientVersion Method
        
        /// <summary>
        /// Takes no token, unlike most operations here. major, minor and revision reach the proxy
        /// unchanged, and the proxy result is returned as ISmartClientVersion.
        /// </summary>
        public ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            return CallWithRetry(client => client.CheckSmartClientVersion(major, minor, revision));
        }

        public void CheckSmartClientVersionAsync(int major, int minor, string revision)
        {
            CallWithRetry(client => client.CheckSmartClientVersionAsync(major, minor, revision));
        }

        public void CheckSmartClientVersionAsync(int major, int minor, string revision, Object userState)
        {
            CallWithRetry(client => client.CheckSmartClientVersionAsync(major, minor, revision, userState));
        }

        public System.IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState));
        }

        public ISmartClientVersion EndCheckSmartClientVersion(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndCheckSmartClientVersion(asyncResult));
        }
        #endregion

        #region EventTrigger Method
        
        /// <summary>
        /// Void operation, so the non-generic CallWithRetry is used. After a CommunicationException
        /// or ObjectDisposedException the trigger is sent a second time on a fresh connection.
        /// </summary>
        public void EventTrigger(string token, System.Guid eventId)
        {
            CallWithRetry(client => client.EventTrigger(token, eventId));
        }

        public void EventTriggerAsync(string token, System.Guid eventId)
        {
            CallWithRetry(client => client.EventTriggerAsync(token, eventId));
        }

        public void EventTriggerAsync(string token, System.Guid eventId, Object userState)
        {
            CallWithRetry(client => client.EventTriggerAsync(token, eventId, userState));
        }

        public System.IAsyncResult BeginEventTrigger(string token, System.Guid eventId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginEventTrigger(token, eventId, callback, asyncState));
        }

        /// <summary>
        /// Returns nothing. Under the Begin/End pattern, End is the point where a failure of the
        /// operation surfaces to the caller.
        /// </summary>
        public void EndEventTrigger(System.IAsyncResult asyncResult)
        {
            CallWithRetry(client => client.EndEventTrigger(asyncResult));
        }
        #endregion

        #region EventTriggerWithMetadata Method
        
        /// <summary>
        /// The as-cast succeeds only when the array's runtime type is the proxy's KeyValue[], such
        /// as the array Create(KeyValue[]) returns. For any other IKeyValue[] the cast yields null,
        /// and null is what the proxy receives as metadata.
        /// </summary>
        public void EventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata)
        {
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(client => client.EventTriggerWithMetadata(token, eventId, data));
        }

        /// <summary>
        /// Same cast rule as the synchronous form. The outcome arrives through
        /// EventTriggerWithMetadataCompleted.
        /// </summary>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata)
        {
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(client => client.EventTriggerWithMetadataAsync(token, eventId, data));
        }

        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata, Object userState)
        {
            KeyValue[] data = metadata as KeyValue[];

            CallWithRetry(client => client.EventTriggerWithMetadataAsync(token, eventId, data, userState));
        }

        /// <summary>
        /// The cast happens before the retry wrapper, so a repeated Begin after a reconnect sends
        /// the same array.
        /// </summary>
        public System.IAsyncResult BeginEventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata, System.AsyncCallback callback, object asyncState)
        {
            KeyValue[] data = metadata as KeyValue[];

            return CallWithRetry(client => client.BeginEventTriggerWithMetadata(token, eventId, data, callback, asyncState));
        }

        public void EndEventTriggerWithMetadata(System.IAsyncResult asyncResult)
        {
            CallWithRetry(client => client.EndEventTriggerWithMetadata(asyncResult));
        }
        #endregion

        #region GetClientProfile Method
        
        /// <summary>
        /// token and withSetting pass through unchanged, and the proxy's result is returned as
        /// IClientProfile.
        /// </summary>
        public IClientProfile GetClientProfile(string token, bool withSetting)
        {
            return CallWithRetry(client => client.GetClientProfile(token, withSetting));
        }

        public void GetClientProfileAsync(string token, bool withSetting)
        {
            CallWithRetry(client => client.GetClientProfileAsync(token, withSetting));
        }

        public void GetClientProfileAsync(string token, bool withSetting, Object userState)
        {
            CallWithRetry(client => client.GetClientProfileAsync(token, withSetting, userState));
        }

        public System.IAsyncResult BeginGetClientProfile(string token, bool withSetting, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetClientProfile(token, withSetting, callback, asyncState));
        }

        public IClientProfile EndGetClientProfile(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetClientProfile(asyncResult));
        }
        #endregion

        #region GetConfiguration Method
        
        /// <summary>
        /// Needs only the token. The proxy result is returned typed as IConfigurationInfo without
        /// copying.
        /// </summary>
        public IConfigurationInfo GetConfiguration(string token)
        {
            return CallWithRetry(client => client.GetConfiguration(token));
        }

        public void GetConfigurationAsync(string token)
        {
            CallWithRetry(client => client.GetConfigurationAsync(token));
        }

        public void GetConfigurationAsync(string token, Object userState)
        {
            CallWithRetry(client => client.GetConfigurationAsync(token, userState));
        }

        public System.IAsyncResult BeginGetConfiguration(string token, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetConfiguration(token, callback, asyncState));
        }

        public IConfigurationInfo EndGetConfiguration(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetConfiguration(asyncResult));
        }
        #endregion

        #region GetCustomSettingDataGlobal Method
        
        /// <summary>
        /// The global and user variants below differ only in which proxy operation they reach. Both
        /// take the token and the setting's Guid and return ICustomSetting.
        /// </summary>
        public ICustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataGlobal(token, customSettingId));
        }

        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId)
        {
            CallWithRetry(client => client.GetCustomSettingDataGlobalAsync(token, customSettingId));
        }

        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, Object userState)
        {
            CallWithRetry(client => client.GetCustomSettingDataGlobalAsync(token, customSettingId, userState));
        }

        public System.IAsyncResult BeginGetCustomSettingDataGlobal(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState));
        }

        public ICustomSetting EndGetCustomSettingDataGlobal(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetCustomSettingDataGlobal(asyncResult));
        }
        #endregion

        #region GetCustomSettingDataUser Method
        
        /// <summary>
        /// User-scoped counterpart of GetCustomSettingDataGlobal, with the same arguments and the
        /// same retry behaviour.
        /// </summary>
        public ICustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId)
        {
            return CallWithRetry(client => client.GetCustomSettingDataUser(token, customSettingId));
        }

        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId)
        {
            CallWithRetry(client => client.GetCustomSettingDataUserAsync(token, customSettingId));
        }

        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId, Object userState)
        {
            CallWithRetry(client => client.GetCustomSettingDataUserAsync(token, customSettingId, userState));
        }

        public System.IAsyncResult BeginGetCustomSettingDataUser(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState));
        }

        public ICustomSetting EndGetCustomSettingDataUser(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetCustomSettingDataUser(asyncResult));
        }
        #endregion

        #region GetProductInfo Method
        
        /// <summary>
        /// Takes no arguments, so it needs only Url and Credentials to be set. The first such call
        /// still pays for Connect.
        /// </summary>
        public IProductInfo GetProductInfo()
        {
            return CallWithRetry(client => client.GetProductInfo());
        }

        public void GetProductInfoAsync()
        {
            CallWithRetry(client => client.GetProductInfoAsync());
        }

        public void GetProductInfoAsync(Object userState)
        {
            CallWithRetry(client => client.GetProductInfoAsync(userState));
        }

        public System.IAsyncResult BeginGetProductInfo(System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetProductInfo(callback, asyncState));
        }

        public IProductInfo EndGetProductInfo(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetProductInfo(asyncResult));
        }
        #endregion

        #region GetServerVersion Method
        
        /// <summary>
        /// Returns the server's version string exactly as the proxy gives it.
        /// </summary>
        public string GetServerVersion()
        {
            return CallWithRetry(client => client.GetServerVersion());
        }

        public void GetServerVersionAsync()
        {
            CallWithRetry(client => client.GetServerVersionAsync());
        }

        public void GetServerVersionAsync(Object userState)
        {
            CallWithRetry(client => client.GetServerVersionAsync(userState));
        }

        public System.IAsyncResult BeginGetServerVersion(System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetServerVersion(callback, asyncState));
        }

        public string EndGetServerVersion(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetServerVersion(asyncResult));
        }
        #endregion

        #region GetSmartClientVersion Method
        
        /// <summary>
        /// Parameterless counterpart of CheckSmartClientVersion, returning ISmartClientVersion.
        /// </summary>
        public ISmartClientVersion GetSmartClientVersion()
        {
            return CallWithRetry(client => client.GetSmartClientVersion());
        }

        public void GetSmartClientVersionAsync()
        {
            CallWithRetry(client => client.GetSmartClientVersionAsync());
        }

        public void GetSmartClientVersionAsync(Object userState)
        {
            CallWithRetry(client => client.GetSmartClientVersionAsync(userState));
        }

        public System.IAsyncResult BeginGetSmartClientVersion(System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetSmartClientVersion(callback, asyncState));
        }

        public ISmartClientVersion EndGetSmartClientVersion(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetSmartClientVersion(asyncResult));
        }
        #endregion

        #region GetUserInfo Method
        
        /// <summary>
        /// Token-only query, returning the proxy's result as IUserInfo.
        /// </summary>
        public IUserInfo GetUserInfo(string token)
        {
            return CallWithRetry(client => client.GetUserInfo(token));
        }

        public void GetUserInfoAsync(string token)
        {
            CallWithRetry(client => client.GetUserInfoAsync(token));
        }

        public void GetUserInfoAsync(string token, Object userState)
        {
            CallWithRetry(client => client.GetUserInfoAsync(token, userState));
        }

        public System.IAsyncResult BeginGetUserInfo(string token, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetUserInfo(token, callback, asyncState));
        }

        public IUserInfo EndGetUserInfo(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetUserInfo(asyncResult));
        }
        #endregion

        #region GetVersion Method
        
        /// <summary>
        /// Returns an int. If both attempts inside CallWithRetry fail, the exception propagates; no
        /// default 0 is returned.
        /// </summary>
        public int GetVersion()
        {
            return CallWithRetry(client => client.GetVersion());
        }

        public void GetVersionAsync()
        {
            CallWithRetry(client => client.GetVersionAsync());
        }

        public void GetVersionAsync(Object userState)
        {
            CallWithRetry(client => client.GetVersionAsync(userState));
        }

        public System.IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetVersion(callback, asyncState));
        }

        public int EndGetVersion(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetVersion(asyncResult));
        }
        #endregion

        #region GetViewGroupData Method
        
        /// <summary>
        /// Fetches one view group by Guid. Unlike SetViewGroupData, no conversion happens on the
        /// way in or out.
        /// </summary>
        public IViewGroup GetViewGroupData(string token, System.Guid viewGroupId)
        {
            return CallWithRetry(client => client.GetViewGroupData(token, viewGroupId));
        }

        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId)
        {
            CallWithRetry(client => client.GetViewGroupDataAsync(token, viewGroupId));
        }

        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId, Object userState)
        {
            CallWithRetry(client => client.GetViewGroupDataAsync(token, viewGroupId, userState));
        }

        public System.IAsyncResult BeginGetViewGroupData(string token, System.Guid viewGroupId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetViewGroupData(token, viewGroupId, callback, asyncState));
        }

        public IViewGroup EndGetViewGroupData(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetViewGroupData(asyncResult));
        }
        #endregion

        #region GetViewGroups Method
        
        /// <summary>
        /// Returns the proxy's array typed as IViewGroupInfo[].
        /// </summary>
        public IViewGroupInfo[] GetViewGroups(string token)
        {
            return CallWithRetry(client => client.GetViewGroups(token));
        }

        public void GetViewGroupsAsync(string token)
        {
            CallWithRetry(client => client.GetViewGroupsAsync(token));
        }

        public void GetViewGroupsAsync(string token, Object userState)
        {
            CallWithRetry(client => client.GetViewGroupsAsync(token, userState));
        }

        public System.IAsyncResult BeginGetViewGroups(string token, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetViewGroups(token, callback, asyncState));
        }

        public IViewGroupInfo[] EndGetViewGroups(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndGetViewGroups(asyncResult));
        }
        #endregion

        #region GetVmoServicesList Method
        
        /// <summary>
        /// The proxy returns System.Collections.DictionaryEntry values, and ConvertDictionaryEntry
        /// copies each Key and Value into the proxy's DictionaryEntry class before returning them
        /// as IDictionaryEntry[]. The conversion runs once, outside the retry, on whichever attempt
        /// succeeded.
        /// </summary>
        public IDictionaryEntry[] GetVmoServicesList()
        {
            return ConvertDictionaryEntry(CallWithRetry(client => client.GetVmoServicesList()));
        }

        /// <summary>
        /// No value is returned here, so no conversion takes place. Subscribers to
        /// GetVmoServicesListCompleted get the proxy's args as raised.
        /// </summary>
        public void GetVmoServicesListAsync()
        {
            CallWithRetry(client => client.GetVmoServicesListAsync());
        }

        public void GetVmoServicesListAsync(Object userState)
        {
            CallWithRetry(client => client.GetVmoServicesListAsync(userState));
        }

        public System.IAsyncResult BeginGetVmoServicesList(System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginGetVmoServicesList(callback, asyncState));
        }

        /// <summary>
        /// Applies the same conversion as the synchronous form, so both paths return the same
        /// element type.
        /// </summary>
        public IDictionaryEntry[] EndGetVmoServicesList(System.IAsyncResult asyncResult)
        {
            return ConvertDictionaryEntry(CallWithRetry(client => client.EndGetVmoServicesList(asyncResult)));
        }
        #endregion

        #region Login Method
        
        /// <summary>
        /// instanceId and currentToken pass through unchanged, and the returned ILoginInfo is the
        /// proxy's object. A CommunicationException on the first attempt leads to one more login
        /// attempt on a new connection.
        /// </summary>
        public ILoginInfo Login(System.Guid instanceId, string currentToken)
        {
            return CallWithRetry(client => client.Login(instanceId, currentToken));
        }

        public void LoginAsync(System.Guid instanceId, string currentToken)
        {
            CallWithRetry(client => client.LoginAsync(instanceId, currentToken));
        }

        public void LoginAsync(System.Guid instanceId, string currentToken, Object userState)
        {
            CallWithRetry(client => client.LoginAsync(instanceId, currentToken, userState));
        }

        public System.IAsyncResult BeginLogin(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginLogin(instanceId, currentToken, callback, asyncState));
        }

        public ILoginInfo EndLogin(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndLogin(asyncResult));
        }
        #endregion

        #region Logout Method
        
        /// <summary>
        /// Void call with the same arguments as Login. A repeat after a connection failure sends
        /// the logout a second time.
        /// </summary>
        public void Logout(System.Guid instanceId, string currentToken)
        {
            CallWithRetry(client => client.Logout(instanceId, currentToken));
        }

        public void LogoutAsync(System.Guid instanceId, string currentToken)
        {
            CallWithRetry(client => client.LogoutAsync(instanceId, currentToken));
        }

        public void LogoutAsync(System.Guid instanceId, string currentToken, Object userState)
        {
            CallWithRetry(client => client.LogoutAsync(instanceId, currentToken, userState));
        }

        public System.IAsyncResult BeginLogout(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginLogout(instanceId, currentToken, callback, asyncState));
        }

        public void EndLogout(System.IAsyncResult asyncResult)
        {
            CallWithRetry(client => client.EndLogout(asyncResult));
        }
        #endregion

        #region MatrixMonitorActivateCamera Method
        
        /// <summary>
        /// Sends both Guids unchanged. The operation returns nothing, so failures show only as
        /// exceptions, or as Error in the completion args for the Async forms.
        /// </summary>
        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId)
        {
            CallWithRetry(client => client.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId));
        }

        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId)
        {
            CallWithRetry(client => client.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId));
        }

        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId, Object userState)
        {
            CallWithRetry(client => client.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId, userState));
        }

        public System.IAsyncResult BeginMatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginMatrixMonitorActivateCamera(token, matrixMonitorId, deviceId, callback, asyncState));
        }

        public void EndMatrixMonitorActivateCamera(System.IAsyncResult asyncResult)
        {
            CallWithRetry(client => client.EndMatrixMonitorActivateCamera(asyncResult));
        }
        #endregion

        #region QueryChanges Method
        
        /// <summary>
        /// changesFrom goes through as given, and no DateTimeKind conversion is made here. The
        /// proxy's array is returned as IChange[].
        /// </summary>
        public IChange[] QueryChanges(string token, System.DateTime changesFrom)
        {
            return CallWithRetry(client => client.QueryChanges(token, changesFrom));
        }

        public void QueryChangesAsync(string token, System.DateTime changesFrom)
        {
            CallWithRetry(client => client.QueryChangesAsync(token, changesFrom));
        }

        public void QueryChangesAsync(string token, System.DateTime changesFrom, Object userState)
        {
            CallWithRetry(client => client.QueryChangesAsync(token, changesFrom, userState));
        }

        public System.IAsyncResult BeginQueryChanges(string token, System.DateTime changesFrom, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginQueryChanges(token, changesFrom, callback, asyncState));
        }

        public IChange[] EndQueryChanges(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndQueryChanges(asyncResult));
        }
        #endregion

        #region QueryRecorderInfo Method
        
        /// <summary>
        /// The QueryRecorderInfo forms go through CallWithRetry, so they connect on demand and
        /// reconnect like the other operations.
        /// </summary>
        public IRecorderInfo QueryRecorderInfo(string token, System.Guid recorderId)
        {
            return CallWithRetry(client => client.QueryRecorderInfo(token, recorderId));
        }

        public void QueryRecorderInfoAsync(string token, System.Guid recorderId)
        {
            // The event-based form reports through QueryRecorderInfoCompleted, which this class
            // re-raises.
            CallWithRetry(client => client.QueryRecorderInfoAsync(token, recorderId));
        }

        public void QueryRecorderInfoAsync(string token, System.Guid recorderId, Object userState)
        {
            CallWithRetry(client => client.QueryRecorderInfoAsync(token, recorderId, userState));
        }

        public System.IAsyncResult BeginQueryRecorderInfo(string token, System.Guid recorderId, System.AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginQueryRecorderInfo(token, recorderId, callback, asyncState));
        }

        /// <summary>
        /// The End form goes through CallWithRetry as well.
        /// </summary>
        public IRecorderInfo EndQueryRecorderInfo(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndQueryRecorderInfo(asyncResult));
        }
        #endregion

        #region SetCustomSettingDataGlobal Method
        
        /// <summary>
        /// Downcasts to CustomSettingInternalData, the type Create builds. Any other
        /// ICustomSettingData implementation turns into null before the call.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            // Maps the proxy enum to the SDK enum case by case by name, not by numeric value. A
            // proxy value without a case falls to default and is reported as UnspecifiedError.
            // Example: proxy Success returns SDK Success, and proxy ModifiedError returns SDK
            // ModifiedError.
            switch (CallWithRetry(client => client.SetCustomSettingDataGlobal(token, customSettingId, data, forceOverride)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// The cast rule is the same as for the synchronous form, but no result mapping happens
        /// here. The completion event carries the proxy's enum.
        /// </summary>
        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            CallWithRetry(client => client.SetCustomSettingDataGlobalAsync(token, customSettingId, data, forceOverride));
        }

        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, Object userState)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            CallWithRetry(client => client.SetCustomSettingDataGlobalAsync(token, customSettingId, data, forceOverride, userState));
        }

        /// <summary>
        /// The cast happens before CallWithRetry, so a retried Begin sends the same converted
        /// object.
        /// </summary>
        public System.IAsyncResult BeginSetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            return CallWithRetry(client => client.BeginSetCustomSettingDataGlobal(token, customSettingId, data, forceOverride, callback, asyncState));
        }

        /// <summary>
        /// Applies the same name-based mapping as SetCustomSettingDataGlobal to the result that End
        /// delivers.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetCustomSettingResultType EndSetCustomSettingDataGlobal(System.IAsyncResult asyncResult)
        {
            switch (CallWithRetry(client => client.EndSetCustomSettingDataGlobal(asyncResult)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
            }
        }
        #endregion

        #region SetCustomSettingDataUser Method
        
        /// <summary>
        /// User-scoped twin of SetCustomSettingDataGlobal, with the same downcast and the same
        /// mapping, where unknown values become UnspecifiedError.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            switch (CallWithRetry(client => client.SetCustomSettingDataUser(token, customSettingId, data, forceOverride)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
            }
        }

        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            CallWithRetry(client => client.SetCustomSettingDataUserAsync(token, customSettingId, data, forceOverride));
        }

        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, Object userState)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            CallWithRetry(client => client.SetCustomSettingDataUserAsync(token, customSettingId, data, forceOverride, userState));
        }

        public System.IAsyncResult BeginSetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            CustomSettingInternalData data = customSettingData as CustomSettingInternalData;

            return CallWithRetry(client => client.BeginSetCustomSettingDataUser(token, customSettingId, data, forceOverride, callback, asyncState));
        }

        /// <summary>
        /// Same mapping as the synchronous user form, applied to the Begin/End result.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetCustomSettingResultType EndSetCustomSettingDataUser(System.IAsyncResult asyncResult)
        {
            switch (CallWithRetry(client => client.EndSetCustomSettingDataUser(asyncResult)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetCustomSettingResultType.UnspecifiedError;
            }
        }
        #endregion

        #region SetViewGroupData Method
        
        /// <summary>
        /// Downcasts to ViewGroupInternalData, which Create(ViewGroupData) produces. Any other
        /// IViewGroupData becomes null before the call.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            ViewGroupInternalData data = viewGroupdata as ViewGroupInternalData;

            // Adds a ReadOnlyError case to the mapping used for custom settings. Anything
            // unmatched still becomes UnspecifiedError.
            switch (CallWithRetry(client => client.SetViewGroupData(token, viewGroupId, data)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.ReadOnlyError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Returns nothing. The proxy's result arrives unmapped through SetViewGroupDataCompleted.
        /// </summary>
        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            ViewGroupInternalData data = viewGroupdata as ViewGroupInternalData;

            CallWithRetry(client => client.SetViewGroupDataAsync(token, viewGroupId, data));
        }

        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata, Object userState)
        {
            ViewGroupInternalData data = viewGroupdata as ViewGroupInternalData;

            CallWithRetry(client => client.SetViewGroupDataAsync(token, viewGroupId, data, userState));
        }

        public System.IAsyncResult BeginSetViewGroupData(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata, System.AsyncCallback callback, object asyncState)
        {
            ViewGroupInternalData data = viewGroupdata as ViewGroupInternalData;

            return CallWithRetry(client => client.BeginSetViewGroupData(token, viewGroupId, data, callback, asyncState));
        }

        /// <summary>
        /// Maps the End result with the same four cases plus the default as the synchronous form.
        /// </summary>
        public VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType EndSetViewGroupData(System.IAsyncResult asyncResult)
        {
            switch (CallWithRetry(client => client.EndSetViewGroupData(asyncResult)))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.ReadOnlyError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.UnspecifiedError;
                default:
                    return VideoOS.Platform.SDK.Svc.SetViewGroupDataResultType.UnspecifiedError;
            }
        }
        #endregion

        #region BookmarkCreate Method

        /// <summary>
        /// The three timestamps go through as separate DateTime values. No check on the order of
        /// timeBegin, timeTrigged and timeEnd is made here, so any validation is left to the
        /// server.
        /// </summary>
        public IBookmark BookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Event-based start. The created bookmark reaches subscribers through
        /// BookmarkCreateCompleted.
        /// </summary>
        public void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header, string description)
        {
            CallWithRetry(client => client.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        public void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header, string description, Object userState)
        {
            CallWithRetry(client => client.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState));
        }

        public System.IAsyncResult BeginBookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header, string description, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginBookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState));
        }

        public IBookmark EndBookmarkCreate(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkCreate(asyncResult));
        }

        #endregion

        #region BookmarkDelete Method

        /// <summary>
        /// Void delete by bookmark Guid. A repeat after a connection failure asks the server to
        /// delete the same Guid again.
        /// </summary>
        public void BookmarkDelete(string token, Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkDelete(token, bookmarkId));
        }

        public void BookmarkDeleteAsync(string token, Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkDeleteAsync(token, bookmarkId));
        }

        public void BookmarkDeleteAsync(string token, Guid bookmarkId, Object userState)
        {
            CallWithRetry(client => client.BookmarkDeleteAsync(token, bookmarkId, userState));
        }

        public System.IAsyncResult BeginBookmarkDelete(string token, Guid bookmarkId, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginBookmarkDelete(token, bookmarkId, callback, asyncState));
        }

        public void EndBookmarkDelete(System.IAsyncResult asyncResult)
        {
            CallWithRetry(client => client.EndBookmarkDelete(asyncResult));
        }

        #endregion

        #region BookmarkGet Method

        /// <summary>
        /// Fetches one bookmark by Guid and returns the proxy's object as IBookmark.
        /// </summary>
        public IBookmark BookmarkGet(string token, Guid bookmarkId)
        {
            return CallWithRetry(client => client.BookmarkGet(token, bookmarkId));
        }

        public void BookmarkGetAsync(string token, Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkGetAsync(token, bookmarkId));
        }

        public void BookmarkGetAsync(string token, Guid bookmarkId, Object userState)
        {
            CallWithRetry(client => client.BookmarkGetAsync(token, bookmarkId, userState));
        }

        public System.IAsyncResult BeginBookmarkGet(string token, Guid bookmarkId, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginBookmarkGet(token, bookmarkId, callback, asyncState));
        }

        public IBookmark EndBookmarkGet(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkGet(asyncResult));
        }

        #endregion

        #region BookmarkGetNewReference Method

        /// <summary>
        /// deviceId and the live flag pass through unchanged, and the result is returned as
        /// IBookmarkReference.
        /// </summary>
        public IBookmarkReference BookmarkGetNewReference(string token, Guid deviceId, bool live)
        {
            return CallWithRetry(client => client.BookmarkGetNewReference(token, deviceId, live));
        }

        public void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live)
        {
            CallWithRetry(client => client.BookmarkGetNewReferenceAsync(token, deviceId, live));
        }

        public void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live, Object userState)
        {
            CallWithRetry(client => client.BookmarkGetNewReferenceAsync(token, deviceId, live, userState));
        }

        public System.IAsyncResult BeginBookmarkGetNewReference(string token, Guid deviceId, bool live, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginBookmarkGetNewReference(token, deviceId, live, callback, asyncState));
        }

        public IBookmarkReference EndBookmarkGetNewReference(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkGetNewReference(asyncResult));
        }

        #endregion

        #region BookmarkSearchFromBookmark Method

        /// <summary>
        /// Builds a proxy TimeDuration from timeLimit and maps each device type through
        /// ConvertMediaType into a new array of the same length. Example: [Microphone, Speaker]
        /// becomes proxy [Microphone, Speaker], and a value with no case becomes Camera. A null
        /// timeLimit or deviceTypes throws here, while optDeviceIds, optUsers and optSearchStr pass
        /// through untouched, nulls included.
        /// </summary>
        public IBookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            // Conversion finishes before CallWithRetry, so a retried call sends the same converted
            // arguments.
            return CallWithRetry(client => client.BookmarkSearchFromBookmark(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr));
        }

        /// <summary>
        /// Same preparation as the synchronous form. The results come back through
        /// BookmarkSearchFromBookmarkCompleted.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, 
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            CallWithRetry(client => client.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr));
        }

        public void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, Object userState)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            CallWithRetry(client => client.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, userState));
        }

        /// <summary>
        /// Begin form with identical argument conversion. The IAsyncResult must go to
        /// EndBookmarkSearchFromBookmark.
        /// </summary>
        public System.IAsyncResult BeginBookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, AsyncCallback callback, object asyncState)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            return CallWithRetry(client => client.BeginBookmarkSearchFromBookmark(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState));
        }

        public IBookmark[] EndBookmarkSearchFromBookmark(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkSearchFromBookmark(asyncResult));
        }

        #endregion

        #region BookmarkSearchTime Method

        /// <summary>
        /// Same conversion as BookmarkSearchFromBookmark, but the search is anchored at a point in
        /// time rather than at an existing bookmark.
        /// </summary>
        public IBookmark[] BookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            return CallWithRetry(client => client.BookmarkSearchTime(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr));
        }

        /// <summary>
        /// Event-based start with the same conversions. Results arrive through
        /// BookmarkSearchTimeCompleted.
        /// </summary>
        public void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            CallWithRetry(client => client.BookmarkSearchTimeAsync(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr));
        }

        public void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, Object userState)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            CallWithRetry(client => client.BookmarkSearchTimeAsync(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, userState));
        }

        /// <summary>
        /// Begin form. The conversions are repeated here, so the four variants must stay in step if
        /// the mapping changes.
        /// </summary>
        public System.IAsyncResult BeginBookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit,
            VideoOS.Platform.SDK.Svc.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, AsyncCallback callback, object asyncState)
        {
            var data = new TimeDuration { MicroSeconds = timeLimit.MicroSeconds };
            var mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                mediaTypes[i] = ConvertMediaType(deviceTypes[i]);
            }
            return CallWithRetry(client => client.BeginBookmarkSearchTime(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState));
        }

        public IBookmark[] EndBookmarkSearchTime(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkSearchTime(asyncResult));
        }

        #endregion

        #region BookmarkUpdate Method

        /// <summary>
        /// Passes the bookmark Guid together with the full set of new field values, so an update
        /// sends every field rather than a partial change.
        /// </summary>
        public System.IAsyncResult BeginBookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged,
            DateTime timeEnd, string reference, string header, string description, AsyncCallback callback, object asyncState)
        {
            return CallWithRetry(client => client.BeginBookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference,
                header, description, callback, asyncState));
        }

        /// <summary>
        /// Synchronous update returning the proxy's IBookmark. It takes the same arguments as the
        /// Begin form above.
        /// </summary>
        public IBookmark BookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged,
            DateTime timeEnd, string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Starts the update in the event-based form. The outcome arrives through
        /// BookmarkUpdateCompleted.
        /// </summary>
        public void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged,
            DateTime timeEnd, string reference, string header, string description)
        {
            CallWithRetry(client => client.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        public void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged,
            DateTime timeEnd, string reference, string header, string description, Object userState)
        {
            CallWithRetry(client => client.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState));
        }

        public IBookmark EndBookmarkUpdate(System.IAsyncResult asyncResult)
        {
            return CallWithRetry(client => client.EndBookmarkUpdate(asyncResult));
        }
        #endregion
        #region Preset
        public IPresetInfo[] GetPresets(string token, System.Guid deviceId)
        {
            return null;
        }

        public void GetPresetsAsync(string token, System.Guid deviceId)
        {
        }

        public void GetPresetsAsync(string token, System.Guid deviceId, object userState)
        {
        }

        public System.IAsyncResult BeginGetPresets(string token, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public System.IAsyncResult BeginCreatePreset(string token, System.Guid deviceId, string name,
            System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public IPresetInfo[] EndGetPresets(System.IAsyncResult asyncResult)
        {
            return null;
        }

        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids)
        {
        }

        public void OrderPresetsAsync(string token,System.Guid deviceId, System.Guid[] ids)
        {
        }

        public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState)
        {
        }

        public System.IAsyncResult BeginOrderPresets(string token,System.Guid deviceId, System.Guid[] ids, System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public void EndOrderPresets(System.IAsyncResult asyncResult)
        {
        }

        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName)
        {
        }

        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName)
        {
        }

        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState)
        {
        }

        public System.IAsyncResult BeginUpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName,
            System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public void EndUpdatePresetName(System.IAsyncResult asyncResult)
        {
        }

        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId)
        {
        }

        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId)
        {
        }

        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState)
        {
        }

        public System.IAsyncResult BeginUpdatePresetPosition(string token, System.Guid id, System.Guid deviceId,
            System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public void EndUpdatePresetPosition(System.IAsyncResult asyncResult)
        {
        }

        public System.Guid CreatePreset(string token, System.Guid deviceId, string name)
        {
            return System.Guid.Empty;
        }

        public void CreatePresetAsync(string token, System.Guid deviceId, string name)
        {
        }

        public void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState)
        {
        }

        public System.Guid EndCreatePreset(System.IAsyncResult asyncResult)
        {
            return System.Guid.Empty;
        }

        public void DeletePreset(string token, System.Guid id, System.Guid deviceId)
        {
        }

        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId)
        {
        }

        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId,  object userState)
        {
        }

        public System.IAsyncResult BeginDeletePreset(string token, System.Guid id, System.Guid deviceId,
            System.AsyncCallback callback, object asyncState)
        {
            return null;
        }

        public void EndDeletePreset(System.IAsyncResult asyncResult)
        {
        }


        #endregion
        #endregion

        #region Supporting methods and fields
        
        /// <summary>
        /// Builds and opens a new client and then attaches the event forwarders, replacing whatever
        /// _serverCommandService held. Callers run CloseConnection first on the retry path, so the
        /// old client is detached and discarded before this runs.
        /// </summary>
        private void Connect()
        {
            // Goes through UriBuilder, so a host string without a scheme still produces an
            // absolute http Uri. An unparsable Url throws UriFormatException here, before any
            // client is created.
            Uri url = new UriBuilder(Url).Uri;

            // ServiceApiSvcHelper.GetBinding picks the binding from Credentials and the url. The
            // endpoint carries an SPN identity of host/localhost, which WCF uses when the binding
            // authenticates the service, and an empty AddressHeader array, so no extra headers are
            // added.
            _serverCommandService = new ServerCommandServiceClient(ServiceApiSvcHelper.GetBinding(Credentials, url), 
                new System.ServiceModel.EndpointAddress(url, EndpointIdentity.CreateSpnIdentity("host/localhost"), new AddressHeader[0]));

            // Credentials are applied before Open. Client credentials cannot be changed once a WCF
            // client is opened, so moving this line after Open would fail.
            ServiceApiSvcHelper.SetCredentials(_serverCommandService.ClientCredentials, Credentials, url);

            // If Open throws, the field already points at the unopened client, so a following
            // CloseConnection can still reach it and close or abort it.
            _serverCommandService.Open();

            // The forwarders are attached only after a successful Open, so a client that failed to
            // open never has them wired.
            SetupEventlisteners();
        }

        /// <summary>
        /// Being virtual, a subclass can override it, and Dispose and CallWithRetry then call the
        /// override. The forwarders are detached before closing, so completions the old client
        /// raises later do not reach this object's subscribers.
        /// </summary>
        protected internal virtual void CloseConnection()
        {
            try
            {
                ShutdownEventlisteners();
                if (_serverCommandService != null)
                {
                    // Close is a graceful shutdown and can throw, for example when the channel has
                    // faulted, which sends control to the catch.
                    _serverCommandService.Close();
                }
            }
            catch
            {
                // Abort drops the channel immediately without the graceful exchange. It is the
                // fallback when either detaching or closing failed.
                _serverCommandService.Abort();
            }

            // Nulled on every path, including after Abort. This makes the next CallWithRetry
            // connect afresh, and a second CloseConnection does nothing.
            _serverCommandService = null;
        }

        /// <summary>
        /// Expects a freshly created, non-null client. Its 31 subscriptions must match
        /// ShutdownEventlisteners entry for entry; a forwarder added here but not removed there
        /// stays attached to a discarded client.
        /// </summary>
        private void SetupEventlisteners()
        {
            _serverCommandService.AlertsGetAroundWithSpanCompleted += AlertsGetAroundWithSpanCompletedEventHandler;
            _serverCommandService.CheckSmartClientVersionCompleted += CheckSmartClientVersionCompletedEventHandler;
            _serverCommandService.EventTriggerCompleted += EventTriggerCompletedEventHandler;
            _serverCommandService.EventTriggerWithMetadataCompleted += EventTriggerWithMetadataCompletedEventHandler;
            _serverCommandService.GetClientProfileCompleted += GetClientProfileCompletedEventHandler;
            _serverCommandService.GetConfigurationCompleted += GetConfigurationCompletedEventHandler;
            _serverCommandService.GetCustomSettingDataGlobalCompleted += GetCustomSettingDataGlobalCompletedEventHandler;
            _serverCommandService.GetCustomSettingDataUserCompleted += GetCustomSettingDataUserCompletedEventHandler;
            _serverCommandService.GetProductInfoCompleted += GetProductInfoCompletedEventHandler;
            _serverCommandService.GetServerVersionCompleted += GetServerVersionCompletedEventHandler;
            _serverCommandService.GetSmartClientVersionCompleted += GetSmartClientVersionCompletedEventHandler;
            _serverCommandService.GetUserInfoCompleted += GetUserInfoCompletedEventHandler;
            _serverCommandService.GetVersionCompleted += GetVersionCompletedEventHandler;
            _serverCommandService.GetViewGroupDataCompleted += GetViewGroupDataCompletedEventHandler;
            _serverCommandService.GetViewGroupsCompleted += GetViewGroupsCompletedEventHandler;
            _serverCommandService.GetVmoServicesListCompleted += GetVmoServicesListCompletedEventHandler;
            _serverCommandService.LoginCompleted += LoginCompletedEventHandler;
            _serverCommandService.LogoutCompleted += LogoutCompletedEventHandler;
            _serverCommandService.MatrixMonitorActivateCameraCompleted += MatrixMonitorActivateCameraCompletedEventHandler;
            _serverCommandService.QueryChangesCompleted += QueryChangesCompletedEventHandler;
            _serverCommandService.QueryRecorderInfoCompleted += QueryRecorderInfoCompletedEventHandler;
            _serverCommandService.SetCustomSettingDataGlobalCompleted += SetCustomSettingDataGlobalCompletedEventHandler;
            _serverCommandService.SetCustomSettingDataUserCompleted += SetCustomSettingDataUserCompletedEventHandler;
            _serverCommandService.SetViewGroupDataCompleted += SetViewGroupDataCompletedEventHandler;
            _serverCommandService.BookmarkCreateCompleted += BookmarkCreateCompletedEventHandler;
            _serverCommandService.BookmarkUpdateCompleted += BookmarkUpdateCompletedEventHandler;
            _serverCommandService.BookmarkSearchTimeCompleted += BookmarkSearchTimeCompletedEventHandler;
            _serverCommandService.BookmarkSearchFromBookmarkCompleted += BookmarkSearchFromBookmarkCompletedEventHandler;
            _serverCommandService.BookmarkGetNewReferenceCompleted += BookmarkGetNewReferenceCompletedEventHandler;
            _serverCommandService.BookmarkDeleteCompleted += BookmarkDeleteCompletedEventHandler;
            _serverCommandService.BookmarkGetCompleted += BookmarkGetCompletedEventHandler;
        }

        /// <summary>
        /// The null guard lets CloseConnection run safely when no connection was ever made. It
        /// removes exactly the 31 forwarders that SetupEventlisteners added.
        /// </summary>
        private void ShutdownEventlisteners()
        {
            if (_serverCommandService != null)
            {
                _serverCommandService.AlertsGetAroundWithSpanCompleted -= AlertsGetAroundWithSpanCompletedEventHandler;
                _serverCommandService.CheckSmartClientVersionCompleted -= CheckSmartClientVersionCompletedEventHandler;
                _serverCommandService.EventTriggerCompleted -= EventTriggerCompletedEventHandler;
                _serverCommandService.EventTriggerWithMetadataCompleted -= EventTriggerWithMetadataCompletedEventHandler;
                _serverCommandService.GetClientProfileCompleted -= GetClientProfileCompletedEventHandler;
                _serverCommandService.GetConfigurationCompleted -= GetConfigurationCompletedEventHandler;
                _serverCommandService.GetCustomSettingDataGlobalCompleted -= GetCustomSettingDataGlobalCompletedEventHandler;
                _serverCommandService.GetCustomSettingDataUserCompleted -= GetCustomSettingDataUserCompletedEventHandler;
                _serverCommandService.GetProductInfoCompleted -= GetProductInfoCompletedEventHandler;
                _serverCommandService.GetServerVersionCompleted -= GetServerVersionCompletedEventHandler;
                _serverCommandService.GetSmartClientVersionCompleted -= GetSmartClientVersionCompletedEventHandler;
                _serverCommandService.GetUserInfoCompleted -= GetUserInfoCompletedEventHandler;
                _serverCommandService.GetVersionCompleted -= GetVersionCompletedEventHandler;
                _serverCommandService.GetViewGroupDataCompleted -= GetViewGroupDataCompletedEventHandler;
                _serverCommandService.GetViewGroupsCompleted -= GetViewGroupsCompletedEventHandler;
                _serverCommandService.GetVmoServicesListCompleted -= GetVmoServicesListCompletedEventHandler;
                _serverCommandService.LoginCompleted -= LoginCompletedEventHandler;
                _serverCommandService.LogoutCompleted -= LogoutCompletedEventHandler;
                _serverCommandService.MatrixMonitorActivateCameraCompleted -= MatrixMonitorActivateCameraCompletedEventHandler;
                _serverCommandService.QueryChangesCompleted -= QueryChangesCompletedEventHandler;
                _serverCommandService.QueryRecorderInfoCompleted -= QueryRecorderInfoCompletedEventHandler;
                _serverCommandService.SetCustomSettingDataGlobalCompleted -= SetCustomSettingDataGlobalCompletedEventHandler;
                _serverCommandService.SetCustomSettingDataUserCompleted -= SetCustomSettingDataUserCompletedEventHandler;
                _serverCommandService.SetViewGroupDataCompleted -= SetViewGroupDataCompletedEventHandler;
                _serverCommandService.BookmarkCreateCompleted -= BookmarkCreateCompletedEventHandler;
                _serverCommandService.BookmarkUpdateCompleted -= BookmarkUpdateCompletedEventHandler;
                _serverCommandService.BookmarkSearchTimeCompleted -= BookmarkSearchTimeCompletedEventHandler;
                _serverCommandService.BookmarkSearchFromBookmarkCompleted -= BookmarkSearchFromBookmarkCompletedEventHandler;
                _serverCommandService.BookmarkGetNewReferenceCompleted -= BookmarkGetNewReferenceCompletedEventHandler;
                _serverCommandService.BookmarkDeleteCompleted -= BookmarkDeleteCompletedEventHandler;
                _serverCommandService.BookmarkGetCompleted -= BookmarkGetCompletedEventHandler;
            }
        }

        /// <summary>
        /// Connects on demand, runs the call, and on failure reconnects and runs it once more. The
        /// second attempt is not protected, so an exception from it leaves this method.
        /// FaultException derives from CommunicationException, so a server-side fault also causes a
        /// reconnect and a repeat. TimeoutException and other types propagate at once.
        /// </summary>
        private void CallWithRetry(Action<ServerCommandServiceClient> call)
        {
            try
            {
                // A null field means there is no connection yet, or CloseConnection or Dispose has
                // run, so the first call after either state opens a new connection here.
                if (_serverCommandService == null)
                {
                    Connect();
                }
                call(_serverCommandService);
            }
            catch (CommunicationException)
            {
                // Drops the old client and its event wiring before building a new one. A
                // CommunicationException thrown by Connect itself inside the try also ends up
                // here.
                CloseConnection();
                Connect();
                call(_serverCommandService);
            }
            catch (ObjectDisposedException)
            {
                // Covers a client object that has already been closed or disposed, and recovers
                // the same way.
                CloseConnection();
                Connect();
                call(_serverCommandService);
            }
        }

        /// <summary>
        /// Returning counterpart with the same rules: one connect on demand, one reconnect and
        /// repeat, and the second failure propagates. The value returned is the successful
        /// attempt's result.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<ServerCommandServiceClient, TResult> call)
        {
            try
            {
                if (_serverCommandService == null)
                {
                    Connect();
                }
                // Reads the field at call time, so the lambda always receives the client that was
                // current when this attempt began.
                return call(_serverCommandService);
            }
            catch (CommunicationException)
            {
                CloseConnection();
                Connect();
                return call(_serverCommandService);
            }
            catch (ObjectDisposedException)
            {
                CloseConnection();
                Connect();
                return call(_serverCommandService);
            }
        }

        /// <summary>
        /// Maps by enum name, not by numeric value. Camera, Microphone and Speaker map to their
        /// namesakes, and any other value falls to default and becomes Camera. Example: Speaker
        /// returns the proxy's Speaker.
        /// </summary>
        private static VideoOS.Common.Proxy.Server.WCF.MediaDeviceType ConvertMediaType(VideoOS.Platform.SDK.Svc.MediaDeviceType type)
        {
            switch (type)
            {
                case VideoOS.Platform.SDK.Svc.MediaDeviceType.Camera:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Camera;
                case VideoOS.Platform.SDK.Svc.MediaDeviceType.Microphone:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Microphone;
                case VideoOS.Platform.SDK.Svc.MediaDeviceType.Speaker:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Speaker;
                default:
                    return VideoOS.Common.Proxy.Server.WCF.MediaDeviceType.Camera;
            }
        }

        /// <summary>
        /// Copies each System.Collections.DictionaryEntry into a new proxy DictionaryEntry with the
        /// same Key and Value, keeping the order. Example: two entries give a two-element array
        /// holding the same pairs, and an empty input gives an empty array. A null input throws at
        /// input.Length.
        /// </summary>
        private static VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[] ConvertDictionaryEntry(System.Collections.DictionaryEntry[] input)
        {
            var result = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                result[i] = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry {Key = input[i].Key, Value = input[i].Value};
            }
            return result;
        }

        #endregion
            
    }
}
