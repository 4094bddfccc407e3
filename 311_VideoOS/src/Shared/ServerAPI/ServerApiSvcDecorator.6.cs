/*
 * Sends bookmark, preset and marked-data requests to a ServerCommandServiceClient, wrapping each
 * request in a delegate passed to CallWithRetry. CallWithRetry supplies the client, and each
 * method hands back its return value. Most operations come in several forms: a blocking call, void
 * *Async overloads with and without userState, and a Begin/End pair in the IAsyncResult pattern,
 * where the caller must pass the IAsyncResult from Begin into the matching End. Most methods pass
 * their arguments through unchanged. The bookmark searches first turn the SDK-side ITimeDuration
 * and IMediaDeviceType values into the WCF proxy types the client expects. None of these methods
 * reads or writes a field directly; the client arrives only through CallWithRetry.
 */
namespace VideoOS.Shared.ServerAPI
{
    using System;

    public partial class ServerApiSvcDecorator : VideoOS.Platform.SDK.Interface.IServerService, System.IDisposable
    {
        
        
        /// <summary>
        /// This fire-and-forget form uses the Action overload of CallWithRetry, so nothing comes
        /// back to the caller here. userState goes to the client untouched, and any completion
        /// reporting the client does happens outside this decorator.
        /// </summary>
        public void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live, object userState)
        {
            // The lambda captures token, deviceId, live and userState as a closure, so every time
            // CallWithRetry invokes it with a client, the same captured values are sent.
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkGetNewReferenceAsync(token, deviceId, live, userState)));
        }

        /// <summary>
        /// This opens the Begin/End pair. The IAsyncResult returned here must later be handed to
        /// EndBookmarkGetNewReference, and callback and asyncState are forwarded so the client can
        /// signal completion.
        /// </summary>
        public System.IAsyncResult BeginBookmarkGetNewReference(string token, System.Guid deviceId, bool live, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginBookmarkGetNewReference(token, deviceId, live, callback, asyncState)));
        }

        /// <summary>
        /// Completion also goes through CallWithRetry, so End runs on whichever client
        /// CallWithRetry supplies at that moment. Its only link to the Begin call is asyncResult
        /// itself.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmarkReference EndBookmarkGetNewReference(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmarkReference>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmarkReference>((client) => client.EndBookmarkGetNewReference(asyncResult)));
        }

        /// <summary>
        /// Blocking search that starts from a given bookmark id. Proxy-typed copies of timeLimit
        /// and deviceTypes are built before any server call, so a null timeLimit or deviceTypes
        /// throws NullReferenceException here, before CallWithRetry is reached.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // Only MicroSeconds is carried into the proxy TimeDuration; no other member of the
            // ITimeDuration instance is read.
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            // The proxy array has exactly deviceTypes.Length slots. An empty deviceTypes therefore
            // yields an empty mediaTypes array, not null, and the client receives zero types.
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            // Positions are kept. With three entries, mediaTypes[0], [1] and [2] hold
            // ConvertMediaType of deviceTypes[0], [1] and [2]. If ConvertMediaType throws for any
            // element, the method exits before the client is contacted.
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            // Conversion happens once, outside the lambda, so every invocation of the delegate
            // reuses the same data and mediaTypes objects instead of converting again.
            // optDeviceIds, optUsers and optSearchStr go through exactly as the caller passed
            // them, null included.
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark[]>((client) => client.BookmarkSearchFromBookmark(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr)));
        }

        /// <summary>
        /// Prepares arguments the same way as the blocking search, then calls the void client
        /// overload; this method returns no search result to its caller.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            // The converted locals are captured here, so a conversion failure never reaches the
            // client call.
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr)));
        }

        /// <summary>
        /// Differs from the overload above only in forwarding userState, which the client receives
        /// alongside the search arguments.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, userState)));
        }

        /// <summary>
        /// data and mediaTypes are prepared before Begin is issued, so the converted values are
        /// fixed at start time and conversion errors surface from this call. The matching End needs
        /// only the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginBookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            // callback and asyncState are forwarded to the client unchanged, together with the
            // converted arguments.
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginBookmarkSearchFromBookmark(token, fromBookmarkId, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState)));
        }

        /// <summary>
        /// Must receive the IAsyncResult from BeginBookmarkSearchFromBookmark. The IBookmark array
        /// is returned as CallWithRetry yields it, with no filtering or conversion on the way back.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] EndBookmarkSearchFromBookmark(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark[]>((client) => client.EndBookmarkSearchFromBookmark(asyncResult)));
        }

        /// <summary>
        /// Time-based variant of the search. timeLimit and deviceTypes are prepared the same way,
        /// but the starting point is a DateTime instead of a bookmark id. time is forwarded
        /// unchanged, so its Kind is whatever the caller supplied.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            // As in the bookmark-based search, the lambda only reads captured locals, so
            // conversion runs once per call however often the delegate is invoked.
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark[]>((client) => client.BookmarkSearchTime(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr)));
        }

        /// <summary>
        /// Void overload without userState; the caller gets no result back from this method itself.
        /// </summary>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            // The Action overload of CallWithRetry is used because the client method returns
            // nothing.
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkSearchTimeAsync(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr)));
        }

        /// <summary>
        /// Same as the overload above, plus userState passed through untouched.
        /// </summary>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkSearchTimeAsync(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, userState)));
        }

        /// <summary>
        /// Begin form. timeLimit and deviceTypes are converted synchronously here, before the
        /// IAsyncResult exists, so a null or unconvertible input throws from this call rather than
        /// from EndBookmarkSearchTime.
        /// </summary>
        public System.IAsyncResult BeginBookmarkSearchTime(string token, System.DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.IMediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.Common.Proxy.Server.WCF.TimeDuration data = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            data.MicroSeconds = timeLimit.MicroSeconds;
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] mediaTypes = new VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[deviceTypes.Length];
            for (int a = 0; (a < deviceTypes.Length); a++)
            {
                mediaTypes[a] = ConvertMediaType(deviceTypes[a]);
            }
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginBookmarkSearchTime(token, time, data, countLimit, mediaTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState)));
        }

        /// <summary>
        /// Must be given the IAsyncResult returned by BeginBookmarkSearchTime; the result array is
        /// returned as is.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] EndBookmarkSearchTime(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark[]>((client) => client.EndBookmarkSearchTime(asyncResult)));
        }

        /// <summary>
        /// The update takes three DateTime values (timeBegin, timeTrigged, timeEnd) and three
        /// strings. Unlike the searches, nothing needs converting, so all of them go directly to
        /// the client. This decorator checks no ordering between the three times.
        /// </summary>
        public System.IAsyncResult BeginBookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginBookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState)));
        }

        /// <summary>
        /// Blocking update that returns the IBookmark produced by the client call. The argument
        /// list is the same as in BeginBookmarkUpdate, minus callback and asyncState.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark>((client) => client.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description)));
        }

        /// <summary>
        /// Void form without userState; the updated bookmark is not returned through this method.
        /// </summary>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description)));
        }

        /// <summary>
        /// Adds userState and otherwise matches the overload above.
        /// </summary>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState)));
        }

        /// <summary>
        /// Completes BeginBookmarkUpdate and returns its IBookmark unchanged.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark EndBookmarkUpdate(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IBookmark>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IBookmark>((client) => client.EndBookmarkUpdate(asyncResult)));
        }

        /// <summary>
        /// Every preset operation is keyed by token and deviceId, and operations on a single preset
        /// also take that preset's id. This call returns the client's IPresetInfo array unchanged.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IPresetInfo[] GetPresets(string token, System.Guid deviceId)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IPresetInfo[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IPresetInfo[]>((client) => client.GetPresets(token, deviceId)));
        }

        /// <summary>
        /// Void overloads return nothing from this decorator; only the blocking and End forms hand
        /// back a preset list.
        /// </summary>
        public void GetPresetsAsync(string token, System.Guid deviceId)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.GetPresetsAsync(token, deviceId)));
        }

        public void GetPresetsAsync(string token, System.Guid deviceId, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.GetPresetsAsync(token, deviceId, userState)));
        }

        /// <summary>
        /// Begin form for reading presets; pair it with EndGetPresets using the returned
        /// IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetPresets(string token, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginGetPresets(token, deviceId, callback, asyncState)));
        }

        /// <summary>
        /// Returns the IPresetInfo array produced by the client's End call.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IPresetInfo[] EndGetPresets(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IPresetInfo[]>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IPresetInfo[]>((client) => client.EndGetPresets(asyncResult)));
        }

        /// <summary>
        /// ids is forwarded as one array in the caller's order, with no sorting or duplicate
        /// removal here, so any meaning of its order rests entirely on how the caller builds it.
        /// </summary>
        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.OrderPresets(token, deviceId, ids)));
        }

        public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.OrderPresetsAsync(token, deviceId, ids)));
        }

        public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.OrderPresetsAsync(token, deviceId, ids, userState)));
        }

        /// <summary>
        /// callback and asyncState pass straight through; the ids array is captured by reference in
        /// the lambda, not copied by this method.
        /// </summary>
        public System.IAsyncResult BeginOrderPresets(string token, System.Guid deviceId, System.Guid[] ids, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginOrderPresets(token, deviceId, ids, callback, asyncState)));
        }

        /// <summary>
        /// End methods with a void result use the Action overload of CallWithRetry, since there is
        /// nothing to return.
        /// </summary>
        public void EndOrderPresets(System.IAsyncResult asyncResult)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.EndOrderPresets(asyncResult)));
        }

        /// <summary>
        /// Renames the preset identified by id on deviceId. newName passes through unchanged,
        /// including empty or null values.
        /// </summary>
        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetName(token, id, deviceId, newName)));
        }

        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetNameAsync(token, id, deviceId, newName)));
        }

        public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetNameAsync(token, id, deviceId, newName, userState)));
        }

        /// <summary>
        /// Begin form of the rename; EndUpdatePresetName takes the IAsyncResult returned here.
        /// </summary>
        public System.IAsyncResult BeginUpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginUpdatePresetName(token, id, deviceId, newName, callback, asyncState)));
        }

        public void EndUpdatePresetName(System.IAsyncResult asyncResult)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.EndUpdatePresetName(asyncResult)));
        }

        /// <summary>
        /// Takes no position argument: only token, the preset id and deviceId are sent to the
        /// client.
        /// </summary>
        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetPosition(token, id, deviceId)));
        }

        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetPositionAsync(token, id, deviceId)));
        }

        public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.UpdatePresetPositionAsync(token, id, deviceId, userState)));
        }

        /// <summary>
        /// Begin form of the position update, with the same three identifying arguments plus
        /// callback and asyncState.
        /// </summary>
        public System.IAsyncResult BeginUpdatePresetPosition(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginUpdatePresetPosition(token, id, deviceId, callback, asyncState)));
        }

        public void EndUpdatePresetPosition(System.IAsyncResult asyncResult)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.EndUpdatePresetPosition(asyncResult)));
        }

        /// <summary>
        /// Returns the Guid the client call yields for the new preset; this method neither
        /// generates nor checks it.
        /// </summary>
        public System.Guid CreatePreset(string token, System.Guid deviceId, string name)
        {
            return this.CallWithRetry<System.Guid>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.Guid>((client) => client.CreatePreset(token, deviceId, name)));
        }

        public void CreatePresetAsync(string token, System.Guid deviceId, string name)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.CreatePresetAsync(token, deviceId, name)));
        }

        public void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.CreatePresetAsync(token, deviceId, name, userState)));
        }

        /// <summary>
        /// Begin form of preset creation; the new preset's Guid is only available from
        /// EndCreatePreset.
        /// </summary>
        public System.IAsyncResult BeginCreatePreset(string token, System.Guid deviceId, string name, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginCreatePreset(token, deviceId, name, callback, asyncState)));
        }

        /// <summary>
        /// Completes BeginCreatePreset and returns the Guid from the client's End call.
        /// </summary>
        public System.Guid EndCreatePreset(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<System.Guid>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.Guid>((client) => client.EndCreatePreset(asyncResult)));
        }

        /// <summary>
        /// Argument order is id then deviceId, as in UpdatePresetName and UpdatePresetPosition,
        /// while CreatePreset takes deviceId followed by name. Swapping the two Guids would still
        /// compile, so callers must keep the order.
        /// </summary>
        public void DeletePreset(string token, System.Guid id, System.Guid deviceId)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.DeletePreset(token, id, deviceId)));
        }

        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.DeletePresetAsync(token, id, deviceId)));
        }

        public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.DeletePresetAsync(token, id, deviceId, userState)));
        }

        public System.IAsyncResult BeginDeletePreset(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginDeletePreset(token, id, deviceId, callback, asyncState)));
        }

        public void EndDeletePreset(System.IAsyncResult asyncResult)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.EndDeletePreset(asyncResult)));
        }

        /// <summary>
        /// Unlike BookmarkGetNewReference, this takes an array of device ids, named deviceId. The
        /// array is forwarded without copying or validation here, so a null or empty array reaches
        /// the client as it is.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IMarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IMarkedDataReference>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IMarkedDataReference>((client) => client.MarkedDataGetNewReference(token, deviceId, live)));
        }

        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.MarkedDataGetNewReferenceAsync(token, deviceId, live)));
        }

        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live, object userState)
        {
            this.CallWithRetry(new System.Action<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient>((client) => client.MarkedDataGetNewReferenceAsync(token, deviceId, live, userState)));
        }

        /// <summary>
        /// Begin form; the IMarkedDataReference is only obtained by passing the returned
        /// IAsyncResult to EndMarkedDataGetNewReference.
        /// </summary>
        public System.IAsyncResult BeginMarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live, System.AsyncCallback callback, object asyncState)
        {
            return this.CallWithRetry<System.IAsyncResult>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, System.IAsyncResult>((client) => client.BeginMarkedDataGetNewReference(token, deviceId, live, callback, asyncState)));
        }

        /// <summary>
        /// Returns the IMarkedDataReference as CallWithRetry yields it from the client's End call.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IMarkedDataReference EndMarkedDataGetNewReference(System.IAsyncResult asyncResult)
        {
            return this.CallWithRetry<VideoOS.Platform.SDK.Interface.IMarkedDataReference>(new System.Func<VideoOS.Common.Proxy.Server.WCF.ServerCommandServiceClient, VideoOS.Platform.SDK.Interface.IMarkedDataReference>((client) => client.EndMarkedDataGetNewReference(asyncResult)));
        }
    }
}
