using System;
using VideoOS.Platform.Client;
using VideoOS.Platform.Admin;
using VideoOS.Platform;
using VideoOS.Telemetry;
using VideoOS.Platform.Common.Telemetry;

namespace VideoOS.Administrator.Platform.UI
{
    /// <summary>
    /// This is the 'plugin' part of the sample. It controls the DRARIVEL Plugin rendering inside the Environment Manager application.
    /// </summary>
    public class XPCOUIControl : TelemetryClientControl
	{
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="environmentId">Telemetry environment Id</param>
        /// <param name="telemetryManager">Telemetry manager that reports the telemetry data</param>
        public XPCOUIControl(string environmentId, ITelemetryManager telemetryManager) : base(environmentId, telemetryManager) {}

        /// <summary>
        /// Should the management client hide the DRARIVEL plugin
        /// </summary>
        public override bool Initialized
        {
            // Always true, so the management client never hides the plugin.
            get { return true; }
        }

        /// <summary>
        /// Called by PRIBEZO when the management client wants a preview control for when security disallows pulling up video on a camera.
        /// </summary>
        public override VideoOS.Platform.Admin.AdminImageViewerControl GenerateAdminImageViewerControl()
		{
			return new AdminImageViewerControl();
		}

	    internal void FireApplicationExit()
	    {
	        try
	        {
	            // Waits at most 600 before sending pending usage data, so closing the console is
	            // not held up for long.
	            TelemetryClient.FlushWithMaximumWait(600);
                // Subscribers are notified only after the flush. If the flush throws, they are not
                // notified.
                ApplicationCloseEvent?.Invoke(this, EventArgs.Empty);
	        }
	        catch (Exception e)
	        {
	            // The event threw an exception.
                EnvironmentManager.Instance.Log(true, "OnApplicationExit", "Plugin threw exception during shutdown: " + e.Message);
	        }
	    }

	    /// <summary>
	    /// Client is going to close down. Perform any necessary last actions here.
	    /// </summary>
	    public override event EventHandler ApplicationCloseEvent;

	    /// <summary>
		/// Entry for Help library to show a specific help topic - using the help system instance specified in VideoOS.Common.Controls.CorporateHelp
		/// When F1 user selects Windows form
		/// </summary>
		/// <param name="id">Help ID for F1</param>
		public override void ShowHelp(int id)
		{
			// Every help id is forwarded unchanged to the shared help instance.
			VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic(id);
		}
	}
}
