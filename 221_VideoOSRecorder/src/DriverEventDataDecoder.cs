using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Class DriverEventDataDecoder.
    /// </summary>
    public class DriverEventDataDecoder : IDisposable
    {
        #region Constants
        /// <summary>
        /// The filename
        /// </summary>
        const string dllFilename = "AttachProc.dll";
        // Attachment processor only supports single stream devices
        const int mediaType = 0;
        /// <summary>
        /// Together with mediaType and streamIndex, this addresses the one and only stream, because
        /// the attachment processor only handles single stream devices.
        /// </summary>
        const int deviceIndex = 0;
        const int streamIndex = 0;
        #endregion

        #region Static variables.

        /// <summary>
        /// The global instance number
        /// </summary>
        private static int GlobalInstanceNumber = 0;

        #endregion

        #region Variables

        /// <summary>
        /// The interop device
        /// </summary>
        private InteropDevice interopDevice;
        /// <summary>
        /// The URI
        /// </summary>
        private Uri uri;
        /// <summary>
        /// The is media stream open
        /// </summary>
        private bool isMediaStreamOpen;
        /// <summary>
        /// The data handle
        /// </summary>
        private IntPtr dataHandle;
        /// <summary>
        /// The signal handle
        /// </summary>
        private IntPtr signalHandle;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverEventDataDecoder"/> class.
        /// </summary>
        public DriverEventDataDecoder()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <exception cref="System.ArgumentNullException">uri</exception>
        /// <exception cref="FileNotFoundException">Unable to locate attachment processor path.</exception>
        /// <exception cref="System.IO.FileNotFoundException">Attachment processer library not found.</exception>
        public void Initialize(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // Failure to resolve the native driver path comes out as FileNotFoundException, so
            // callers only need to handle that one exception type for a missing driver.
            String driverPath;
            try
            {
                driverPath = Recorder.Instance.Engine.GetNativeDriverPath();
            }
            catch (InvalidRecordingServerSetupException ex)
            {
                throw new System.IO.FileNotFoundException("Unable to locate attachment processor path.", ex);
            }

            string dll = System.IO.Path.Combine(driverPath, dllFilename);

            if (!System.IO.File.Exists(dll))
                throw new System.IO.FileNotFoundException("Attachment processer library not found.");

            // The uri is stored before the device is created, because TraceMessage reads
            // uri.LocalPath and would fail if Initialize had not run.
            this.uri = uri;
            // Each instance gets its own proxy name from a process-wide counter, for example
            // AttachProcProxy1 and then AttachProcProxy2. Interlocked keeps the numbers distinct
            // when decoders are initialized on several threads.
            var instanceNumber = Interlocked.Increment(ref GlobalInstanceNumber);
            var driverName = string.Format(CultureInfo.InvariantCulture, "AttachProcProxy{0}", instanceNumber);

            interopDevice = new InteropDevice(dll, uri.LocalPath, string.Empty, string.Empty, driverName, string.Empty);
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        /// <returns>System.Boolean.</returns>
        public Boolean Open()
        {
            // Open must follow Initialize, since interopDevice is only set there. The handles
            // returned here are passed back by reference when the stream is closed.
            isMediaStreamOpen = interopDevice.OpenMediaStream(mediaType, deviceIndex, streamIndex, out signalHandle, out dataHandle);

            return isMediaStreamOpen;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <returns>System.Boolean.</returns>
        public Boolean Close()
        {
            // Closing is a no-op when the stream is not open, so Close and Dispose can be called
            // repeatedly. The return value is always false.
            if (isMediaStreamOpen)
            {
                TraceMessage("CloseMediaStream");
                interopDevice.CloseMediaStream(mediaType, deviceIndex, streamIndex, ref signalHandle, ref dataHandle);
                isMediaStreamOpen = false;
            }
            return isMediaStreamOpen;
        }

        /// <summary>
        /// Gets the next frame.
        /// </summary>
        /// <returns>ReadOnlySharedBuffer.</returns>
        public ReadOnlySharedBuffer GetNextFrame()
        {
            // Requires Initialize to have run, because tracing uses the stored uri.
            TraceMessage("GetMediaDataBlock");
            return interopDevice.GetMediaDataBlock(mediaType, deviceIndex, streamIndex);
        }

        /// <summary>
        /// Traces the message.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        private void TraceMessage(string format, params object[] args)
        {
            var message = string.Format(CultureInfo.InvariantCulture, format, args);
            // The timestamp is local time with milliseconds, for example "14:03:07.125 (C:\path)
            // GetMediaDataBlock".
            message = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} ({1}) {2}", DateTime.Now, uri.LocalPath, message);
            Trace.WriteLine(message);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c>, managed resources will also be released.</param>
        private void Dispose(bool disposing)
        {
            // Closing is only done on the disposing path; there is no finalizer, so a decoder that
            // is never disposed leaves the stream open.
            if (disposing)
            {
                Close();
            }
        }

        #endregion
    }
}
