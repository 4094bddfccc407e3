namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Also the type IOnVideoStream uses to report created and destroyed videos.
    /// </summary>
    internal interface IStreamReconnection
    {
        /// <summary>
        /// Starts reconnection when disconnected
        /// </summary>
        void Reconnect();
    }
}
