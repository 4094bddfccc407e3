/*
 * Triggers a device output chosen by name. The name is resolved through the table that
 * OutputAction keeps, and the found output's device id is sent to the server command controller.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class ActivateOutputAction : ActionBase
    {
        #region IAction Interface

        /// <summary>
        /// Universal ID for Action
        /// </summary>
        public override Guid Id => new Guid("30D8BB8E-97FE-411d-8D89-1497F197374C");

        /// <summary>
        /// False while the application is offline, which makes ActionsManager hide the action and
        /// skip invoking it.
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.GeneralGroup;

        /// <summary>
        /// Which function to call 
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ActivateOutput");

        /// <summary>
        /// Call Activate function
        /// </summary>
        /// <param name="outputName">Output name</param>
        public void ActivateOutput(string outputName)
        {
            Output output = null;
            // An unknown output name leaves output null, and then nothing is triggered or traced.
            OutputAction._activateOutputActionLookupDictionary.TryGetValue(outputName, out output);
            if (output != null)
            {
                // The trace line records both the requested name and the resolved device id before
                // the trigger is sent.
                Trace.WriteLine("Fire Output:" + outputName + " (" + output.DeviceId.ToString() + ")");
                ControllerManager.ServerCommandController.AsyncOutputTrigger(output.DeviceId, null, true);
            }
        }

        public override bool ApiVisible => true;

        #endregion IAction Interface
    }
}
