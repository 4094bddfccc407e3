namespace VideoOS.Platform.Data
{
    /// <summary>
    /// MediaContent specifies the type of data received on the MediaReceiver.
    /// </summary>
    public enum MediaContent
    {
        /// <summary>
        /// Unset value: no content type chosen.
        /// </summary>
        None = 0,

        /// <summary>
        /// Values start at 1, so 0 is not a valid content type and marks an unset value.
        /// </summary>
        Jpeg = 1,
        H264 = 2,
        Audio = 3,
        MetaData = 4,
        Mpeg = 5,
        H265 = 6,
        Pcm = 7,

        /// <summary>
        /// Values the mobile server (228) uses for the JPEG frames of its pushed and initialization video;
        /// the media provider sends them as image/jpeg.
        /// </summary>
        Reference = 8,
        Video = 9
    }
}
