using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Arguments of the MotionReceived event.
    /// </summary>
    public class MotionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the timestamp of the motion data.
        /// </summary>
        /// <value>The image time.</value>
        public DateTime ImageTime { get; private set; }

        /// <summary>
        /// Gets a value indicating whether motion was detected in this event.
        /// </summary>
        /// <value><c>true</c> if motion detected; otherwise, <c>false</c>.</value>
        public bool MotionDetected { get; private set; }

        /// <summary>
        /// Gets the motion threshold used.
        /// </summary>
        /// <value>The motion threshold.</value>
        public int MotionThreshold { get; private set; }

        /// <summary>
        /// Gets the relative motion, as calculated at the time of reception
        /// ((current motion sample - background sample) / background sample).
        /// </summary>
        /// <value>The relative motion.</value>
        public int RelativeMotion { get; private set; }

        /// <summary>
        /// Gets the image of the actual motion detected.
        /// May be null.
        /// </summary>
        /// <value>Motion image.</value>
        public IBitmapWrapper MotionImage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionEventArgs"/> class.
        /// </summary>
        /// <param name="imageTime">The timestamp.</param>
        /// <param name="motionDetected">Whether motion is detected or not.</param>
        /// <param name="motionThreshold">The motion threshold.</param>
        /// <param name="relativeMotion">The relative motion value.</param>
        /// <param name="motionImage">The optional motion image.</param>
        public MotionEventArgs(DateTime imageTime, bool motionDetected, int motionThreshold, int relativeMotion, IBitmapWrapper motionImage)
        {
            // All values are set once here and are read-only to consumers.
            ImageTime = imageTime;
            MotionDetected = motionDetected;
            MotionThreshold = motionThreshold;
            RelativeMotion = relativeMotion;
            MotionImage = motionImage;
        }
    }
}
