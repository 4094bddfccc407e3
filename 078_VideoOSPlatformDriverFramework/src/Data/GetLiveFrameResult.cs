namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    ///     Object representing the current state of the live stream
    /// </summary>
    public class GetLiveFrameResult
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="streamLiveStatus">The result of the live request</param>
        /// <param name="header">Header for current frame, if available</param>
        /// <param name="data">Data for current frame, if available</param>
        public GetLiveFrameResult(StreamLiveStatus streamLiveStatus, BaseDataHeader header, byte[] data)
        {
            // Header and Data may be null when the status reports no frame.
            StreamLiveStatus = streamLiveStatus;
            Header = header;
            Data = data;
        }

        /// <summary>
        ///     Gets the StreamLiveStatus
        /// </summary>
        public StreamLiveStatus StreamLiveStatus { get; }

        /// <summary>
        ///     Gets the Header
        /// </summary>
        public BaseDataHeader Header { get; }

        /// <summary>
        ///     Gets the Data
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Returns an instance of GetLiveFrameResult that contains an error status response
        /// </summary>
        /// <param name="error">Status of why the live frame could not be returned.</param>
        /// <returns>The result object.</returns>
        public static GetLiveFrameResult ErrorResult(StreamLiveStatus error)
        {
            // Error results never carry a header or data, so callers must check the status before
            // using them.
            return new GetLiveFrameResult(error, null, null);
        }


        /// <summary>
        ///     Predefined result for no data available
        /// </summary>
        public static GetLiveFrameResult EmptyResult { get; } =
            new GetLiveFrameResult(StreamLiveStatus.NoData, null, null);
    }
}
