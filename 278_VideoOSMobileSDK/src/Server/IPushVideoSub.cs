namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// IPushVideoSub is the internal lightweight way to communicate from the core VideoChannel logic to the protocol
    /// specific push video process.
    /// 
    /// This implementer of this interface is INTERNAL to the SDK.
    /// </summary>
    internal interface IPushVideoSub
    {
        /// <summary>
        /// Called when a frame to send to client is available.
        /// </summary>
        /// <param name="frame">Frame to send.</param>
        void SendFrame(PushVideoFrame frame);
    }
}
