// Stand-in for VideoOS.ExportClient: the native image exporter behind this client cannot be had, so
// a connection is refused, no frame is found and no JPEG is encoded; each call gives the result the
// client gives when it fails.
using System;

namespace VideoOS.ExportClient
{
    /// <summary>
    /// The COM apartment that the client's native thread joins.
    /// </summary>
    public enum ExportCOMInitializationModel
    {
        SingleThreaded = 0,
        MultiThreaded = 1,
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
    }

    public class ImageExportClient : IDisposable
    {
        public bool Connect(ExportConnectionParameters parameters)
        {
            return false;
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
