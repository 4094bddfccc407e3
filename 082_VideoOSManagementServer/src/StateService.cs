namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Threading.Tasks;
    
    using VideoOS.Management.Common;

    /// <summary>
    /// This is the server side implementation of the <see cref="T:IStateService"/> interface.  See that
    /// interface for documentation on how to use the service.
    /// </summary>
    [ServiceBehavior(
        ConcurrencyMode = ConcurrencyMode.Multiple,
        InstanceContextMode = InstanceContextMode.PerCall,
        UseSynchronizationContext = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    internal class StateService : GeminiWebServiceBase, IStateService
    {
        #region IStateService Members

        /// <summary>
        /// Start a state session.
        /// </summary>
        /// <returns>An identification for the new session.</returns>
        public int StartStateSession()
        {
            // EnterWebMethod and LeaveWebMethod are paired through finally, so the leave call runs
            // even when the handler throws.
            try
            {
                MethodInformation MethodInformation = new MethodInformation("StartStateSession");
                EnterWebMethod(MethodInformation);

                // PerCall instancing means nothing is kept on this object between calls. Session
                // state lives in the handler, keyed by the id returned here.
                return SystemMonitorStateHandler.StartStateSession(this.RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Stop a state session.
        /// </summary>
        /// <param name="sessionId">Session identification returned from <see cref="M:StartStateSession"/>.</param>
        public void StopStateSession(int sessionId)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("StopStateSession");
                MethodInformation.AddParameter("sessionId", sessionId);
                EnterWebMethod(MethodInformation);

                SystemMonitorStateHandler.StopStateSession(this.RequestContext, sessionId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Subscribes to the specified events for the items provided.  Returns list of the current states.
        /// </summary>
        /// <param name="sessionId">Session identification returned from <see cref="M:StartStateSession"/>.</param>
        /// <param name="eventTypes">The list of events to subscribe to.</param>
        /// <param name="itemGuids">The list of devices to subscribe to.</param>
        /// <returns>List of current states for the items in the specified state session.</returns>
        public CurrentState[] SubscribeServerStates(int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("SubscribeServerStates");
                MethodInformation.AddParameter("sessionId", sessionId);
                // Array parameters are recorded for tracing before the call is entered.
                MethodInformation.AddArrayParameter("eventTypes", eventTypes);
                MethodInformation.AddArrayParameter("itemGuids", itemGuids);
                EnterWebMethod(MethodInformation);

                // Server and camera subscriptions share the same session id but go through
                // separate handler methods.
                return SystemMonitorStateHandler.SubscribeServerStates(this.RequestContext, sessionId, eventTypes, itemGuids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Subscribes to the specified events for the items provided.  Returns list of the current states.
        /// </summary>
        /// <param name="sessionId">Session identification returned from <see cref="M:StartStateSession"/>.</param>
        /// <param name="eventTypes">The list of events to subscribe to.</param>
        /// <param name="itemGuids">The list of devices to subscribe to.</param>
        /// <returns>The list of current states for the Cameras in the specified state session.</returns>
        public CurrentState[] SubscribeCameraStates(int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("SubscribeCameraStates");
                MethodInformation.AddParameter("sessionId", sessionId);
                MethodInformation.AddArrayParameter("eventTypes", eventTypes);
                MethodInformation.AddArrayParameter("itemGuids", itemGuids);
                EnterWebMethod(MethodInformation);

                return SystemMonitorStateHandler.SubscribeCameraStates(this.RequestContext, sessionId, eventTypes, itemGuids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Removes a subscription to the specified events for the items provided.
        /// </summary>
        /// <param name="sessionId">Session identification returned from <see cref="M:StartStateSession"/>.</param>
        /// <param name="eventTypes">The list of events to unsubscribe from.</param>
        /// <param name="itemGuids">The list of items to unsubscribe from.</param>
        public void UnsubscribeStates(int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("UnsubscribeStates");
                MethodInformation.AddParameter("sessionId", sessionId);
                MethodInformation.AddArrayParameter("eventTypes", eventTypes);
                MethodInformation.AddArrayParameter("itemGuids", itemGuids);
                EnterWebMethod(MethodInformation);

                // Unsubscribing uses the same arguments as subscribing.
                SystemMonitorStateHandler.UnsubscribeStates(this.RequestContext, sessionId, eventTypes, itemGuids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        
        /// <summary>
        /// Wait for at least one event to be signalled for any of the items currently subscribed to.
        /// </summary>
        /// <param name="sessionId">Session identification returned from <see cref="M:StartStateSession"/>.</param>
        /// <param name="timeout">The maximum time to wait until an event is signalled.  If 0, it does not wait, but returns
        /// an empty list.</param>
        /// <returns>A list of current states for one or more events which have occurred for which this sessioon has
        /// subscribed.  If no event occurred within the specified timeout, an empty array is returned.  This method will
        /// not return the same event twice - it does update the state once this method is called until, and unless, the
        /// event occurs again.</returns>
        public Task<CurrentState[]> GetStates(int sessionId, int timeout)
        {
            // Multiple concurrency allows many sessions to wait at once. UseSynchronizationContext
            // false keeps these calls off a single synchronization context.
            try
            {
                MethodInformation MethodInformation = new MethodInformation("GetStates");
                MethodInformation.AddParameter("sessionId", sessionId);
                MethodInformation.AddParameter("timeout", timeout);
                EnterWebMethod(MethodInformation);

                // The returned task may finish later, so LeaveWebMethod runs when the task is
                // handed back, not when the wait ends.
                return SystemMonitorStateHandler.GetStates(this.RequestContext, sessionId, timeout);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get a list of all events with their current states.
        /// </summary>
        /// <param name="eventTypes">The list of events to subscribe to.</param>
        /// <param name="itemGuids">The list of devices to subscribe to.</param>
        /// <returns>A list of current states for all events currently being monitored.  This currently consists of network
        /// connectivity status for all monitored devices, and network connectivity and storage available for all 
        /// Recording Servers regardless of the state of monitoring.</returns>
        public CurrentState[] GetCurrentServerStates(int[] eventTypes, Guid[] itemGuids)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("GetCurrentServerStates");
                MethodInformation.AddArrayParameter("eventTypes", eventTypes);
                MethodInformation.AddArrayParameter("itemGuids", itemGuids);
                EnterWebMethod(MethodInformation);

                // This needs no session; it returns a snapshot without subscribing.
                return SystemMonitorStateHandler.GetCurrentServerStates(this.RequestContext, eventTypes, itemGuids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get a list of all events with their current state
        /// </summary>
        /// <param name="eventTypes">The list of events to subscribe to.</param>
        /// <param name="itemGuids">The list of devices to subscribe to.</param>
        /// <returns>The list of current states for the cameras.</returns>
        public CurrentState[] GetCurrentCameraStates(int[] eventTypes, Guid[] itemGuids)
        {
            try
            {
                MethodInformation MethodInformation = new MethodInformation("GetCurrentCameraStates");
                MethodInformation.AddArrayParameter("eventTypes", eventTypes);
                MethodInformation.AddArrayParameter("itemGuids", itemGuids);
                EnterWebMethod(MethodInformation);

                return SystemMonitorStateHandler.GetCurrentCameraStates(this.RequestContext, eventTypes, itemGuids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        #endregion
    }
}
