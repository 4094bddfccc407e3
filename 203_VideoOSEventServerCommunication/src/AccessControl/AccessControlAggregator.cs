using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Sends one request type to many recording servers at once and records, per server id, either
    /// the response or the exception. One server's failure never hides another
    /// server's answer.
    /// </summary>
    public partial class AccessControlAggregator
    {
        private AccessControlClientManager _manager;

        public AccessControlAggregator(AccessControlClientManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// An unknown server id throws here, synchronously, while the calls are being started. The
        /// caller then gets that exception instead of an AggregationResult, even if calls to
        /// earlier servers were already started.
        /// </summary>
        protected AccessControlClient GetClient(ServerId serverId)
        {
            var client = _manager.GetClient(serverId);
            if (client == null)
                throw new ArgumentException("No AccessControlClient for serverId " + serverId + " found");

            return client;
        }

        #region AggregateSyntheticGetAccessControlEventsAsync
        /// <summary>
        /// Variant of AggregateGetAccessControlEventsAsync that assumes that all servers have the events available, i.e. the source RecorderServer is the synthetic combined event server. 
        /// The interface also does not require specifying the server ids separately from the events, because they are inline in the resulting eventlines.
        /// </summary>
        public async Task<SyntheticResponse<GetAccessControlEventsResp>> AggregateSyntheticGetAccessControlEventsAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
        {
            // Any single failed server makes the whole synthetic answer a failure. Only the
            // failures are passed on, and no events are returned even when other servers
            // succeeded.
            var aggregationResult = await AggregateGetAccessControlEventsAsync(serverIds, parameters).ConfigureAwait(false);

            if (aggregationResult.ExceptionResults.Any())
                return new SyntheticResponse<GetAccessControlEventsResp> { AggregationResult = aggregationResult };

            // This loop runs at most once. The first successful server's response becomes the
            // answer, with that server as the responsible one. This works because every server is
            // assumed to hold the same combined events. Answers from any other successful servers
            // are dropped.
            foreach (var kv in aggregationResult.ProperResults)
            {
                var response = kv.Value;
                // The sorted list replaces Result on the response object itself. ToArray forces the
                // deferred query to run here, so sorting errors surface inside this method.
                response.Result = AggregateOrderAccessControlEvents(response.Result, parameters.SearchOrders).ToArray();
                return new SyntheticResponse<GetAccessControlEventsResp>
                {
                    Response = response,
                    AggregationResult = aggregationResult,
                    ResponsibleServerId = kv.Key
                };
            }

            // This is reached only when there were no failures and no successes, which happens
            // when serverIds is empty.
            throw new Exception("Internal error, should not reach here");
        }
        #endregion

        #region AggregateSyntheticGetAccessControlEventsWithDowntimesAsync
        /// <summary>
        /// Variant of AggregateGetAccessControlEventsWithDowntimesAsync that assumes that all servers have the events available, i.e. the source RecorderServer is the synthetic combined event server. 
        /// The interface also does not require specifying the server ids separately from the events, because they are inline in the resulting eventlines.
        /// </summary>
        public async Task<SyntheticResponse<GetAccessControlEventsWithDowntimesResp>> AggregateSyntheticGetAccessControlEventsWithDowntimesAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventsWithDowntimesParams parameters)
        {
            // Any single failed server makes the whole synthetic answer a failure. Only the
            // failures are passed on, and no events are returned even when other servers
            // succeeded.
            var aggregationResult = await AggregateGetAccessControlEventsWithDowntimesAsync(serverIds, parameters).ConfigureAwait(false);

            if (aggregationResult.ExceptionResults.Any())
                return new SyntheticResponse<GetAccessControlEventsWithDowntimesResp> { AggregationResult = aggregationResult };

            // This loop runs at most once. The first successful server's response becomes the
            // answer, together with its server id. Answers from any other successful servers are
            // dropped.
            foreach (var kv in aggregationResult.ProperResults)
            {
                var response = kv.Value;
                // The sorted list replaces Result on the response object itself. ToArray runs the
                // deferred query at this point.
                response.Result = AggregateOrderAccessControlEvents(response.Result, parameters.SearchOrders).ToArray();
                return new SyntheticResponse<GetAccessControlEventsWithDowntimesResp>
                {
                    Response = response,
                    AggregationResult = aggregationResult,
                    ResponsibleServerId = kv.Key
                };
            }

            // This is reached only when there were no failures and no successes, which happens
            // when serverIds is empty.
            throw new Exception("Internal error, should not reach here");
        }
        #endregion

        #region AggregateOrderAccessControlEvents
        /// <summary>
        /// Simple ordering of events using linq.  Hard to deal with several ordering keys without using reflection.
        /// </summary>
        public static IEnumerable<AccessControlEventLine> AggregateOrderAccessControlEvents(IEnumerable<AccessControlEventLine> events, SearchOrders searchOrders)
        {
            // AsQueryable over an in-memory sequence lets the sort be built as an expression tree.
            // The tree is compiled and run only when the result is enumerated, so nothing is
            // sorted until the caller materializes it.
            var queryableEvents = events.AsQueryable();
            var expression = queryableEvents.Expression;
            // The first order key must use OrderBy or OrderByDescending. Every later key must use
            // ThenBy or ThenByDescending so that earlier keys keep priority. For example, orders
            // [Time desc, Source asc] become OrderByDescending(Time).ThenBy(Source).
            bool first = true;

            // With null searchOrders, or an empty Orders list, the expression is left unchanged.
            // The events then come back in their original order.
            if (searchOrders != null)
            {
                foreach (var searchOrder in searchOrders.Orders)
                {
                    // Only the ascending constant selects an ascending sort. Every other Direction
                    // value sorts descending.
                    var method = searchOrder.Direction == SearchOrder.SearchOrderAscending
                                     ? (first ? "OrderBy" : "ThenBy")
                                     : (first ? "OrderByDescending" : "ThenByDescending");
                    Type type = typeof(AccessControlEventLine);
                    // Target must exactly match the name of a public instance property of
                    // AccessControlEventLine, including case. If no property matches, pi is null
                    // and building the member access throws.
                    PropertyInfo pi = type.GetProperty(searchOrder.Target);
                    var argument = System.Linq.Expressions.Expression.Parameter(type, "p");
                    var body = System.Linq.Expressions.Expression.MakeMemberAccess(argument, pi);
                    var lambda = System.Linq.Expressions.Expression.Lambda(body, argument);
                    // The two type arguments pick the generic Queryable method as TSource =
                    // AccessControlEventLine and TKey = the property type. Quote is needed because
                    // Queryable methods take an Expression<Func<...>> rather than a compiled
                    // delegate. Each call wraps the previous expression, so keys apply in list
                    // order.
                    expression = System.Linq.Expressions.Expression.Call(typeof(Queryable), method, new[] { type, pi.PropertyType },
                                                                         expression, System.Linq.Expressions.Expression.Quote(lambda));

                    first = false;
                }
            }
            // The returned query is deferred. Each time it is enumerated, the sort runs again over
            // the source events.
            return queryableEvents.Provider.CreateQuery<AccessControlEventLine>(expression);
        }
        #endregion

        #region AggregateGetAccessControlPluginsAsync
        /// <summary>
        /// Aggregate the GetAccessControlPluginsResp pages from multiple RecorderServers
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlPluginsResp>> AggregateGetAccessControlPluginsAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlPluginsParams parameters)
        {
            // All calls are started before any is awaited so that the servers work in parallel.
            // The total wait is roughly the slowest server, not the sum of all of them.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlPluginsResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlPluginsAsync(parameters);

                // A duplicate server id makes Add throw ArgumentException, after the call for that
                // duplicate has already been started.
                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlPluginsResp>();
            // Results are awaited in the order the ids were given. A faulted task only moves its
            // own server into the exception results, and the loop then continues with the rest.
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    // ConfigureAwait(false) keeps the continuations off the caller's
                    // synchronization context. This avoids deadlocks when a caller blocks on the
                    // returned task.
                    GetAccessControlPluginsResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetGlobalSettingsAsync
        public async Task<AggregationResult<ServerId, GetGlobalSettingsResp>> AggregateGetGlobalSettingsAsync(IEnumerable<ServerId> serverIds, GetGlobalSettingsParams parameters)
        {
            // This follows the same start-all-then-await-each pattern. An empty serverIds yields
            // an AggregationResult with both collections empty.
            var clientTasks = new Dictionary<ServerId, Task<GetGlobalSettingsResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).GetGlobalSettingsAsync(parameters));
            }

            var data = new AggregationResult<ServerId, GetGlobalSettingsResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateSetGlobalSettingsAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, SetGlobalSettingsResp>> AggregateSetGlobalSettingsAsync(IEnumerable<ServerId> serverIds, SetGlobalSettingsParams parameters)
        {
            // Every listed server receives the same settings. The outcome is recorded per server,
            // so a partial apply shows up as a mix of successful and failed entries.
            var clientTasks = new Dictionary<ServerId, Task<SetGlobalSettingsResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).SetGlobalSettingsAsync(parameters));
            }

            var data = new AggregationResult<ServerId, SetGlobalSettingsResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetUserDefinedCategoriesAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, GetUserDefinedCategoriesResp>> AggregateGetUserDefinedCategoriesAsync(
            IEnumerable<ServerId> serverIds, GetUserDefinedCategoriesParams parameters)
        {
            var clientTasks = new Dictionary<ServerId, Task<GetUserDefinedCategoriesResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).GetUserDefinedCategoriesAsync(parameters));
            }

            var data = new AggregationResult<ServerId, GetUserDefinedCategoriesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. 
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateSetUserDefinedCategoriesAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, SetUserDefinedCategoriesResp>> AggregateSetUserDefinedCategoriesAsync(IEnumerable<ServerId> serverIds, SetUserDefinedCategoriesParams parameters)
        {
            // Every listed server receives the same categories. Each server's success or failure
            // is recorded separately.
            var clientTasks = new Dictionary<ServerId, Task<SetUserDefinedCategoriesResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).SetUserDefinedCategoriesAsync(parameters));
            }

            var data = new AggregationResult<ServerId, SetUserDefinedCategoriesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. 
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlEventsAsync
        /// <summary>
        /// Aggregate the GetAccessControlEventsResp pages from multiple RecorderServers
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlEventsResp>> AggregateGetAccessControlEventsAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
        {
            // Responses are kept per server and are not merged. Merging and sorting only happen in
            // the synthetic variant.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlEventsResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlEventsAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlEventsResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlEventsResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlEventsWithDowntimesAsync
        /// <summary>
        /// Aggregate the GetAccessControlEventsWithDowntimesResp pages from multiple RecorderServers
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlEventsWithDowntimesResp>> AggregateGetAccessControlEventsWithDowntimesAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventsWithDowntimesParams parameters)
        {
            // Responses are kept per server and are not merged. The synthetic variant takes the
            // first successful one and sorts its events.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlEventsWithDowntimesResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlEventsWithDowntimesAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlEventsWithDowntimesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlEventsWithDowntimesResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlEventPageAsync
        /// <summary>
        /// Aggregate responses
        /// </summary>
        /// <param name="serverIds">The recording servers that shall have GetAccessControlEventPage called</param>
        /// <param name="parameters">Shared parameters</param>
        public async Task<AggregationResult<ServerId, GetAccessControlEventPageResp>> AggregateGetAccessControlEventPageAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventPageParams parameters)
        {
            // Every server receives the same page parameters. Each server's page is returned as it
            // was received.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlEventPageResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlEventPageAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlEventPageResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlEventPageResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlEventPageWithDowntimesAsync
        /// <summary>
        /// Aggregate responses
        /// </summary>
        /// <param name="serverIds">The recording servers that shall have GetAccessControlEventPage called</param>
        /// <param name="parameters">Shared parameters</param>
        public async Task<AggregationResult<ServerId, GetAccessControlEventPageWithDowntimesResp>> AggregateGetAccessControlEventPageWithDowntimesAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventPageWithDowntimesParams parameters)
        {
            // Every server receives the same page parameters. Each server's page and downtimes are
            // returned as they were received.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlEventPageWithDowntimesResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlEventPageWithDowntimesAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlEventPageWithDowntimesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlEventPageWithDowntimesResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant. 
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlEventCountAsync
        /// <summary>
        /// Aggregate the responses
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlEventCountResp>> AggregateGetAccessControlEventCountAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlEventCountParams parameters)
        {
            // Counts stay per server and are not summed here.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlEventCountResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlEventCountAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlEventCountResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlEventCountResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }
        #endregion

        #region AggregateSearchCredentialHoldersAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, SearchCredentialHoldersResp>> AggregateSearchCredentialHoldersAsync(IEnumerable<ServerId> serverIds, SearchCredentialHoldersParams parameters)
        {
            // The same search parameters go to every server. The results stay keyed by server.
            var clientTasks = new Dictionary<ServerId, Task<SearchCredentialHoldersResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).SearchCredentialHoldersAsync(parameters));
            }

            var data = new AggregationResult<ServerId, SearchCredentialHoldersResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetDowntimesAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, GetDowntimesResp>> AggregateGetDowntimesAsync(IEnumerable<ServerId> serverIds, GetDowntimesParams parameters)
        {
            // Each server reports its own downtimes. They are not combined.
            var clientTasks = new Dictionary<ServerId, Task<GetDowntimesResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).GetDowntimesAsync(parameters));
            }

            var data = new AggregationResult<ServerId, GetDowntimesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetAccessControlSystemsAsync
        public async Task<AggregationResult<ServerId, GetAccessControlSystemsResp>> AggregateGetAccessControlSystemsAsync(
            IEnumerable<ServerId> serverIds, GetAccessControlSystemsParams parameters)
        {
            // Systems are listed per server and are not combined or de-duplicated.
            var clientTasks = new Dictionary<ServerId, Task<GetAccessControlSystemsResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetAccessControlSystemsAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetAccessControlSystemsResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetAccessControlSystemsResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// The check passes for zero ids or one id and throws for two or more. The result of the
        /// first MoveNext is ignored, so an empty sequence gets past it. Only as many items as
        /// needed are read. For example, for [A, B, C] it stops after reading B.
        /// </summary>
        protected static void CheckAtMostOneServer(IEnumerable<ServerId> serverIds)
        {
            using (var enumerator = serverIds.GetEnumerator())
            {
                enumerator.MoveNext();
                if (enumerator.MoveNext())
                {
                    throw new ArgumentException("Method does not support aggregation over multiple servers");
                }
            }
        }
        #endregion

        #region AggregateExecuteCommandAsync

        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, ExecuteCommandResp>> AggregateExecuteCommandAsync(IEnumerable<ServerId> serverIds, ExecuteCommandParams parameters)
        {
            // The command is sent to every listed server. Each outcome is recorded per server, so
            // a caller can see which servers ran it.
            var clientTasks = new Dictionary<ServerId, Task<ExecuteCommandResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).ExecuteCommandAsync(parameters));
            }

            var data = new AggregationResult<ServerId, ExecuteCommandResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetStatesAsync
        /// <summary>
        /// Aggregate the GetStatesResp from multiple RecorderServers
        /// </summary>
        public async Task<AggregationResult<ServerId, GetStatesResp>> AggregateGetStatesAsync(
            IEnumerable<ServerId> serverIds, GetStatesParams parameters)
        {
            // Each server's states are kept under its own id. They are not merged.
            var clientTasks = new Dictionary<ServerId, Task<GetStatesResp>>();
            foreach (var serverId in serverIds)
            {
                var task = GetClient(serverId).GetStatesAsync(parameters);

                clientTasks.Add(serverId, task);
            }

            var data = new AggregationResult<ServerId, GetStatesResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    GetStatesResp resp = await clientEntry.Value.ConfigureAwait(false);
                    data.SetResult(clientEntry.Key, resp);
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateGetCredentialHoldersAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, GetCredentialHoldersResp>> AggregateGetCredentialHoldersAsync(IEnumerable<ServerId> serverIds, GetCredentialHoldersParams parameters)
        {
            // The same parameters go to every server. The results stay keyed by server.
            var clientTasks = new Dictionary<ServerId, Task<GetCredentialHoldersResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).GetCredentialHoldersAsync(parameters));
            }

            var data = new AggregationResult<ServerId, GetCredentialHoldersResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateStartFetchAccessControlSystemConfigurationAsync
        /// <summary>
        /// Not meaningful to use this method with more than one ServerId.  
        /// </summary>
        public async Task<AggregationResult<ServerId, StartFetchAccessControlSystemConfigurationResp>> AggregateStartFetchAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, StartFetchAccessControlSystemConfigurationParams parameters)
        {
            // The fetch is started on every listed server. Only whether each start call succeeded
            // is recorded here.
            var clientTasks = new Dictionary<ServerId, Task<StartFetchAccessControlSystemConfigurationResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).StartFetchAccessControlSystemConfigurationAsync(parameters));
            }

            var data = new AggregationResult<ServerId, StartFetchAccessControlSystemConfigurationResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                // case of downtime. Any field availability settings are likely not relevant.
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion

        #region AggregateSetAccessControlUnitPositionAsync
        /// <summary>
        /// Stores an access control unit's position on each listed server (the server of the unit's system).
        /// </summary>
        public async Task<AggregationResult<ServerId, SetAccessControlUnitPositionResp>> AggregateSetAccessControlUnitPositionAsync(IEnumerable<ServerId> serverIds, SetAccessControlUnitPositionParams parameters)
        {
            var clientTasks = new Dictionary<ServerId, Task<SetAccessControlUnitPositionResp>>();
            foreach (var serverId in serverIds)
            {
                clientTasks.Add(serverId, GetClient(serverId).SetAccessControlUnitPositionAsync(parameters));
            }

            var data = new AggregationResult<ServerId, SetAccessControlUnitPositionResp>();
            foreach (var clientEntry in clientTasks)
            {
                try
                {
                    data.SetResult(clientEntry.Key, await clientEntry.Value.ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    data.SetException(clientEntry.Key, e);
                }
            }

            return data;
        }

        #endregion
    }
}
