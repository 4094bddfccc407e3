/*
 * Runs at most one driver-side playback stream of recorded media per device, between a start and
 * an end time. OpenStream creates the stream through the driver under both the device's driver
 * lock and a local start/stop lock, then clears the streamClosed event. CloseStream releases the
 * stream and sets the event again, and frames and retrieval status are read from the open stream
 * between those calls. StopAndWaitForRunningJob blocks new opens and waits for the current stream
 * to close, and Reset allows opens again.
 */
using System;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the edge storage handler for Devices.
    /// </summary>
    internal sealed class EdgeStorageHandler : IEdgeStorageHandler, IDisposable
    {
        /// <summary>
        /// Guards stopPending together with the checks in OpenStream, so a stop request cannot slip
        /// in between the check and the stream being stored.
        /// </summary>
        private object startStopSync;
        private volatile bool stopPending;
        /// <summary>
        /// Signalled while no stream is open; it starts set so that a stop wait with nothing open
        /// returns at once.
        /// </summary>
        private ManualResetEvent streamClosed;
        private Device device;
        private IEdgeMediaStream stream;

        private enum MediaType
        {
            /// <summary>
            /// These values are passed to the driver's OpenStream as integers, so they must not be
            /// renumbered.
            /// </summary>
            Video = 6,
            Audio = 7,
            Metadata = 9,
        }

        public bool StopPending => stopPending;

        public EdgeStorageHandler(Device device)
        {
            startStopSync = new object();
            stopPending = false;
            streamClosed = new ManualResetEvent(true);
            this.device = device;
        }

        public bool OpenStream(StreamHwid streamHwid, DateTime startTime, DateTime endTime)
        {
            if (streamHwid == null)
                throw new ArgumentNullException(nameof(streamHwid));
            device.Hardware.ThrowIfReadOnly();
            lock (device.InternalDeviceSync)
            {
                lock (startStopSync)
                {
                    if (stopPending)
                        return false;
                    if (stream != null)
                        throw new InvalidOperationException("Another edge-stream is already active for the device.");
                    if (device.InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                    IEdgeMediaStream newStream = ((IMediaStreamDevice)device.InternalDevice).CreateEdgeStream(streamHwid.DeviceIndex, streamHwid.StreamIndex);
                    MediaType newStreamMediaType = MediaType.Video;
                    if (device.DeviceHwid.Type == DeviceTypeEnum.Microphone)
                        newStreamMediaType = MediaType.Audio;
                    else if (device.DeviceHwid.Type == DeviceTypeEnum.Metadata)
                        newStreamMediaType = MediaType.Metadata;

                    // A failed open returns false without keeping the stream or touching
                    // streamClosed.
                    bool openOk = newStream.OpenStream((int)newStreamMediaType);
                    if (!openOk)
                        return false;
                    bool retrieveOk = newStream.Retrieve(startTime, endTime);
                    if (!retrieveOk)
                    {
                        // The stream was already opened, so it is closed before the failure is
                        // reported, leaving no half-open stream behind.
                        newStream.CloseStream();
                        return false;
                    }
                    stream = newStream;
                    // Cleared only after a stream is both opened and retrieving, so
                    // StopAndWaitForRunningJob waits exactly while one is held.
                    streamClosed.Reset();
                    return true;
                }
            }
        }

        public void CloseStream()
        {
            if (stream == null)
                throw new InvalidOperationException("No edge-stream is open for the device.");
            stream.CloseStream();
            stream = null;
            streamClosed.Set();
        }

        public ReadOnlySharedBuffer GetNextFrame()
        {
            if (stream == null)
                throw new InvalidOperationException("No edge-stream is open for the device.");
            return stream.GetNextFrame();
        }

        public RetrieveStatus Status()
        {
            if (stream == null)
                throw new InvalidOperationException("No edge-stream is open for the device.");
            return stream.RetrieveStatus();
        }

        public bool StopAndWaitForRunningJob(int millisecondsTimeout)
        {
            lock (startStopSync)
            {
                stopPending = true;
            }
            // Returns true once CloseStream has run, or at once if no stream was open; returns
            // false if the timeout passes first. stopPending stays set until Reset.
            return streamClosed.WaitOne(millisecondsTimeout);
        }

        public void Reset()
        {
            lock (startStopSync)
            {
                stopPending = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        void Dispose(bool disposing)
        {
            if (disposing && streamClosed != null)
            {
                streamClosed.Dispose();
                streamClosed = null;
            }
        }
    }
}
