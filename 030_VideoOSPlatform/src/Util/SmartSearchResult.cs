namespace VideoOS.Platform.Util
{
    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchResult
    {
        /// <summary>
        /// Gets or sets the time of the image that was searched.
        /// </summary>
        /// <value>The image time.</value>
        public System.DateTime ImageTime { get; set; }

        /// <summary>
        /// Gets or sets the motion mask for the given time (used when 'Motion in Area' search)
        /// </summary>
        /// <value>The motion mask.</value>
        public SmartSearchMask MotionMask { get; set; }

        /// <summary>
        /// Gets or sets the motion areas for the given time (used when 'Changes Only' search)
        /// </summary>
        /// <value>The motion areas.</value>
        public SmartSearchMotionAreaInfos MotionAreas { get; set; }
    }
}
