namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// RGB Image
    /// </summary>
    public interface IRGBImage : IImage, System.IDisposable
    {
        /// <summary>
        /// RGB images can contain padding at the end of each pixel row.
        /// Padding is added to adhere to certain memory boundary requirements.
        /// </summary>
        int Padding { get; }

        /// <summary>
        /// Pixel data as a byte array
        /// </summary>
        IByteData PixelBuffer { get; }

        /// <summary>
        /// Copies the given RGB Image
        /// </summary>
        void CopyFrom(IRGBImage src);

        /// <summary>
        /// Clones the current RGB Image
        /// </summary>
        IRGBImage Clone();
    }
}
