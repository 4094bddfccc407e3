namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync ptz commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncPtz
    {
        /// <summary>
        /// Use with ISyncPtz.DoPtz
        /// </summary>
        System.IAsyncResult DoPtz(VideoChannel.PtzParams tPtzParams);

        /// <summary>
        /// Use with ISyncPtz.GetPtzPresets
        /// </summary>
        System.IAsyncResult GetPtzPresets();
    }
}
