/*
 * Reads five sequence explorer view settings from an ISettings source once, in the constructor,
 * passing a fallback value with each key; afterwards only BufferedSlices can be changed, through
 * its public setter.
 */
using VideoOS.UI.Common.Data;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    class SequenceExplorerSettings
    {
        public int ViewSmoothScrollerScrollFPS { get; private set; }
        public int ViewSmoothScrollerBufferedSlices { get; set; }
        public int ViewMaxCameras { get; private set; }
        public int ViewThumbHeightMin { get; private set; }
        public int ViewThumbHeightMax { get; private set; }

        public SequenceExplorerSettings(ISettings settings)
        {
            ViewSmoothScrollerScrollFPS    = settings.GetInt("SequencePreview.View.SmoothScroller.ScrollFPS", 30);
            ViewSmoothScrollerBufferedSlices = settings.GetInt("SequencePreview.View.SmoothScroller.BufferedSlices", 2);
            ViewMaxCameras = settings.GetInt("SequencePreview.View.MaxCameras", 100);
            // With the fallback values, thumbnail heights range from 100 to 300.
            ViewThumbHeightMin = settings.GetInt("SequencePreview.View.ThumbHeightMin", 100);
            ViewThumbHeightMax = settings.GetInt("SequencePreview.View.ThumbHeightMax", 300);
        }
    }
}
