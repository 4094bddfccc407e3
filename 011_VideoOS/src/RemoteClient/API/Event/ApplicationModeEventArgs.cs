using System;

namespace VideoOS.RemoteClient.API.Event
{
    /// <summary>
    /// Contains event data for the application mode changed event. 
    /// This provides information about which application mode has been changed for the MeltaLio Smart Client
    /// </summary>
    public class ApplicationModeEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed when the object is created and has no setter, so every subscriber sees the same
        /// mode.
        /// </summary>
        private API.Common.ApplicationModeType _applicationMode;

        internal ApplicationModeEventArgs(API.Common.ApplicationModeType applicationMode)
        {
            _applicationMode = applicationMode;
        }

        /// <summary>
        /// Gets the current application  mode for MeltaLio Smart Client after the change has been applied
        /// </summary>
        public virtual Common.ApplicationModeType ApplicationMode
        {
            get { return _applicationMode; }
        }
    }
}
