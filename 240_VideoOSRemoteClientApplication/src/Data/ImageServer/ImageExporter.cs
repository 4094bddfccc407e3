/*
 * Fetches recorded JPEG frames from a camera through an ImageExportClient, in two ways. An
 * instance keeps one client across calls: Connect looks up the camera and opens the client,
 * MoveAtOrAfter or MoveNearest position it, GetCurrentImageJPEG and GetCurrentTimeStampUTC read
 * the frame, GetImage chains these steps, and Close releases the client. The static JPEGGetImage
 * overloads open their own client per call and return one JPEGData or null. They disconnect and
 * dispose that client before returning. Both paths build the camera configuration with a login
 * token for the camera's server.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.ExportClient;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.ImageServer
{
    /// <summary>
    /// Image exporter.
    /// </summary>
    internal class ImageExporter : IImageExporter
    {
        /// <summary>
        /// Set by Connect once the camera is found and cleared by Close. The move, read and
        /// timestamp methods use it without a null check, so Connect must be called first.
        /// </summary>
        private ImageExportClient _client;
        private Guid _cameraId;
        /// <summary>
        /// Set once by the constructor; it chooses which camera lookup Connect uses.
        /// </summary>
        private Zoom360Lens _zoom360Lens;

        public ImageExporter(Zoom360Lens zoom360Lens)
        {
            _zoom360Lens = zoom360Lens;
        }

        public bool Connect(Guid cameraId, int maxWidth, int maxHeight)
        {
            Camera cameraDevice;
            // Disabled resolves the camera through GetCameraHelper. Enabled reads it from the
            // server configuration, the same source the static JPEGGetImage uses.
            if (_zoom360Lens == Zoom360Lens.Disabled)
            {
                cameraDevice = GetCameraHelper.GetCamera(Application.ControllerManager.ApplicationController, cameraId);
            }
            else
            {
                cameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            }

            // An unknown camera returns false before any client is created, so _client and
            // _cameraId keep their earlier values.
            if (cameraDevice == null)
            {
                return false;
            }
            _client = new ImageExportClient();
            _cameraId = cameraId;
            AVIExporterClient.CameraConfiguration cameraConfiguration = CameraConfiguration(cameraDevice);
            // The privacy mask state is copied into the client before it connects.
            _client.RemovableMasksLifted = Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;
            // Convert.ToUInt32 throws OverflowException for a negative width or height.
            var success = _client.Connect(Convert.ToUInt32(maxWidth),Convert.ToUInt32(maxHeight), true, cameraConfiguration);
            return success;
        }

        public void Close()
        {
            // Close can be called repeatedly or before Connect; with no client it only leaves
            // _client null.
            if (_client != null)
            {
                _client.Disconnect();
                _client.Dispose();
            }
            _client = null;
        }

        public bool MoveAtOrAfter(DateTime time)
        {
            return _client.MoveAtOrAfter(time);
        }

        /// <summary>
        /// Nearest-time positioning maps to the client's MoveTo.
        /// </summary>
        public bool MoveNearest(DateTime time)
        {
            return _client.MoveTo(time);
        }

        public bool GetCurrentImageJPEG(ref byte[] data)
        {
            return _client.GetCurrentImageJPEG(ref data);
        }

        public DateTime GetCurrentTimeStampUTC()
        {
            // The DateTime is boxed as ValueType so the client can fill it through the ref
            // parameter, and the cast unboxes the value it wrote.
            ValueType timestamp = new DateTime();
            _client.GetCurrentTimeStampUTC(ref timestamp);
            return (DateTime)timestamp;
        }

        public static JPEGData JPEGGetNearest(Guid deviceId, DateTime time)
        {
            return JPEGGetImage(deviceId, time, RetrievalMethod.Nearest);
        }

        public static JPEGData JPEGGetImage(Guid deviceId, DateTime time, RetrievalMethod retrievalMethod)
        {
            return JPEGGetImage(deviceId, time, retrievalMethod, null, null);
        }

        public static JPEGData JPEGGetImage(Guid deviceId, DateTime time, RetrievalMethod retrievalMethod, string privacyMask)
        {
            return JPEGGetImage(deviceId, time, retrievalMethod, privacyMask, null);
        }

        public static JPEGData JPEGGetImage(Guid deviceId, DateTime time, RetrievalMethod retrievalMethod, string privacyMask, bool calledFromUIThread, DigitalZoomRectangle digitalZoomRectangle)
        {
            return JPEGGetImage(deviceId, time, retrievalMethod, privacyMask, digitalZoomRectangle);
        }

        /// <summary>
        /// Uses a local client and never touches the instance's _client. Every failed step returns
        /// null.
        /// </summary>
        public static JPEGData JPEGGetImage(Guid deviceId, DateTime time, RetrievalMethod retrievalMethod, string privacyMask, DigitalZoomRectangle digitalZoomRectangle)
        {
            // create ImageExport object

            ImageExportClient exporter = null;
            try
            {
                exporter = new ImageExportClient();
                exporter.RemovableMasksLifted = Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;

                // get device info
                Camera cameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);
                if (cameraDevice == null)
                {
                    return null;
                }

                AVIExporterClient.CameraConfiguration cameraConfiguration = CameraConfiguration(cameraDevice);

                // connect to device
                if (!(exporter.Connect(cameraConfiguration)))
                {
                    return null;
                }

                // move to the right spot
                if (retrievalMethod == RetrievalMethod.AtOfAfter)
                {
                    // AtOfAfter positions with MoveAtOrAfter and Nearest with MoveTo. A failed
                    // move returns null before any image is read.
                    if (!(exporter.MoveAtOrAfter(time)))
                    {
                        return null;
                    }
                }
                else if (retrievalMethod == RetrievalMethod.Nearest)
                {
                    if (!(exporter.MoveTo(time)))
                    {
                        return null;
                    }
                }
                // Hide privacy mask?
                if (privacyMask != null)
                {
                    // A mask string is passed to the client only when it is not null, and before
                    // the image is read.
                    exporter.SetExportPrivacyMask(privacyMask);
                }

                // Apply ROI
                if (digitalZoomRectangle != null && !digitalZoomRectangle.ZoomedAllOut)
                {
                    // Skipped when the zoom is all the way out. Otherwise the reference size and
                    // the rectangle edges are each cast to uint. For example, a 1920x1080
                    // reference with edges 480,270,1440,810 is passed as those six numbers.
                    exporter.SetDigitalZoomRectangle((uint)digitalZoomRectangle.RefSize.Width, (uint)digitalZoomRectangle.RefSize.Height,
                                                     (uint)digitalZoomRectangle.ZoomRectangle.Left, (uint)digitalZoomRectangle.ZoomRectangle.Top, (uint)digitalZoomRectangle.ZoomRectangle.Right, (uint)digitalZoomRectangle.ZoomRectangle.Bottom);
                }


                // get current image, corresponds to time
                byte[] data = null;
                if (!(exporter.GetCurrentImageJPEG(ref data)))
                {
                    return null;
                }


                // get timestamp
                ValueType timestamp = new DateTime();
                // Uses the same boxing through ValueType as GetCurrentTimeStampUTC.
                exporter.GetCurrentTimeStampUTC(ref timestamp);

                // return
                JPEGData jpegData = new JPEGData((DateTime)timestamp, data);

                return jpegData;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on success, on every early null return and after a caught exception. The
                // inner try keeps a failing Disconnect or Dispose from escaping.
                try
                {
                    if (exporter != null)
                    {
                        exporter.Disconnect();
                        exporter.Dispose();
                        exporter = null;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached only when an exception was caught, because every other path returns inside
            // the try block.
            return null;
        }

        private static AVIExporterClient.CameraConfiguration CameraConfiguration(Camera cameraDevice)
        {
            // The login token is requested for the server that owns the camera, through
            // cameraDevice.ServerId.
            return Application.ControllerManager.ApplicationController.SystemInformation.BuildCameraConfiguration(cameraDevice, Application.ControllerManager.ServerCommandController.GetLoginToken(cameraDevice.ServerId));
        }

        public bool GetImage(DateTime requestTime, ref byte[] data, ref DateTime imageTime)
        {
            // Returns false if positioning or reading fails, and in that case imageTime is not
            // assigned.
            if (MoveAtOrAfter(requestTime))
            {
                if (GetCurrentImageJPEG(ref data))
                {
                    imageTime = GetCurrentTimeStampUTC();
                    // Both times are truncated to whole milliseconds, and the request is converted
                    // to UTC. An earlier frame is only logged, and true is still returned. For
                    // example, a request at 12:00:00.500 UTC and a frame at 12:00:00.4996 give 499
                    // < 500, so a debug line is written.
                    if (imageTime.Ticks / TimeSpan.TicksPerMillisecond < requestTime.ToUniversalTime().Ticks / TimeSpan.TicksPerMillisecond)
                    {
                        string s = "CameraConnection, id=" + _cameraId.ToString() + " requestTime=" + requestTime.Ticks.ToString() + " imageTime=" + imageTime.Ticks.ToString();
                        SequenceRetriever.Logger.LogDebug(s);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects how the static JPEGGetImage positions its client before reading.
        /// </summary>
        public enum RetrievalMethod
        {
            AtOfAfter,
            Nearest
        }

        /// <summary>
        /// Passed to the constructor to choose the camera lookup in Connect.
        /// </summary>
        public enum Zoom360Lens
        {
            Enabled,
            Disabled
        }
    }
}
