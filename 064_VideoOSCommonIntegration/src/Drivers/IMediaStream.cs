using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents a stream containing media and metadata.
    /// </summary>
    public interface IMediaStream
    {
        /// <summary>
        /// Event handler for stream state changes.
        /// </summary>
        event EventHandler<StreamEventArgs> StreamStateEvent;

        /// <summary>
        /// Event handler to send data into the VMS, from an edge device.
        /// </summary>
        event EventHandler<DriverEventArgs> DeviceDriverEvent;

        /// <summary>
        /// Contains information about the stream.
        /// </summary>
        StreamHwid StreamHwid { get; }

        /// <summary>
        /// Gets the current state of the stream.
        /// </summary>
        StreamState State { get; }

        /// <summary>
        /// The frame rate that has been requested.
        /// </summary>
        double SettingsFps { get; }

        /// <summary>
        /// The maximum time between key frames in multiples of 1/10th second.
        /// </summary>
        double KeyframeInterval { get; }

        /// <summary>
        /// Starts the stream feeding "frames" of media and meta-data to the recording server.
        /// </summary>
        void StartFeed();

        /// <summary>
        /// Stops the stream feeding frames.
        /// </summary>
        void StopFeed();

        /// <summary>
        /// Gets the next available frame when the device is in "program feed" mode.
        /// </summary>
        /// <returns>ReadOnlySharedBuffer.</returns>
        ReadOnlySharedBuffer GetNextFrame();

        /// <summary>
        /// Releases the thread that may be waiting for the next frame.
        /// </summary>
        void ReleaseFrameThread();

        /// <summary>
        /// Setting this will direct the device driver to send all pending frames before executing the method. <see cref="IOutputDevice"/>
        /// </summary>
        void FlushStream(bool waitForData);
    }
}
