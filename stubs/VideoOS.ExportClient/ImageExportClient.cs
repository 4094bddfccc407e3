// Stand-in for VideoOS.ExportClient: the native image exporter behind this client cannot be had, so
// a connection is refused, no frame is found and no JPEG is encoded; each call gives the result the
// client gives when it fails.
using System;
using VideoOS.AVIExporterClient;

namespace VideoOS.ExportClient
{
    /// <summary>
    /// The COM apartment that the client's native thread joins.
    /// </summary>
    public enum ExportCOMInitializationModel
    {
        SingleThreaded = 0,
        MultiThreaded = 1,

        /// <summary>The older clients' name of MultiThreaded.</summary>
        COINIT_MULTITHREADED = MultiThreaded,
    }

    /// <summary>
    /// The credentials and the device XML that the client connects with.
    /// </summary>
    public class ExportConnectionParameters
    {
        public string Username;
        public string Password;
        public string ConfigurationXml;
        public string XmlEncoding;
        public ExportCOMInitializationModel InitializationModel;

        public ExportConnectionParameters(string username, string password, string configurationXml, string xmlEncoding, ExportCOMInitializationModel initializationModel)
        {
            Username = username;
            Password = password;
            ConfigurationXml = configurationXml;
            XmlEncoding = xmlEncoding;
            InitializationModel = initializationModel;
        }

        /// <summary>The older clients' form, without the XML encoding.</summary>
        public ExportConnectionParameters(string username, string password, string configurationXml, ExportCOMInitializationModel initializationModel)
            : this(username, password, configurationXml, null, initializationModel)
        {
        }
    }

    public class ImageExportClient : IDisposable
    {
        public bool Connect(ExportConnectionParameters parameters)
        {
            return false;
        }

        /// <summary>
        /// Connects to the camera that the configuration describes, its images at most maxWidth by maxHeight (the
        /// desktop client's form).
        /// </summary>
        public bool Connect(uint maxWidth, uint maxHeight, bool keepAspectRatio, CameraConfiguration cameraConfiguration)
        {
            return false;
        }

        /// <summary>
        /// Connects to the camera that the configuration describes, its images in their own size.
        /// </summary>
        public bool Connect(CameraConfiguration cameraConfiguration)
        {
            return false;
        }

        /// <summary>
        /// Whether the removable privacy masks are lifted for the user, so the images leave them out.
        /// </summary>
        public bool RemovableMasksLifted { get; set; }

        /// <summary>
        /// The privacy mask (its XML) laid over the images.
        /// </summary>
        public void SetExportPrivacyMask(string privacyMaskXml)
        {
        }

        /// <summary>
        /// The part of the image that the images are cut to, in a reference size.
        /// </summary>
        public void SetDigitalZoomRectangle(uint refWidth, uint refHeight, uint left, uint top, uint right, uint bottom)
        {
        }

        /// <summary>
        /// The time of the current image, boxed (the desktop client's form).
        /// </summary>
        public void GetCurrentTimeStampUTC(ref ValueType timestamp)
        {
        }

        /// <summary>
        /// The local time of the current image, boxed (the older clients' form).
        /// </summary>
        public void GetCurrentTimeStamp(ref ValueType timestamp)
        {
        }

        public void Disconnect()
        {
        }

        public bool MoveTo(DateTime time)
        {
            return false;
        }

        public bool MoveAtOrAfter(DateTime time)
        {
            return false;
        }

        public bool GetCurrentImageJPEG(ref byte[] data)
        {
            return false;
        }

        public void GetCurrentTimeStampUTC(ref DateTime timestamp)
        {
        }

        public void Dispose()
        {
        }
    }
}
