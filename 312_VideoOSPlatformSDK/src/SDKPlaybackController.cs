using VideoOS.Platform.Client;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Basic class for PlayBackController (all specialized Controller classes are derived from this).
    /// </summary>
    public class SDKPlaybackController : PlaybackControllerBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public SDKPlaybackController() : base()
        {
        }
        #endregion
    }
}
