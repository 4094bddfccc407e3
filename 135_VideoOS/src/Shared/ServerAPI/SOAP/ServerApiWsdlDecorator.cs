using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Common.Proxy.Server;
using Proxy = VideoOS.Common.Proxy;

namespace VideoOS.Shared.ServerAPI.SOAP
{
    /// <summary>
    /// Server API interface used for client - server communication
    /// </summary>
    public class ServerApiWsdlDecorator : IServerService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// The proxy that every call and completion event goes through. It is created in the
        /// constructor and set to null by Dispose, so no member may be used after Dispose.
        /// </summary>
        ServerCommandService _serverCommandService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of ServerApiWsdlDecorator
        /// </summary>
        public ServerApiWsdlDecorator()
        {
            // The proxy must exist before SetupEventlisteners runs, because that method subscribes
            // to the proxy's own events.
            _serverCommandService = new ServerCommandService();

            // Subscribes once per instance. Every proxy completion event is relayed through a
            // handler that re-raises it with this decorator as sender.
            SetupEventlisteners();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Url of the underlying server command service
        /// </summary>
        public string Url
        {
            // The address is read from and written to the proxy, so a change here takes effect on
            // the next call the proxy makes.
            get { return _serverCommandService.Url; }
            set { _serverCommandService.Url = value; }
        }

        /// <summary>
        /// Credentials used by the underlying server command service
        /// </summary>
        public System.Net.ICredentials Credentials
        {
            // The credentials are held by the proxy and are sent with every later call.
            get { return _serverCommandService.Credentials; }
            set { _serverCommandService.Credentials = value; }
        }

        #endregion

        #region Members

        #region Cleanup
        /// <summary>
        /// Cleanup method to dispose resources held by the server command service
        /// </summary>
        public void Dispose()
        {
            // The handlers are detached while the proxy still exists; once the field is null
            // below, they can no longer be reached to unsubscribe.
            ShutdownEventlisteners();
            // Releases the proxy's own resources before the reference is dropped.
            _serverCommandService.Dispose();
            _serverCommandService = null;
        }
        #endregion

        #region Convert functions
        /// <summary>
        /// Create CustomSettingData from ServerAPI interface to implementational data
        /// </summary>
        /// <param name="customSetting">CustomSettingData to be created</param>
        /// <returns>ICustomSettingData for the implementation</returns>
        public ICustomSettingData Create(CustomSettingData customSetting)
        {
            // The interface object is copied field by field into a new proxy object. The proxy
            // type is what the Set*CustomSetting* methods expect, since they cast with "as".
            ICustomSettingData retCustomSettingData = new Proxy.Server.CustomSettingData();

            // Only these two fields are copied. A field added to the interface type is lost until
            // it is added here as well.
            retCustomSettingData.CustomSettingDataXml = customSetting.CustomSettingDataXml;
            retCustomSettingData.DataVersion = customSetting.DataVersion;

            return retCustomSettingData;
        }

        /// <summary>
        /// Create ViewGroupData from ServerAPI interface to implementational data
        /// </summary>
        /// <param name="viewGroupData">ViewGroupData to be created</param>
        /// <returns>IViewGroupData for the implementation</returns>
        public IViewGroupData Create(ViewGroupData viewGroupData)
        {
            // Returns a new proxy object with the three fields copied. This is the type
            // SetViewGroupData and its async variants cast their argument to.
            return new Proxy.Server.ViewGroupData()
                {
                    DataVersion = viewGroupData.DataVersion,
                    ViewGroupDataXml = viewGroupData.ViewGroupDataXml,
                    XmlVersion = viewGroupData.XmlVersion
                };
        }

        /// <summary>
        /// Create array of ServerAPI level interface to a matching array of implementational data level
        /// </summary>
        /// <param name="metadata">ServerAPI data</param>
        /// <returns>Implementational data</returns>
        public IKeyValue[] Create(KeyValue[] metadata)
        {
            // The result has the same length and order as the input, and each element is a fresh
            // proxy KeyValue. An empty input gives an empty array.
            Proxy.Server.KeyValue[] retData = new Proxy.Server.KeyValue[metadata.Length];
            // Key and Value are copied per element, so the caller's array is not shared with the
            // proxy array.
            for (int kx=0; kx<metadata.Length; kx++)
            {
                retData[kx] = new Proxy.Server.KeyValue();
                retData[kx].Key = metadata[kx].Key;
                retData[kx].Value = metadata[kx].Value;
            }
            // The array is created as a proxy KeyValue array, so the "as" cast in
            // EventTriggerWithMetadata accepts it.
            return retData;
        }

        /// <summary>
        /// Create RetentionOption from ServerAPI level interface to a matching implementational data object
        /// </summary>
        /// <param name="retentionOption">ServerAPI data</param>
        /// <returns>Implementational data</returns>
        public IRetentionOption Create(RetentionOption retentionOption)
        {
            // Units are copied unchanged; only the type enum needs mapping, because the interface
            // and proxy enums are distinct types.
            Proxy.Server.RetentionOption retentionOptionProxy = new Proxy.Server.RetentionOption();
            retentionOptionProxy.RetentionUnits = retentionOption.RetentionUnits;
            // Each interface enum value is mapped by name, not by numeric value, so the two enums
            // may be ordered differently.
            switch (retentionOption.RetentionOptionType)
            {
                case RetentionOptionType.Days: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Days; break;
                case RetentionOptionType.Indefinite: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Indefinite; break;
                case RetentionOptionType.Months: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Months; break;
                case RetentionOptionType.Weeks: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Weeks; break;
                case RetentionOptionType.Years: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Years; break;
                case RetentionOptionType.UserDefined: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.UserDefined; break;
                // Any value not listed above, including a value added to the interface enum later,
                // becomes Unused.
                default: retentionOptionProxy.RetentionOptionType = Proxy.Server.RetentionOptionType.Unused; break;
            }
            return retentionOptionProxy;
        }

        #endregion

        #region AlertsGetAroundWithSpan
        /// <summary>
        /// Event handler for when the web service call of AlertsGetAroundWithSpan is completed
        /// </summary>
        public event Interface.AlertsGetAroundWithSpanCompletedEventHandler AlertsGetAroundWithSpanCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender, so listeners see the object
        /// they called rather than the inner proxy.
        /// </summary>
        private void AlertsGetAroundWithSpanCompletedEventHandler(object sender, Proxy.Server.AlertsGetAroundWithSpanCompletedEventArgs e)
        {
            // The event is null when nobody has subscribed; raising it without this check would
            // throw.
            if (AlertsGetAroundWithSpanCompleted != null)
                AlertsGetAroundWithSpanCompleted(this, e);
        }
        /// <summary>
        /// Returns alerts occurring around the point in time
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="alertIds">The alert types to search for</param>
        /// <param name="centerTime">The point in time you want to search around (UTC)</param>
        /// <param name="maxTimeBefore">The maximum time span you want search before the center</param>
        /// <param name="maxCountBefore">The maximum number of events you want to find before the center</param>
        /// <param name="maxTimeAfter">The maximum time span you want search after the center</param>
        /// <param name="maxCountAfter">The maximum number of events you want to find before the center</param>
        /// <returns>A list of alerts occurring around the point in time, as defined by the parameters (returned events are distinct)</returns>
        public IAlertOccurrence[] AlertsGetAroundWithSpan(string token,

    System.Guid[] alertIds,

    System.DateTime centerTime,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeBefore,

    int maxCountBefore,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeAfter,

    int maxCountAfter)
        {
            // The "as" cast passes the proxy TimeDuration through unchanged. Any other
            // ITimeDuration implementation, or null, is forwarded as null.
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeBefore = maxTimeBefore as VideoOS.Common.Proxy.Server.TimeDuration;
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeAfter = maxTimeAfter as VideoOS.Common.Proxy.Server.TimeDuration;
            // The result comes straight from the proxy; the proxy alert type is returned as the
            // interface type.
            return _serverCommandService.AlertsGetAroundWithSpan(token, alertIds, centerTime, tempmaxTimeBefore, maxCountBefore, tempmaxTimeAfter, maxCountAfter);
        }



        /// <summary>
        /// Returns alerts occurring around the point in time
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="alertIds">The alert types to search for</param>
        /// <param name="centerTime">The point in time you want to search around (UTC)</param>
        /// <param name="maxTimeBefore">The maximum time span you want search before the center</param>
        /// <param name="maxCountBefore">The maximum number of events you want to find before the center</param>
        /// <param name="maxTimeAfter">The maximum time span you want search after the center</param>
        /// <param name="maxCountAfter">The maximum number of events you want to find before the center</param>
        public void AlertsGetAroundWithSpanAsync(string token,

    System.Guid[] alertIds,

    System.DateTime centerTime,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeBefore,

    int maxCountBefore,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeAfter,

    int maxCountAfter)
        {
            // Same conversion as the synchronous call. A non-proxy duration reaches the service as
            // null.
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeBefore = maxTimeBefore as VideoOS.Common.Proxy.Server.TimeDuration;
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeAfter = maxTimeAfter as VideoOS.Common.Proxy.Server.TimeDuration;
            // The result arrives later through AlertsGetAroundWithSpanCompleted, which is relayed
            // by the handler above.
            _serverCommandService.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, tempmaxTimeBefore, maxCountBefore, tempmaxTimeAfter, maxCountAfter);
        }


        /// <summary>
        /// Returns alerts occurring around the point in time
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="alertIds">The alert types to search for</param>
        /// <param name="centerTime">The point in time you want to search around (UTC)</param>
        /// <param name="maxTimeBefore">The maximum time span you want search before the center</param>
        /// <param name="maxCountBefore">The maximum number of events you want to find before the center</param>
        /// <param name="maxTimeAfter">The maximum time span you want search after the center</param>
        /// <param name="maxCountAfter">The maximum number of events you want to find before the center</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void AlertsGetAroundWithSpanAsync(string token,

    System.Guid[] alertIds,

    System.DateTime centerTime,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeBefore,

    int maxCountBefore,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeAfter,

    int maxCountAfter,

