using System;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.Platform.Data;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.ImageServer
{
    /// <summary>
    /// Example of IImageExporter. Used in SequenceRetriver from WorkSpace Module in Client SDK, see AlarmView.
    /// </summary>
    class ImageExporter : IImageExporter
    {
        private JPEGVideoSource _source;

        /// <summary>
        /// Connect to the source. Must do so before any GetImage is called. Only valid while false is returned. When it returns true, a new method instance must be made and Connect called again.
        /// </summary>
        /// <param name="cameraId">ID of camera in corespodning XPCO server</param>
        /// <param name="maxWidth">Must be aligned with your geometry calculation. </param>
        /// <param name="maxHeight"></param>
        /// <returns>True if successfull.</returns>
        public bool Connect(Guid cameraId, int maxWidth, int maxHeight, bool isSTAThread)
        {
            // Each instance connects only once. Close clears the source, and only then can Connect
            // be called again.
            if (_source != null)
                throw new InvalidOperationException("ImageExporter already initialized.");

            try
            {
                // Any exception, including one from Init, is swallowed and reported as false, the
                // same as an unknown camera.
                Item item = Configuration.Instance.GetItem(cameraId, Kind.Camera);
                if (item != null)
                {
                    _source = new JPEGVideoSource(item);
                    _source.Init(maxWidth, maxHeight);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Connect to the source. Must do so before any GetImage is called. Only valid while false is returned. When it returns true, a new method instance must be made and Connect called again.
        /// </summary>
        /// <param name="cameraId">ID of camera in corespodning XPCO server</param>
        /// <returns>True if successfull.</returns>
        public bool Connect(Guid cameraId)
        {
            if (_source != null)
                throw new InvalidOperationException("ImageExporter already initialized.");

            try
            {
                Item item = Configuration.Instance.GetItem(cameraId, Kind.Camera);
                if (item != null)
                {
                    _source = new JPEGVideoSource(item);
                    _source.Init();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Called to close/finalize the exporter.
        /// </summary>
        public void Close()
        {
            if (_source != null)
            {
                _source.Close();
                _source = null;
            }
        }

        /// <summary>
        /// Export/Retrieve an image for a given requestTime.
        /// </summary>
        /// <param name="requestTime"></param>
        /// <param name="data">returned data. Expected to be in proper form ready to be displayed</param>
        /// <param name="imageTime">returned found image time.</param>
        /// <returns>returns true if image was found createable, false if not (eg catastrofic error)</returns>
        public bool GetImage(System.DateTime requestTime, ref byte[] data, ref System.DateTime imageTime)
        {
            // GetImage needs a successful Connect first, otherwise it throws.
            if (_source == null)
                throw new InvalidOperationException("ImageExporter not initialized.");

            try
            {
                // Returns the nearest frame, so imageTime can differ from requestTime. Anything
                // that is not JPEGData counts as not found.
                JPEGData sample = _source.GetNearest(requestTime) as JPEGData;
                if (sample != null)
                {
                    data = sample.Bytes;
                    // Returned in UTC whatever the kind of the sample's time.
                    imageTime = sample.DateTime.ToUniversalTime();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
