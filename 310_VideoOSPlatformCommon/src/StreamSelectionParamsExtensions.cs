/*
 * Converts a client's stream-selection request into the toolkit's LiveStreamSelection for live
 * streaming. Only two selection types are translated: maximal resolution, and adapting to a given
 * resolution. A null request or any other type ends with the default-stream selection.
 */
using VideoOS.Platform.Util.AdaptiveStreaming;
using VideoOS.Toolkit;

namespace VideoOS.Platform.Common
{
    internal static class StreamSelectionParamsExtensions
    {
        /// <summary>
        /// Maps the information from <see cref="IStreamSelectionParams"/> instance to
        /// Toolkit's <see cref="LiveStreamSelection"/> type that is then used
        /// for handling the streaming from the MeltaLio recording servers.
        /// </summary>
        /// <param name="streamSelectionParams">
        /// Parameters from the Client client, containing the intended stream selection type and its contextual information.
        /// </param>
        /// <returns>
        /// Mapped instance of <see cref="LiveStreamSelection"/> used for communication with the Media SDK
        /// and the MeltaLio recording servers for streaming.
        /// </returns>
        public static LiveStreamSelection ToLiveStreamSelection(this IStreamSelectionParams streamSelectionParams)
        {
            LiveStreamSelection liveStreamSelection = null;

            if (streamSelectionParams != null)
            {
                // Selection types not listed here leave the variable null, so they fall through to
                // the default below.
                switch (streamSelectionParams.StreamSelectionType)
                {
                    case StreamSelectionType.MaximalResolution:
                        liveStreamSelection = LiveStreamSelection.CreateLiveStreamSelection_MaxResolution();
                        break;
                    case StreamSelectionType.AdaptiveToResolution:
                        // The target size comes from the request through out parameters. A request
                        // reporting 640 and 360 produces an adapt-to-resolution selection for
                        // 640x360.
                        streamSelectionParams.GetStreamAdaptiveResolution(out int width, out int height);
                        liveStreamSelection = LiveStreamSelection.CreateLiveStreamSelection_AdaptToResolution(width, height);
                        break;
                }
            }

            // Applies both when the request was null and when its selection type was not handled
            // above.
            liveStreamSelection ??= LiveStreamSelection.CreateLiveStreamSelection_DefaultStream();

            return liveStreamSelection;
        }
    }
}