    object userState)
        {
            // Same conversion as the synchronous call. A non-proxy duration reaches the service as
            // null.
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeBefore = maxTimeBefore as VideoOS.Common.Proxy.Server.TimeDuration;
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeAfter = maxTimeAfter as VideoOS.Common.Proxy.Server.TimeDuration;
            // userState is handed to the proxy unchanged and comes back in the completion event
            // arguments.
            _serverCommandService.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, tempmaxTimeBefore, maxCountBefore, tempmaxTimeAfter, maxCountAfter, userState);
        }


        /// <summary>
        /// Returns alerts occurring around the point in time
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="alertIds">The alert types to search for</param>
        /// <param name="centerTime">The point in time you want to search around (UTC)</param>
        /// <param name="maxTimeBefore">The maximum time span you want search before the center</param>
        /// <param name="maxCountBefore">The maximum number of events you want to find before the center</param>
        /// <param name="maxTimeAfter">The maximum time span you want search after the center</param>
        /// <param name="maxCountAfter">The maximum number of events you want to find before the center</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndAlertsGetAroundWithSpan(..)</returns>
        public IAsyncResult BeginAlertsGetAroundWithSpan(string token,

    System.Guid[] alertIds,

    System.DateTime centerTime,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeBefore,

    int maxCountBefore,

    VideoOS.Shared.ServerAPI.Interface.ITimeDuration maxTimeAfter,

    int maxCountAfter,

    System.AsyncCallback callback,

    object asyncState)
        {
            // Same conversion as the synchronous call. A non-proxy duration reaches the service as
            // null.
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeBefore = maxTimeBefore as VideoOS.Common.Proxy.Server.TimeDuration;
            VideoOS.Common.Proxy.Server.TimeDuration tempmaxTimeAfter = maxTimeAfter as VideoOS.Common.Proxy.Server.TimeDuration;
            // The returned IAsyncResult belongs to the proxy and must be passed to
            // EndAlertsGetAroundWithSpan on this same instance.
            return _serverCommandService.BeginAlertsGetAroundWithSpan(token, alertIds, centerTime, tempmaxTimeBefore, maxCountBefore, tempmaxTimeAfter, maxCountAfter, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BeginAlertsGetAroundWithSpan(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginAlertsGetAroundWithSpan(...)</param>
        /// <returns>the result of the AlertsGetAroundWithSpan</returns>
        public IAlertOccurrence[] EndAlertsGetAroundWithSpan(System.IAsyncResult asyncResult)
        {
            // Must receive the IAsyncResult from BeginAlertsGetAroundWithSpan on this instance,
            // because the proxy completes its own call.
            return _serverCommandService.EndAlertsGetAroundWithSpan(asyncResult);
        }


        #endregion

        #region CheckSmartClientVersion
        /// <summary>
        /// Event handler for when the web service call of CheckSmartClientVersion is completed
        /// </summary>
        public event Interface.CheckSmartClientVersionCompletedEventHandler CheckSmartClientVersionCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void CheckSmartClientVersionCompletedEventHandler(object sender, Proxy.Server.CheckSmartClientVersionCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (CheckSmartClientVersionCompleted != null)
                CheckSmartClientVersionCompleted(this, e);
        }
        /// <summary>
        /// Check the version of the client app
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="revision">Revision string</param>
        /// <returns>Version info of the client app - indicates to the smart client whether there is a newer version available, if the version is obsolete and no longer valid or that it is up to date</returns>
        public ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            // Forwarded unchanged. The proxy version type is returned as the interface type.
            return _serverCommandService.CheckSmartClientVersion(major, minor, revision);
        }

        /// <summary>
        /// Check the version of the client app
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="revision">Revision string</param>
        public void CheckSmartClientVersionAsync(int major, int minor, string revision)
        {
            // The result is delivered through CheckSmartClientVersionCompleted.
            _serverCommandService.CheckSmartClientVersionAsync(major, minor, revision);
        }

        /// <summary>
        /// Check the version of the client app
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="revision">Revision string</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void CheckSmartClientVersionAsync(int major, int minor, string revision, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.CheckSmartClientVersionAsync(major, minor, revision, userState);
        }

        /// <summary>
        /// Check the version of the client app
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="revision">Revision string</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndCheckSmartClientVersion(..)</returns>
        public IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndCheckSmartClientVersion on this instance.
            return _serverCommandService.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see CheckSmartClientVersion(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginCheckSmartClientVersion(...)</param>
        public ISmartClientVersion EndCheckSmartClientVersion(IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginCheckSmartClientVersion.
            return _serverCommandService.EndCheckSmartClientVersion(asyncResult);
        }
        #endregion

        #region EventTrigger
        /// <summary>
        /// Occurs when the EventTrigger(string token, System.Guid eventId) completes
        /// </summary>
        public event Interface.EventTriggerCompletedEventHandler EventTriggerCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because this call returns no value.
        /// </summary>
        private void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (EventTriggerCompleted != null)
                EventTriggerCompleted(this, e);
        }

        /// <summary>
        /// Trigger a single event within the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        public void EventTrigger(string token, System.Guid eventId)
        {
            // Forwarded unchanged. There is no return value; failures surface as exceptions from
            // the proxy.
            _serverCommandService.EventTrigger(token, eventId);
        }

        /// <summary>
        /// Trigger a single event within the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        public void EventTriggerAsync(string token, System.Guid eventId)
        {
            // Completion is reported through EventTriggerCompleted.
            _serverCommandService.EventTriggerAsync(token, eventId);
        }

        /// <summary>
        /// Trigger a single event within the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void EventTriggerAsync(string token, System.Guid eventId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.EventTriggerAsync(token, eventId, userState);
        }

        /// <summary>
        /// Trigger a single event within the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndEventTrigger(..)</returns>
        public IAsyncResult BeginEventTrigger(string token, System.Guid eventId, AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndEventTrigger on this instance.
            return _serverCommandService.BeginEventTrigger(token, eventId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see EventTrigger(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginEventTrigger(...)</param>
        public void EndEventTrigger(IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndEventTrigger(asyncResult);
        }


        /// <summary>
        /// Occurs when the EventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata) completes
        /// </summary>
        public event Interface.EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because this call returns no value.
        /// </summary>
        private void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (EventTriggerWithMetadataCompleted != null)
                EventTriggerWithMetadataCompleted(this, e);
        }

        /// <summary>
        /// Trigger a single event within the system with metadata for the triggered event
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="metadata">Optional metadata associated with the event object</param>
        public void EventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata)
        {

            // The "as" cast only keeps arrays created as proxy KeyValue arrays, such as those from
            // Create(KeyValue[]). Any other array, or null, is forwarded as null.
            Proxy.Server.KeyValue[] tempmetadata = metadata as Proxy.Server.KeyValue[];
            // Sends the converted metadata, which is null when the cast did not match.
            _serverCommandService.EventTriggerWithMetadata(token, eventId, tempmetadata);
        }

        /// <summary>
        /// Trigger a single event within the system with metadata for the triggered event
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="metadata">Optional metadata associated with the event object</param>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata)
        {

            // Same cast as the synchronous call. An array not created by Create(KeyValue[]) is
            // sent as null.
            Proxy.Server.KeyValue[] tempmetadata = metadata as Proxy.Server.KeyValue[];
            // Completion is reported through EventTriggerWithMetadataCompleted.
            _serverCommandService.EventTriggerWithMetadataAsync(token, eventId, tempmetadata);
        }

        /// <summary>
        /// Trigger a single event within the system with metadata for the triggered event
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="metadata">Optional metadata associated with the event object</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata, object userState)
        {

            // Same cast as the synchronous call. An array not created by Create(KeyValue[]) is
            // sent as null.
            Proxy.Server.KeyValue[] tempmetadata = metadata as Proxy.Server.KeyValue[];
            // userState comes back in the completion event arguments.
            _serverCommandService.EventTriggerWithMetadataAsync(token, eventId, tempmetadata, userState);
        }

        /// <summary>
        /// Trigger a single event within the system with metadata for the triggered event
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="eventId">ID of event to trigger</param>
        /// <param name="metadata">Optional metadata associated with the event object</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndEventTriggerWithMetadata(..)</returns>
        public IAsyncResult BeginEventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata, System.AsyncCallback callback, object asyncState)
        {
            // Same cast as the synchronous call. An array not created by Create(KeyValue[]) is
            // sent as null.
            Proxy.Server.KeyValue[] tempmetadata = metadata as Proxy.Server.KeyValue[];
            // The IAsyncResult must be passed to EndEventTriggerWithMetadata on this instance.
            return _serverCommandService.BeginEventTriggerWithMetadata(token, eventId, tempmetadata, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see EventTriggerWithMetadata(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginEventTriggerWithMetadata(...)</param>
        public void EndEventTriggerWithMetadata(IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndEventTriggerWithMetadata(asyncResult);
        }

        #endregion

        #region GetClientProfile
        /// <summary>
        /// Event handler for when the web service call of GetClientProfile is completed
        /// </summary>
        public event Interface.GetClientProfileCompletedEventHandler GetClientProfileCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetClientProfileCompletedEventHandler(object sender, Proxy.Server.GetClientProfileCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetClientProfileCompleted != null)
                GetClientProfileCompleted(this, e);
        }
        /// <summary>
        /// Get the Client Profile for the Client calling the API
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="withSetting">If true, the CustomSetting will be loaded as well - can often give best performance to avoid separate call to GetCustomSetting*()</param>
        /// <returns>Client Profile</returns>
        public IClientProfile GetClientProfile(string token, bool withSetting)
        {
            // withSetting is passed through unchanged; this layer does not load settings
            // separately.
            return _serverCommandService.GetClientProfile(token, withSetting);
        }

        /// <summary>
        /// Get the Client Profile for the Client calling the API
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="withSetting">If true, the CustomSetting will be loaded as well - can often give best performance to avoid separate call to GetCustomSetting*()</param>
        public void GetClientProfileAsync(string token, bool withSetting)
        {
            // The result is delivered through GetClientProfileCompleted.
            _serverCommandService.GetClientProfileAsync(token, withSetting);
        }

        /// <summary>
        /// Get the Client Profile for the Client calling the API
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="withSetting">If true, the CustomSetting will be loaded as well - can often give best performance to avoid separate call to GetCustomSetting*()</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetClientProfileAsync(string token, bool withSetting, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetClientProfileAsync(token, withSetting, userState);
        }

        /// <summary>
        /// Get the Client Profile for the Client calling the API
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="withSetting">If true, the CustomSetting will be loaded as well - can often give best performance to avoid separate call to GetCustomSetting*()</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetClientProfile(..)</returns>
        public IAsyncResult BeginGetClientProfile(string token, bool withSetting, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetClientProfile on this instance.
            return _serverCommandService.BeginGetClientProfile(token, withSetting, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetClientProfile(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetClientProfile(...)</param>
        /// <returns>the result of the GetClientProfile</returns>
        public IClientProfile EndGetClientProfile(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetClientProfile.
            return _serverCommandService.EndGetClientProfile(asyncResult);
        }


        #endregion

        #region GetConfiguration
        /// <summary>
        /// Event handler for when the web service call of GetConfiguration is completed
        /// </summary>
        public event Interface.GetConfigurationCompletedEventHandler GetConfigurationCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetConfigurationCompletedEventHandler(object sender, Proxy.Server.GetConfigurationCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetConfigurationCompleted != null)
                GetConfigurationCompleted(this, e);
        }
        /// <summary>
        /// Get the configuration for the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <returns>Configuration for the Server, devices and unit types</returns>
        public IConfigurationInfo GetConfiguration(string token)
        {
            // Forwarded unchanged. The proxy configuration type is returned as the interface type.
            return _serverCommandService.GetConfiguration(token);
        }

        /// <summary>
        /// Get the configuration for the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        public void GetConfigurationAsync(string token)
        {
            // The result is delivered through GetConfigurationCompleted.
            _serverCommandService.GetConfigurationAsync(token);
        }

        /// <summary>
        /// Get the configuration for the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetConfigurationAsync(string token, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetConfigurationAsync(token, userState);
        }

        /// <summary>
        /// Get the configuration for the system
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetConfiguration(..)</returns>
        public IAsyncResult BeginGetConfiguration(string token, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetConfiguration on this instance.
            return _serverCommandService.BeginGetConfiguration(token, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetConfiguration(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetConfiguration(...)</param>
        /// <returns>the result of the GetConfiguration</returns>
        public IConfigurationInfo EndGetConfiguration(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetConfiguration.
            return _serverCommandService.EndGetConfiguration(asyncResult);
        }


        #endregion

        #region GetCustomSettingDataGlobal
        /// <summary>
        /// Event handler for when the web service call of GetCustomSettingDataGlobal is completed
        /// </summary>
        public event Interface.GetCustomSettingDataGlobalCompletedEventHandler GetCustomSettingDataGlobalCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetCustomSettingDataGlobalCompletedEventHandler(object sender, Proxy.Server.GetCustomSettingDataGlobalCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetCustomSettingDataGlobalCompleted != null)
                GetCustomSettingDataGlobalCompleted(this, e);
        }
        /// <summary>
        /// Get the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingID</param>
        /// <returns>Content of the custom setting information</returns>
        public ICustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId)
        {
            // Forwarded unchanged.
            return _serverCommandService.GetCustomSettingDataGlobal(token, customSettingId);
        }

        /// <summary>
        /// Get the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingID</param>
        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId)
        {
            // The result is delivered through GetCustomSettingDataGlobalCompleted.
            _serverCommandService.GetCustomSettingDataGlobalAsync(token, customSettingId);
        }

        /// <summary>
        /// Get the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingID</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetCustomSettingDataGlobalAsync(token, customSettingId, userState);
        }

        /// <summary>
        /// Get the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingID</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetCustomSettingDataGlobal(..)</returns>
        public IAsyncResult BeginGetCustomSettingDataGlobal(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetCustomSettingDataGlobal on this instance.
            return _serverCommandService.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetCustomSettingDataGlobal(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetCustomSettingDataGlobal(...)</param>
        /// <returns>the result of the GetCustomSettingDataGlobal</returns>
        public ICustomSetting EndGetCustomSettingDataGlobal(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetCustomSettingDataGlobal.
            return _serverCommandService.EndGetCustomSettingDataGlobal(asyncResult);
        }


        #endregion

        #region GetCustomSettingDataUser
        /// <summary>
        /// Event handler for when the web service call of GetCustomSettingDataUser is completed
        /// </summary>
        public event Interface.GetCustomSettingDataUserCompletedEventHandler GetCustomSettingDataUserCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetCustomSettingDataUserCompletedEventHandler(object sender, Proxy.Server.GetCustomSettingDataUserCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetCustomSettingDataUserCompleted != null)
                GetCustomSettingDataUserCompleted(this, e);
        }
        /// <summary>
        /// Get any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <returns>Content of the custom setting information</returns>
        public ICustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId)
        {
            // Forwarded unchanged.
            return _serverCommandService.GetCustomSettingDataUser(token, customSettingId);
        }

        /// <summary>
        /// Get any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId)
        {
            // The result is delivered through GetCustomSettingDataUserCompleted.
            _serverCommandService.GetCustomSettingDataUserAsync(token, customSettingId);
        }

        /// <summary>
        /// Get any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetCustomSettingDataUserAsync(token, customSettingId, userState);
        }

        /// <summary>
        /// Get any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetCustomSettingDataUser(..)</returns>
        public IAsyncResult BeginGetCustomSettingDataUser(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetCustomSettingDataUser on this instance.
            return _serverCommandService.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetCustomSettingDataUser(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetCustomSettingDataUser(...)</param>
        /// <returns>the result of the GetCustomSettingDataUser</returns>
        public ICustomSetting EndGetCustomSettingDataUser(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetCustomSettingDataUser.
            return _serverCommandService.EndGetCustomSettingDataUser(asyncResult);
        }


        #endregion

        #region GetProductInfo
        /// <summary>
        /// Event handler for when the web service call of GetProductInfo is completed
        /// </summary>
        public event Interface.GetProductInfoCompletedEventHandler GetProductInfoCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetProductInfoCompletedEventHandler(object sender, Proxy.Server.GetProductInfoCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetProductInfoCompleted != null)
                GetProductInfoCompleted(this, e);
        }

        /// <summary>
        /// Get product info for the system - no authorization needed to get this product info
        /// </summary>
        /// <returns>Product info</returns>
        public IProductInfo GetProductInfo()
        {
            // Takes no token, so it can be called before Login.
            return _serverCommandService.GetProductInfo();
        }

        /// <summary>
        /// Get product info for the system - no authorization needed to get this product info
        /// </summary>
        public void GetProductInfoAsync()
        {
            // The result is delivered through GetProductInfoCompleted.
            _serverCommandService.GetProductInfoAsync();
        }

        /// <summary>
        /// Get product info for the system - no authorization needed to get this product info
        /// </summary>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetProductInfoAsync(object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetProductInfoAsync(userState);
        }

        /// <summary>
        /// Get product info for the system - no authorization needed to get this product info
        /// </summary>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetProductInfo(..)</returns>
        public IAsyncResult BeginGetProductInfo(System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetProductInfo on this instance.
            return _serverCommandService.BeginGetProductInfo(callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetProductInfo(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetProductInfo(...)</param>
        /// <returns>the result of the GetProductInfo</returns>
        public IProductInfo EndGetProductInfo(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetProductInfo.
            return _serverCommandService.EndGetProductInfo(asyncResult);
        }


        #endregion

        #region GetServerVersion
        /// <summary>
        /// Event handler for when the web service call of GetServerVersion is completed
        /// </summary>
        public event Interface.GetServerVersionCompletedEventHandler GetServerVersionCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetServerVersionCompletedEventHandler(object sender, Proxy.Server.GetServerVersionCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetServerVersionCompleted != null)
                GetServerVersionCompleted(this, e);
        }
        /// <summary>
        /// Get the current server version as a free text
        /// </summary>
        /// <returns>version description of the server</returns>
        public string GetServerVersion()
        {
            // Takes no token. The result is free text and is not meant to be parsed.
            return _serverCommandService.GetServerVersion();
        }

        /// <summary>
        /// Get the current server version as a free text
        /// </summary>
        public void GetServerVersionAsync()
        {
            // The result is delivered through GetServerVersionCompleted.
            _serverCommandService.GetServerVersionAsync();
        }

        /// <summary>
        /// Get the current server version as a free text
        /// </summary>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetServerVersionAsync(object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetServerVersionAsync(userState);
        }

        /// <summary>
        /// Get the current server version as a free text
        /// </summary>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetServerVersion(..)</returns>
        public IAsyncResult BeginGetServerVersion(System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetServerVersion on this instance.
            return _serverCommandService.BeginGetServerVersion(callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetServerVersion(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetServerVersion(...)</param>
        /// <returns>the result of the GetServerVersion</returns>
        public string EndGetServerVersion(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetServerVersion.
            return _serverCommandService.EndGetServerVersion(asyncResult);
        }


        #endregion

        #region GetSmartClientVersion
        /// <summary>
        /// Event handler for when the web service call of GetSmartClientVersion is completed
        /// </summary>
        public event Interface.GetSmartClientVersionCompletedEventHandler GetSmartClientVersionCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetSmartClientVersionCompletedEventHandler(object sender, Proxy.Server.GetSmartClientVersionCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetSmartClientVersionCompleted != null)
                GetSmartClientVersionCompleted(this, e);
        }
        /// <summary>
        /// Get the latest version available for the client app
        /// </summary>
        /// <returns>Version info for the latest version of the client</returns>
        public ISmartClientVersion GetSmartClientVersion()
        {
            // Takes no token.
            return _serverCommandService.GetSmartClientVersion();
        }

        /// <summary>
        /// Get the latest version available for the client app
        /// </summary>
        public void GetSmartClientVersionAsync()
        {
            // The result is delivered through GetSmartClientVersionCompleted.
            _serverCommandService.GetSmartClientVersionAsync();
        }

        /// <summary>
        /// Get the latest version available for the client app
        /// </summary>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetSmartClientVersionAsync(object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetSmartClientVersionAsync(userState);
        }

        /// <summary>
        /// Get the latest version available for the client app
        /// </summary>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetSmartClientVersion(..)</returns>
        public IAsyncResult BeginGetSmartClientVersion(AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetSmartClientVersion on this instance.
            return _serverCommandService.BeginGetSmartClientVersion(callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetSmartClientVersion(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetSmartClientVersion(...)</param>
        public ISmartClientVersion EndGetSmartClientVersion(IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetSmartClientVersion.
            return _serverCommandService.EndGetSmartClientVersion(asyncResult);
        }
        #endregion

        #region GetUserInfo
        /// <summary>
        /// Event handler for when the web service call of GetUserInfo is completed
        /// </summary>
        public event Interface.GetUserInfoCompletedEventHandler GetUserInfoCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetUserInfoCompletedEventHandler(object sender, Proxy.Server.GetUserInfoCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetUserInfoCompleted != null)
                GetUserInfoCompleted(this, e);
        }
        /// <summary>
        /// Get info about the user based on the token
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <returns>Info about the user</returns>
        public IUserInfo GetUserInfo(string token)
        {
            // Forwarded unchanged.
            return _serverCommandService.GetUserInfo(token);
        }

        /// <summary>
        /// Get info about the user based on the token
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        public void GetUserInfoAsync(string token)
        {
            // The result is delivered through GetUserInfoCompleted.
            _serverCommandService.GetUserInfoAsync(token);
        }

        /// <summary>
        /// Get info about the user based on the token
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetUserInfoAsync(string token, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetUserInfoAsync(token, userState);
        }

        /// <summary>
        /// Get info about the user based on the token
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetUserInfo(..)</returns>
        public IAsyncResult BeginGetUserInfo(string token, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetUserInfo on this instance.
            return _serverCommandService.BeginGetUserInfo(token, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetUserInfo(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetUserInfo(...)</param>
        /// <returns>the result of the GetUserInfo</returns>
        public IUserInfo EndGetUserInfo(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetUserInfo.
            return _serverCommandService.EndGetUserInfo(asyncResult);
        }


        #endregion

        #region GetVersion
        /// <summary>
        /// Event handler for when the web service call of GetVersion is completed
        /// </summary>
        public event Interface.GetVersionCompletedEventHandler GetVersionCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetVersionCompletedEventHandler(object sender, Proxy.Server.GetVersionCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetVersionCompleted != null)
                GetVersionCompleted(this, e);
        }
        /// <summary>
        /// Get the current server version
        /// </summary>
        /// <returns>Positive in - version of the server - version of this call will be 1</returns>
        public int GetVersion()
        {
            // Takes no token. The returned integer is the server's own value; this layer does not
            // check it.
            return _serverCommandService.GetVersion();
        }

        /// <summary>
        /// Get the current server version
        /// </summary>
        public void GetVersionAsync()
        {
            // The result is delivered through GetVersionCompleted.
            _serverCommandService.GetVersionAsync();
        }

        /// <summary>
        /// Get the current server version
        /// </summary>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetVersionAsync(object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetVersionAsync(userState);
        }

        /// <summary>
        /// Get the current server version
        /// </summary>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetVersion(..)</returns>
        public IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetVersion on this instance.
            return _serverCommandService.BeginGetVersion(callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetVersion(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetVersion(...)</param>
        /// <returns>the result of the GetVersion</returns>
        public int EndGetVersion(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetVersion.
            return _serverCommandService.EndGetVersion(asyncResult);
        }


        #endregion

        #region GetViewGroupData
        /// <summary>
        /// Event handler for when the web service call of GetViewGroupData is completed
        /// </summary>
        public event Interface.GetViewGroupDataCompletedEventHandler GetViewGroupDataCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetViewGroupDataCompletedEventHandler(object sender, Proxy.Server.GetViewGroupDataCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetViewGroupDataCompleted != null)
                GetViewGroupDataCompleted(this, e);
        }
        /// <summary>
        /// Get ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">Id of the ViewGroup the settings belong to</param>
        /// <returns>ViewGroup settings</returns>
        public IViewGroup GetViewGroupData(string token, System.Guid viewGroupId)
        {
            // Forwarded unchanged.
            return _serverCommandService.GetViewGroupData(token, viewGroupId);
        }

        /// <summary>
        /// Get ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">Id of the ViewGroup the settings belong to</param>
        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId)
        {
            // The result is delivered through GetViewGroupDataCompleted.
            _serverCommandService.GetViewGroupDataAsync(token, viewGroupId);
        }

        /// <summary>
        /// Get ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">Id of the ViewGroup the settings belong to</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetViewGroupDataAsync(token, viewGroupId, userState);
        }

        /// <summary>
        /// Get ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">Id of the ViewGroup the settings belong to</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetViewGroupData(..)</returns>
        public IAsyncResult BeginGetViewGroupData(string token, System.Guid viewGroupId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetViewGroupData on this instance.
            return _serverCommandService.BeginGetViewGroupData(token, viewGroupId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetViewGroupData(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetViewGroupData(...)</param>
        /// <returns>the result of the GetViewGroupData</returns>
        public IViewGroup EndGetViewGroupData(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetViewGroupData.
            return _serverCommandService.EndGetViewGroupData(asyncResult);
        }

        #endregion

        #region GetViewGroups
        /// <summary>
        /// Event handler for when the web service call of GetViewGroups is completed
        /// </summary>
        public event Interface.GetViewGroupsCompletedEventHandler GetViewGroupsCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetViewGroupsCompletedEventHandler(object sender, Proxy.Server.GetViewGroupsCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetViewGroupsCompleted != null)
                GetViewGroupsCompleted(this, e);
        }
        /// <summary>
        /// Get list of available ViewGroups
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <returns>Array of ViewGroups</returns>
        public IViewGroupInfo[] GetViewGroups(string token)
        {
            // The proxy array is returned as the interface array without copying.
            return _serverCommandService.GetViewGroups(token);
        }

        /// <summary>
        /// Get list of available ViewGroups
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        public void GetViewGroupsAsync(string token)
        {
            // The result is delivered through GetViewGroupsCompleted.
            _serverCommandService.GetViewGroupsAsync(token);
        }

        /// <summary>
        /// Get list of available ViewGroups
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetViewGroupsAsync(string token, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetViewGroupsAsync(token, userState);
        }

        /// <summary>
        /// Get list of available ViewGroups
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetViewGroups(..)</returns>
        public IAsyncResult BeginGetViewGroups(string token, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetViewGroups on this instance.
            return _serverCommandService.BeginGetViewGroups(token, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetViewGroups(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetViewGroups(...)</param>
        /// <returns>the result of the GetViewGroups</returns>
        public IViewGroupInfo[] EndGetViewGroups(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetViewGroups.
            return _serverCommandService.EndGetViewGroups(asyncResult);
        }

        #endregion

        #region GetVmoServicesList
        /// <summary>
        /// Event handler for when the web service call of GetVmoServicesList is completed
        /// </summary>
        public event Interface.GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetVmoServicesListCompletedEventHandler(object sender, Proxy.Server.GetVmoServicesListCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetVmoServicesListCompleted != null)
                GetVmoServicesListCompleted(this, e);
        }
        /// <summary>
        /// Return a list of VMOData services
        /// </summary>
        /// <returns>array of dictionary entries with a list of services</returns>
        public IDictionaryEntry[] GetVmoServicesList()
        {
            // Takes no token.
            return _serverCommandService.GetVmoServicesList();
        }

        /// <summary>
        /// Return a list of VMOData services
        /// </summary>
        public void GetVmoServicesListAsync()
        {
            // The result is delivered through GetVmoServicesListCompleted.
            _serverCommandService.GetVmoServicesListAsync();
        }

        /// <summary>
        /// Return a list of VMOData services
        /// </summary>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetVmoServicesListAsync(object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetVmoServicesListAsync(userState);
        }

        /// <summary>
        /// Return a list of VMOData services
        /// </summary>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetVmoServicesList(..)</returns>
        public IAsyncResult BeginGetVmoServicesList(System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetVmoServicesList on this instance.
            return _serverCommandService.BeginGetVmoServicesList(callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetVmoServicesList(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetVmoServicesList(...)</param>
        /// <returns>the result of the GetVmoServicesList</returns>
        public IDictionaryEntry[] EndGetVmoServicesList(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetVmoServicesList.
            return _serverCommandService.EndGetVmoServicesList(asyncResult);
        }

        #endregion

        #region Login
        /// <summary>
        /// Event handler for when the web service call of Login is completed
        /// </summary>
        public event Interface.LoginCompletedEventHandler LoginCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void LoginCompletedEventHandler(object sender, Proxy.Server.LoginCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (LoginCompleted != null)
                LoginCompleted(this, e);
        }

        /// <summary>
        /// Dummy for API 1.0
        /// </summary>
        /// <param name="authorizationId">Authorization id (not used)</param>
        public void SetDualAuthorizationId(string authorizationId)
        {
            // nothing here - for compatability reasons with API 1.0
        }

        /// <summary>
        /// Dummy for API 1.0
        /// </summary>
        /// <param name="userDomainName">User name (not used)</param>
        /// <param name="type">Authorization action type (not used)</param>
        /// <returns>Always an empty string</returns>
        public string Authorize(string userDomainName, AuthorizationActionType type)
        {
            // Always returns an empty string; the arguments are ignored and nothing is sent to the
            // server.
            return string.Empty;
        }

        /// <summary>
        /// Login to the server as a user and create a session
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app logging in</param>
        /// <param name="currentToken">Authorization token returned by either Login(..) or CreateAdapterUserSession(..)</param>
        /// <returns>Authorization token used for future calls</returns>
        public ILoginInfo Login(Guid instanceId,string currentToken)
        {
            // The login info returned here carries the token that the other calls take as their
            // first argument.
            return _serverCommandService.Login(instanceId,currentToken);
        }

        /// <summary>
        /// Login to the server as a user and create a session
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app logging in</param>
        /// <param name="currentToken">Authorization token returned by either Login(..) or CreateAdapterUserSession(..)</param>
        public void LoginAsync(Guid instanceId, string currentToken)
        {
            // The result is delivered through LoginCompleted.
            _serverCommandService.LoginAsync(instanceId, currentToken);
        }

        /// <summary>
        /// Login to the server as a user and create a session
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app logging in</param>
        /// <param name="currentToken">Authorization token returned by either Login(..) or CreateAdapterUserSession(..)</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void LoginAsync(Guid instanceId, string currentToken, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.LoginAsync(instanceId, currentToken, userState);
        }

        /// <summary>
        /// Login to the server as a user and create a session
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app logging in</param>
        /// <param name="currentToken">Authorization token returned by either Login(..) or CreateAdapterUserSession(..)</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndLogin(..)</returns>
        public IAsyncResult BeginLogin(Guid instanceId, string currentToken, AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndLogin on this instance.
            return _serverCommandService.BeginLogin(instanceId, currentToken, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see Login(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginLogin(...)</param>
        /// <returns>Authorization token used for future calls</returns>
        public ILoginInfo EndLogin(IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginLogin.
            return _serverCommandService.EndLogin(asyncResult);
        }

        #endregion

        #region Logout
        /// <summary>
        /// Event handler for when the web service call of Logout is completed
        /// </summary>
        public event Interface.LogoutCompletedEventHandler LogoutCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because Logout returns no value.
        /// </summary>
        private void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (LogoutCompleted != null)
                LogoutCompleted(this, e);
        }
        /// <summary>
        /// Close the session, should always be called before the user quits the frontend app
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app closing the session</param>
        /// <param name="currentToken">Authorization token (see Login())</param>
        public void Logout(Guid instanceId, string currentToken)
        {
            // Pass the same instanceId that was used for Login.
            _serverCommandService.Logout(instanceId, currentToken);
        }

        /// <summary>
        /// Close the session, should always be called before the user quits the frontend app
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app closing the session</param>
        /// <param name="currentToken">Authorization token (see Login())</param>
        public void LogoutAsync(Guid instanceId, string currentToken)
        {
            // Completion is reported through LogoutCompleted.
            _serverCommandService.LogoutAsync(instanceId, currentToken);
        }

        /// <summary>
        /// Close the session, should always be called before the user quits the frontend app
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app closing the session</param>
        /// <param name="currentToken">Authorization token (see Login())</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void LogoutAsync(Guid instanceId, string currentToken, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.LogoutAsync(instanceId, currentToken, userState);
        }

        /// <summary>
        /// Close the session, should always be called before the user quits the frontend app
        /// </summary>
        /// <param name="instanceId">A uniqueid identifying the instance of the app closing the session</param>
        /// <param name="currentToken">Authorization token (see Login())</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndLogout(..)</returns>
        public IAsyncResult BeginLogout(Guid instanceId, string currentToken, AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndLogout on this instance.
            return _serverCommandService.BeginLogout(instanceId, currentToken, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see Logout(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginLogout(...)</param>
        public void EndLogout(IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndLogout(asyncResult);
        }

        #endregion

        #region MatrixMonitorActivateCamera
        /// <summary>
        /// Event handler for when the web service call of MatrixMonitorActivateCamera is completed
        /// </summary>
        public event Interface.MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because this call returns no value.
        /// </summary>
        private void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MatrixMonitorActivateCameraCompleted != null)
                MatrixMonitorActivateCameraCompleted(this, e);
        }
        /// <summary>
        /// Add deviceId to the queue for sending to Matrix client
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="matrixMonitorId">Id of the Matrix Monitor</param>
        /// <param name="deviceId">Device Id of the camera</param>
        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId)
        {
            // Forwarded unchanged.
            _serverCommandService.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId);
        }

        /// <summary>
        /// Add deviceId to the queue for sending to Matrix client
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="matrixMonitorId">Id of the Matrix Monitor</param>
        /// <param name="deviceId">Device Id of the camera</param>
        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId)
        {
            // Completion is reported through MatrixMonitorActivateCameraCompleted.
            _serverCommandService.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId);
        }

        /// <summary>
        /// Add deviceId to the queue for sending to Matrix client
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="matrixMonitorId">Id of the Matrix Monitor</param>
        /// <param name="deviceId">Device Id of the camera</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId, userState);
        }

        /// <summary>
        /// Add deviceId to the queue for sending to Matrix client
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="matrixMonitorId">Id of the Matrix Monitor</param>
        /// <param name="deviceId">Device Id of the camera</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMatrixMonitorActivateCamera(..)</returns>
        public IAsyncResult BeginMatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndMatrixMonitorActivateCamera on this instance.
            return _serverCommandService.BeginMatrixMonitorActivateCamera(token, matrixMonitorId, deviceId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MatrixMonitorActivateCamera(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMatrixMonitorActivateCamera(...)</param>
        public void EndMatrixMonitorActivateCamera(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndMatrixMonitorActivateCamera(asyncResult);
        }


        #endregion

        #region QueryChanges
        /// <summary>
        /// Event handler for when the web service call of QueryChanges is completed
        /// </summary>
        public event Interface.QueryChangesCompletedEventHandler QueryChangesCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void QueryChangesCompletedEventHandler(object sender, Proxy.Server.QueryChangesCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (QueryChangesCompleted != null)
                QueryChangesCompleted(this, e);
        }
        /// <summary>
        /// Returns a list of hardware changes since the last time you checked
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="changesFrom">Date time in UTC for when background state was requested</param>
        /// <returns>An array of state changes.</returns>
        public IChange[] QueryChanges(string token, System.DateTime changesFrom)
        {
            // changesFrom is passed as given; this layer does not convert it to UTC.
            return _serverCommandService.QueryChanges(token, changesFrom);
        }

        /// <summary>
        /// Returns a list of hardware changes since the last time you checked
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="changesFrom">Date time in UTC for when background state was requested</param>
        public void QueryChangesAsync(string token, System.DateTime changesFrom)
        {
            // The result is delivered through QueryChangesCompleted.
            _serverCommandService.QueryChangesAsync(token, changesFrom);
        }

        /// <summary>
        /// Returns a list of hardware changes since the last time you checked
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="changesFrom">Date time in UTC for when background state was requested</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void QueryChangesAsync(string token, System.DateTime changesFrom, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.QueryChangesAsync(token, changesFrom, userState);
        }

        /// <summary>
        /// Returns a list of hardware changes since the last time you checked
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="changesFrom">Date time in UTC for when background state was requested</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndQueryChanges(..)</returns>
        public IAsyncResult BeginQueryChanges(string token, System.DateTime changesFrom, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndQueryChanges on this instance.
            return _serverCommandService.BeginQueryChanges(token, changesFrom, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see QueryChanges(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginQueryChanges(...)</param>
        /// <returns>the result of the QueryChanges</returns>
        public IChange[] EndQueryChanges(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginQueryChanges.
            return _serverCommandService.EndQueryChanges(asyncResult);
        }


        #endregion

        #region QueryRecorderInfo
        /// <summary>
        /// Event handler for when the web service call of QueryRecorderInfo is completed
        /// </summary>
        public event Interface.QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void QueryRecorderInfoCompletedEventHandler(object sender, Proxy.Server.QueryRecorderInfoCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (QueryRecorderInfoCompleted != null)
                QueryRecorderInfoCompleted(this, e);
        }
        /// <summary>
        /// Returns the status of a recorder
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="recorderId">Recorder id</param>
        /// <returns>Information about the recorder, including state</returns>
        public IRecorderInfo QueryRecorderInfo(string token, System.Guid recorderId)
        {
            // Forwarded unchanged.
            return _serverCommandService.QueryRecorderInfo(token, recorderId);
        }

        /// <summary>
        /// Returns the status of a recorder
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="recorderId">Recorder id</param>
        public void QueryRecorderInfoAsync(string token, System.Guid recorderId)
        {
            // The result is delivered through QueryRecorderInfoCompleted.
            _serverCommandService.QueryRecorderInfoAsync(token, recorderId);
        }

        /// <summary>
        /// Returns the status of a recorder
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="recorderId">Recorder id</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void QueryRecorderInfoAsync(string token, System.Guid recorderId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.QueryRecorderInfoAsync(token, recorderId, userState);
        }

        /// <summary>
        /// Returns the status of a recorder
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="recorderId">Recorder id</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndQueryRecorderInfo(..)</returns>
        public IAsyncResult BeginQueryRecorderInfo(string token, System.Guid recorderId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndQueryRecorderInfo on this instance.
            return _serverCommandService.BeginQueryRecorderInfo(token, recorderId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see QueryRecorderInfo(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginQueryRecorderInfo(...)</param>
        /// <returns>the result of the QueryRecorderInfo</returns>
        public IRecorderInfo EndQueryRecorderInfo(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginQueryRecorderInfo.
            return _serverCommandService.EndQueryRecorderInfo(asyncResult);
        }


        #endregion

        #region SetCustomSettingDataGlobal
        /// <summary>
        /// Event handler for when the web service call of SetCustomSettingDataGlobal is completed
        /// </summary>
        public event Interface.SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender. The event arguments still
        /// carry the proxy result type, not the interface enum.
        /// </summary>
        private void SetCustomSettingDataGlobalCompletedEventHandler(object sender, Proxy.Server.SetCustomSettingDataGlobalCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (SetCustomSettingDataGlobalCompleted != null)
                SetCustomSettingDataGlobalCompleted(this, e);
        }
        /// <summary>
        /// Set the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <returns>Result of SetCustomSetting</returns>
        public Interface.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {

            // Only objects built by Create(CustomSettingData) or other proxy instances pass the
            // cast; any other ICustomSettingData is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            Proxy.Server.SetCustomSettingResultType result = _serverCommandService.SetCustomSettingDataGlobal(token, customSettingId, tempcustomSettingData, forceOverride);
            // The proxy and interface enums are mapped by name, so their numeric values need not
            // match.
            switch (result)
            {
                case Proxy.Server.SetCustomSettingResultType.ModifiedError: return Interface.SetCustomSettingResultType.ModifiedError;
                case Proxy.Server.SetCustomSettingResultType.Success: return Interface.SetCustomSettingResultType.Success;
                case Proxy.Server.SetCustomSettingResultType.UnspecifiedError: return Interface.SetCustomSettingResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetCustomSettingResultType.UnspecifiedError;
        }

        /// <summary>
        /// Set the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {

            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // The result is delivered through SetCustomSettingDataGlobalCompleted with the
            // unmapped proxy result.
            _serverCommandService.SetCustomSettingDataGlobalAsync(token, customSettingId, tempcustomSettingData, forceOverride);
        }

        /// <summary>
        /// Set the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState)
        {

            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // userState comes back in the completion event arguments.
            _serverCommandService.SetCustomSettingDataGlobalAsync(token, customSettingId, tempcustomSettingData, forceOverride, userState);
        }

        /// <summary>
        /// Set the global custom settings data for a particular customsetting (settings on server side, available for all users)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndSetCustomSettingDataGlobal(..)</returns>
        public IAsyncResult BeginSetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // The IAsyncResult must be passed to EndSetCustomSettingDataGlobal on this instance.
            return _serverCommandService.BeginSetCustomSettingDataGlobal(token, customSettingId, tempcustomSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see SetCustomSettingDataGlobal(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginSetCustomSettingDataGlobal(...)</param>
        /// <returns>the result of the SetCustomSettingDataGlobal</returns>
        public Interface.SetCustomSettingResultType EndSetCustomSettingDataGlobal(System.IAsyncResult asyncResult)
        {
            // Applies the same name mapping as the synchronous call.
            Proxy.Server.SetCustomSettingResultType result = _serverCommandService.EndSetCustomSettingDataGlobal(asyncResult);
            switch (result)
            {
                case Proxy.Server.SetCustomSettingResultType.ModifiedError: return Interface.SetCustomSettingResultType.ModifiedError;
                case Proxy.Server.SetCustomSettingResultType.Success: return Interface.SetCustomSettingResultType.Success;
                case Proxy.Server.SetCustomSettingResultType.UnspecifiedError: return Interface.SetCustomSettingResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetCustomSettingResultType.UnspecifiedError;
        }


        #endregion

        #region SetCustomSettingDataUser
        /// <summary>
        /// Event handler for when the web service call of SetCustomSettingDataUser is completed
        /// </summary>
        public event Interface.SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender. The event arguments still
        /// carry the proxy result type.
        /// </summary>
        private void SetCustomSettingDataUserCompletedEventHandler(object sender, Proxy.Server.SetCustomSettingDataUserCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (SetCustomSettingDataUserCompleted != null)
                SetCustomSettingDataUserCompleted(this, e);
        }
        /// <summary>
        /// Set any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <returns>Result of SetCustomSetting</returns>
        public Interface.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {

            // Only proxy CustomSettingData instances pass the cast; any other implementation is
            // sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            Proxy.Server.SetCustomSettingResultType result = _serverCommandService.SetCustomSettingDataUser(token, customSettingId, tempcustomSettingData, forceOverride);
            // The proxy and interface enums are mapped by name.
            switch (result)
            {
                case Proxy.Server.SetCustomSettingResultType.ModifiedError: return Interface.SetCustomSettingResultType.ModifiedError;
                case Proxy.Server.SetCustomSettingResultType.Success: return Interface.SetCustomSettingResultType.Success;
                case Proxy.Server.SetCustomSettingResultType.UnspecifiedError: return Interface.SetCustomSettingResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetCustomSettingResultType.UnspecifiedError;
        }

        /// <summary>
        /// Set any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride)
        {

            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // The result is delivered through SetCustomSettingDataUserCompleted with the unmapped
            // proxy result.
            _serverCommandService.SetCustomSettingDataUserAsync(token, customSettingId, tempcustomSettingData, forceOverride);
        }

        /// <summary>
        /// Set any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState)
        {

            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // userState comes back in the completion event arguments.
            _serverCommandService.SetCustomSettingDataUserAsync(token, customSettingId, tempcustomSettingData, forceOverride, userState);
        }

        /// <summary>
        /// Set any user specific custom setting data for a particular customsetting (settings on server side, for the user)
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="customSettingId">CustomSettingId</param>
        /// <param name="customSettingData">Content of the custom setting information</param>
        /// <param name="forceOverride">Force overwrite, ignoring version on server - can be used to skip overwrite version check</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndSetCustomSettingDataUser(..)</returns>
        public IAsyncResult BeginSetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.CustomSettingData tempcustomSettingData = customSettingData as Proxy.Server.CustomSettingData;
            // The IAsyncResult must be passed to EndSetCustomSettingDataUser on this instance.
            return _serverCommandService.BeginSetCustomSettingDataUser(token, customSettingId, tempcustomSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see SetCustomSettingDataUser(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginSetCustomSettingDataUser(...)</param>
        /// <returns>the result of the SetCustomSettingDataUser</returns>
        public Interface.SetCustomSettingResultType EndSetCustomSettingDataUser(System.IAsyncResult asyncResult)
        {
            // Applies the same name mapping as the synchronous call.
            Proxy.Server.SetCustomSettingResultType result = _serverCommandService.EndSetCustomSettingDataUser(asyncResult);
            switch (result)
            {
                case Proxy.Server.SetCustomSettingResultType.ModifiedError: return Interface.SetCustomSettingResultType.ModifiedError;
                case Proxy.Server.SetCustomSettingResultType.Success: return Interface.SetCustomSettingResultType.Success;
                case Proxy.Server.SetCustomSettingResultType.UnspecifiedError: return Interface.SetCustomSettingResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetCustomSettingResultType.UnspecifiedError;
        }

        #endregion

        #region SetViewGroupData
        /// <summary>
        /// Event handler for when the web service call of SetViewGroupData is completed
        /// </summary>
        public event Interface.SetViewGroupDataCompletedEventHandler SetViewGroupDataCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender. The event arguments carry the
        /// proxy result type.
        /// </summary>
        private void SetViewGroupDataCompletedEventHandler(object sender, Proxy.Server.SetViewGroupDataCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (SetViewGroupDataCompleted != null)
                SetViewGroupDataCompleted(this, e);
        }

        /// <summary>
        /// Save ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">ViewGroup Id</param>
        /// <param name="viewGroupdata">Current ViewGroup data</param>
        /// <returns>Result of SetViewGroup call</returns>
        public Interface.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            // Only proxy ViewGroupData instances, such as those from Create(ViewGroupData), pass
            // the cast; anything else is sent as null.
            Proxy.Server.ViewGroupData tempData = viewGroupdata as Proxy.Server.ViewGroupData;
            Proxy.Server.SetViewGroupDataResultType result = _serverCommandService.SetViewGroupData(token, viewGroupId, tempData);
            // Maps the four known results by name; ReadOnlyError exists only for view groups.
            switch (result)
            {
                case Proxy.Server.SetViewGroupDataResultType.ModifiedError: return Interface.SetViewGroupDataResultType.ModifiedError;
                case Proxy.Server.SetViewGroupDataResultType.Success: return Interface.SetViewGroupDataResultType.Success;
                case Proxy.Server.SetViewGroupDataResultType.ReadOnlyError: return Interface.SetViewGroupDataResultType.ReadOnlyError;
                case Proxy.Server.SetViewGroupDataResultType.UnspecifiedError: return Interface.SetViewGroupDataResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetViewGroupDataResultType.UnspecifiedError;
        }

        /// <summary>
        /// Save ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">ViewGroup Id</param>
        /// <param name="viewGroupdata">Current ViewGroup data</param>
        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.ViewGroupData tempData = viewGroupdata as Proxy.Server.ViewGroupData;

            // The result is delivered through SetViewGroupDataCompleted with the unmapped proxy
            // result.
            _serverCommandService.SetViewGroupDataAsync(token, viewGroupId, tempData);
        }

        /// <summary>
        /// Save ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">ViewGroup Id</param>
        /// <param name="viewGroupdata">Current ViewGroup data</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata, object userState)
        {
            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.ViewGroupData tempData = viewGroupdata as Proxy.Server.ViewGroupData;

            // userState comes back in the completion event arguments.
            _serverCommandService.SetViewGroupDataAsync(token, viewGroupId, tempData, userState);
        }

        /// <summary>
        /// Save ViewGroup settings
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="viewGroupId">ViewGroup Id</param>
        /// <param name="viewGroupdata">Current ViewGroup data</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndSetViewGroupData(..)</returns>
        public IAsyncResult BeginSetViewGroupData(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata, System.AsyncCallback callback, object asyncState)
        {
            // Same cast as the synchronous call; a non-proxy object is sent as null.
            Proxy.Server.ViewGroupData tempData = viewGroupdata as Proxy.Server.ViewGroupData;
            // The IAsyncResult must be passed to EndSetViewGroupData on this instance.
            return _serverCommandService.BeginSetViewGroupData(token, viewGroupId, tempData, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see SetViewGroupData(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginSetViewGroupData(...)</param>
        /// <returns>Result of SetViewGroup call</returns>
        public Interface.SetViewGroupDataResultType EndSetViewGroupData(System.IAsyncResult asyncResult)
        {
            // Applies the same name mapping as the synchronous call.
            Proxy.Server.SetViewGroupDataResultType result = _serverCommandService.EndSetViewGroupData(asyncResult);
            switch (result)
            {
                case Proxy.Server.SetViewGroupDataResultType.ModifiedError: return Interface.SetViewGroupDataResultType.ModifiedError;
                case Proxy.Server.SetViewGroupDataResultType.Success: return Interface.SetViewGroupDataResultType.Success;
                case Proxy.Server.SetViewGroupDataResultType.ReadOnlyError: return Interface.SetViewGroupDataResultType.ReadOnlyError;
                case Proxy.Server.SetViewGroupDataResultType.UnspecifiedError: return Interface.SetViewGroupDataResultType.UnspecifiedError;
            }
            // Any proxy value not listed above is reported as UnspecifiedError.
            return Interface.SetViewGroupDataResultType.UnspecifiedError;
        }
        #endregion

        #region BookmarkCreate
        /// <summary>
        /// Create a new bookmark.
        /// If bookmark timespan is missing start and end time will be first and last byte in the available data for the device.
        /// If description is empty or missing details are determined by the server configuration setting SetAutoDescriptionOnBookmarkCreation.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <returns>Returns with information about the created bookmark.</returns>
        public IBookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // All values are forwarded as given. Defaults for a missing time span or description
            // are applied by the server, not here.
            return _serverCommandService.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        /// <summary>
        /// Create a new bookmark.
        /// If bookmark timespan is missing start and end time will be first and last byte in the available data for the device.
        /// If description is empty or missing details are determined by the server configuration setting SetAutoDescriptionOnBookmarkCreation.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        public void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // The result is delivered through BookmarkCreateCompleted.
            _serverCommandService.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        /// <summary>
        /// Create a new bookmark.
        /// If bookmark timespan is missing start and end time will be first and last byte in the available data for the device.
        /// If description is empty or missing details are determined by the server configuration setting SetAutoDescriptionOnBookmarkCreation.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState);
        }

        /// <summary>
        /// Create a new bookmark.
        /// If bookmark timespan is missing start and end time will be first and last byte in the available data for the device.
        /// If description is empty or missing details are determined by the server configuration setting SetAutoDescriptionOnBookmarkCreation.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkCreate(..)</returns>
        public IAsyncResult BeginBookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndBookmarkCreate on this instance.
            return _serverCommandService.BeginBookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkCreate(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkCreate(...)</param>
        /// <returns>the result of the BookmarkCreate</returns>
        public IBookmark EndBookmarkCreate(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkCreate.
            return _serverCommandService.EndBookmarkCreate(asyncResult);
        }


        /// <summary>
        /// Event handler for when the web service call of BookmarkCreate is completed
        /// </summary>
        public event Interface.BookmarkCreateCompletedEventHandler BookmarkCreateCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkCreateCompletedEventHandler(object sender, Proxy.Server.BookmarkCreateCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkCreateCompleted != null)
                BookmarkCreateCompleted(this, e);
        }
        #endregion

        #region BookmarkUpdate
        /// <summary>
        /// Update the information of a bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <returns>Returns with information about the created bookmark.</returns>
        public IBookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // Forwarded unchanged.
            return _serverCommandService.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        /// <summary>
        /// Update the information of a bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // The result is delivered through BookmarkUpdateCompleted.
            _serverCommandService.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        /// <summary>
        /// Update the information of a bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState);
        }

        /// <summary>
        /// Update the information of a bookmark.
        /// </summary>	
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="deviceId">ID of the device the bookmark is related to</param>
        /// <param name="timeBegin">Start time of bookmark</param>
        /// <param name="timeTrigged">Time of the event that triggered the bookmark</param>
        /// <param name="timeEnd">End time of the bookmark</param>
        /// <param name="reference">Reference string to identify the bookmark</param>
        /// <param name="header">Header of the bookmark</param>
        /// <param name="description">Description of the bookmark</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkUpdate(..)</returns>
        public System.IAsyncResult BeginBookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndBookmarkUpdate on this instance.
            return _serverCommandService.BeginBookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkUpdate(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkUpdate(...)</param>
        /// <returns>the result of the BookmarkUpdate</returns>
        public IBookmark EndBookmarkUpdate(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkUpdate.
            return _serverCommandService.EndBookmarkUpdate(asyncResult);
        }


        /// <summary>
        /// Event handler for when the web service call of BookmarkUpdate is completed
        /// </summary>
        public event Interface.BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkUpdateCompletedEventHandler(object sender, Proxy.Server.BookmarkUpdateCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkUpdateCompleted != null)
                BookmarkUpdateCompleted(this, e);
        }
        #endregion


        #region BookmarkSearchTime
        /// <summary>
        /// Occurs when the BookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        /// web service call is completed.
        /// </summary>
        public event Interface.BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkSearchTimeCompletedEventHandler(object sender, Proxy.Server.BookmarkSearchTimeCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkSearchTimeCompleted != null)
                BookmarkSearchTimeCompleted(this, e);
        }

        /// <summary>
        /// Searches for bookmarks created at a given time.
        /// Searches for all bookmarks with time stamps within the indicated time interval around the specified
        /// point of time. If multiple bookmarks are found they are sorted by most close to most distant
        /// from the specified point of time.
        /// All parameters are optional. If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="time">The point in time. To define a range the client can set the time to one end of the range indicate
        /// the range by specifying timeLimit to be the total range.
        /// (UTC)</param>
        /// <param name="timeLimit">The limit for how far from the given point in time a bookmark can be found.
        /// An entirely missing limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a search interval from the specified time to the time + timeLimit.
        /// A negative TimeDuration will result in a search interval from the time + timeLimit to the specified time.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <returns>List of bookmarks found.</returns>
        public IBookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // A non-proxy ITimeDuration, or null, is forwarded as null, which the service treats
            // as a missing limit.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes.Length is read here, so the array itself must be non-null. An empty
            // array yields an empty proxy array, which means all media types.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Each element is mapped by name. For example, an input of [Microphone, Speaker]
                // becomes the proxy [Microphone, Speaker] in the same order.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // optDeviceIds, optUsers and optSearchStr pass through untouched, so null keeps its
            // "no restriction" meaning.
            return _serverCommandService.BookmarkSearchTime(token, time, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        /// <summary>
        /// Searches for bookmarks created at a given time.
        /// Searches for all bookmarks with time stamps within the indicated time interval around the specified
        /// point of time. If multiple bookmarks are found they are sorted by most close to most distant
        /// from the specified point of time.
        /// All parameters are optional. If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="time">The point in time. To define a range the client can set the time to one end of the range indicate
        /// the range by specifying timeLimit to be the total range.
        /// (UTC)</param>
        /// <param name="timeLimit">The limit for how far from the given point in time a bookmark can be found.
        /// An entirely missing limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a search interval from the specified time to the time + timeLimit.
        /// A negative TimeDuration will result in a search interval from the time + timeLimit to the specified time.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call; order is preserved.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // The result is delivered through BookmarkSearchTimeCompleted.
            _serverCommandService.BookmarkSearchTimeAsync(token, time, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        /// <summary>
        /// Searches for bookmarks created at a given time.
        /// Searches for all bookmarks with time stamps within the indicated time interval around the specified
        /// point of time. If multiple bookmarks are found they are sorted by most close to most distant
        /// from the specified point of time.
        /// All parameters are optional. If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="time">The point in time. To define a range the client can set the time to one end of the range indicate
        /// the range by specifying timeLimit to be the total range.
        /// (UTC)</param>
        /// <param name="timeLimit">The limit for how far from the given point in time a bookmark can be found.
        /// An entirely missing limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a search interval from the specified time to the time + timeLimit.
        /// A negative TimeDuration will result in a search interval from the time + timeLimit to the specified time.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call; order is preserved.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkSearchTimeAsync(token, time, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr, userState);
        }

        /// <summary>
        /// Searches for bookmarks created at a given time.
        /// Searches for all bookmarks with time stamps within the indicated time interval around the specified
        /// point of time. If multiple bookmarks are found they are sorted by most close to most distant
        /// from the specified point of time.
        /// All parameters are optional. If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="time">The point in time. To define a range the client can set the time to one end of the range indicate
        /// the range by specifying timeLimit to be the total range.
        /// (UTC)</param>
        /// <param name="timeLimit">The limit for how far from the given point in time a bookmark can be found.
        /// An entirely missing limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a search interval from the specified time to the time + timeLimit.
        /// A negative TimeDuration will result in a search interval from the time + timeLimit to the specified time.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkSearchTime(..)</returns>
        public System.IAsyncResult BeginBookmarkSearchTime(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call; order is preserved.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // The IAsyncResult must be passed to EndBookmarkSearchTime on this instance.
            return _serverCommandService.BeginBookmarkSearchTime(token, time, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkSearchTime(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkSearchTime(...)</param>
        /// <returns>the result of the BookmarkSearchTime</returns>
        public IBookmark[] EndBookmarkSearchTime(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkSearchTime.
            return _serverCommandService.EndBookmarkSearchTime(asyncResult);
        }

        #endregion

        #region BookmarkSearchFromBookmark
        /// <summary>
        /// Occurs when the BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr) web service call completes.
        /// </summary>
        public event Interface.BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, Proxy.Server.BookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkSearchFromBookmarkCompleted != null)
                BookmarkSearchFromBookmarkCompleted(this, e);
        }

        /// <summary>
        /// Searches for bookmarks created before or after a given bookmark.
        /// Searches for all bookmarks in a given time interval from the indicated bookmark until the first
        /// bookmark found.
        /// The methods can be used to search forward and backwards using the timeLimit.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="fromBookmarkId">Bookmark used as reference. The reference bookmark is not included in the search.</param>
        /// <param name="timeLimit">The time limit.
        /// An entirely missing time limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a time limit into the future from the specified bookmark.
        /// A negative TimeDuration will result in a time limit into the past from the specified bookmark.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 or negative the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights.
        /// If the list is null or missing there is no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <returns>List of bookmarks found.</returns>
        public IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // A non-proxy ITimeDuration, or null, is forwarded as null, which the service treats
            // as a missing limit.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read. An empty array means all
            // media types.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Each element is mapped by name, and order is preserved.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // The optional filters pass through untouched, so null keeps its "no restriction"
            // meaning.
            return _serverCommandService.BookmarkSearchFromBookmark(token, fromBookmarkId, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        /// <summary>
        /// Searches for bookmarks created before or after a given bookmark.
        /// Searches for all bookmarks in a given time interval from the indicated bookmark until the first
        /// bookmark found.
        /// The methods can be used to search forward and backwards using the timeLimit.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="fromBookmarkId">Bookmark used as reference. The reference bookmark is not included in the search.</param>
        /// <param name="timeLimit">The time limit.
        /// An entirely missing time limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a time limit into the future from the specified bookmark.
        /// A negative TimeDuration will result in a time limit into the past from the specified bookmark.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 or negative the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights.
        /// If the list is null or missing there is no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // The result is delivered through BookmarkSearchFromBookmarkCompleted.
            _serverCommandService.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        /// <summary>
        /// Searches for bookmarks created before or after a given bookmark.
        /// Searches for all bookmarks in a given time interval from the indicated bookmark until the first
        /// bookmark found.
        /// The methods can be used to search forward and backwards using the timeLimit.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="fromBookmarkId">Bookmark used as reference. The reference bookmark is not included in the search.</param>
        /// <param name="timeLimit">The time limit.
        /// An entirely missing time limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a time limit into the future from the specified bookmark.
        /// A negative TimeDuration will result in a time limit into the past from the specified bookmark.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 or negative the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights.
        /// If the list is null or missing there is no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr, userState);
        }

        /// <summary>
        /// Searches for bookmarks created before or after a given bookmark.
        /// Searches for all bookmarks in a given time interval from the indicated bookmark until the first
        /// bookmark found.
        /// The methods can be used to search forward and backwards using the timeLimit.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="fromBookmarkId">Bookmark used as reference. The reference bookmark is not included in the search.</param>
        /// <param name="timeLimit">The time limit.
        /// An entirely missing time limit will be interperted as the largest possible time limit.
        /// A positive TimeDuration will result in a time limit into the future from the specified bookmark.
        /// A negative TimeDuration will result in a time limit into the past from the specified bookmark.
        /// Time spans less than half a millisecond are ignored.
        /// </param>
        /// <param name="countLimit">Maximum number of bookmarks to return. If countLimit is 0 or negative the result count is unlimited.</param>
        /// <param name="deviceTypes">An array with the media types to search for.
        /// An empty array results in a search for all media types.</param>
        /// <param name="optDeviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights.
        /// If the list is null or missing there is no restrictions.</param>
        /// <param name="optUsers">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="optSearchStr">Optional string searched for in any text fields in the bookmark.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkSearchFromBookmark(..)</returns>
        public System.IAsyncResult BeginBookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Shared.ServerAPI.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState)
        {
            // Same duration cast as the synchronous call.
            VideoOS.Common.Proxy.Server.TimeDuration temptimeLimit = timeLimit as VideoOS.Common.Proxy.Server.TimeDuration;
            // deviceTypes must be non-null, because its Length is read.
            Proxy.Server.MediaDeviceType[] convertedDeviceTypes = new Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int tx = 0; tx < deviceTypes.Length; tx++)
            {
                // Same per-element mapping as the synchronous call.
                convertedDeviceTypes[tx] = ConvertMediaType(deviceTypes[tx]);
            }
            // The IAsyncResult must be passed to EndBookmarkSearchFromBookmark on this instance.
            return _serverCommandService.BeginBookmarkSearchFromBookmark(token, fromBookmarkId, temptimeLimit, countLimit, convertedDeviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkSearchFromBookmark(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkSearchFromBookmark(...)</param>
        /// <returns>the result of the BookmarkSearchFromBookmark</returns>
        public IBookmark[] EndBookmarkSearchFromBookmark(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkSearchFromBookmark.
            return _serverCommandService.EndBookmarkSearchFromBookmark(asyncResult);
        }

        #endregion

        #region BookmarkGetNewReference
        /// <summary>
        /// Event handler for when the web service call of BookmarkGetNewReference is completed
        /// </summary>
        public event Interface.BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkGetNewReferenceCompletedEventHandler(object sender, Proxy.Server.BookmarkGetNewReferenceCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkGetNewReferenceCompleted != null)
                BookmarkGetNewReferenceCompleted(this, e);
        }
        /// <summary>
        /// Request a new unique bookmark reference.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the bookmark is related to</param>
        /// <param name="live">True to get reference for a live bookmark.</param>
        /// <returns>Returns a new reference objcet for a bookmark that is not yet created</returns>
        public IBookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live)
        {
            // The returned reference is not a bookmark yet; it is meant to be used with
            // BookmarkCreate.
            return _serverCommandService.BookmarkGetNewReference(token, deviceId, live);
        }

        /// <summary>
        /// Request a new unique bookmark reference.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the bookmark is related to</param>
        /// <param name="live">True to get reference for a live bookmark.</param>
        public void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live)
        {
            // The result is delivered through BookmarkGetNewReferenceCompleted.
            _serverCommandService.BookmarkGetNewReferenceAsync(token, deviceId, live);
        }

        /// <summary>
        /// Request a new unique bookmark reference.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the bookmark is related to</param>
        /// <param name="live">True to get reference for a live bookmark.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkGetNewReferenceAsync(token, deviceId, live, userState);
        }

        /// <summary>
        /// Request a new unique bookmark reference.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the bookmark is related to</param>
        /// <param name="live">True to get reference for a live bookmark.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkGetNewReference(..)</returns>
        public System.IAsyncResult BeginBookmarkGetNewReference(string token, System.Guid deviceId, bool live, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndBookmarkGetNewReference on this instance.
            return _serverCommandService.BeginBookmarkGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkGetNewReference(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkGetNewReference(...)</param>
        /// <returns>the result of the BookmarkGetNewReference</returns>
        public IBookmarkReference EndBookmarkGetNewReference(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkGetNewReference.
            return _serverCommandService.EndBookmarkGetNewReference(asyncResult);
        }


        #endregion

        #region BookmarkDelete
        /// <summary>
        /// Occurs when the BookmarkDelete(string token, System.Guid bookmarkId) call is completed
        /// </summary>
        public event Interface.BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because delete returns no value.
        /// </summary>
        private void BookmarkDeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkDeleteCompleted != null)
                BookmarkDeleteCompleted(this, e);
        }

        /// <summary>
        /// Deletes a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        public void BookmarkDelete(string token, System.Guid bookmarkId)
        {
            // Forwarded unchanged. Failures surface as exceptions from the proxy.
            _serverCommandService.BookmarkDelete(token, bookmarkId);
        }

        /// <summary>
        /// Deletes a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        public void BookmarkDeleteAsync(string token, System.Guid bookmarkId)
        {
            // Completion is reported through BookmarkDeleteCompleted.
            _serverCommandService.BookmarkDeleteAsync(token, bookmarkId);
        }

        /// <summary>
        /// Deletes a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkDeleteAsync(string token, System.Guid bookmarkId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkDeleteAsync(token, bookmarkId, userState);
        }

        /// <summary>
        /// Deletes a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkDelete(..)</returns>
        public System.IAsyncResult BeginBookmarkDelete(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndBookmarkDelete on this instance.
            return _serverCommandService.BeginBookmarkDelete(token, bookmarkId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkDelete(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkDelete(...)</param>
        public void EndBookmarkDelete(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndBookmarkDelete(asyncResult);
        }

        #endregion

        #region BookmarkGet
        /// <summary>
        /// Event handler for when the web service call of BookmarkGet is completed
        /// </summary>
        public event Interface.BookmarkGetCompletedEventHandler BookmarkGetCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void BookmarkGetCompletedEventHandler(object sender, Proxy.Server.BookmarkGetCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (BookmarkGetCompleted != null)
                BookmarkGetCompleted(this, e);
        }
        /// <summary>
        /// Retrieve information about a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <returns>Returns with information about the bookmark.</returns>
        public IBookmark BookmarkGet(string token, System.Guid bookmarkId)
        {
            // Forwarded unchanged.
            return _serverCommandService.BookmarkGet(token, bookmarkId);
        }

        /// <summary>
        /// Retrieve information about a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        public void BookmarkGetAsync(string token, System.Guid bookmarkId)
        {
            // The result is delivered through BookmarkGetCompleted.
            _serverCommandService.BookmarkGetAsync(token, bookmarkId);
        }

        /// <summary>
        /// Retrieve information about a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void BookmarkGetAsync(string token, System.Guid bookmarkId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.BookmarkGetAsync(token, bookmarkId, userState);
        }

        /// <summary>
        /// Retrieve information about a given bookmark.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="bookmarkId">ID of the bookmark.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndBookmarkGet(..)</returns>
        public System.IAsyncResult BeginBookmarkGet(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndBookmarkGet on this instance.
            return _serverCommandService.BeginBookmarkGet(token, bookmarkId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see BookmarkGet(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginBookmarkGet(...)</param>
        /// <returns>the result of the BookmarkGet</returns>
        public IBookmark EndBookmarkGet(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginBookmarkGet.
            return _serverCommandService.EndBookmarkGet(asyncResult);
        }
        #endregion

        #region Presets
        /// <summary>
        /// Event handler for when the web service call of GetPresets is completed
        /// </summary>
        public event Interface.GetPresetsCompletedEventHandler GetPresetsCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void GetPresetsCompletedEventHandler(object sender, Proxy.Server.GetPresetsCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (GetPresetsCompleted != null)
                GetPresetsCompleted(this, e);
        }

        /// <summary>
        /// Event handler for when the web service call of OrderPresets is completed
        /// </summary>
        public event Interface.OrderPresetsCompletedEventHandler OrderPresetsCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because OrderPresets returns no value.
        /// </summary>
        private void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (OrderPresetsCompleted != null)
                OrderPresetsCompleted(this, e);
        }

        /// <summary>
        /// Event handler for when the web service call of UpdatePresetName is completed
        /// </summary>
        public event Interface.UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because the rename returns no value.
        /// </summary>
        private void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (UpdatePresetNameCompleted != null)
                UpdatePresetNameCompleted(this, e);
        }

        /// <summary>
        /// Event handler for when the web service call of UpdatePresetPosition is completed
        /// </summary>
        public event Interface.UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because the position update returns no value.
        /// </summary>
        private void UpdatePresetPositionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (UpdatePresetPositionCompleted != null)
                UpdatePresetPositionCompleted(this, e);
        }

        /// <summary>
        /// Event handler for when the web service call of CreatePreset is completed
        /// </summary>
        public event Interface.CreatePresetCompletedEventHandler CreatePresetCompleted;

        /// <summary>
        /// Relays the proxy completion; its arguments carry the new preset id.
        /// </summary>
        private void CreatePresetCompletedEventHandler(object sender, Proxy.Server.CreatePresetCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (CreatePresetCompleted != null)
                CreatePresetCompleted(this, e);
        }

        /// <summary>
        /// Event handler for when the web service call of DeletePreset is completed
        /// </summary>
        public event Interface.DeletePresetCompletedEventHandler DeletePresetCompleted;

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, because delete returns no value.
        /// </summary>
        private void DeletePresetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (DeletePresetCompleted != null)
                DeletePresetCompleted(this, e);
        }

        /// <summary>
        /// Get the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <returns>Presets of the device</returns>
        public IPresetInfo[] GetPresets(string token, System.Guid deviceId)
        {
            // Forwarded unchanged.
            return _serverCommandService.GetPresets(token, deviceId);
        }

        /// <summary>
        /// Get the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        public void GetPresetsAsync(string token, System.Guid deviceId)
        {
            // The result is delivered through GetPresetsCompleted.
            _serverCommandService.GetPresetsAsync(token, deviceId);
        }

        /// <summary>
        /// Get the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void GetPresetsAsync(string token, System.Guid deviceId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.GetPresetsAsync(token, deviceId, userState);
        }

        /// <summary>
        /// Get the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndGetPresets(..)</returns>
        public System.IAsyncResult BeginGetPresets(string token, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndGetPresets on this instance.
            return _serverCommandService.BeginGetPresets(token, deviceId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see GetPresets(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginGetPresets(...)</param>
        /// <returns>the result of the GetPresets</returns>
        public IPresetInfo[] EndGetPresets(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginGetPresets.
            return _serverCommandService.EndGetPresets(asyncResult);
        }

        /// <summary>
        /// Set the order of the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="ids">Preset ids in the wanted order</param>
        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids)
        {
            // The ids array is sent as given; its order is the order requested, and this layer
            // does not check it.
            _serverCommandService.OrderPresets(token, deviceId, ids);
        }

        /// <summary>
        /// Set the order of the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="ids">Preset ids in the wanted order</param>
        public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids)
        {
            // Completion is reported through OrderPresetsCompleted.
            _serverCommandService.OrderPresetsAsync(token, deviceId, ids);
        }

        /// <summary>
        /// Set the order of the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="ids">Preset ids in the wanted order</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.OrderPresetsAsync(token, deviceId, ids, userState);
        }

        /// <summary>
        /// Set the order of the presets of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="ids">Preset ids in the wanted order</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndOrderPresets(..)</returns>
        public System.IAsyncResult BeginOrderPresets(string token, System.Guid deviceId, System.Guid[] ids, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndOrderPresets on this instance.
            return _serverCommandService.BeginOrderPresets(token, deviceId, ids, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see OrderPresets(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginOrderPresets(...)</param>
        public void EndOrderPresets(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndOrderPresets(asyncResult);
        }

        /// <summary>
        /// Rename a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="newName">New name of the preset</param>
        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName)
        {
            // Forwarded unchanged.
            _serverCommandService.UpdatePresetName(token, id, deviceId, newName);
        }

        /// <summary>
        /// Rename a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="newName">New name of the preset</param>
        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName)
        {
            // Completion is reported through UpdatePresetNameCompleted.
            _serverCommandService.UpdatePresetNameAsync(token, id, deviceId, newName);
        }

        /// <summary>
        /// Rename a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="newName">New name of the preset</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.UpdatePresetNameAsync(token, id, deviceId, newName, userState);
        }

        /// <summary>
        /// Rename a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="newName">New name of the preset</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndUpdatePresetName(..)</returns>
        public System.IAsyncResult BeginUpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndUpdatePresetName on this instance.
            return _serverCommandService.BeginUpdatePresetName(token, id, deviceId, newName, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see UpdatePresetName(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginUpdatePresetName(...)</param>
        public void EndUpdatePresetName(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndUpdatePresetName(asyncResult);
        }

        /// <summary>
        /// Store the current position of the device in a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId)
        {
            // Forwarded unchanged; the position stored is whatever the device has when the server
            // handles the call.
            _serverCommandService.UpdatePresetPosition(token, id, deviceId);
        }

        /// <summary>
        /// Store the current position of the device in a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId)
        {
            // Completion is reported through UpdatePresetPositionCompleted.
            _serverCommandService.UpdatePresetPositionAsync(token, id, deviceId);
        }

        /// <summary>
        /// Store the current position of the device in a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.UpdatePresetPositionAsync(token, id, deviceId, userState);
        }

        /// <summary>
        /// Store the current position of the device in a preset
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndUpdatePresetPosition(..)</returns>
        public System.IAsyncResult BeginUpdatePresetPosition(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndUpdatePresetPosition on this instance.
            return _serverCommandService.BeginUpdatePresetPosition(token, id, deviceId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see UpdatePresetPosition(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginUpdatePresetPosition(...)</param>
        public void EndUpdatePresetPosition(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndUpdatePresetPosition(asyncResult);
        }

        /// <summary>
        /// Create a new preset for a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="name">Name of the preset</param>
        /// <returns>ID of the created preset</returns>
        public System.Guid CreatePreset(string token, System.Guid deviceId, string name)
        {
            // Returns the id assigned by the server.
            return _serverCommandService.CreatePreset(token, deviceId, name);
        }

        /// <summary>
        /// Create a new preset for a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="name">Name of the preset</param>
        public void CreatePresetAsync(string token, System.Guid deviceId, string name)
        {
            // The new id is delivered through CreatePresetCompleted.
            _serverCommandService.CreatePresetAsync(token, deviceId, name);
        }

        /// <summary>
        /// Create a new preset for a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="name">Name of the preset</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.CreatePresetAsync(token, deviceId, name, userState);
        }

        /// <summary>
        /// Create a new preset for a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="name">Name of the preset</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndCreatePreset(..)</returns>
        public System.IAsyncResult BeginCreatePreset(string token, System.Guid deviceId, string name, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndCreatePreset on this instance.
            return _serverCommandService.BeginCreatePreset(token, deviceId, name, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see CreatePreset(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginCreatePreset(...)</param>
        /// <returns>the result of the CreatePreset</returns>
        public System.Guid EndCreatePreset(System.IAsyncResult asyncResult)
        {
            // Completes the call and returns the new preset id.
            return _serverCommandService.EndCreatePreset(asyncResult);
        }

        /// <summary>
        /// Delete a preset of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        public void DeletePreset(string token, System.Guid id, System.Guid deviceId)
        {
            // Forwarded unchanged.
            _serverCommandService.DeletePreset(token, id, deviceId);
        }

        /// <summary>
        /// Delete a preset of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId)
        {
            // Completion is reported through DeletePresetCompleted.
            _serverCommandService.DeletePresetAsync(token, id, deviceId);
        }

        /// <summary>
        /// Delete a preset of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.DeletePresetAsync(token, id, deviceId, userState);
        }

        /// <summary>
        /// Delete a preset of a device
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="id">ID of the preset</param>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndDeletePreset(..)</returns>
        public System.IAsyncResult BeginDeletePreset(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndDeletePreset on this instance.
            return _serverCommandService.BeginDeletePreset(token, id, deviceId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see DeletePreset(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginDeletePreset(...)</param>
        public void EndDeletePreset(System.IAsyncResult asyncResult)
        {
            // Completes the call. Any failure from the server is raised here.
            _serverCommandService.EndDeletePreset(asyncResult);
        }
        #endregion

        #region MarkedDataGetNewReference
        /// <summary>
        /// Event handler for when the web service call of MarkedDataGetNewReference is completed
        /// </summary>
        public event Interface.MarkedDataGetNewReferenceCompletedEventHandler MarkedDataGetNewReferenceCompleted;
        /// <summary>
        /// Relays the proxy completion with this decorator as sender. The name differs from the
        /// other relays, and SetupEventlisteners and ShutdownEventlisteners must use this same
        /// name.
        /// </summary>
        private void _serverCommandService_MarkedDataGetNewReferenceCompleted(object sender, Proxy.Server.MarkedDataGetNewReferenceCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataGetNewReferenceCompleted != null)
                MarkedDataGetNewReferenceCompleted(this, e);
        }

        /// <summary>
        /// Get a new reference.
        /// A unique reference is created for use when creating a new retention object. 
        /// The reference will <b>not</b> be saved in the system.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the data is related to.</param>
        /// <param name="live">True if marking live data, false if marking recording data.</param>
        /// <returns>Returns with a reference object for use when creating a new retention object.</returns>
        public IMarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live)
        {
            // The device id array is forwarded as given.
            return _serverCommandService.MarkedDataGetNewReference(token, deviceId, live);
        }

        /// <summary>
        /// Get a new reference.
        /// A unique reference is created for use when creating a new retention object. 
        /// The reference will <b>not</b> be saved in the system.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the data is related to.</param>
        /// <param name="live">True if marking live data, false if marking recording data.</param>
        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live)
        {
            // The result is delivered through MarkedDataGetNewReferenceCompleted.
            _serverCommandService.MarkedDataGetNewReferenceAsync(token, deviceId, live);
        }

        /// <summary>
        /// Get a new reference.
        /// A unique reference is created for use when creating a new retention object. 
        /// The reference will <b>not</b> be saved in the system.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceIds">ID of the cameras the data is related to.</param>
        /// <param name="live">True if marking live data, false if marking recording data.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceIds, bool live, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataGetNewReferenceAsync(token, deviceIds, live, userState);
        }

        /// <summary>
        /// Get a new reference.
        /// A unique reference is created for use when creating a new retention object. 
        /// The reference will <b>not</b> be saved in the system.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceId">ID of the camera the data is related to.</param>
        /// <param name="live">True if marking live data, false if marking recording data.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataGetNewReference(..)</returns>
        public System.IAsyncResult BeginMarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndMarkedDataGetNewReference on this instance.
            return _serverCommandService.BeginMarkedDataGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataGetNewReference(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataGetNewReference(...)</param>
        /// <returns>the result of the MarkedDataGetNewReference</returns>
        public IMarkedDataReference EndMarkedDataGetNewReference(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataGetNewReference.
            return _serverCommandService.EndMarkedDataGetNewReference(asyncResult);
        }
        #endregion

        #region MarkedDataCreate
        /// <summary>
        /// Event handler for when the web service call of MarkedDataCreate is completed
        /// </summary>
        public event Interface.MarkedDataCreateCompletedEventHandler MarkedDataCreateCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void _serverCommandService_MarkedDataCreateCompleted(object sender, Proxy.Server.MarkedDataCreateCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataCreateCompleted != null)
                MarkedDataCreateCompleted(this, e);
        }

        /// <summary>
        /// Create new Media Retention object.
        /// A Media Retention object is a pointer to one or more camera/microphone/speakers for a period of time as well
        /// as any metadata that is attached to the particular piece of media.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Reference string used to identify the Retention object.
        /// If the marked data Id is empty a new one is created by the system.
        /// If a marked data Id is available it can be used as a union of multiple deviceIds into the same reference.
        /// </param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If tag time is missing it will be set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">Type (not in use)</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <returns>Returns with information about the retention object including any manufactured reference string.</returns>
        public IMarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption)
        {
            // The explicit cast throws InvalidCastException for an IRetentionOption that is not a
            // proxy RetentionOption; null passes through as null. Create(RetentionOption) yields
            // an object that passes.
            return _serverCommandService.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption);
        }

        /// <summary>
        /// Create new Media Retention object.
        /// A Media Retention object is a pointer to one or more camera/microphone/speakers for a period of time as well
        /// as any metadata that is attached to the particular piece of media.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Reference string used to identify the Retention object.
        /// If the marked data Id is empty a new one is created by the system.
        /// If a marked data Id is available it can be used as a union of multiple deviceIds into the same reference.
        /// </param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If tag time is missing it will be set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">Type (not in use)</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        public void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption)
        {
            // Same explicit cast as the synchronous call: a non-proxy option throws before
            // anything is sent.
            _serverCommandService.MarkedDataCreateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption);
        }

        /// <summary>
        /// Create new Media Retention object.
        /// A Media Retention object is a pointer to one or more camera/microphone/speakers for a period of time as well
        /// as any metadata that is attached to the particular piece of media.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Reference string used to identify the Retention object.
        /// If the marked data Id is empty a new one is created by the system.
        /// If a marked data Id is available it can be used as a union of multiple deviceIds into the same reference.
        /// </param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If tag time is missing it will be set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">Type (not in use)</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption, object userState)
        {
            // Same explicit cast; userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataCreateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption, userState);
        }

        /// <summary>
        /// Create new Media Retention object.
        /// A Media Retention object is a pointer to one or more camera/microphone/speakers for a period of time as well
        /// as any metadata that is attached to the particular piece of media.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Reference string used to identify the Retention object.
        /// If the marked data Id is empty a new one is created by the system.
        /// If a marked data Id is available it can be used as a union of multiple deviceIds into the same reference.
        /// </param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If tag time is missing it will be set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">Type (not in use)</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataCreate(..)</returns>
        public System.IAsyncResult BeginMarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption, System.AsyncCallback callback, object asyncState)
        {
            // Same explicit cast; the IAsyncResult must be passed to EndMarkedDataCreate on this
            // instance.
            return _serverCommandService.BeginMarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataCreate(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataCreate(...)</param>
        /// <returns>the result of the MarkedDataCreate</returns>
        public IMarkedDataResult EndMarkedDataCreate(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataCreate.
            return _serverCommandService.EndMarkedDataCreate(asyncResult);
        }
        #endregion

        #region MarkedDataUpdate
        /// <summary>
        /// Event handler for when the web service call of MarkedDataUpdate is completed
        /// </summary>
        public event Interface.MarkedDataUpdateCompletedEventHandler MarkedDataUpdateCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void _serverCommandService_MarkedDataUpdateCompleted(object sender, Proxy.Server.MarkedDataUpdateCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataUpdateCompleted != null)
                MarkedDataUpdateCompleted(this, e);
        }

        /// <summary>
        /// Update information about the Retention object with the given id.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Id of the marked data to update.</param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If the time tag is not specified it is set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">The type of marked data.</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <returns>Returns with a indicator whether the operation was a success or not.</returns>
        public IMarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption)
        {
            // The explicit cast throws for a non-proxy IRetentionOption; null passes through.
            return _serverCommandService.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption);
        }

        /// <summary>
        /// Update information about the Retention object with the given id.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Id of the marked data to update.</param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If the time tag is not specified it is set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">The type of marked data.</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        public void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption)
        {
            // Same explicit cast as the synchronous call.
            _serverCommandService.MarkedDataUpdateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption);
        }

        /// <summary>
        /// Update information about the Retention object with the given id.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Id of the marked data to update.</param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If the time tag is not specified it is set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">The type of marked data.</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption, object userState)
        {
            // Same explicit cast; userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataUpdateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption, userState);
        }

        /// <summary>
        /// Update information about the Retention object with the given id.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Id of the marked data to update.</param>
        /// <param name="deviceIds">Id of the devices connected to the Retention object.</param>
        /// <param name="timeStart">Start time for the Retention object.</param>
        /// <param name="timeTag">Time for the tag that defines this Retention object e.g. time of the motion detection event.
        /// If the time tag is not specified it is set to the start time.</param>
        /// <param name="timeEnd">End time for the Retention object.</param>
        /// <param name="reference">Matching reference string provided by the server</param>
        /// <param name="header">Header - typically used to store varying additions to reference.</param>
        /// <param name="description">Description of the retention object.</param>
        /// <param name="markedDataType">The type of marked data.</param>
        /// <param name="useRetention">Option indicating if retention should be used or not.</param>
        /// <param name="retentionExpire">Expire time. This value is determined based on the specified retention option.</param>
        /// <param name="retentionOption">Retention Option object. Specifying the number of days and the time unit for how long the media should be retained.
        /// TimeStart can optionally be used as base time along with the units to calculate an expiration time,
        /// however, it is the expiration time that is really retained by the system and the particular way the expiration 
        /// time is retrieved from what the user specifes is not maintained by the system.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataUpdate(..)</returns>
        public System.IAsyncResult BeginMarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.IRetentionOption retentionOption, System.AsyncCallback callback, object asyncState)
        {
            // Same explicit cast; the IAsyncResult must be passed to EndMarkedDataUpdate on this
            // instance.
            return _serverCommandService.BeginMarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, (Proxy.Server.RetentionOption)retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataUpdate(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataUpdate(...)</param>
        /// <returns>the result of the MarkedDataUpdate</returns>
        public IMarkedDataResult EndMarkedDataUpdate(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataUpdate.
            return _serverCommandService.EndMarkedDataUpdate(asyncResult);
        }
        #endregion

        #region MarkedDataDelete
        /// <summary>
        /// Event handler for when the web service call of MarkedDataDelete is completed
        /// </summary>
        public event Interface.MarkedDataDeleteCompletedEventHandler MarkedDataDeleteCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void _serverCommandService_MarkedDataDeleteCompleted(object sender, Proxy.Server.MarkedDataDeleteCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataDeleteCompleted != null)
                MarkedDataDeleteCompleted(this, e);
        }

        /// <summary>
        /// Delete retention information about a group of markefdata.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Array of Ids of the retention data that should be deleted.</param>
        /// <returns>Returns with a result for each of the markedDataIds.</returns>
        public IMarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataId)
        {
            // Returns one result per id, so a partial failure shows up per element rather than as
            // an exception.
            return _serverCommandService.MarkedDataDelete(token, markedDataId);
        }

        /// <summary>
        /// Delete retention information about a group of markefdata.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Array of Ids of the retention data that should be deleted.</param>
        public void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId)
        {
            // The results are delivered through MarkedDataDeleteCompleted.
            _serverCommandService.MarkedDataDeleteAsync(token, markedDataId);
        }

        /// <summary>
        /// Delete retention information about a group of markefdata.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Array of Ids of the retention data that should be deleted.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataDeleteAsync(token, markedDataId, userState);
        }

        /// <summary>
        /// Delete retention information about a group of markefdata.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">Array of Ids of the retention data that should be deleted.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataDelete(..)</returns>
        public System.IAsyncResult BeginMarkedDataDelete(string token, System.Guid[] markedDataId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndMarkedDataDelete on this instance.
            return _serverCommandService.BeginMarkedDataDelete(token, markedDataId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataDelete(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataDelete(...)</param>
        /// <returns>the result of the MarkedDataDelete</returns>
        public IMarkedDataResult[] EndMarkedDataDelete(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataDelete.
            return _serverCommandService.EndMarkedDataDelete(asyncResult);
        }
        #endregion

        #region MarkedDataGet
        /// <summary>
        /// Event handler for when the web service call of MarkedDataGet is completed
        /// </summary>
        public event Interface.MarkedDataGetCompletedEventHandler MarkedDataGetCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void _serverCommandService_MarkedDataGetCompleted(object sender, Proxy.Server.MarkedDataGetCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataGetCompleted != null)
                MarkedDataGetCompleted(this, e);
        }

        /// <summary>
        /// Retrieve information about a given marked data set.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">ID of the data.</param>
        /// <returns>Returns with information about the marked data.</returns>
        public IMarkedData MarkedDataGet(string token, System.Guid markedDataId)
        {
            // Forwarded unchanged.
            return _serverCommandService.MarkedDataGet(token, markedDataId);
        }

        /// <summary>
        /// Retrieve information about a given marked data set.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">ID of the data.</param>
        public void MarkedDataGetAsync(string token, System.Guid markedDataId)
        {
            // The result is delivered through MarkedDataGetCompleted.
            _serverCommandService.MarkedDataGetAsync(token, markedDataId);
        }

        /// <summary>
        /// Retrieve information about a given marked data set.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">ID of the data.</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataGetAsync(string token, System.Guid markedDataId, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataGetAsync(token, markedDataId, userState);
        }

        /// <summary>
        /// Retrieve information about a given marked data set.
        /// </summary>
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="markedDataId">ID of the data.</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataGet(..)</returns>
        public System.IAsyncResult BeginMarkedDataGet(string token, System.Guid markedDataId, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndMarkedDataGet on this instance.
            return _serverCommandService.BeginMarkedDataGet(token, markedDataId, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataGet(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataGet(...)</param>
        /// <returns>the result of the MarkedDataGet</returns>
        public IMarkedData EndMarkedDataGet(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataGet.
            return _serverCommandService.EndMarkedDataGet(asyncResult);
        }
        #endregion

        #region MarkedDataSearch
        /// <summary>
        /// Event handler for when the web service call of MarkedDataSearch is completed
        /// </summary>
        public event Interface.MarkedDataSearchCompletedEventHandler MarkedDataSearchCompleted;

        /// <summary>
        /// Relays the proxy completion with this decorator as sender.
        /// </summary>
        private void _serverCommandService_MarkedDataSearchCompleted(object sender, Proxy.Server.MarkedDataSearchCompletedEventArgs e)
        {
            // Skips raising when there are no subscribers.
            if (MarkedDataSearchCompleted != null)
                MarkedDataSearchCompleted(this, e);
        }

        /// <summary>
        /// Search for marked data objects.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary> 
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="searchText">Optional string searched for in any text fields in the marked data.</param>
        /// <param name="users">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="createdFromTime">The first creation time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="createdToTime">The last creation time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="markedDataFromTime">The first start time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="markedDataToTime">The last end time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="tagTimeFromTime">The first tag time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="tagTimeToTime">The first last time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="retentionExpireFrom">The first retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="retentionExpireTo">The last retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="sortOrder">Which condition to sort the result after - default should usually be CreateTime</param>
        /// <param name="sortAscending">Set to true to sort in ascending order, false to sort in descending order.</param>
        /// <param name="pageSize">Number of items to return pr. call (0 = all)</param>
        /// <param name="pageIndex">What index of the result to return (0 = first) - together with the pagesize can be used to return the result in smaller chunks if desired</param>
        /// <returns>List of marked data items</returns>
        public IMarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.Shared.ServerAPI.Interface.SortOrderOption sortOrder, bool sortAscending)
        {
            // Only the sort order is converted. Note that pageIndex is passed before pageSize,
            // which is the reverse of the XML documentation order.
            return _serverCommandService.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending);
        }

        /// <summary>
        /// Convert SortOrder option from Interface to Implementational
        /// </summary>
        /// <param name="sortOrderOption">SortOrderOption from Interface</param>
        /// <returns>SortOrderOption from Implementational</returns>
        static private VideoOS.Common.Proxy.Server.SortOrderOption ConvertSortOrderOption(Interface.SortOrderOption sortOrderOption)
        {
            // The enums are mapped by name, so their numeric values need not match.
            switch (sortOrderOption)
            {
                case Interface.SortOrderOption.Header: return Proxy.Server.SortOrderOption.Header;
                case Interface.SortOrderOption.Description: return Proxy.Server.SortOrderOption.Description;
                case Interface.SortOrderOption.StartTime: return Proxy.Server.SortOrderOption.StartTime;
                case Interface.SortOrderOption.TagTime: return Proxy.Server.SortOrderOption.TagTime;
                case Interface.SortOrderOption.EndTime: return Proxy.Server.SortOrderOption.EndTime;
                case Interface.SortOrderOption.RetentionExpireTime: return Proxy.Server.SortOrderOption.RetentionExpireTime;
                case Interface.SortOrderOption.UserName: return Proxy.Server.SortOrderOption.UserName;
                case Interface.SortOrderOption.Size: return Proxy.Server.SortOrderOption.Size;
            }
            // CreateTime has no case of its own. It is reached for CreateTime and for any unlisted
            // or future value.
            return Proxy.Server.SortOrderOption.CreateTime;
        }

        /// <summary>
        /// Search for marked data objects.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary> 
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="searchText">Optional string searched for in any text fields in the marked data.</param>
        /// <param name="users">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="createdFromTime">The first creation time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="createdToTime">The last creation time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="markedDataFromTime">The first start time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="markedDataToTime">The last end time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="tagTimeFromTime">The first tag time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="tagTimeToTime">The first last time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="retentionExpireFrom">The first retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="retentionExpireTo">The last retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="sortOrder">Which condition to sort the result after - default should usually be CreateTime</param>
        /// <param name="sortAscending">Set to true to sort in ascending order, false to sort in descending order.</param>
        /// <param name="pageSize">Number of items to return pr. call (0 = all)</param>
        /// <param name="pageIndex">What index of the result to return (0 = first) - together with the pagesize can be used to return the result in smaller chunks if desired</param>
        public void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.Shared.ServerAPI.Interface.SortOrderOption sortOrder, bool sortAscending)
        {
            // The sort order is converted as in the synchronous call; the result is delivered
            // through MarkedDataSearchCompleted.
            _serverCommandService.MarkedDataSearchAsync(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending);
        }

        /// <summary>
        /// Search for marked data objects.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary> 
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="searchText">Optional string searched for in any text fields in the marked data.</param>
        /// <param name="users">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="createdFromTime">The first creation time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="createdToTime">The last creation time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="markedDataFromTime">The first start time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="markedDataToTime">The last end time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="tagTimeFromTime">The first tag time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="tagTimeToTime">The first last time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="retentionExpireFrom">The first retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="retentionExpireTo">The last retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="sortOrder">Which condition to sort the result after - default should usually be CreateTime</param>
        /// <param name="sortAscending">Set to true to sort in ascending order, false to sort in descending order.</param>
        /// <param name="pageSize">Number of items to return pr. call (0 = all)</param>
        /// <param name="pageIndex">What index of the result to return (0 = first) - together with the pagesize can be used to return the result in smaller chunks if desired</param>
        /// <param name="userState">State data the user has provided with the async call</param>
        public void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.Shared.ServerAPI.Interface.SortOrderOption sortOrder, bool sortAscending, object userState)
        {
            // userState comes back in the completion event arguments.
            _serverCommandService.MarkedDataSearchAsync(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending, userState);
        }

        /// <summary>
        /// Search for marked data objects.
        /// All parameters are optional. 
        /// If optional parameters are null or empty they are ignored.
        /// </summary> 
        /// <param name="token">Authorization token (see Login())</param>
        /// <param name="deviceIds">List of specific devices to search. 
        /// Devices without bookmarks will not be included in the result even if they are specified in the list, which can be 
        /// used to filter based on user rights. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="searchText">Optional string searched for in any text fields in the marked data.</param>
        /// <param name="users">List of users to search for. 
        /// If the list is null or missing there are no restrictions.</param>
        /// <param name="createdFromTime">The first creation time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="createdToTime">The last creation time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="markedDataFromTime">The first start time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="markedDataToTime">The last end time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="tagTimeFromTime">The first tag time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="tagTimeToTime">The first last time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="retentionExpireFrom">The first retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search from the first media data available.
        /// </param>
        /// <param name="retentionExpireTo">The last retention expire time to search for.
        /// If this time is set to DateTime.MinValue we will search to the last media data available.
        /// </param>
        /// <param name="sortOrder">Which condition to sort the result after - default should usually be CreateTime</param>
        /// <param name="sortAscending">Set to true to sort in ascending order, false to sort in descending order.</param>
        /// <param name="pageSize">Number of items to return pr. call (0 = all)</param>
        /// <param name="pageIndex">What index of the result to return (0 = first) - together with the pagesize can be used to return the result in smaller chunks if desired</param>
        /// <param name="callback">Async callback provided by the user</param>
        /// <param name="asyncState">State object provided by the async system</param>
        /// <returns>IAsyncResult object that you forward to EndMarkedDataSearch(..)</returns>
        public System.IAsyncResult BeginMarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.Shared.ServerAPI.Interface.SortOrderOption sortOrder, bool sortAscending, System.AsyncCallback callback, object asyncState)
        {
            // The IAsyncResult must be passed to EndMarkedDataSearch on this instance.
            return _serverCommandService.BeginMarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending, callback, asyncState);
        }

        /// <summary>
        /// Must be called to complete the async call (see MarkedDataSearch(..) for details)
        /// </summary>
        /// <param name="asyncResult">IAsyncResult from BeginMarkedDataSearch(...)</param>
        /// <returns>the result of the MarkedDataSearch</returns>
        public IMarkedData[] EndMarkedDataSearch(System.IAsyncResult asyncResult)
        {
            // Completes the proxy call started by BeginMarkedDataSearch.
            return _serverCommandService.EndMarkedDataSearch(asyncResult);
        }


        #endregion

        #region etc
        /// <summary>
        /// Must run exactly once per proxy instance; a second run would subscribe twice and raise
        /// each public event twice.
        /// </summary>
        private void SetupEventlisteners()
        {
            // Each subscription here needs a matching removal in ShutdownEventlisteners, or the
            // proxy keeps this decorator reachable after Dispose.
            _serverCommandService.AlertsGetAroundWithSpanCompleted += new VideoOS.Common.Proxy.Server.AlertsGetAroundWithSpanCompletedEventHandler(this.AlertsGetAroundWithSpanCompletedEventHandler);
            _serverCommandService.CheckSmartClientVersionCompleted += new VideoOS.Common.Proxy.Server.CheckSmartClientVersionCompletedEventHandler(this.CheckSmartClientVersionCompletedEventHandler);
            _serverCommandService.EventTriggerCompleted += new VideoOS.Common.Proxy.Server.EventTriggerCompletedEventHandler(this.EventTriggerCompletedEventHandler);
            _serverCommandService.EventTriggerWithMetadataCompleted += new VideoOS.Common.Proxy.Server.EventTriggerWithMetadataCompletedEventHandler(this.EventTriggerWithMetadataCompletedEventHandler);
            _serverCommandService.GetClientProfileCompleted += new VideoOS.Common.Proxy.Server.GetClientProfileCompletedEventHandler(this.GetClientProfileCompletedEventHandler);
            _serverCommandService.GetConfigurationCompleted += new VideoOS.Common.Proxy.Server.GetConfigurationCompletedEventHandler(this.GetConfigurationCompletedEventHandler);
            _serverCommandService.GetCustomSettingDataGlobalCompleted += new VideoOS.Common.Proxy.Server.GetCustomSettingDataGlobalCompletedEventHandler(this.GetCustomSettingDataGlobalCompletedEventHandler);
            _serverCommandService.GetCustomSettingDataUserCompleted += new VideoOS.Common.Proxy.Server.GetCustomSettingDataUserCompletedEventHandler(this.GetCustomSettingDataUserCompletedEventHandler);
            _serverCommandService.GetProductInfoCompleted += new VideoOS.Common.Proxy.Server.GetProductInfoCompletedEventHandler(this.GetProductInfoCompletedEventHandler);
            _serverCommandService.GetServerVersionCompleted += new VideoOS.Common.Proxy.Server.GetServerVersionCompletedEventHandler(this.GetServerVersionCompletedEventHandler);
            _serverCommandService.GetSmartClientVersionCompleted += new VideoOS.Common.Proxy.Server.GetSmartClientVersionCompletedEventHandler(this.GetSmartClientVersionCompletedEventHandler);
            _serverCommandService.GetUserInfoCompleted += new VideoOS.Common.Proxy.Server.GetUserInfoCompletedEventHandler(this.GetUserInfoCompletedEventHandler);
            _serverCommandService.GetVersionCompleted += new VideoOS.Common.Proxy.Server.GetVersionCompletedEventHandler(this.GetVersionCompletedEventHandler);
            _serverCommandService.GetViewGroupDataCompleted += new VideoOS.Common.Proxy.Server.GetViewGroupDataCompletedEventHandler(this.GetViewGroupDataCompletedEventHandler);
            _serverCommandService.GetViewGroupsCompleted += new VideoOS.Common.Proxy.Server.GetViewGroupsCompletedEventHandler(this.GetViewGroupsCompletedEventHandler);
            _serverCommandService.GetVmoServicesListCompleted += new VideoOS.Common.Proxy.Server.GetVmoServicesListCompletedEventHandler(this.GetVmoServicesListCompletedEventHandler);
            _serverCommandService.LoginCompleted += new VideoOS.Common.Proxy.Server.LoginCompletedEventHandler(this.LoginCompletedEventHandler);
            _serverCommandService.LogoutCompleted += new VideoOS.Common.Proxy.Server.LogoutCompletedEventHandler(this.LogoutCompletedEventHandler);
            _serverCommandService.MatrixMonitorActivateCameraCompleted += new VideoOS.Common.Proxy.Server.MatrixMonitorActivateCameraCompletedEventHandler(this.MatrixMonitorActivateCameraCompletedEventHandler);
            _serverCommandService.QueryChangesCompleted += new VideoOS.Common.Proxy.Server.QueryChangesCompletedEventHandler(this.QueryChangesCompletedEventHandler);
            _serverCommandService.QueryRecorderInfoCompleted += new VideoOS.Common.Proxy.Server.QueryRecorderInfoCompletedEventHandler(this.QueryRecorderInfoCompletedEventHandler);
            _serverCommandService.SetCustomSettingDataGlobalCompleted += new VideoOS.Common.Proxy.Server.SetCustomSettingDataGlobalCompletedEventHandler(this.SetCustomSettingDataGlobalCompletedEventHandler);
            _serverCommandService.SetCustomSettingDataUserCompleted += new VideoOS.Common.Proxy.Server.SetCustomSettingDataUserCompletedEventHandler(this.SetCustomSettingDataUserCompletedEventHandler);
            _serverCommandService.SetViewGroupDataCompleted += new VideoOS.Common.Proxy.Server.SetViewGroupDataCompletedEventHandler(this.SetViewGroupDataCompletedEventHandler);
            _serverCommandService.BookmarkCreateCompleted += new VideoOS.Common.Proxy.Server.BookmarkCreateCompletedEventHandler(this.BookmarkCreateCompletedEventHandler);
            _serverCommandService.BookmarkUpdateCompleted += new VideoOS.Common.Proxy.Server.BookmarkUpdateCompletedEventHandler(this.BookmarkUpdateCompletedEventHandler);
            _serverCommandService.BookmarkSearchTimeCompleted += new VideoOS.Common.Proxy.Server.BookmarkSearchTimeCompletedEventHandler(this.BookmarkSearchTimeCompletedEventHandler);
            _serverCommandService.BookmarkSearchFromBookmarkCompleted += new VideoOS.Common.Proxy.Server.BookmarkSearchFromBookmarkCompletedEventHandler(this.BookmarkSearchFromBookmarkCompletedEventHandler);
            _serverCommandService.BookmarkGetNewReferenceCompleted += new VideoOS.Common.Proxy.Server.BookmarkGetNewReferenceCompletedEventHandler(this.BookmarkGetNewReferenceCompletedEventHandler);
            _serverCommandService.BookmarkDeleteCompleted += new VideoOS.Common.Proxy.Server.BookmarkDeleteCompletedEventHandler(this.BookmarkDeleteCompletedEventHandler);
            _serverCommandService.BookmarkGetCompleted += new VideoOS.Common.Proxy.Server.BookmarkGetCompletedEventHandler(this.BookmarkGetCompletedEventHandler);
            _serverCommandService.GetPresetsCompleted += new VideoOS.Common.Proxy.Server.GetPresetsCompletedEventHandler(this.GetPresetsCompletedEventHandler);
            _serverCommandService.CreatePresetCompleted += new VideoOS.Common.Proxy.Server.CreatePresetCompletedEventHandler(this.CreatePresetCompletedEventHandler);
            _serverCommandService.DeletePresetCompleted += new VideoOS.Common.Proxy.Server.DeletePresetCompletedEventHandler(this.DeletePresetCompletedEventHandler);
            _serverCommandService.OrderPresetsCompleted += new VideoOS.Common.Proxy.Server.OrderPresetsCompletedEventHandler(this.OrderPresetsCompletedEventHandler);
            _serverCommandService.UpdatePresetNameCompleted += new VideoOS.Common.Proxy.Server.UpdatePresetNameCompletedEventHandler(this.UpdatePresetNameCompletedEventHandler);
            _serverCommandService.UpdatePresetPositionCompleted += new VideoOS.Common.Proxy.Server.UpdatePresetPositionCompletedEventHandler(this.UpdatePresetPositionCompletedEventHandler);
            // The marked-data relays are passed without "this.", but they are the same instance
            // methods as the others.
            _serverCommandService.MarkedDataGetNewReferenceCompleted += new VideoOS.Common.Proxy.Server.MarkedDataGetNewReferenceCompletedEventHandler(_serverCommandService_MarkedDataGetNewReferenceCompleted);
            _serverCommandService.MarkedDataCreateCompleted += new VideoOS.Common.Proxy.Server.MarkedDataCreateCompletedEventHandler(_serverCommandService_MarkedDataCreateCompleted);
            _serverCommandService.MarkedDataUpdateCompleted += new VideoOS.Common.Proxy.Server.MarkedDataUpdateCompletedEventHandler(_serverCommandService_MarkedDataUpdateCompleted);
            _serverCommandService.MarkedDataDeleteCompleted += new VideoOS.Common.Proxy.Server.MarkedDataDeleteCompletedEventHandler(_serverCommandService_MarkedDataDeleteCompleted);
            _serverCommandService.MarkedDataGetCompleted += new VideoOS.Common.Proxy.Server.MarkedDataGetCompletedEventHandler(_serverCommandService_MarkedDataGetCompleted);
            _serverCommandService.MarkedDataSearchCompleted += new VideoOS.Common.Proxy.Server.MarkedDataSearchCompletedEventHandler(_serverCommandService_MarkedDataSearchCompleted);
        }

        /// <summary>
        /// Mirrors SetupEventlisteners line for line. Removal works with a new delegate because
        /// delegates with the same target and method compare equal.
        /// </summary>
        private void ShutdownEventlisteners()
        {
            // Runs before the proxy is disposed and before the field is cleared, so the proxy is
            // still reachable here.
            _serverCommandService.AlertsGetAroundWithSpanCompleted -= new VideoOS.Common.Proxy.Server.AlertsGetAroundWithSpanCompletedEventHandler(this.AlertsGetAroundWithSpanCompletedEventHandler);
            _serverCommandService.CheckSmartClientVersionCompleted -= new VideoOS.Common.Proxy.Server.CheckSmartClientVersionCompletedEventHandler(this.CheckSmartClientVersionCompletedEventHandler);
            _serverCommandService.EventTriggerCompleted -= new VideoOS.Common.Proxy.Server.EventTriggerCompletedEventHandler(this.EventTriggerCompletedEventHandler);
            _serverCommandService.EventTriggerWithMetadataCompleted -= new VideoOS.Common.Proxy.Server.EventTriggerWithMetadataCompletedEventHandler(this.EventTriggerWithMetadataCompletedEventHandler);
            _serverCommandService.GetClientProfileCompleted -= new VideoOS.Common.Proxy.Server.GetClientProfileCompletedEventHandler(this.GetClientProfileCompletedEventHandler);
            _serverCommandService.GetConfigurationCompleted -= new VideoOS.Common.Proxy.Server.GetConfigurationCompletedEventHandler(this.GetConfigurationCompletedEventHandler);
            _serverCommandService.GetCustomSettingDataGlobalCompleted -= new VideoOS.Common.Proxy.Server.GetCustomSettingDataGlobalCompletedEventHandler(this.GetCustomSettingDataGlobalCompletedEventHandler);
            _serverCommandService.GetCustomSettingDataUserCompleted -= new VideoOS.Common.Proxy.Server.GetCustomSettingDataUserCompletedEventHandler(this.GetCustomSettingDataUserCompletedEventHandler);
            _serverCommandService.GetProductInfoCompleted -= new VideoOS.Common.Proxy.Server.GetProductInfoCompletedEventHandler(this.GetProductInfoCompletedEventHandler);
            _serverCommandService.GetServerVersionCompleted -= new VideoOS.Common.Proxy.Server.GetServerVersionCompletedEventHandler(this.GetServerVersionCompletedEventHandler);
            _serverCommandService.GetSmartClientVersionCompleted -= new VideoOS.Common.Proxy.Server.GetSmartClientVersionCompletedEventHandler(this.GetSmartClientVersionCompletedEventHandler);
            _serverCommandService.GetUserInfoCompleted -= new VideoOS.Common.Proxy.Server.GetUserInfoCompletedEventHandler(this.GetUserInfoCompletedEventHandler);
            _serverCommandService.GetVersionCompleted -= new VideoOS.Common.Proxy.Server.GetVersionCompletedEventHandler(this.GetVersionCompletedEventHandler);
            _serverCommandService.GetViewGroupDataCompleted -= new VideoOS.Common.Proxy.Server.GetViewGroupDataCompletedEventHandler(this.GetViewGroupDataCompletedEventHandler);
            _serverCommandService.GetViewGroupsCompleted -= new VideoOS.Common.Proxy.Server.GetViewGroupsCompletedEventHandler(this.GetViewGroupsCompletedEventHandler);
            _serverCommandService.GetVmoServicesListCompleted -= new VideoOS.Common.Proxy.Server.GetVmoServicesListCompletedEventHandler(this.GetVmoServicesListCompletedEventHandler);
            _serverCommandService.LoginCompleted -= new VideoOS.Common.Proxy.Server.LoginCompletedEventHandler(this.LoginCompletedEventHandler);
            _serverCommandService.LogoutCompleted -= new VideoOS.Common.Proxy.Server.LogoutCompletedEventHandler(this.LogoutCompletedEventHandler);
            _serverCommandService.MatrixMonitorActivateCameraCompleted -= new VideoOS.Common.Proxy.Server.MatrixMonitorActivateCameraCompletedEventHandler(this.MatrixMonitorActivateCameraCompletedEventHandler);
            _serverCommandService.QueryChangesCompleted -= new VideoOS.Common.Proxy.Server.QueryChangesCompletedEventHandler(this.QueryChangesCompletedEventHandler);
            _serverCommandService.QueryRecorderInfoCompleted -= new VideoOS.Common.Proxy.Server.QueryRecorderInfoCompletedEventHandler(this.QueryRecorderInfoCompletedEventHandler);
            _serverCommandService.SetCustomSettingDataGlobalCompleted -= new VideoOS.Common.Proxy.Server.SetCustomSettingDataGlobalCompletedEventHandler(this.SetCustomSettingDataGlobalCompletedEventHandler);
            _serverCommandService.SetCustomSettingDataUserCompleted -= new VideoOS.Common.Proxy.Server.SetCustomSettingDataUserCompletedEventHandler(this.SetCustomSettingDataUserCompletedEventHandler);
            _serverCommandService.SetViewGroupDataCompleted -= new VideoOS.Common.Proxy.Server.SetViewGroupDataCompletedEventHandler(this.SetViewGroupDataCompletedEventHandler);
            _serverCommandService.BookmarkCreateCompleted -= new VideoOS.Common.Proxy.Server.BookmarkCreateCompletedEventHandler(this.BookmarkCreateCompletedEventHandler);
            _serverCommandService.BookmarkUpdateCompleted -= new VideoOS.Common.Proxy.Server.BookmarkUpdateCompletedEventHandler(this.BookmarkUpdateCompletedEventHandler);
            _serverCommandService.BookmarkSearchTimeCompleted -= new VideoOS.Common.Proxy.Server.BookmarkSearchTimeCompletedEventHandler(this.BookmarkSearchTimeCompletedEventHandler);
            _serverCommandService.BookmarkSearchFromBookmarkCompleted -= new VideoOS.Common.Proxy.Server.BookmarkSearchFromBookmarkCompletedEventHandler(this.BookmarkSearchFromBookmarkCompletedEventHandler);
            _serverCommandService.BookmarkGetNewReferenceCompleted -= new VideoOS.Common.Proxy.Server.BookmarkGetNewReferenceCompletedEventHandler(this.BookmarkGetNewReferenceCompletedEventHandler);
            _serverCommandService.BookmarkDeleteCompleted -= new VideoOS.Common.Proxy.Server.BookmarkDeleteCompletedEventHandler(this.BookmarkDeleteCompletedEventHandler);
            _serverCommandService.BookmarkGetCompleted -= new VideoOS.Common.Proxy.Server.BookmarkGetCompletedEventHandler(this.BookmarkGetCompletedEventHandler);
            _serverCommandService.GetPresetsCompleted -= new VideoOS.Common.Proxy.Server.GetPresetsCompletedEventHandler(this.GetPresetsCompletedEventHandler);
            _serverCommandService.CreatePresetCompleted -= new VideoOS.Common.Proxy.Server.CreatePresetCompletedEventHandler(this.CreatePresetCompletedEventHandler);
            _serverCommandService.DeletePresetCompleted -= new VideoOS.Common.Proxy.Server.DeletePresetCompletedEventHandler(this.DeletePresetCompletedEventHandler);
            _serverCommandService.OrderPresetsCompleted -= new VideoOS.Common.Proxy.Server.OrderPresetsCompletedEventHandler(this.OrderPresetsCompletedEventHandler);
            _serverCommandService.UpdatePresetNameCompleted -= new VideoOS.Common.Proxy.Server.UpdatePresetNameCompletedEventHandler(this.UpdatePresetNameCompletedEventHandler);
            _serverCommandService.UpdatePresetPositionCompleted -= new VideoOS.Common.Proxy.Server.UpdatePresetPositionCompletedEventHandler(this.UpdatePresetPositionCompletedEventHandler);
            _serverCommandService.MarkedDataGetNewReferenceCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataGetNewReferenceCompletedEventHandler(_serverCommandService_MarkedDataGetNewReferenceCompleted);
            _serverCommandService.MarkedDataCreateCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataCreateCompletedEventHandler(_serverCommandService_MarkedDataCreateCompleted);
            _serverCommandService.MarkedDataUpdateCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataUpdateCompletedEventHandler(_serverCommandService_MarkedDataUpdateCompleted);
            _serverCommandService.MarkedDataDeleteCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataDeleteCompletedEventHandler(_serverCommandService_MarkedDataDeleteCompleted);
            _serverCommandService.MarkedDataGetCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataGetCompletedEventHandler(_serverCommandService_MarkedDataGetCompleted);
            _serverCommandService.MarkedDataSearchCompleted -= new VideoOS.Common.Proxy.Server.MarkedDataSearchCompletedEventHandler(_serverCommandService_MarkedDataSearchCompleted);
        }


        /// <summary>
        /// Maps the interface media type to the proxy type by name. For example, Speaker maps to
        /// Speaker.
        /// </summary>
        static private Proxy.Server.MediaDeviceType ConvertMediaType(VideoOS.Shared.ServerAPI.Interface.MediaDeviceType type)
        {
            // Only the three listed values are mapped explicitly.
            switch (type)
            {
                case VideoOS.Shared.ServerAPI.Interface.MediaDeviceType.Camera:
                    return Proxy.Server.MediaDeviceType.Camera;
                case VideoOS.Shared.ServerAPI.Interface.MediaDeviceType.Microphone:
                    return Proxy.Server.MediaDeviceType.Microphone;
                case VideoOS.Shared.ServerAPI.Interface.MediaDeviceType.Speaker:
                    return Proxy.Server.MediaDeviceType.Speaker;
            }
            // Any value not listed above falls back to Camera, so a new interface device type
            // would be searched as a camera.
            return Proxy.Server.MediaDeviceType.Camera;
        }
        #endregion
        #endregion
    }
}
