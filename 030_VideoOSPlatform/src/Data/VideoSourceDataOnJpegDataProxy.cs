namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Specialization of IVideoSourceData for JpegData, supporting interface of proxy object.
    /// </summary>
    public class VideoSourceDataOnJpegDataProxy : SourceDataOnJpegDataProxy, IVideoSourceData
    {
        public VideoSourceDataOnJpegDataProxy(JPEGData jpegData) : base(jpegData)
        {
        }

        /// <summary>
        /// Reads and writes the decoding status on the wrapped JPEGData.
        /// </summary>
        public string HardwareDecodingStatus
        {
            get { return JpegData.HardwareDecodingStatus; }
            set { JpegData.HardwareDecodingStatus = value; }
        }
    }
}
