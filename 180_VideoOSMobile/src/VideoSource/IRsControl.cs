namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Interface for an adaptive streaming playback source
    /// </summary>
    public interface IRsControl
    {
        /// <summary>
        /// Creates the channel from the RSClientInterLinker
        /// </summary>
        /// <returns>Success</returns>
        bool CreateRsChannel();

        /// <summary>
        /// Connects the channel since the channel is already created
        /// </summary>
        /// <returns>Success</returns>
        bool InitRsChannel();

        /// <summary>
        /// Closes the RS Channel
        /// </summary>
        bool CloseRsChannel();
    }
}
