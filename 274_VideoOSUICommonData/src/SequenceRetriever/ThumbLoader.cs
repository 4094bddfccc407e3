/*
 * Loads thumbnails through a pool of camera connections, one per camera id, configured from
 * ThumbLoaderSettings. GetThumb borrows the camera's connection, lets it fetch the image and
 * returns it to the pool in a finally block, reporting a closed loader or pool as ConnectionClosed
 * instead of throwing. Reset closes every pooled connection so later calls open fresh ones, while
 * Close also refuses all later fetches.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.UI.Common.Data.ConnectionPool;
using VideoOS.Utilities.Threading;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public class ThumbLoader : IThumbLoader
    {
        #region Private fields
        readonly ThumbLoaderSettings _thumbLoaderSettings;
        private ConnectionPool.ConnectionPool _connectionPool;
        private volatile bool _isClosing = false;
        #endregion // Private fields

        /// <summary>
        /// The pool's close timeout and connection limit, and the maximum thumb size given to each
        /// camera connection, come from the settings; null means the defaults.
        /// </summary>
        public ThumbLoader(IImageExporterFactory imageExporterFactory, ILogger logger, ThumbLoaderSettings thumbLoaderSettings = null)
        {
            _thumbLoaderSettings = thumbLoaderSettings == null ? new ThumbLoaderSettings() : thumbLoaderSettings;
            ConnectionPoolSettings imageExporterPoolSettings = new ConnectionPoolSettings(
                closeConnectionsTimeoutMs: _thumbLoaderSettings.ThumbLoaderCloseConnectionsTimeoutMs,
                maxActiveConnections: _thumbLoaderSettings.ThumbLoaderMaxActiveConnections);

            var cameraConnectionFactory = new CameraConnectionFactory(imageExporterFactory, new ThumbSize(_thumbLoaderSettings.ThumbLoaderThumbWidth, _thumbLoaderSettings.ThumbLoaderThumbHeight));

            _connectionPool = new ConnectionPool.ConnectionPool(
                imageExporterPoolSettings, 
                cameraConnectionFactory, 
                logger);
        }

        /// <summary>
        /// The client's (240) retrievers: the settings hold no thumb loader values, so the default
        /// thumb size and connection limits apply, and the pool logs to the sequence retriever's logger.
        /// </summary>
        public ThumbLoader(ISettings settings, IImageExporterFactory imageExporterFactory)
            : this(imageExporterFactory, SequenceRetriever.Logger)
        {
        }

        /// <summary>
        /// The flag is set before closing so calls arriving meanwhile fail fast rather than wait on
        /// the pool; nothing clears it, so a closed loader stays closed.
        /// </summary>
        public void Close()
        {
            _isClosing = true;
            _connectionPool.CloseAll(_thumbLoaderSettings.ThumbLoaderCloseConnectionsTimeoutMs);
        }

        /// <summary>
        /// Leaves the closing flag alone, so the next GetThumb creates a new connection in the
        /// pool's new generation.
        /// </summary>
        public void Reset()
        {
            _connectionPool.CloseAll(_thumbLoaderSettings.ThumbLoaderCloseConnectionsTimeoutMs);
        }



        /// <summary>
        /// May block inside GetConnection while the pool is full and every connection is in use.
        /// </summary>
        public ThumbData GetThumb(Guid cameraId, DateTime requestTime)
        {
            var thumbData = new ThumbData(cameraId, requestTime);

            if (_isClosing)
            {
                SequenceRetriever.Logger.LogDebug("ThumbLoader error: Trying to get image after closing ThumbLoader (a), guid={0}", cameraId);
                thumbData.ErrorFlag = ThumbData.ErrorFlagEnum.ConnectionClosed;
                return thumbData;
            }

            CameraConnection cameraConnection = null;
            try
            {
                // Get or create connection
                cameraConnection = _connectionPool.GetConnection(cameraId) as CameraConnection;

                // A null connection means the pool was closing; _isClosing is checked again
                // because Close may have started while this call waited.
                if (cameraConnection == null || _isClosing)
                { // No camera, or being closed down
                    SequenceRetriever.Logger.LogDebug("ThumbLoader error: Trying to get image after closing ThumbLoader (b), guid={0}", cameraId);
                    thumbData.ErrorFlag = ThumbData.ErrorFlagEnum.ConnectionClosed;
                    return thumbData;
                }

                return cameraConnection.GetThumb(thumbData);
            }
            finally
            {
                // Also runs on the early return; ReleaseConnection ignores null and connections
                // from an earlier generation.
                _connectionPool.ReleaseConnection(cameraConnection);
            }
        }

        #region Private Classes

        /// <summary>
        /// Adapts the loader settings to the pool's settings interface.
        /// </summary>
        private class ConnectionPoolSettings : IConnectionPoolSettings
        {
            public ConnectionPoolSettings(int closeConnectionsTimeoutMs, int maxActiveConnections)
            {
                CloseConnectionsTimeoutMs = closeConnectionsTimeoutMs;
                MaxActiveConnections = maxActiveConnections;
            }
            public int CloseConnectionsTimeoutMs { get; set; }
            public int MaxActiveConnections { get; set; }
        }
        #endregion // Private Classes

    }
}
