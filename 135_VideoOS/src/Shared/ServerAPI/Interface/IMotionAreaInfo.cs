namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Area of the image (rectangle) for which 
    /// motion histogram is returned.
    /// </summary>
    public interface IMotionAreaInfo
    {
        /// <summary>
        /// X location of top left corner of the rectangle
        /// </summary>
        int X { get; set; }

        /// <summary>
        /// Y location of top left corner of the rectangle
        /// </summary>
        int Y { get; set; }

        /// <summary>
        /// Width of the rectangle
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Height of the rectangle
        /// </summary>
        int Height { get; set; }
    }
}
