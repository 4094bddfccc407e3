/*
 * Triggers a device output chosen by name, as ActivateOutputAction does, and afterwards raises the
 * application's selected-output change with the same device id.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class ActivateOutputNotifyAction : ActionBase
    {
        #region IAction Interface

        /// <summary>
        /// Universal ID for Action
        /// </summary>
        public override Guid Id => new Guid("d883069a-1365-4562-9799-399f54c4397e");

        /// <summary>
        /// Reports false while offline, so ActionsManager then neither lists nor invokes the
        /// action.
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.GeneralGroup;

        /// <summary>
        /// Which function to call 
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ActivateOutputNotify");

        /// <summary>
        /// Call Activate function
        /// </summary>
        /// <param name="outputName">Output name</param>
        public void ActivateOutputNotify(string outputName)
        {
            Output output = null;
            // Resolves the name through the table that OutputAction keeps. A missing name leaves
            // output null and skips the trace, trigger and notification below.
            OutputAction._activateOutputActionLookupDictionary.TryGetValue(outputName, out output);
            if (output != null)
            {
                Trace.WriteLine("Fire Output:" + outputName + " (" + output.DeviceId.ToString() + ")");
                ControllerManager.ServerCommandController.AsyncOutputTrigger(output.DeviceId, null, true);
                // Runs only for a resolved output and after the trigger request, passing the same
                // device id that was triggered.
                ControllerManager.ApplicationController.FireChangeSelectedOutputEvent(output.DeviceId);
            }
        }

        public override bool ApiVisible => true;

        #endregion IAction Interface
    }
}
