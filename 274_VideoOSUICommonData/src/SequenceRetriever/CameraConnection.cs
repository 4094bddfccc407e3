/*
 * Wraps one camera's image exporter as a pooled connection whose pool key is the camera id.
 * GetThumb opens the exporter on first use or after an error, fetches the image for a requested
 * time and writes it, or an error flag, into the caller's ThumbData. A state field drives this:
 * Connected reuses the exporter, Unknown or Error reopens it, and Closed, set through
 * CloseConnection by the pool, makes every later request fail. One lock covers GetThumb and
 * CloseConnection, so the exporter is never closed in the middle of a fetch.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.UI.Common.Data.ConnectionPool;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    internal class CameraConnection : ConnectionBase
    {
        #region Private fields
        private readonly object _connectionLock = new object();
        private readonly ThumbSize _maxThumbSize;
        private IImageExporter _imageExporter;
        private readonly IImageExporterFactory _imageExporterFactory;

        private State _state = State.Unknown;
        #endregion // Private fields

        public CameraConnection(
            IImageExporterFactory imageExporterFactory, 
            int poolId,
            Guid cameraId, 
            ThumbSize maxThumbSize) 
            : base(poolId, cameraId)
        {
            _maxThumbSize = maxThumbSize;

            _imageExporterFactory = imageExporterFactory;
        }

        public Guid CameraId => _connectionId;

        /// <summary>
        /// Any previous exporter is closed before a new one replaces it, so reopening after an
        /// error leaves nothing open; the exporter is asked for images no larger than the maximum
        /// thumb size.
        /// </summary>
        private void InternalOpenConnection()
        {
            InternalCloseConnection();
            _imageExporter = _imageExporterFactory.CreateImageExporter();
            bool success = _imageExporter.Connect(CameraId, _maxThumbSize.Width, _maxThumbSize.Height);
            _state = success ? State.Connected : State.Error;
        }

        /// <summary>
        /// Closed is terminal: GetThumb checks it before any reopen.
        /// </summary>
        public override void CloseConnection()
        {
            lock (_connectionLock)
            {
                InternalCloseConnection();
                _state = State.Closed;
            }
        }

        private void InternalCloseConnection()
        {
            if (_imageExporter != null)
            {
                _imageExporter.Close();
            }
            _imageExporter = null;
        }

        /// <summary>
        /// Carries the error flag from the GetThumb body to its catch block, which copies it onto
        /// the ThumbData.
        /// </summary>
        private class ThumbDataException : Exception
        {
            public ThumbDataException(ThumbData.ErrorFlagEnum errorFlag)
            {
                ErrorFlag = errorFlag;
            }
            public ThumbDataException(ThumbData.ErrorFlagEnum errorFlag, string message)
                : base(message)
            {
                ErrorFlag = errorFlag;
            }

            public ThumbData.ErrorFlagEnum ErrorFlag { get; private set; }
        }

        /// <summary>
        /// Fills in and returns the same ThumbData it was given; failures never escape as
        /// exceptions, they set ErrorFlag instead.
        /// </summary>
        public ThumbData GetThumb(ThumbData thumbData)
        {
            lock (_connectionLock)
            {
                try
                {
                    if (_state == State.Closed)
                    { // closed connection
                        throw new ThumbDataException(ThumbData.ErrorFlagEnum.ConnectionClosed);
                    }
                    if (_state != State.Connected)
                    {
                        // open connection to camera
                        InternalOpenConnection();
                    }
                    if (_state != State.Connected)
                    { // open did not succeed
                        throw new ThumbDataException(ThumbData.ErrorFlagEnum.ErrorConnecting);
                    }
                    // Naviate
                    byte[] imageData = null;
                    DateTime imageTime = default(DateTime);
                    if (!_imageExporter.GetImage(thumbData.RequestTime, ref imageData, ref imageTime))
                    {
                        throw new ThumbDataException(ThumbData.ErrorFlagEnum.ErrorLoading, "Navigate failed, requestTime=" + thumbData.RequestTime.Ticks);
                    }
                    thumbData.ImageData = imageData;
                    thumbData.ImageTime = imageTime;
                }
                catch (ThumbDataException tdex)
                {
                    SequenceRetriever.Logger.LogDebug("CameraConnection: Error getting thumb, guid={0}, code={1}, ex={2}", CameraId, tdex.ErrorFlag, tdex.Message);
                    // Closed stays Closed so a connection the pool has shut is not reopened by the
                    // next call; any other state becomes Error, which triggers a reopen next time.
                    if (_state != State.Closed)
                    {
                        _state = State.Error;
                    }
                    InternalCloseConnection();
                    thumbData.ErrorFlag = tdex.ErrorFlag;
                }
                catch (Exception ex)
                {
                    SequenceRetriever.Logger.LogDebug("CameraConnection: General exception getting thumb, guid={0}, ex={1}", CameraId, ex.Message);
                    // Unexpected exceptions are reported as ErrorLoading and likewise force a
                    // reopen on the next call.
                    _state = State.Error;
                    InternalCloseConnection();
                    thumbData.ErrorFlag = ThumbData.ErrorFlagEnum.ErrorLoading;
                }
            }
            return thumbData;
        }

        enum State
        {
            Unknown = 0,
            Connected,
            Error,
            Closed
        }
    }
}
