using System;

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Contains information about the event
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
        /// <summary>
        /// Get or sets the action
        /// </summary>
        public string Action {set; get;}

        /// <summary>
        /// Constructor of ActionEventArgs
        /// </summary>
        /// <param name="action">the action executed</param>
        public ActionEventArgs(string action)
        {
            // Stored as given; null is accepted.
            Action = action;
        }
    }
}
