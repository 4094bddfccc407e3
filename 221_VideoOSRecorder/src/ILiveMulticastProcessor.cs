using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for multicast handling
    /// </summary>
    internal interface ILiveMulticastProcessor
    {
        /// <summary>
        /// Returns false when the session is unknown; deviceId is valid only when this returns
        /// true.
        /// </summary>
        bool GetDeviceIdBySessionId(Guid sessionId, out Guid deviceId);
    }
}
