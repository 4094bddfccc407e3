/*
 * Wraps a WCF server command client so that every IServerService call connects on demand, retries
 * once after a communication or disposal failure, and carries the login authorization id as a
 * message header when one is set. Each public view group method passes a lambda to CallWithRetry.
 * CallWithRetry connects if no client exists yet and hands the lambda to AddHeadersAndCall, which
 * runs it against the shared _serverCommandService field. Static converters translate SDK
 * interface enums and dictionary entries into their WCF proxy counterparts, and SetViewGroupData
 * results are mapped back the other way. ShutdownEventlisteners detaches the completion handlers
 * from the current client.
 */
#region CollectionServiceWarnings

#pragma warning disable 1591

#endregion CollectionServiceWarnings

namespace VideoOS.Shared.ServerAPI
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using VideoOS.Common.Proxy.Server.WCF;
    using VideoOS.Platform.SDK.Interface;
    using System.Web.Security;
    using System.Net.NetworkInformation;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public partial class ServerApiSvcDecorator : IServerService, IDisposable
    {
        /// <summary>
        /// Does nothing when no client exists. Each -= must name the same handler method that was
        /// subscribed. If it does not, that subscription stays attached and the client keeps a
        /// reference back to this decorator.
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
                _serverCommandService.GetVmoServicesListCompleted -= GetVmoServicesListCompletedEventHandler;
                _serverCommandService.LoginCompleted -= LoginCompletedEventHandler;
                _serverCommandService.LogoutCompleted -= LogoutCompletedEventHandler;
                _serverCommandService.MatrixMonitorActivateCameraCompleted -= MatrixMonitorActivateCameraCompletedEventHandler;
                _serverCommandService.QueryChangesCompleted -= QueryChangesCompletedEventHandler;
                _serverCommandService.QueryRecorderInfoCompleted -= QueryRecorderInfoCompletedEventHandler;
                _serverCommandService.SetCustomSettingDataGlobalCompleted -= SetCustomSettingDataGlobalCompletedEventHandler;
                _serverCommandService.SetCustomSettingDataUserCompleted -= SetCustomSettingDataUserCompletedEventHandler;
                _serverCommandService.BookmarkCreateCompleted -= BookmarkCreateCompletedEventHandler;
                _serverCommandService.BookmarkUpdateCompleted -= BookmarkUpdateCompletedEventHandler;
                _serverCommandService.BookmarkSearchTimeCompleted -= BookmarkSearchTimeCompletedEventHandler;
                _serverCommandService.BookmarkSearchFromBookmarkCompleted -= BookmarkSearchFromBookmarkCompletedEventHandler;
                _serverCommandService.BookmarkGetNewReferenceCompleted -= BookmarkGetNewReferenceCompletedEventHandler;
                _serverCommandService.BookmarkDeleteCompleted -= BookmarkDeleteCompletedEventHandler;
                _serverCommandService.BookmarkGetCompleted -= BookmarkGetCompletedEventHandler;

                // The marked data handlers and preset handlers use a different naming pattern from
                // the handlers above. They are detached in the same way.
                _serverCommandService.MarkedDataGetNewReferenceCompleted -= _serverCommandService_MarkedDataGetNewReferenceCompleted;
                _serverCommandService.MarkedDataCreateCompleted -= _serverCommandService_MarkedDataCreateCompleted;
                _serverCommandService.MarkedDataUpdateCompleted -= _serverCommandService_MarkedDataUpdateCompleted;
                _serverCommandService.MarkedDataDeleteCompleted -= _serverCommandService_MarkedDataDeleteCompleted;
                _serverCommandService.MarkedDataGetCompleted -= _serverCommandService_MarkedDataGetCompleted;
                _serverCommandService.MarkedDataSearchCompleted -= _serverCommandService_MarkedDataSearchCompleted;

                _serverCommandService.GetPresetsCompleted -= _serverCommandService_GetPresetsCompleted;
                _serverCommandService.UpdatePresetNameCompleted -= _serverCommandService_UpdatePresetNameCompleted;
                _serverCommandService.DeletePresetCompleted -= _serverCommandService_DeletePresetCompleted;
                _serverCommandService.UpdatePresetPositionCompleted -= _serverCommandService_UpdatePresetPositionCompleted;
                _serverCommandService.CreatePresetCompleted -= _serverCommandService_CreatePresetCompleted;
                _serverCommandService.OrderPresetsCompleted -= _serverCommandService_OrderPresetsCompleted;
            }
        }

        /// <summary>
        /// Runs a call that returns nothing, with at most one retry. The first attempt connects
        /// only when no client exists. If the attempt throws CommunicationException or
        /// ObjectDisposedException, including from that first Connect, the connection is closed,
        /// reopened and the call repeated once. A failure during the retry propagates to the
        /// caller, and other exception types are never caught.
        /// </summary>
        private void CallWithRetry(Action<ServerCommandServiceClient> call)
        {
            try
            {
                if (_serverCommandService == null)
                {
                    Connect();
                }
                AddHeadersAndCall(call);
            }
            catch (CommunicationException)
            {
                // Order matters here: the old connection is closed before Connect runs. The
                // repeated call then uses whatever client Connect leaves in _serverCommandService.
                CloseConnection();
                Connect();
                AddHeadersAndCall(call);
            }
            catch (ObjectDisposedException)
            {
                // A disposed client is treated exactly like a communication failure: close,
                // reconnect and try once more.
                CloseConnection();
                Connect();
                AddHeadersAndCall(call);
            }
        }

        /// <summary>
        /// Same retry logic as the void overload, but it returns the call's result. The value comes
        /// from whichever attempt succeeds first.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<ServerCommandServiceClient, TResult> call)
        {
            try
            {
                if (_serverCommandService == null)
                {
                    Connect();
                }
                return AddHeadersAndCall(call);
            }
            catch (CommunicationException)
            {
                CloseConnection();
                Connect();
                return AddHeadersAndCall(call);
            }
            catch (ObjectDisposedException)
            {
                CloseConnection();
                Connect();
                return AddHeadersAndCall(call);
            }
        }

        /// <summary>
        /// Runs the call on the current client. When the authorization id is not null, empty or
        /// whitespace, the call runs inside an OperationContextScope on the client's channel. The
        /// AuthorizationId header added to OutgoingMessageHeaders then travels with the message
        /// sent inside that scope. Otherwise the call goes out without the header.
        /// </summary>
        private void AddHeadersAndCall(Action<ServerCommandServiceClient> call)
        {
            if (!string.IsNullOrWhiteSpace(_loginAuthorizationId))
            {
                // The scope must stay open for the whole call. If it were disposed first, the
                // message would be sent without the added header.
                using (new OperationContextScope(_serverCommandService.InnerChannel))
                {
                    var header = new MessageHeader<string>(_loginAuthorizationId);
                    // The header name and namespace together identify this header in the outgoing
                    // SOAP envelope.
                    var untypedHeader = header.GetUntypedHeader("AuthorizationId", "http://videoos.net/2/MeltaLioCSServerCommand");
                    OperationContext.Current.OutgoingMessageHeaders.Add(untypedHeader);
                    call(_serverCommandService);
                }
            }
            else
                call(_serverCommandService);
        }

        /// <summary>
        /// Generic twin of the void overload. Returning from inside the using block still disposes
        /// the scope, but only after the call has produced its result.
        /// </summary>
        private TResult AddHeadersAndCall<TResult>(Func<ServerCommandServiceClient, TResult> call)
        {
            if (!string.IsNullOrWhiteSpace(_loginAuthorizationId))
            {
                using (new OperationContextScope(_serverCommandService.InnerChannel))
                {
                    var header = new MessageHeader<string>(_loginAuthorizationId);
                    var untypedHeader = header.GetUntypedHeader("AuthorizationId", "http://videoos.net/2/MeltaLioCSServerCommand");
                    OperationContext.Current.OutgoingMessageHeaders.Add(untypedHeader);
                    return call(_serverCommandService);
                }
            }
            // Reached only when the authorization id is null, empty or whitespace, so no header is
            // attached.
            return call(_serverCommandService);
        }

        /// <summary>
        /// Converts between VideoOS.Platform.SDK.Interface.IMediaDeviceType
        /// and VideoOS.Common.Proxy.Server.WCF.MediaDeviceType
        /// </summary>
        private static MediaDeviceType ConvertMediaType(IMediaDeviceType type)
        {
            // Maps the three known device kinds one to one by name.
            switch (type)
            {
                case IMediaDeviceType.Camera:
                    return MediaDeviceType.Camera;

                case IMediaDeviceType.Microphone:
                    return MediaDeviceType.Microphone;

                case IMediaDeviceType.Speaker:
                    return MediaDeviceType.Speaker;
            }
            // Any other value falls through to Camera.
            return MediaDeviceType.Camera;
        }

        private static VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[] ConvertDictionaryEntry(System.Collections.DictionaryEntry[] input)
        {
            // Builds a new array the same length as the input and copies the Key and Value of each
            // entry into a new proxy entry. An empty input gives an empty result. A null input
            // throws at input.Length.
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
        private static VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType ConvertAuthorizationActionType(VideoOS.Platform.SDK.Interface.AuthorizationActionType type)
        {
            // Only Login has a counterpart, which is LogOn.
            switch (type)
            {
                case VideoOS.Platform.SDK.Interface.AuthorizationActionType.Login:
                    return VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType.LogOn;
            }
            // Every other SDK action type becomes None.
            return VideoOS.Common.Proxy.Server.WCF.AuthorizationActionType.None;
        }

        #region IServerService Members

        /// <summary>
        /// Get viewgroup data for specified view group
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <returns>ViewGroup data</returns>
        public IViewGroup GetViewGroupData(string token, Guid viewGroupId)
        {
            // Synchronous call whose result comes from the first successful attempt inside
            // CallWithRetry.
            return CallWithRetry((client) => { return client.GetViewGroupData(token, viewGroupId); });
        }

        /// <summary>
        /// Begin Asynchronous call for GetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        public void GetViewGroupDataAsync(string token, Guid viewGroupId)
        {
            // Only starting the operation is covered by the retry. A failure reported later
            // through the client's completion event never reaches CallWithRetry.
            CallWithRetry( (client) => client.GetViewGroupDataAsync(token, viewGroupId));
        }


        /// <summary>
        /// Begin Asynchronous call for GetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="userState">object that will be returned back in the event callback</param>
        public void GetViewGroupDataAsync(string token, Guid viewGroupId, object userState)
        {
            // userState is passed through to the client so that the completion event can tell
            // concurrent calls apart.
            CallWithRetry((client) => client.GetViewGroupDataAsync(token, viewGroupId, userState));
        }


        /// <summary>
        /// Start Asynchronous call for GetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="callback">callback function</param>
        /// <param name="asyncState">object to identify the asynchronous call</param>
        /// <returns>Returns System.IAsyncResult to be used by EndGetViewGroupData</returns>
        public IAsyncResult BeginGetViewGroupData(String token, Guid viewGroupId, AsyncCallback callback, Object asyncState)
        {
            // Returns the IAsyncResult created by the client held at that moment. The caller later
            // passes it to EndGetViewGroupData.
            return CallWithRetry((client) => { return client.BeginGetViewGroupData(token, viewGroupId, callback, asyncState); });
        }

        /// <summary>
        /// End Asynchronous call for GetViewGroupData
        /// </summary>
        /// <param name="asyncResult">The result object returned by BeginGetViewGroupData</param>
        /// <returns>ViewGroup data</returns>
        public IViewGroup EndGetViewGroupData(IAsyncResult asyncResult)
        {
            // End goes through the same retry wrapper and runs on whatever client
            // _serverCommandService holds when End is called.
            return CallWithRetry((client) => { return client.EndGetViewGroupData(asyncResult); });
        }

        /// <summary>
        /// Gets view groups
        /// </summary>
        /// <param name="token">security token</param>
        /// <returns>ViewGroupInfo for all view groups that the current user have access to</returns>
        public IViewGroupInfo[] GetViewGroups(string token)
        {
            // The array is returned exactly as the client produced it, with no conversion.
            return CallWithRetry((client) => { return client.GetViewGroups(token); });
        }

        /// <summary>
        /// Begin Asynchronous call for GetViewGroups
        /// </summary>
        /// <param name="token">security token</param>
        public void GetViewGroupsAsync(string token)
        {
            // As with the other event-based methods, only the start of the call is retried.
            CallWithRetry((client) => client.GetViewGroupsAsync(token));
        }


        /// <summary>
        /// Begin Asynchronous call for GetViewGroups
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="userState">object that will be returned back in the event callback</param>
        public void GetViewGroupsAsync(string token, object userState)
        {
            // userState comes back unchanged in the completion event.
            CallWithRetry((client) => client.GetViewGroupsAsync(token, userState));
        }


        /// <summary>
        /// Start Asynchronous call for GetViewGroups
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="callback">callback function</param>
        /// <param name="asyncState">object to identify the asynchronous call</param>
        /// <returns>Returns System.IAsyncResult to be used by EndGetViewGroups</returns>
        public IAsyncResult BeginGetViewGroups(String token, AsyncCallback callback, Object asyncState)
        {
            // The caller must pair the returned IAsyncResult with EndGetViewGroups.
            return CallWithRetry((client) => { return client.BeginGetViewGroups(token, callback, asyncState); });
        }

        /// <summary>
        /// End Asynchronous call for GetViewGroups
        /// </summary>
        /// <param name="asyncResult">The result object returned by BeginGetViewGroups</param>
        /// <returns>array of ViewGroupInfo with one element for each view group that the current user have access to</returns>
        public IViewGroupInfo[] EndGetViewGroups(IAsyncResult asyncResult)
        {
            // End runs through CallWithRetry just like Begin.
            return CallWithRetry((client) => { return client.EndGetViewGroups(asyncResult); });
        }

        /// <summary>
        /// Set viewgroup data i.e. overwrite existing viewgroup data for specified viewgroup
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="viewGroupdata">ViewGroup object</param>
        /// <returns>Result for the SetViewGroup call</returns>
        public VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType SetViewGroupData(string token, Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            // The as cast yields null when the argument is not a ViewGroupInternalData. Any other
            // IViewGroupData implementation therefore sends null to the client.
            ViewGroupInternalData viewGroupdataInternal = viewGroupdata as ViewGroupInternalData;
            // The proxy result enum is translated member by member into the SDK enum. For example,
            // a proxy ReadOnlyError returns the SDK ReadOnlyError.
            switch (CallWithRetry((client) => { return client.SetViewGroupData(token, viewGroupId, viewGroupdataInternal); }))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.ModifiedError;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.ReadOnlyError;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.Success;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.UnspecifiedError;
                // Any proxy value without a case, including one outside the named members, becomes
                // UnspecifiedError.
                default:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Begin Asynchronous call for SetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="viewGroupdata">ViewGroup object</param>
        public void SetViewGroupDataAsync(string token, Guid viewGroupId, IViewGroupData viewGroupdata)
        {
            // Same as-cast rule as SetViewGroupData: a non-internal implementation is sent as
            // null.
            ViewGroupInternalData viewGroupdataInternal = (viewGroupdata as ViewGroupInternalData);
            CallWithRetry((client) => client.SetViewGroupDataAsync(token, viewGroupId, viewGroupdataInternal));
        }


        /// <summary>
        /// Begin Asynchronous call for SetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="viewGroupdata">ViewGroup object</param>
        /// <param name="userState">object that will be returned back in the event callback</param>
        public void SetViewGroupDataAsync(string token, Guid viewGroupId, IViewGroupData viewGroupdata, object userState)
        {
            // Same cast rule. userState is passed through to the completion event.
            ViewGroupInternalData viewGroupdataInternal = (viewGroupdata as ViewGroupInternalData);
            CallWithRetry((client) => client.SetViewGroupDataAsync(token, viewGroupId, viewGroupdataInternal, userState));
        }

        /// <summary>
        /// Start Asynchronous call for SetViewGroupData
        /// </summary>
        /// <param name="token">security token</param>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="viewGroupdata">ViewGroup object</param>
        /// <param name="callback">callback function</param>
        /// <param name="asyncState">object to identify the asynchronous call</param>
        /// <returns>Returns System.IAsyncResult to be used by EndSetViewGroupData</returns>
        public IAsyncResult BeginSetViewGroupData(String token, Guid viewGroupId, IViewGroupData viewGroupdata, AsyncCallback callback, Object asyncState)
        {
            // Same cast rule. The returned IAsyncResult belongs to the client current at the time
            // of the call.
            ViewGroupInternalData viewGroupdataInternal = (viewGroupdata as ViewGroupInternalData);
            return CallWithRetry((client) => { return client.BeginSetViewGroupData(token, viewGroupId, viewGroupdataInternal, callback, asyncState); });
        }

        /// <summary>
        /// End Asynchronous call for SetViewGroupData
        /// </summary>
        /// <param name="asyncResult">The result object returned by BeginSetViewGroupData</param>
        /// <returns>Result for the SetViewGroup call</returns>
        public VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType EndSetViewGroupData(IAsyncResult asyncResult)
        {
            // Applies the same proxy-to-SDK result mapping as SetViewGroupData to the finished
            // asynchronous operation.
            switch (CallWithRetry((client) => { return client.EndSetViewGroupData(asyncResult); }))
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.ModifiedError;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.ReadOnlyError;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.Success;

                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError:
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.UnspecifiedError;
                default:
                    // Any unmatched proxy value falls back to UnspecifiedError.
                    return VideoOS.Platform.SDK.Interface.SetViewGroupDataResultType.UnspecifiedError;
            }
        }

        #endregion IServerService Members
    }
}
