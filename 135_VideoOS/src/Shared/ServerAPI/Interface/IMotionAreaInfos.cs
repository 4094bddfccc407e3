namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Dimension of the image (resolution) and areas for which 
    /// motion histograms are returned.
    /// </summary>
    public interface IMotionAreaInfos
    {
        /// <summary>
        /// Resolution of image
        /// </summary>
        ISize Resolution { get; set; }

        /// <summary>
        /// Areas for which motion histograms are returned.
        /// Returned area values correspond to the same indexes
        /// in IMotionHistogramDetail.motionvalues array.
        /// </summary>
        IMotionAreaInfo[] Areas { get; set; }
    }
}
