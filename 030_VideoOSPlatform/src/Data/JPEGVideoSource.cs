using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Jpeg video source
    /// </summary>
    public class JPEGVideoSource : VideoSource
    {
        /// <summary>
        /// All calls are passed on to this implementer, which holds the size, crop, compression and
        /// playback state.
        /// </summary>
        private readonly JPEGVideoSourceImplementer _implementer;

        /// <summary>
        /// Create a VideoSource for playback or Jpeg preview
        /// </summary>
        /// <param name="item">Video source</param>
        public JPEGVideoSource(Item item) : base(item)
        {
            _implementer = new JPEGVideoSourceImplementer(item);
        }

        /// <summary>
        /// Height of video
        /// Must be set BEFORE calling 
        ///    Init();
        /// </summary>
        public int Height
        {
            get { return _implementer.Height; }
            set { _implementer.Height = value; }
        }
        /// <summary>
        /// Width of video
        /// Must be set BEFORE calling 
        ///    Init();
        /// </summary>
        public int Width
        {
            get { return _implementer.Width; }
            set { _implementer.Width = value; }
        }

        /// <summary>
        /// Allow upscaling of image (defaults to false)
        /// If false, any output size will be limited to actual stored quality.
        /// </summary>
        public bool AllowUpscaling
        {
            get { return _implementer.AllowUpscaling; }
            set
            {
                _implementer.AllowUpscaling = value;
            }
        }

        /// <summary>
        /// Determine if the current image must comply with a specific aspect ratio, and if the 
        /// image must be filled with black.
        /// Must be set BEFORE calling 
        ///    Init();
        /// </summary>
        /// <param name="keepAspectRatio">If true, image will keep aspect ratio</param>
        /// <param name="fillSpace">Only used when keeping aspect ratio - if true, image will be filled with black if aspect ratio is used</param>
        public void SetKeepAspectRatio(bool keepAspectRatio, bool fillSpace)
        {
            _implementer.SetKeepAspectRatio(keepAspectRatio, fillSpace);
        }

        /// <summary>
        /// Initialize video source
        /// </summary>
        public override void Init()
        {
            // Passes the current Width and Height through, so set them before calling this
            // overload.
            Init(Width, Height);
        }

        /// <summary>
        /// Initialize video source
        /// </summary>
        /// <param name="width">Width of output</param>
        /// <param name="height">Height of output</param>
        public override void Init(int width, int height)
        {
            // Stores the size on the implementer before connecting, since Init builds the exporter
            // connection from these values.
            Width = width;
            Height = height;
            _implementer.Init();
        }

        /// <summary>
        /// Suspend automatic update from settings
        /// Only use when combining Width, Height, Compression and Crop settings from separate calls 
        /// </summary>
        public void SuspendSettingsUpdate()
        {
            _implementer.SuspendSettingsUpdate();
        }
        /// <summary>
        /// Resume automatic update from settings
        /// </summary>
        public void ResumeSettingsUpdate()
        {
            _implementer.ResumeSettingsUpdate();
        }
        /// <summary>
        /// Internal use
        /// Update Width/Height settings
        /// </summary>
        public void SetWidthHeight()
        {
            // Pushes the Width and Height values now stored into the active settings.
            _implementer.SetWidthHeight();
        }

        /// <summary>
        /// Allow cropping of image.
        /// All values are relative coordinates (0->1).
        /// </summary>
        public void SetCropRectangle(double x, double y, double width, double height)
        {
            // Values are relative from 0 to 1; for example 0.5, 0, 0.5, 1 selects the right half
            // of the image.
            _implementer.SetCropRectangle(x, y, width, height);
        }

        /// <summary>
        /// JPEG compression level
        /// </summary>
        public int Compression
        {
            get { return _implementer.Compression; }
            set { _implementer.Compression = value; }
        }

        /// <summary>
        /// Extra application specific data
        /// </summary>
        public object CustomData
        {
            get { return _implementer.CustomData; }
            set { _implementer.CustomData = value; }
        }

        /// <summary>
        /// Close video source.
        /// </summary>
        public override void Close()
        {
            _implementer.Close();
        }

        /// <summary>
        /// Get image at exact timestamp
        /// </summary>
        /// <param name="dateTime">Timestamp</param>
        /// <returns>Jpeg image</returns>
        public override object Get(DateTime dateTime)
        {
            return _implementer.Get(dateTime);
        }
        /// <summary>
        /// Get sequence of images starting at timestamp
        /// </summary>
        /// <param name="dateTime">Start time</param>
        /// <param name="maxTimeAfter">End time must be less than dateTime + maxTimeAfter</param>
        /// <param name="maxCountAfter">Max number of images between the end time and start time</param>
        /// <returns>List of Jpeg images</returns>
        public override List<object> Get(DateTime dateTime, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            return _implementer.Get(dateTime, maxTimeAfter, maxCountAfter);
        }

        /// <summary>
        /// Find image at nearest to timestamp
        /// </summary>
        /// <param name="dateTime">Timestamp</param>
        /// <returns>Jpeg image</returns>
        public override object GetNearest(DateTime dateTime)
        {
            return _implementer.GetNearest(dateTime);
        }

        /// <summary>
        /// Find image at given timestamp or previous available if no image available at timestamp
        /// </summary>
        /// <param name="dateTime">Timestamp</param>
        /// <returns>Jpeg image</returns>
        public override object GetAtOrBefore(DateTime dateTime)
        {
            return _implementer.GetAtOrBefore(dateTime);
        }

        /// <summary>
        /// Find image at given timestamp and return result directly
        /// </summary>
        /// <param name="timestamp">Timestamp</param>
        /// <param name="playbackPlayModeData">in JSON with Playback only parameters</param>
        /// <returns>wait true means no data due to recorded data not existing for this time</returns>
        public bool GoToWithResult(DateTime timestamp, string playbackPlayModeData)
        {
            // Returns true when nothing is recorded at this time.
            return _implementer.GoToWithResult(timestamp, playbackPlayModeData);
        }

        /// <summary>
        /// Find image at given timestamp and then call GetNext for additional images
        /// </summary>
        /// <param name="timestamp">Timestamp</param>
        /// <param name="playbackPlayModeData">in JSON with Playback only parameters</param>
        public void GoTo(DateTime timestamp, string playbackPlayModeData)
        {
            // The GetNext, GetPrevious and sequence calls depend on the position set here.
            _implementer.GoTo(timestamp, playbackPlayModeData);
        }

        /// <summary>
        /// Get next repeated image in play from GoTo
        /// GoTo must be called first
        /// </summary>
        public override object GetNext()
        {
            return _implementer.GetNext();
        }

        /// <summary>
        /// Get previous image before current image 
        /// GoTo must be called first
        /// </summary>
        public JPEGData GetPrevious()
        {
            return _implementer.GetPrevious();
        }

        /// <summary>
        /// Jump to previous sequence of available data
        /// </summary>
        public virtual JPEGData GetPreviousSequence()
        {
            return _implementer.GetPreviousSequence();
        }

        /// <summary>
        /// Jump to next sequence of available data
        /// </summary>
        /// <returns></returns>
        public virtual JPEGData GetNextSequence()
        {
            return _implementer.GetNextSequence();
        }

        /// <summary>
        /// Go playback to beginning of data
        /// </summary>
        public virtual JPEGData GetBegin()
        {
            return _implementer.GetBegin();
        }

        /// <summary>
        /// Go playback to end of data (most recent)
        /// </summary>
        public virtual JPEGData GetEnd()
        {
            return _implementer.GetEnd();
        }
    }
}
