/*
 * Filters trigger events raised by a receiver and hands the allowed ones to a bulk processor,
 * which passes them to the consumer. Start subscribes to the receiver and Stop unsubscribes. In
 * between, the handler checks each event against a fixed allow-list and enqueues it. The bulk
 * processor calls the consumer's SentEventToConsumer and reports failed events, with the
 * exception, to a logging callback. Disposing stops the collector if it is running and releases
 * the bulk processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.Logging.WellKnownLogProperties;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server
{
    /// <summary>
    /// This class is responsible for collecting event from EventReceiver an dispatching those to
    /// specific event server components.
    /// </summary>
    internal sealed class EventCollector : IDisposable
    {
        /// <summary>
        /// Also known as Syslog events 
        /// </summary>
        private static Dictionary<Guid, string> _systemMonitorEventIds = typeof(BuiltInEventTypes.EventIDs)
            .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField)
            .Select(fieldInfo => new KeyValuePair<Guid, string>((Guid)fieldInfo.GetValue(null), fieldInfo.Name))
            .Where(keyValue => keyValue.Value.StartsWith("SystemMonitor", StringComparison.Ordinal) && !keyValue.Value.EndsWith("Undefined", StringComparison.Ordinal)) // exclude any Undefined events
            .ToDictionary(f => f.Key, f => f.Value);

        private IEventConsumer _consumer;
        private IEventReceiver _eventReceiver;
        private ILogger _serverLogger;
        /// <summary>
        /// Volatile so the handler, which runs on the receiver's thread, sees Stop's change at
        /// once. Events that arrive during unsubscription are then dropped.
        /// </summary>
        private volatile bool _isRunning;
        private bool _disposed = false;
        private BulkProcessor<TriggerEvent> _bulkProcessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCollector"/> class.
        /// </summary>
        public EventCollector(IEventConsumer consumer, IEventReceiver eventReceiver, ILogger serverLogger)
        {
            if (consumer == null)
                throw new ArgumentNullException(nameof(consumer));
            if (eventReceiver == null)
                throw new ArgumentNullException(nameof(eventReceiver));
            if (serverLogger == null)
                throw new ArgumentNullException(nameof(serverLogger));

            _consumer = consumer;
            _eventReceiver = eventReceiver;
            _serverLogger = serverLogger;

            // Built once here, so the consumer delegate and the failure callback stay fixed for
            // the collector's lifetime. Only Dispose releases it.
            _bulkProcessor = (new BulkProcessor<TriggerEvent>(_consumer.SentEventToConsumer, FailedProcessedEvents, 1000));

            _isRunning = false;
        }
        
        private void FailedProcessedEvents(Exception ex, TriggerEvent[] failedEvents)
        {
            // A null or empty failure array is not logged. Otherwise only the count and the
            // exception message are written, at debug level.
            if (failedEvents != null && failedEvents.Length > 0)
            {
                this._serverLogger.LogDebug(
                    "Failed to sent {FailedEvents} events to event server. Exception message: {ExceptionMessage}",
                    failedEvents.Length,
                    ex.Message);
            }
        }

        public void Start()
        {
            // Each call adds another subscription, so two Starts without a Stop would enqueue
            // every event twice.
            _eventReceiver.TriggerEventReceived += new EventHandler<TriggerEventEventArgs>(EventReciever_TriggerEventReceived);
            _isRunning = true;
        }

        public void Stop()
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // subscription that Start added.
            _eventReceiver.TriggerEventReceived -= new EventHandler<TriggerEventEventArgs>(EventReciever_TriggerEventReceived);
            _isRunning = false;
        }

        private void EventReciever_TriggerEventReceived(object sender, TriggerEventEventArgs e)
        {
            // Events raised while not running are discarded, not buffered.
            if (this._isRunning && ShouldEventBeFired(e.TriggerEvent))
            {
                this._bulkProcessor.EnqueueItem(e.TriggerEvent);
            }
        }

        /// <summary>
        /// Only events whose definition occurs globally can pass; any other event returns false
        /// without further checks. Example: a global event with generator type "server" and subtype
        /// "ptzlog" passes, because these comparisons ignore case.
        /// </summary>
        internal static bool ShouldEventBeFired(TriggerEvent triggerEvent)
        {
            if (triggerEvent.Definition.OccursGlobally)
            {
                // Permission for critical error messages from server components (see #25811)
                if (triggerEvent.Definition.GeneratorType.Equals(EventGeneratorType.Server.ToString(), StringComparison.OrdinalIgnoreCase) &&
                    (triggerEvent.Definition.GeneratorSubtype.Equals(EventGeneratorSubtype.Log.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    triggerEvent.Definition.GeneratorSubtype.Equals(EventGeneratorSubtype.PTZLog.ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }

                // Permission for Syslogevents
                if (_systemMonitorEventIds.ContainsKey(triggerEvent.EventTypeId))
                {
                    // The set was built once from the public static fields of
                    // BuiltInEventTypes.EventIDs. It holds those whose names start with
                    // SystemMonitor and do not end with Undefined.
                    return true;
                }

                // Permission for specific system events (see #28211)
                if (triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.AutomaticActivationFailed ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.FailoverStarted ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.FailoverStopped ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors ||
                    triggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted)
                {
                    return true;
                }
            }

            return false;
        }

        private void Dispose(bool disposing)
        {
            // Stops first if still running, so the receiver no longer calls this handler.
            if (_isRunning)
                Stop();

            if (!_disposed)
            {
                // The bulk processor is released only when disposing is true; the finalizer path
                // just sets the flag.
                if (disposing && _bulkProcessor != null)
                {
                    _bulkProcessor.Dispose();
                    _bulkProcessor = null;
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~EventCollector()
        {
            Dispose(false);
        }
    }
}
