/*
 * Wraps an ImageExportClient so recorded images can be stepped through and each read as JPEG bytes
 * with its UTC timestamp, and builds the XML connect string for a camera. Close disconnects,
 * disposes and clears the client. The move and read methods call _client directly, so they need a
 * live client and must not run after Close.
 */
using System;
using System.Text;
using System.Xml;
using System.Web;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.ExportClient;

namespace VideoOS.Platform.SDK.Export
{
    internal partial class ImageExporter
    {
        private ImageExportClient _client;

        #region PRIBEZO methods

        internal void Close()
        {
            if (_client != null)
            {
                _client.Disconnect();
                _client.Dispose();
            }
            // Cleared even when already null, so a second Close does nothing.
            _client = null;
        }

        internal bool MoveAtOrAfter(DateTime time)
        {
            return _client.MoveAtOrAfter(time);
        }

        internal bool MoveNearest(DateTime time)
        {
            return _client.MoveTo(time);
        }

        internal bool GetCurrentImageJPEG(ref byte[] data)
        {
            return _client.GetCurrentImageJPEG(ref data);
        }

        internal DateTime GetCurrentTimeStampUTC()
        {
            // Starts at tick zero; the client writes the timestamp through the ref argument.
            DateTime timestampUTC = new DateTime(0);
            _client.GetCurrentTimeStampUTC(ref timestampUTC);
            return timestampUTC;
        }

        #endregion

        /// <summary>
        /// Uses the multithreaded COM initialization model by default.
        /// </summary>
        internal static JPEGData JPEGGetNearest(FQID cameraFQID, DateTime time)
        {
            return JPEGGetNearest(cameraFQID, time, ExportCOMInitializationModel.MultiThreaded);
        }

        /// <summary>
        /// A plain StringWriter reports UTF-16, so overriding Encoding makes the XML declaration
        /// say UTF-8.
        /// </summary>
        private class StringWriterWithEncoding : System.IO.StringWriter
        {
            private System.Text.Encoding encoding;
            public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
                : base(builder)
            {
                this.encoding = encoding;
            }

            public override System.Text.Encoding Encoding
            {
                get
                {
                    return encoding;
                }
            }
        }

        private static string GetConnectXml(string deviceName, string hostname, int port, Guid deviceId, string securityToken)
        {
            StringBuilder result = new StringBuilder();
            XmlTextWriter xw = new XmlTextWriter(new StringWriterWithEncoding(result, Encoding.UTF8));
            // Passing true writes standalone="yes" into the declaration.
            xw.WriteStartDocument(true);
            xw.WriteStartElement("camera");
            xw.WriteAttributeString("cameraid", deviceName);
            xw.WriteElementString("hostname", hostname);
            xw.WriteElementString("port", port.ToString());
            // The token is URL-encoded so an & or = inside it cannot split the parameter; "a&b"
            // becomes "a%26b".
            string connectParam = String.Format("id={0}&connectiontoken={1}", deviceId, HttpUtility.UrlEncode(securityToken));
            xw.WriteElementString("connectparam", connectParam);
            xw.WriteEndElement();
            xw.WriteEndDocument();
            // Closing flushes everything into the builder before it is read.
            xw.Close();
            return result.ToString();
        }
    }

}
