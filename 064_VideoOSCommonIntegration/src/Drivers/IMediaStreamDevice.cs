using System;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents a media stream device.
    /// </summary>
    public interface IMediaStreamDevice
    {
        /// <summary>
        /// Event handler for stream state changes.
        /// </summary>
        event EventHandler<StreamEventArgs> StreamStateEvent;

        /// <summary>
        /// Creates a stream.
        /// </summary>
        /// <returns>IMediaStream.</returns>
        IMediaStream CreateStream(StreamHwid streamHwid, string deviceName, string streamName);

        /// <summary>
        /// Releases the stream.
        /// </summary>
        void ReleaseStream(StreamHwid streamHwid);

        /// <summary>
        /// Gets the state of the combined stream.
        /// </summary>
        /// <returns>StreamState.</returns>
        StreamState GetCombinedStreamState();

        /// <summary>
        /// Checks to see if Edge storage is supported.
        /// </summary>
        /// <returns>True, if supported.</returns>
        bool EdgeStorageSupported();

        /// <summary>
        /// Creates the edge stream.
        /// </summary>
        /// <returns>IEdgeMediaStream.</returns>
        IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex);

        /// <summary>
        /// Indicates if manager should wait indefinitely for a stream to be started before timing out.
        /// </summary>
        bool StableMediaFeedExpected { get; }
    }
}
