/*
 * Exposes evidence-lock (marked data) and restricted-media operations on the proxy, each passing
 * straight through to a static method of ServerCommandServiceMarkedDataHandling or
 * ServerCommandServiceRestrictedMediaHandling with the current RequestContext. Every method keeps
 * the same order: CheckConnect outside the try, then a MethodInformation naming the call and
 * recording its arguments, then EnterWebMethod, the handler call, and LeaveWebMethod in the
 * finally. Because LeaveWebMethod sits in the finally, it also runs when EnterWebMethod or the
 * handler throws, but not when CheckConnect throws. Arrays go through AddArrayParameter, single
 * values through AddParameter.
 */
using System;
using System.Linq;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The proxy's evidence locks (marked data) and restricted media, handled as the server command
    /// service handles them (its MarkedData/RestrictedMedia handling).
    /// </summary>
    internal partial class ServerProxyService
    {
        public VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("MarkedDataGetNewReference");
                // deviceId is an array despite its singular name, so it is recorded with
                // AddArrayParameter.
                mi.AddArrayParameter("deviceId", deviceId);
                mi.AddParameter("live", live);
                EnterWebMethod(mi);

                // The handler's new reference is returned unchanged; apart from CheckConnect and
                // the web-method scope, this method adds no checks of its own.
                return ServerCommandServiceMarkedDataHandling.MarkedDataGetNewReference(RequestContext, deviceId, live);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public MarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            CheckConnect();
            try
            {
                // Every argument except token is recorded, in signature order, before
                // EnterWebMethod, so the scope opens with the full parameter list.
                MethodInformation mi = new MethodInformation("MarkedDataCreate");
                mi.AddParameter("markedDataId", markedDataId);
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeTag", timeTag);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("markedDataType", markedDataType);
                mi.AddParameter("useRetention", useRetention);
                mi.AddParameter("retentionExpire", retentionExpire);
                mi.AddParameter("retentionOption", retentionOption);
                EnterWebMethod(mi);

                // The handler takes useRetention right after timeEnd, before reference, header and
                // description, not after markedDataType as in this method's signature;
                // neighbouring strings would still compile if swapped, so keep this order when
                // adding or moving arguments.
                return ServerCommandServiceMarkedDataHandling.MarkedDataCreate(RequestContext, markedDataId, deviceIds, timeStart, timeTag, timeEnd, useRetention, reference, header, description, markedDataType, retentionExpire, retentionOption);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("MarkedDataUpdate");
                mi.AddParameter("markedDataId", markedDataId);
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeTag", timeTag);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("markedDataType", markedDataType);
                mi.AddParameter("useRetention", useRetention);
                mi.AddParameter("retentionExpire", retentionExpire);
                mi.AddParameter("retentionOption", retentionOption);
                EnterWebMethod(mi);

                // Update has the same argument reordering as MarkedDataCreate, with useRetention
                // going to the handler right after timeEnd; unlike Create, Delete, Get and the
                // searches, it takes no token.
                return ServerCommandServiceMarkedDataHandling.MarkedDataUpdate(RequestContext, markedDataId, deviceIds, timeStart, timeTag, timeEnd, useRetention, reference, header, description, markedDataType, retentionExpire, retentionOption);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public MarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("MarkedDataDelete");
                mi.AddArrayParameter("markedDataIds", markedDataIds);
                EnterWebMethod(mi);

                // Deletes one id at a time and returns one result per id in input order, e.g. ids
                // [A, B] give [result(A), result(B)], while an empty array gives an empty result
                // with no handler call. ToArray forces the deferred Select inside the try, so
                // every delete runs before LeaveWebMethod. If one delete throws, the later ids are
                // not attempted and the earlier results are not returned, although those ids were
                // already passed to the handler. If a null array reaches Select, it throws
                // ArgumentNullException.
                return markedDataIds.Select(id => ServerCommandServiceMarkedDataHandling.MarkedDataDelete(RequestContext, id)).ToArray();
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, Guid markedDataId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("MarkedDataGet");
                mi.AddParameter("markedDataId", markedDataId);
                EnterWebMethod(mi);

                // This is a single-id lookup with no mapping here: whatever the handler returns,
                // including for an unknown id, goes back to the caller as is.
                return ServerCommandServiceMarkedDataHandling.MarkedDataGet(RequestContext, markedDataId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            CheckConnect();
            try
            {
                // Only the caller's own arguments are recorded; the fixed search flags and filters
                // added below are not.
                MethodInformation mi = new MethodInformation("MarkedDataSearch");
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("searchText", searchText);
                mi.AddArrayParameter("users", users);
                mi.AddParameter("createdFromTime", createdFromTime);
                mi.AddParameter("createdToTime", createdToTime);
                mi.AddParameter("markedDataFromTime", markedDataFromTime);
                mi.AddParameter("markedDataToTime", markedDataToTime);
                mi.AddParameter("tagTimeFromTime", tagTimeFromTime);
                mi.AddParameter("tagTimeToTime", tagTimeToTime);
                mi.AddParameter("retentionExpireFrom", retentionExpireFrom);
                mi.AddParameter("retentionExpireTo", retentionExpireTo);
                mi.AddParameter("pageIndex", pageIndex);
                mi.AddParameter("pageSize", pageSize);
                mi.AddParameter("sortOrder", sortOrder);
                mi.AddParameter("sortAscending", sortAscending);
                EnterWebMethod(mi);

                // Reaches the same handler method as MarkedDataSearch2, with searchHeader,
                // searchDescription, searchReference and searchUser all true and headerFilter and
                // descriptionFilter null. Keep the remaining argument order in step with
                // MarkedDataSearch2 when changing either call.
                return ServerCommandServiceMarkedDataHandling.MarkedDataSearch(RequestContext, deviceIds, searchText, true, true, true, true, null, null, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            CheckConnect();
            try
            {
                // All twenty-one arguments except token are recorded before the scope opens,
                // including the four search flags and the two filters.
                MethodInformation mi = new MethodInformation("MarkedDataSearch2");
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("searchText", searchText);
                mi.AddParameter("searchHeader", searchHeader);
                mi.AddParameter("searchDescription", searchDescription);
                mi.AddParameter("searchReference", searchReference);
                mi.AddParameter("searchUser", searchUser);
                mi.AddParameter("headerFilter", headerFilter);
                mi.AddParameter("descriptionFilter", descriptionFilter);
                mi.AddArrayParameter("users", users);
                mi.AddParameter("createdFromTime", createdFromTime);
                mi.AddParameter("createdToTime", createdToTime);
                mi.AddParameter("markedDataFromTime", markedDataFromTime);
                mi.AddParameter("markedDataToTime", markedDataToTime);
                mi.AddParameter("tagTimeFromTime", tagTimeFromTime);
                mi.AddParameter("tagTimeToTime", tagTimeToTime);
                mi.AddParameter("retentionExpireFrom", retentionExpireFrom);
                mi.AddParameter("retentionExpireTo", retentionExpireTo);
                mi.AddParameter("pageIndex", pageIndex);
                mi.AddParameter("pageSize", pageSize);
                mi.AddParameter("sortOrder", sortOrder);
                mi.AddParameter("sortAscending", sortAscending);
                EnterWebMethod(mi);

                // Arguments pass to the handler in signature order with no paging or date checks
                // here, so pageIndex and pageSize reach it unchanged.
                return ServerCommandServiceMarkedDataHandling.MarkedDataSearch(RequestContext, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public bool RecordingServerContainMarkedData(string recordingServerId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RecordingServerContainMarkedData");
                mi.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(mi);

                // recordingServerId is a string here, not a Guid as in the other calls, and is
                // handed on unparsed; the bool comes straight from the handler.
                return ServerCommandServiceMarkedDataHandling.RecordingServerContainMarkedData(RequestContext, recordingServerId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaResult RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime startTime, DateTime endTime)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaCreate");
                mi.AddParameter("id", id);
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("startTime", startTime);
                mi.AddParameter("endTime", endTime);
                EnterWebMethod(mi);

                // Arguments go to the restricted-media handler in the same order as this
                // signature, with the caller supplying the entry's id.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaCreate(RequestContext, id, deviceIds, header, description, startTime, endTime);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaResult RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime startTime, DateTime endTime)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaUpdate");
                mi.AddParameter("id", id);
                mi.AddArrayParameter("deviceIdsToAdd", deviceIdsToAdd);
                mi.AddArrayParameter("deviceIdsToRemove", deviceIdsToRemove);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("startTime", startTime);
                mi.AddParameter("endTime", endTime);
                EnterWebMethod(mi);

                // The two device lists are recorded and forwarded separately and unchanged, in
                // add-then-remove order, matching the handler's parameters.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaUpdate(RequestContext, id, deviceIdsToAdd, deviceIdsToRemove, header, description, startTime, endTime);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaResult RestrictedMediaDelete(Guid id)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaDelete");
                mi.AddParameter("id", id);
                EnterWebMethod(mi);

                // Unlike MarkedDataDelete, this takes a single id and returns the handler's single
                // result.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaDelete(RequestContext, id);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll()
        {
            CheckConnect();
            try
            {
                // The name QueryAll names no media type, but the call goes to the restricted-media
                // handler; no parameters are recorded, and the handler's array is returned as is.
                MethodInformation mi = new MethodInformation("QueryAll");
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.QueryAll(RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime startTime)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaLiveModeEnter");
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("startTime", startTime);
                EnterWebMethod(mi);

                // Returns a RestrictedMediaLiveResult, not the RestrictedMediaResult that create,
                // update and delete return, and takes only devices and a start time.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveModeEnter(RequestContext, deviceIds, startTime);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime startTime, DateTime endTime)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaLiveModeExit");
                mi.AddParameter("id", id);
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("startTime", startTime);
                mi.AddParameter("endTime", endTime);
                EnterWebMethod(mi);

                // Takes the same arguments as RestrictedMediaCreate, in the same order, and
                // returns the same result type, but calls the handler's
                // RestrictedMediaLiveModeExit.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveModeExit(RequestContext, id, deviceIds, header, description, startTime, endTime);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime startTime)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaLiveUpdate");
                mi.AddArrayParameter("deviceIds", deviceIds);
                mi.AddParameter("startTime", startTime);
                EnterWebMethod(mi);

                // Has the same arguments and result type as RestrictedMediaLiveModeEnter, but
                // sends them to the handler's RestrictedMediaLiveUpdate.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveUpdate(RequestContext, deviceIds, startTime);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RestrictedMediaLiveDelete");
                mi.AddArrayParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);

                // Selects by device ids rather than by an entry id as RestrictedMediaDelete does;
                // the array is recorded and passed on unchanged.
                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveDelete(RequestContext, deviceIds);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public RestrictedMediaLive[] QueryAllLive()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryAllLive");
                EnterWebMethod(mi);

                // The live counterpart of QueryAll: no parameters are recorded, and the handler's
                // RestrictedMediaLive array is returned as is.
                return ServerCommandServiceRestrictedMediaHandling.QueryAllLive(RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }
}
