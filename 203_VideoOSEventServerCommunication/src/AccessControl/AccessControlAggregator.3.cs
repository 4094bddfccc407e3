/*
 * Fans access control requests out to a set of event servers and gathers each server's reply into
 * one result keyed by server ID. Most methods pass a per-server lambda, which gets a client from
 * GetClient and forwards the same parameters, to AggregationHelper.AggregateAsync. The
 * events-with-downtimes path differs. It times each call to estimate the server's clock offset and
 * turns exceptions into bad call states. It then merges events from servers that answered with
 * current state and counts the rest as downtime, by reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.AccessControl
{
    public partial class AccessControlAggregator
    {
        /// <summary>
        /// Every server ID gets the same parameters object, so the parameters are shared across all
        /// per-server calls.
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlPluginsResp>> GetAccessControlPluginsAsync(IEnumerable<ServerId> serverIds, GetAccessControlPluginsParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
                async serverId => await GetClient(serverId).GetAccessControlPluginsAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, GetGlobalSettingsResp>> GetGlobalSettingsAsync(IEnumerable<ServerId> serverIds, GetGlobalSettingsParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
              async serverId => await GetClient(serverId).GetGlobalSettingsAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, SetGlobalSettingsResp>> SetGlobalSettingsAsync(IEnumerable<ServerId> serverIds, SetGlobalSettingsParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
                async serverId => await GetClient(serverId).SetGlobalSettingsAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, GetUserDefinedCategoriesResp>> GetUserDefinedCategoriesAsync(IEnumerable<ServerId> serverIds, GetUserDefinedCategoriesParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
                async serverId => await GetClient(serverId).GetUserDefinedCategoriesAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, SetUserDefinedCategoriesResp>> SetUserDefinedCategoriesAsync(IEnumerable<ServerId> serverIds, SetUserDefinedCategoriesParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
                async serverId => await GetClient(serverId).SetUserDefinedCategoriesAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, GetAccessControlEventsResp>> GetAccessControlEventsResp(IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
        {
            return await AggregationHelper.AggregateAsync(
                serverIds,
                async serverId => await GetClient(serverId).GetAccessControlEventsAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns OK even when some or all servers fail; failures appear only as downtime counts.
        /// </summary>
        public async Task<SyntheticResponse<GetAccessControlEventsWithDowntimesResp>> GetAccessControlEventsWithDowntimes(IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
        {
            var aggregationResult = await AggregateGetAccessControlEventsAsync(
                serverIds,
                async serverId => await GetClient(serverId).GetAccessControlEventsAsync(parameters)).ConfigureAwait(false);

            // Responses are split by CallState.IsNow. Only current ones contribute events, and
            // every other response counts as downtime.
            var successResp = aggregationResult.GetResponsesWhere(resp => resp.CallState.IsNow);
            var failedResp = aggregationResult.GetResponsesWhere(resp => !resp.CallState.IsNow);

            // Each reason is a flag combination: TimedOut or MessagingError, plus
            // ServerTimeNotSynchronized when the measured clock offset warrants a warning at a
            // 60-second threshold.
            var downTimeReasons = failedResp.Select(resp =>
                    (resp.Value.CallState.IsTimedOut ? DowntimeReason.TimedOut : DowntimeReason.MessagingError)
                    | (resp.Value.ServerTimeDelta.ShouldWarnAboutDifferentTimes(TimeSpan.FromSeconds(60)) ? DowntimeReason.ServerTimeNotSynchronized : 0)).ToList();

            var downTimeCount = downTimeReasons.Count;
            // Grouping is by the combined flag value. For example, two plain timeouts and one
            // timeout with unsynchronized time give two keys, with counts 2 and 1.
            var groupedDownTimeReasons = downTimeReasons.GroupBy(reason => reason).ToDictionary(g => g.Key, g => g.Count());

            var eventsRespResult = new GetAccessControlEventsWithDowntimesResp
            {
                AccessControlEvents = successResp.SelectMany(respEntry => respEntry.Value.AccessControlEvents).ToList(),
                TotalDowntimeCount = failedResp.Count(),
                DowntimeCount = downTimeCount,
                DowntimeCountById = groupedDownTimeReasons
            };

            return SyntheticHttpStatusCode.OK.AsSyntheticResponse(eventsRespResult);
        }

        private async Task<AggregationResult<ServerId, GetAccessControlEventsResp>> AggregateGetAccessControlEventsAsync(IEnumerable<ServerId> serverIds, Func<ServerId, Task<GetAccessControlEventsResp>> func)
        {
            // The last two delegates are a predicate that is true when any server answered with
            // current state and a factory for a bad response that carries every server's exception
            // combined.
            return await AggregationHelper.AggregateResponsesAsync(
                serverIds,
                async serverId =>
                {
                    try
                    {
                        // The local time is captured before the call so the round trip can be
                        // measured around it.
                        var beforeRequest = DateTime.UtcNow;
                        var resp = await func(serverId).ConfigureAwait(false);
                        // The offset compares the server stamp with the midpoint of the round
                        // trip. For example, a request sent at 10:00:00, answered at 10:00:02 and
                        // stamped 10:00:05 gives 5s - 1s = 4s.
                        resp.ServerTimeDelta = resp.CallState.ServerTimeStamp - beforeRequest - TimeSpan.FromTicks((DateTime.UtcNow - beforeRequest).Ticks / 2);
                        // The server stamp is replaced by the local send time once the offset has
                        // been saved.
                        resp.CallState.ServerTimeStamp = beforeRequest;
                        return resp;
                    }
                    catch (Exception ex)
                    {
                        // A throwing call becomes a response with a bad call state instead of
                        // failing the whole aggregation.
                        return new GetAccessControlEventsResp()
                        {
                            CallState = RequestStateInfo.CreateBad(DateTime.UtcNow, ex)
                        };
                    }
                },
                        responses => responses.Any(r => r.Value.CallState.IsNow),
                        responses => new GetAccessControlEventsResp()
                        {
                            CallState = RequestStateInfo.CreateBad(DateTime.UtcNow, CombineExceptions(responses.Values.Select(r => r.CallState.Exception)))
                        }).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null for null or empty input and the exception itself for a single one.
        /// Otherwise it builds one exception whose message has a line per distinct message with its
        /// count, and whose inner AggregateException holds all the originals.
        /// </summary>
        private Exception CombineExceptions(IEnumerable<Exception> exceptions)
        {
            if (exceptions == null || exceptions.Count() == 0)
                return null;

            if (exceptions.Count() == 1)
                return exceptions.First();

            // For example, two "timeout" exceptions and one "refused" exception produce the lines
            // "Count: 2 Message:timeout" and "Count: 1 Message:refused".
            var concatenatedMessages = string.Join(Environment.NewLine, exceptions.GroupBy(e => e.Message).Select(e => $"Count: {e.Count()} Message:{e.Key}"));

            return new Exception(concatenatedMessages, new AggregateException(exceptions));
        }
    }
}
