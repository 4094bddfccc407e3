using System;
using System.Reflection;
using System.Diagnostics;

using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>Run garbage collector (if enabled by features - or already logged in to a server)</summary>
    public class RunGarbageCollectorAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// Gets the Guid for the RunGarbageCollectorAction.
        /// </summary>
        /// <value>The Guid for the RunGarbageCollectorAction.</value>
        public override Guid Id
        {
            // The Guid is this action's fixed identity, so changing it detaches any shortcut,
            // plugin or stored job that refers to the action by id.
            get { return new Guid("9C3EA1DB-8DDE-464d-A4BA-0D2629309654"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.DiagnosticsGroup; }
        }

        ///<summary>
        /// Name of the action as presented to the user in menus and toolbars.
        ///</summary>
        public override string DisplayName
        {
            get { return "Run Garbage Collector"; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available in current state.
        /// In case the plugin needs a license, and checks that
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is available <c>false</c>.
        /// </value>
        public override bool PluginLicenseOk
        {
            get { return IsDiagnosticsEnabled(); }
        }

        /// <summary>
        /// Gets the MethodInfo for the RunGarbageCollector method.
        /// </summary>
        /// <value>The MethodInfo for the RunGarbageCollector method.</value>
        public override MethodInfo MethodInfo
        {
            // The name passed to GetMethod must match the public method below exactly, or this
            // returns null and the action has no method to invoke.
            get { return GetType().GetMethod("RunGarbageCollector"); }
        }

        /// <summary>Run the GC now</summary>
        public void RunGarbageCollector()
        {
            Trace.WriteLine("Forcing garbage collection (Gen. 2)");
            Application.Logger.LogDebug("Forcing garbage collection (Gen. 2)");
            // A full generation 2 collection is forced, so every generation is collected before
            // finalizers are awaited.
            GC.Collect(2);
            // Waiting here makes the call return only after finalizers queued by the collection
            // have run, so memory readings taken afterwards include their effect.
            GC.WaitForPendingFinalizers();
        }
    }
}
