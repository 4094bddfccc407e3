using System;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Browse controller with its own application mode, used for asynchronous playback
    /// </summary>
    public class BrowseControllerForAsyncPlayback : BrowseController
    {
        internal delegate void ApplicationModeChangedEventHandler(object sender, EventArgs e);
        internal event ApplicationModeChangedEventHandler ApplicationModeChanged;

        /// <summary>
        /// Instantiate a new BrowseControllerForAsyncPlayback for the specified set of controllers
        /// </summary>
        /// <param name="host">IControllerManager</param>
        internal BrowseControllerForAsyncPlayback(IControllerManager host) : base(host)
        {

        }

        /// <summary>
        /// Seeded from the main application mode when the instance is created and never
        /// synchronised again, so later changes to the application mode do not reach this browser
        /// unless SetApplicationMode is called.
        /// </summary>
        private ApplicationController.ApplicationModeType _applicationMode = Application.ControllerManager.ApplicationController.ApplicationMode;

        /// <summary>
        /// Gets the Application Mode
        /// </summary>
        internal override ApplicationController.ApplicationModeType ApplicationMode
        {
            get
            {
                return _applicationMode;
            }
        }

        /// <summary>
        /// Set the Application Mode
        /// </summary>
        /// <param name="applicationMode">New ApplicationMode</param>
        internal void SetApplicationMode(ApplicationController.ApplicationModeType applicationMode)
        {
            _applicationMode = applicationMode;
            if(ApplicationModeChanged != null)
            {
                ApplicationModeChanged(this, new System.EventArgs());
            }
        }
    }
}
