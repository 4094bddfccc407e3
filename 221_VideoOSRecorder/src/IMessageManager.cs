using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The callback interface used when sending commands
    /// </summary>
    internal interface IMessageManager
    {
        /// <summary>
        /// Sends the command; the callback gets the responses or a timeout after the given span.
        /// </summary>
        void SendCommand(UpdateHardwareDriverCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout);
    }
}
