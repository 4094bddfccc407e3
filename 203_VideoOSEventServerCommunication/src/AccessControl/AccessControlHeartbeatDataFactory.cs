/*
 * Builds a HeartbeatData whose TypeId names the credentials payload and whose Data is an XML
 * string holding the access control system id, username and password. The XML is written into a
 * StringBuilder and read out only after the writer is closed.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.Communication.AccessControl
{
#pragma warning disable 1591 // Suppress missing xml comments
    public static class AccessControlHeartbeatDataFactory
    {
        /// <summary>
        /// Used both as the heartbeat TypeId and as the XML root element name, so changing it
        /// changes both.
        /// </summary>
        private const string _accessControlHeartbeatDataType = "AccessControlCredentials";

        public static HeartbeatData CreateAccessControlHeartbeatData(
            Guid accessControlSystemId,
            string username,
            string password)
        {
            HeartbeatData heartbeatData = new HeartbeatData();
            heartbeatData.TypeId = _accessControlHeartbeatDataType;

            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb))
            {
                xmlWriter.WriteStartElement(_accessControlHeartbeatDataType);
                // Guid.ToString() gives the hyphenated 36-character form.
                xmlWriter.WriteElementString("SystemId", accessControlSystemId.ToString());
                xmlWriter.WriteElementString("Username", username);
                xmlWriter.WriteElementString("Password", password);
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
            }
            // Runs after the using block so all output the writer buffered is already in sb.
            heartbeatData.Data = sb.ToString();
            return heartbeatData;
        }
    }
}
