using System;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    /// <summary>
    /// Implementation of EventServerControl.
    /// Handles communication with the Event Server to:
    /// - Create alarms from events
    /// - Update map plugin items when an item's status changes
    /// - Handle context menu changes for map items
    /// </summary>
    public class ESEventServerControl : EventServerControl
    {
        private readonly IMapPlugInManager _mapPlugInManager;
        private readonly IEventProcessor _eventProcessor;

        /// <summary>
        /// Initializes a new instance of the ESEventServerControl.
        /// </summary>
        /// <param name="mapPlugInManager">Manager for map plugins</param>
        /// <param name="eventProcessor">Processor for event operations</param>
        public ESEventServerControl(IMapPlugInManager mapPlugInManager, IEventProcessor eventProcessor)
        {
            // Null dependencies fail here at construction rather than later inside a callback,
            // where the catch blocks would only hand them to the exception handler.
            _mapPlugInManager = mapPlugInManager ?? throw new ArgumentNullException(nameof(mapPlugInManager));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            // Publishes this object through the static Instance, so the last instance constructed
            // wins; this runs only after both dependencies pass their null checks.
            Instance = this; // Set the Instance property to this instance
        }

        /// <summary>
        /// Creates an alarm based on an event.
        /// </summary>
        /// <param name="eventData">The event data that will trigger the alarm</param>
        public override void CreateAlarm(EventData eventData)
        {
            try
            {
                // The false argument is passed as is; its meaning belongs to the event processor.
                _eventProcessor.ProcessBaseEvent(eventData, false);
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed, so a failed alarm never reaches the
                // caller.
                EnvironmentManager.Instance.ExceptionHandler("CreateAlarm", ex);
            }
        }

        /// <summary>
        /// Handles item state changes.
        /// Updates the appropriate plugins when an item status changes.
        /// </summary>
        /// <param name="item">The item with changed status</param>
        public override void ItemStatusChanged(Item item)
        {
            try
            {
                // The cast to IMapPlugInProviderInternal throws if the manager doesn't implement
                // it, and that exception goes to the handler below. A kind with no handler, or a
                // plug-in type that isn't an ESPlugInType, yields null and the update is skipped.
                ESPlugInType esPlugInType = ((IMapPlugInProviderInternal)_mapPlugInManager).FindCorrectTypeEventHandler(item.FQID.Kind)?.MapPluginType as ESPlugInType;
                esPlugInType?.UpdateItem(item);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("ItemStatusChanged", ex);
            }
        }

        /// <summary>
        /// Handles changes to an item's context menu.
        /// Updates the appropriate plugins when an item's context menu changes.
        /// </summary>
        /// <param name="item">The item with changed context menu</param>
        public override void ItemContextMenuChanged(Item item)
        {
            // update plugins
            try
            {
                // Uses the same lookup as ItemStatusChanged; a context-menu change is handled as a
                // full item update.
                ESPlugInType esPlugInType = ((IMapPlugInProviderInternal)_mapPlugInManager).FindCorrectTypeEventHandler(item.FQID.Kind)?.MapPluginType as ESPlugInType;
                esPlugInType?.UpdateItem(item);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("ItemContextMenuChanged", ex);
            }
        }
    }
}
