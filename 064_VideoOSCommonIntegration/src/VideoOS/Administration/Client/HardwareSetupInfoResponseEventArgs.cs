using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Arguments from received response event
    /// </summary>
    public class HardwareSetupInfoResponseEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the HardwareSetupInfoResponseEventArgs class
        /// </summary>
        /// <param name="task">The task associated with response</param>
        /// <param name="uri">HardwareSetupInfo server uri</param>
        /// <param name="response">HardwareSetupInfo response</param>
        public HardwareSetupInfoResponseEventArgs(HardwareSetupInfoTask task, Uri uri, ResponseBase response)
        {
            // The arguments are stored as given with no null checks, so handlers must allow for a
            // null task, uri or response.
            Task = task;
            Uri = uri;
            Response = response;
        }

        /// <summary>
        /// Gets the task
        /// </summary>
        public HardwareSetupInfoTask Task { get; private set; }

        /// <summary>
        /// Gets the Uri of driver
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// Gets the response
        /// </summary>
        public ResponseBase Response { get; private set; }
    }
}
