/*
 * Immutable settings for ThumbLoader: thumbs at most 160 by 120, up to 50 pooled camera
 * connections, and 5000 milliseconds to wait when closing them, unless other values are passed to
 * the constructor.
 */
namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public class ThumbLoaderSettings
    {
        public ThumbLoaderSettings(
            int thumbLoaderThumbWidth = 160, 
            int thumbLoaderThumbHeight = 120, 
            int thumbLoaderMaxActiveConnections = 50,
            int thumbLoaderCloseConnectionsTimeoutMs = 5000)
        {
            ThumbLoaderThumbWidth = thumbLoaderThumbWidth;
            ThumbLoaderThumbHeight = thumbLoaderThumbHeight;
            ThumbLoaderMaxActiveConnections = thumbLoaderMaxActiveConnections;
            ThumbLoaderCloseConnectionsTimeoutMs = thumbLoaderCloseConnectionsTimeoutMs;
        }
        public int ThumbLoaderThumbWidth { get; }
        public int ThumbLoaderThumbHeight { get; }
        public int ThumbLoaderMaxActiveConnections { get; }
        public int ThumbLoaderCloseConnectionsTimeoutMs { get; }
    }
}
