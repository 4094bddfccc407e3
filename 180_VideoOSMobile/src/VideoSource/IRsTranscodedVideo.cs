namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// Interface to change the parameters of transcoded video streams
    /// </summary>
    public interface IRsTranscodedVideo
    {
        /// <summary>
        /// Calling this method starts a parameter change, it is not always needed however it can reduce the system load if changing multiple properties
        /// at the same time.
        /// </summary>
        void BeginParamsChange();

        /// <summary>
        /// Sets the target width and height
        /// </summary>
        /// <param name="width">Requested width in Pixel</param>
        /// <param name="height">Requested height in Pixel</param>
        void SetWidthHeight(int width, int height);

        /// <summary>
        /// Configures a cropping area on the source image (values between 0..1), the image will be cropped and scaled to match the requested Width,Height
        /// </summary>
        /// <param name="left">Left border fractional value</param>
        /// <param name="top">Top border fractional value</param>
        /// <param name="width">Width fractional value</param>
        /// <param name="height">Height fractional value</param>
        void SetCropping(double left, double top, double width, double height);

        /// <summary>
        /// Sets the output image quality
        /// </summary>
        /// <param name="quality">Quality 100 is best and images will be put out at source quality not transcoded.
        ///     The lower the quality the more artifacts will be produced as a result of the compression (DCT)</param>
        void SetQuality(int quality);

        /// <summary>
        /// Sets the output images per second
        ///     if not set, an estimate is used, this function will directly overwrite this estimate
        /// </summary>
        /// <param name="fps">Requested output images per second</param>
        void SetFPS(int fps);

        /// <summary>
        /// Sets custom data to be embedded into the output stream
        /// </summary>
        /// <param name="data">The data to be associated with the stream. This data is only serialized and passed to the new stream.</param>
        void SetCustomData(object data);

        /// <summary>
        /// Ends a parameter change, also commits the parameters
        /// </summary>
        void EndParamsChange();

    }
}
