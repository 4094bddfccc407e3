/*
 * Forwards rule-triggered actions to the action execution web service. ActionExecutionRequest
 * copies the trigger event's name, time, source, type and an optional string "CustomData" metadata
 * value into the service's TriggerEventData. It wraps that with the action id and targets and
 * sends it through an action client that is created on first use. Failures are logged and not
 * thrown, so callers are not told that a request failed. Close releases the client so that a later
 * request creates a new one, and Dispose also disposes it.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration.Action;
using VideoOS.Common.Integration.Rule;
using VideoOS.Diagnostics.Logging;


namespace VideoOS.Server.DRARIVEL
{
    /// <summary>
    /// Exposes features of the action execution service to the DRARIVEL Plugin subsystem
    /// </summary>
    public class DRARIVELActionExecutionManager : IDisposable
    {
        private ActionClientCredentials _client = null;
        /// <summary>
        /// Constructing the manager creates no client; one is built on the first request and again
        /// on the next request after Close resets the field.
        /// </summary>
        private ActionClientCredentials ActionClient
        {
            get
            {
                if (_client == null)
                {
                    _client = new ActionClientCredentials();
                }
                return _client;
            }
        }

        private bool _disposed = false;
        private ILog _logger = null;

        /// <summary>
        /// The logger is required because every request path writes to it, including the failure
        /// path.
        /// </summary>
        public DRARIVELActionExecutionManager(ILog logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _logger = logger;
        }

        /// <summary>
        /// Closes but does not dispose the client, and clears the field so the ActionClient getter
        /// builds a new one on the next request.
        /// </summary>
        public void Close()
        {
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
        }

        public void ActionExecutionRequest(Guid actionId, string actionName, Guid[] actionTargets, TriggerEvent triggerEvent)
        {
            // The argument checks sit inside the try, so a null argument is logged as an error
            // like any other failure and never reaches the caller.
            try
            {
                if (actionTargets == null)
                {
                    throw new ArgumentNullException("actionTargets");
                }

                if (triggerEvent == null)
                {
                    throw new ArgumentNullException("triggerEvent");
                }

                _logger.LogInfo("Sending DRARIVEL action execution request Id: {0}, Name: {1} sourceId: {2}, targetCount: {3}", actionId, actionName, triggerEvent.SourceId, actionTargets.Count());

                VideoOS.Event.Server.WebService.Action.Client.TriggerEventData triggerEventData = new VideoOS.Event.Server.WebService.Action.Client.TriggerEventData();
                triggerEventData.TriggerEventName = triggerEvent.Name;
                triggerEventData.TriggerEventTime = triggerEvent.Time;
                triggerEventData.TriggerSource = triggerEvent.SourceId;
                triggerEventData.TriggerEventType = triggerEvent.EventTypeId;

                EventMetaData eventMetaData;
                // Only a "CustomData" entry whose data type is String is forwarded; a missing
                // entry or any other type leaves Metadata unset.
                if (triggerEvent.MetaData.TryGetValue("CustomData", out eventMetaData))
                {
                    if (eventMetaData.DataType == EventMetaData.DataTypeEnum.String)
                    {
                        triggerEventData.Metadata = eventMetaData.Value;
                    }
                }

                VideoOS.Event.Server.WebService.Action.Client.ActionExecutionParams actionParam = new VideoOS.Event.Server.WebService.Action.Client.ActionExecutionParams()
                {
                    ActionId = actionId,
                    ActionTargets = actionTargets,
                    TriggerEventData = triggerEventData,
                };

                // The getter creates the client here on the first call, so construction failures
                // are logged by the catch below.
                this.ActionClient.ExecuteAction(actionParam);
            }
            catch (Exception ex)
            {
                _logger.LogError("Error sending DRARIVEL action Id: {0}, Name: {1} ex: {2}", actionId, actionName, ex);
            }
        }

        /// <summary>
        /// Releases the client only when called from the public Dispose; once _disposed is set,
        /// later calls do nothing further.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_client != null)
                    {
                        _client.Close();
                        _client.Dispose();
                        _client = null;
                    }
                }
            }

            // Set even when disposing is false, so the managed client is then never released
            // through this path.
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
