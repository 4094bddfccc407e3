using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Defines methods and properties required for edge stream feeding.
    /// </summary>
    public interface IEdgeMediaStream
    {
        /// <summary>
        /// Opens the stream.
        /// </summary>
        /// <returns>True, if successfully opened the stream.</returns>
        bool OpenStream(int mediaType);

        /// <summary>
        /// Closes the stream.
        /// </summary>
        void CloseStream();

        /// <summary>
        /// Retrieves the stream for the specified UTC start/end times.
        /// </summary>
        /// <returns>True, if successfully called Retrieve.</returns>
        bool Retrieve(System.DateTime utcStartTime, System.DateTime utcEndTime);

        /// <summary>
        /// Gets the current state of the retrieve operation.
        /// </summary>
        /// <returns>RetrieveStatus.</returns>
        RetrieveStatus RetrieveStatus();

        /// <summary>
        /// Gets the next available frame.
        /// </summary>
        /// <returns>ReadOnlySharedBuffer.</returns>
        ReadOnlySharedBuffer GetNextFrame();
    }

    /// <summary>
    /// Statuses returned when retrieving archived media from edge storage.
    /// </summary>
    public enum RetrieveStatus
    {
        /// <summary>
        /// Unable to retrieve archive.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// Device is unable to retrieve archive. Try again later.
        /// </summary>
        DeviceError,

        /// <summary>
        /// All media was retrieved.
        /// </summary>
        All,

        /// <summary>
        /// Only partial media retrieved.
        /// </summary>
        Partial,

        /// <summary>
        /// Some of the data asked for was retrieved.
        /// </summary>
        Some,

        /// <summary>
        /// None of the data asked for was retrieved.
        /// </summary>
        None,

        /// <summary>
        /// A new recorded segment starts with this frame (the ICP driver's name; more follows).
        /// </summary>
        SegmentStart = Partial,

        /// <summary>
        /// The device has not answered yet; ask again later (the ICP driver's name).
        /// </summary>
        Pending = DeviceError,

        /// <summary>
        /// More data may follow; check back for more (the ICP driver's name).
        /// </summary>
        CheckBackForMore = Partial,

        /// <summary>
        /// The older driver's name of All.
        /// </summary>
        NoMoreData = All,

        /// <summary>
        /// The older driver's name of Partial.
        /// </summary>
        InterruptedAndMayResume = Partial,

        /// <summary>
        /// The older driver's name for a retrieval that may go on (Partial).
        /// </summary>
        Ok = Partial,

        /// <summary>
        /// The NorsaTix driver's names: more data may be retrieved (Data), the recording rotated and
        /// the retrieval may resume (Rotation), the position could not be read (Invalid).
        /// </summary>
        Data = Partial,
        Rotation = Partial,
        Invalid = InternalError
    }

    /// <summary>
    /// Statuses of a stream.
    /// </summary>
    public enum StreamState
    {
        /// <summary>
        /// Stream has been started.
        /// </summary>
        Started,

        /// <summary>
        /// Stream has stopped, or not started.
        /// </summary>
        Stopped,

        /// <summary>
        /// Stream request error.
        /// </summary>
        Error,

        /// <summary>
        /// The stream failed.
        /// </summary>
        Failed,

        /// <summary>
        /// No stream is there to report on.
        /// </summary>
        NotAvailable,

        /// <summary>
        /// The stream is set up and waits for its feed to start.
        /// </summary>
        Ready,

        /// <summary>
        /// Started, with the feed locked by the older driver.
        /// </summary>
        StartedLocked,

        /// <summary>
        /// Started, with the feed unlocked by the older driver.
        /// </summary>
        StartedUnlocked,

        /// <summary>
        /// The stream delivers, with problems short of an error (the NorsaTix driver's combined state).
        /// </summary>
        Warning,

        /// <summary>
        /// The NorsaTix driver's names: a stream that delivers (Started), one that failed and
        /// reconnects (Error, as the other ICP drivers report it).
        /// </summary>
        Ok = Started,
        Running = Started,
        Reconnecting = Error
    }
}
