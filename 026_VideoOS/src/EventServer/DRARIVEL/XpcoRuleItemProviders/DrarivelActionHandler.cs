/*
 * Runs the rule actions that belong to one plugin action manager. Start subscribes Execute to the
 * stream of action requests, and Stop disposes that subscription. Each request whose action id the
 * manager defines is translated and passed to ExecuteAction2: target ids become FQIDs through the
 * type converter, and the trigger data becomes a new EventData. Requests for other actions are
 * ignored, and exceptions from the manager are logged, so they do not reach the observable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Runs the rule actions that belong to a plugin's action manager: the targets become FQIDs and
    /// the triggering event is handed to the manager as an event of its own.
    /// </summary>
    internal class DrarivelActionHandler : IActionHandler<ActionExecutionParams>
    {
        private readonly ActionManager _actionManager;
        private readonly ITypeConverter _typeConverter;
        /// <summary>
        /// Holds the subscription between Start and Stop; it is null before Start and after Stop.
        /// </summary>
        private IDisposable _subscription;

        internal DrarivelActionHandler(ActionManager actionManager, ITypeConverter typeConverter)
        {
            _actionManager = actionManager;
            _typeConverter = typeConverter;
        }

        public void Start(IObservable<ActionExecutionParams> observableActions)
        {
            // Stop disposes only the latest subscription, so each Start should be followed by a
            // Stop before the next Start.
            _subscription = observableActions.Subscribe(Execute);
        }

        public void Stop()
        {
            // Calling Stop without Start, or twice, is harmless because of the null check and the
            // reset.
            _subscription?.Dispose();
            _subscription = null;
        }

        /// <summary>
        /// Actions that the manager does not define are left to the other handlers; a failing action
        /// is logged.
        /// </summary>
        public void Execute(ActionExecutionParams action)
        {
            // The definitions are fetched again for every request, and a null list is treated as
            // empty. An action id not found among them returns silently.
            if (action == null || !(_actionManager.GetActionDefinitions() ?? new Collection<ActionDefinition>()).Any(a => a.Id == action.ActionId))
                return;

            try
            {
                // A missing first target list becomes an empty collection, whereas a missing
                // second target list is passed on as null.
                _actionManager.ExecuteAction2(action.ActionId, GetFQIDs(action.ActionTargets),
                    action.ActionTargets2 != null ? GetFQIDs(action.ActionTargets2) : null, CreateSourceEvent(action.TriggerEventData));
            }
            catch (Exception e)
            {
                // Only the exception message is logged, formatted with the current culture.
                Log.Error(nameof(DrarivelActionHandler), string.Format(CultureInfo.CurrentCulture, "Failed to execute action {0}. {1}", action.ActionId, e.Message));
            }
        }

        private Collection<FQID> GetFQIDs(IEnumerable<Guid> ids)
        {
            // Ids without an FQID are dropped: three ids of which one is unknown give two FQIDs.
            // Null ids give an empty collection.
            return new Collection<FQID>((ids ?? Enumerable.Empty<Guid>()).Select(id => _typeConverter.GetFQID(id)).Where(f => f != null).ToList());
        }

        private BaseEvent CreateSourceEvent(TriggerEventData trigger)
        {
            if (trigger == null)
                return null;

            // Each source event gets a fresh ID. Name and Message both take the trigger's name,
            // and Type is the trigger event type's string form. If the converter has no FQID for
            // the source, Source keeps a null FQID, whereas null targets are dropped.
            return new EventData
            {
                EventHeader = new EventHeader
                {
                    ID = Guid.NewGuid(),
                    Timestamp = trigger.TriggerEventTime,
                    Type = trigger.TriggerEventType.ToString(),
                    Name = trigger.TriggerEventName,
                    Message = trigger.TriggerEventName,
                    CustomTag = trigger.Metadata,
                    Source = new EventSource
                    {
                        FQID = _typeConverter.GetFQID(trigger.TriggerSource),
                        Name = trigger.TriggerSourceDescription
                    }
                }
            };
        }
    }
}
