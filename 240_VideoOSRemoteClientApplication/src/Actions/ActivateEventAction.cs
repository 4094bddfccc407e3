/*
 * Fires a server event chosen by name. The name is looked up in the table that EventAction keeps,
 * and a found entry's event id is sent to the server command controller.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to activate an Event on the VMS
    /// </summary>
    public class ActivateEventAction : ActionBase
    {
        #region IAction Interface

        public override Guid Id => new Guid("CE94BA96-4AB2-4780-A49F-F20ABE60A016");

        /// <summary>
        /// Reports the action as unlicensed while the application is offline, so ActionsManager
        /// hides it and returns null instead of invoking it.
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.GeneralGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("ActivateEvent");

        /// <summary>
        /// Activate Event
        /// </summary>
        /// <param name="eventName">Fire event with this name</param>
        public void ActivateEvent(string eventName)
        {
            EventType eventType = null;
            // An unknown name leaves eventType null and the call then does nothing, without
            // raising an error.
            EventAction._activateEventActionLookupDictionary.TryGetValue(eventName, out eventType);
            if (eventType != null)
            {
                Trace.WriteLine("Fire Event:" + eventName + " (" + eventType.EventTypeId.ToString() + ")");
                ControllerManager.ServerCommandController.AsyncEventTrigger(eventType.EventTypeId, null, true, "Unknown");
            }
        }

        public override bool ApiVisible => true;

        #endregion IAction Interface
    }
}
