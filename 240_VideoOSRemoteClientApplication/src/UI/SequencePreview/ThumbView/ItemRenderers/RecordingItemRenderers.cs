/*
 * Defines renderer classes that differ only in which display flags of RecordingItemContent their
 * constructors switch on: time, camera name, bookmark headline, bookmark reference and smart
 * search rectangles. Each class name lists the flags it sets, in a fixed order, so choosing a
 * class chooses a combination. Any flag a constructor does not set keeps the value
 * RecordingItemContent gives it.
 */
namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers
{
    // The item renderers of the sequence explorer's list modes (the Tag of each list mode item): the
    // thumbnail with the parts of the item that the mode's name lists.

    public class RecordingItemRendererImage : RecordingItemContent
    {
    }

    /// <summary>
    /// This adds only the time; RecordingItemRendererImage above sets no flag at all.
    /// </summary>
    public class RecordingItemRendererImageTime : RecordingItemContent
    {
        public RecordingItemRendererImageTime()
        {
            ShowTime = true;
        }
    }

    public class RecordingItemRendererImageTimeCamera : RecordingItemContent
    {
        public RecordingItemRendererImageTimeCamera()
        {
            ShowTime = true;
            ShowCameraName = true;
        }
    }

    public class RecordingItemRendererImageTimeHeadline : RecordingItemContent
    {
        public RecordingItemRendererImageTimeHeadline()
        {
            ShowTime = true;
            ShowBookmarkHeadline = true;
        }
    }

    public class RecordingItemRendererImageTimeCameraHeadline : RecordingItemContent
    {
        public RecordingItemRendererImageTimeCameraHeadline()
        {
            ShowTime = true;
            ShowCameraName = true;
            ShowBookmarkHeadline = true;
        }
    }

    /// <summary>
    /// This sets the same flags as the camera variant below except the camera name.
    /// </summary>
    public class RecordingItemRendererImageTimeHeadlineReference : RecordingItemContent
    {
        public RecordingItemRendererImageTimeHeadlineReference()
        {
            ShowTime = true;
            ShowBookmarkHeadline = true;
            ShowBookmarkReference = true;
        }
    }

    public class RecordingItemRendererImageTimeCameraHeadlineReference : RecordingItemContent
    {
        public RecordingItemRendererImageTimeCameraHeadlineReference()
        {
            ShowTime = true;
            ShowCameraName = true;
            ShowBookmarkHeadline = true;
            ShowBookmarkReference = true;
        }
    }

    /// <summary>
    /// The smart search renderers start from the rectangles flag and add time and then camera name;
    /// none of them sets the bookmark headline or reference.
    /// </summary>
    public class RecordingItemSmartSearchRendererImage : RecordingItemContent
    {
        public RecordingItemSmartSearchRendererImage()
        {
            ShowSmartSearchRectangles = true;
        }
    }

    public class RecordingItemSmartSearchRendererImageTime : RecordingItemContent
    {
        public RecordingItemSmartSearchRendererImageTime()
        {
            ShowSmartSearchRectangles = true;
            ShowTime = true;
        }
    }

    /// <summary>
    /// This is the fullest smart search variant, with rectangles, time and camera name together.
    /// </summary>
    public class RecordingItemSmartSearchRendererImageTimeCamera : RecordingItemContent
    {
        public RecordingItemSmartSearchRendererImageTimeCamera()
        {
            ShowSmartSearchRectangles = true;
            ShowTime = true;
            ShowCameraName = true;
        }
    }
}
