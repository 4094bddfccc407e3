/*
 * Fires a server event chosen by name, as ActivateEventAction does, and then raises the
 * application's selected-event change with the same event id so the UI is notified.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to activate an Event on the VMS and notify UI
    /// </summary>
    public class ActivateEventNotifyAction : ActionBase
    {
        #region IAction Interface

        public override Guid Id => new Guid("89fac28c-87e9-4013-bf33-6233ddba56c0");

        /// <summary>
        /// While offline this reports false, so ActionsManager filters the action out and returns
        /// null without calling it.
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.GeneralGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("ActivateEventNotify");

        /// <summary>
        /// Activate Event and notify UI
        /// </summary>
        /// <param name="eventName">Fire event with this name</param>
        public void ActivateEventNotify(string eventName)
        {
            EventType eventType = null;
            // A name missing from the EventAction table leaves eventType null, so neither the
            // trigger nor the notification runs.
            EventAction._activateEventActionLookupDictionary.TryGetValue(eventName, out eventType);
            if (eventType != null)
            {
                Trace.WriteLine("Fire Event:" + eventName + " (" + eventType.EventTypeId.ToString() + ")");
                ControllerManager.ServerCommandController.AsyncEventTrigger(eventType.EventTypeId, null, true, "Unknown");
                // Raised only for a found event, and only after the trigger request has been
                // issued.
                ControllerManager.ApplicationController.FireChangeSelectedEventEvent(eventType.EventTypeId);
            }
        }

        public override bool ApiVisible => true;

        #endregion IAction Interface
    }
}
