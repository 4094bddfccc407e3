/*
 * Maps stream selection parameters to a Toolkit live stream selection: maximal-resolution and
 * adaptive-to-resolution types get matching selections, and everything else falls back to the
 * default stream.
 */
namespace VideoOS.Platform.SDK.Media
{
    /// <summary>
    /// Provide extension method to convert IStreamSelectionParams-interface instance to 
    /// Toolkit LiveStreamSelection.
    /// </summary>
    internal static class StreamSelectionParamsExtensions
    {
        public static VideoOS.Toolkit.LiveStreamSelection ToLiveStreamSelection(this VideoOS.Platform.Util.AdaptiveStreaming.IStreamSelectionParams streamSelectionParams)
        {
            VideoOS.Toolkit.LiveStreamSelection liveStreamSelection = null;
            if (streamSelectionParams != null)
            {
                switch (streamSelectionParams.StreamSelectionType)
                {
                    case VideoOS.Platform.Util.AdaptiveStreaming.StreamSelectionType.MaximalResolution:
                        liveStreamSelection = VideoOS.Toolkit.LiveStreamSelection.CreateLiveStreamSelection_MaxResolution();
                        break;
                    case VideoOS.Platform.Util.AdaptiveStreaming.StreamSelectionType.AdaptiveToResolution:
                        // The zero initial values are never read, because
                        // GetStreamAdaptiveResolution must assign both out parameters before the
                        // factory gets them.
                        int displayWidth = 0, displayHeight = 0;
                        streamSelectionParams.GetStreamAdaptiveResolution(out displayWidth, out displayHeight);
                        liveStreamSelection = VideoOS.Toolkit.LiveStreamSelection.CreateLiveStreamSelection_AdaptToResolution(displayWidth, displayHeight);
                        break;
                }
            }
            // Still null here when the argument was null, its type matched neither case, or a
            // factory returned null; each of these gets the default stream selection.
            if (liveStreamSelection == null)
            {
                liveStreamSelection = VideoOS.Toolkit.LiveStreamSelection.CreateLiveStreamSelection_DefaultStream();
            }
            return liveStreamSelection;
        }
    }
}
