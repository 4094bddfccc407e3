/*
 * Gives the state-service calls one shared SystemMonitorStateManager, which is built and started
 * on first use. The session calls (start, subscribe, get states, unsubscribe, stop) and AddState
 * all go to that one instance, so they share its sessions. GetCurrentServerStates and
 * GetCurrentCameraStates call static methods of the manager and never create or start it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The state service's sessions and the states that the performance rules report to them: one
    /// SystemMonitorStateManager for the application, started on first use.
    /// </summary>
    internal static class SystemMonitorStateHandler
    {
        /// <summary>
        /// Lazy in its default thread-safe mode runs the factory once, even under concurrent first
        /// calls, so Start is called once. If the constructor or Start throws, Lazy keeps that
        /// exception and every later access rethrows it, so the manager cannot come up again for
        /// the life of the process.
        /// </summary>
        private static readonly Lazy<SystemMonitorStateManager> _manager = new Lazy<SystemMonitorStateManager>(() =>
        {
            var manager = new SystemMonitorStateManager();
            manager.Start();
            return manager;
        });

        internal static int StartStateSession(GeminiRequestContext requestContext)
        {
            return _manager.Value.StartStateSession(requestContext);
        }

        internal static void StopStateSession(IGeminiRequestContext requestContext, int sessionId)
        {
            _manager.Value.StopStateSession(requestContext, sessionId);
        }

        internal static CurrentState[] SubscribeServerStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            return _manager.Value.SubscribeServerStates(requestContext, sessionId, eventTypes, itemGuids);
        }

        internal static CurrentState[] SubscribeCameraStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            return _manager.Value.SubscribeCameraStates(requestContext, sessionId, eventTypes, itemGuids);
        }

        internal static void UnsubscribeStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            _manager.Value.UnsubscribeStates(requestContext, sessionId, eventTypes, itemGuids);
        }

        internal static Task<CurrentState[]> GetStates(IGeminiRequestContext requestContext, int sessionId, int timeout)
        {
            return _manager.Value.GetStates(requestContext, sessionId, timeout);
        }

        internal static CurrentState[] GetCurrentServerStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            return SystemMonitorStateManager.GetCurrentServerStates(requestContext, eventTypes, itemGuids);
        }

        internal static CurrentState[] GetCurrentCameraStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            return SystemMonitorStateManager.GetCurrentCameraStates(requestContext, eventTypes, itemGuids);
        }

        /// <summary>
        /// Pushes a state change to the sessions through the shared instance. If no session call
        /// came first, this call is the one that builds and starts the manager.
        /// </summary>
        internal static void AddState(IGeminiRequestContext requestContext, CounterStateChangeData changeData, List<SystemMonitorManager.EventSource> sources, SystemMonitorManager.RuleEventType type)
        {
            _manager.Value.AddStateToSessions(requestContext, changeData, sources, type);
        }
    }
}
