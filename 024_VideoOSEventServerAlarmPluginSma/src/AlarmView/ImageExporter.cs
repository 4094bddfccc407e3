using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Fetches JPEG frames from one camera at a time; call Close before connecting to another
    /// camera.
    /// </summary>
    class ImageExporter : IImageExporter, IDisposable
    {
        JPEGVideoSource _source;

        /// <summary>
        /// Setup this Image Exporter to fetch images from a specified camera with sizing.
        /// </summary>
        /// <param name="cameraId">The id of the camera</param>
        /// <param name="maxWidth">Max width of images that will be exported</param>
        /// <param name="maxHeight">Max height of images that will be exported</param>
        public bool Connect(Guid cameraId, int maxWidth, int maxHeight) 
        {
            // Connecting twice throws rather than quietly replacing a live source.
            if (_source != null)
            {
                throw new InvalidOperationException("ImageExporter already initialized.");
            }
            // Lookup or initialisation failures return false, the same as an unknown camera id.
            try
            {
                VideoOS.Platform.Item camera = VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
                if (camera != null)
                {
                    _source = new JPEGVideoSource(camera);
                    _source.Init(maxWidth, maxHeight);
                    return true;
                }
                // The camera id was not found in the configuration.
                return false;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Setup this Image Exporter to fetch images from a specified camera in its original size.
        /// </summary>
        /// <param name="cameraId">The id of the camera</param>
        public bool Connect(Guid cameraId)
        {
            if (_source != null)
            {
                throw new InvalidOperationException("ImageExporter already initialized.");
            }
            try
            {
                // Same as the sized overload except the source is initialised without a size
                // limit, so frames keep the camera's resolution.
                VideoOS.Platform.Item camera = VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
                if (camera != null)
                {
                    _source = new JPEGVideoSource(camera);
                    _source.Init();
                    return true;
                }
                return false;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Close any preexisting connections.
        /// </summary>
        public void Close()
        {
            if (_source != null)
            {
                _source.Close();
                // Clearing the field lets Connect be called again after Close.
                _source = null;
            }
        }

        /// <summary>
        /// Get images from a preexisting connection.
        /// </summary>
        /// <param name="requestTime">The targeted timestamp of the frame</param>
        /// <param name="data">Contains the jpeg image buffer when this method returns</param>
        /// <param name="imageTime">Actual time of the image in the jpeg buffer</param>
        /// <returns>True on success, false on error</returns>
        public bool GetImage(DateTime requestTime, ref byte[] data, ref DateTime imageTime)
        {
            // Calling this before a successful Connect is a usage error and throws; fetch failures
            // return false instead.
            if (_source == null)
            {
                throw new InvalidOperationException("ImageExporter not initialized.");
            }
            try
            {
                JPEGData jpeg = _source.GetNearest(requestTime) as JPEGData;
                if (jpeg != null)
                {
                    data = jpeg.Bytes;
                    // Returned times are UTC whatever kind the source reports.
                    imageTime = jpeg.DateTime.ToUniversalTime();  
                    return true;
                }

                // No frame near the requested time; data and imageTime stay unchanged.
                return false;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Disposes this object and releases any connections created using Connect()
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
