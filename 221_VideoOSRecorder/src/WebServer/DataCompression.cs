namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Specifies whether sending gop as Json or Binary format.
    /// </summary>
    internal enum DataCompression
    {
        /// <summary>
        /// Sends data which has RAW Data Format Type and has DataFormat.codecId = "Uncompressed",
        /// and all other formatType.
        /// This option could cause Out of memory problem.
        /// </summary>
        one = 0,

        /// <summary>
        /// Sends data which has RAW Data Format Type and has DataFormat.codecId = "Uncompressed"
        /// </summary>
        two = 1,

        /// <summary>
        /// Sends data which has RAW Data Format Type
        /// </summary>
        three = 2,

        /// <summary>
        /// Sends all kind of data except data which has RAW Data Format Type
        /// </summary>
        four = 3,

        /// <summary>
        /// Do not send any data in this mode.
        /// </summary>
        five = 4,
    }
}
