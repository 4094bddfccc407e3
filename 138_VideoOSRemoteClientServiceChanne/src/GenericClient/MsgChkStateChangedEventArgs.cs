using System;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Provides data for the MsgChkStateChanged event of a SmartClientClient.  
    /// </summary>
    public class MsgChkStateChangedEventArgs : EventArgs
    {
        public MsgChkStateChangedEventArgs() { }

        /// <summary>
        /// Carries the new state after a change.
        /// </summary>
        public MsgChkStateChangedEventArgs(MsgChkStateEnum msgChkState)
        {
            MsgChkState = msgChkState;
        }

        /// <summary>
        /// Message Check State that has been changed.
        /// </summary>
        public MsgChkStateEnum MsgChkState { get; set; }
    }
}
