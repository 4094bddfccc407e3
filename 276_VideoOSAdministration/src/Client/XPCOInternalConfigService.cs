using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Administration;
using VideoOS.Administration.AddIn;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// This class contains implementation to support internal configuration service functions required by Smart Map. 
    /// </summary>
    public class XPCOInternalConfigService : InternalConfigService
    {
        // This delegate enables asynchronous calls for GetStreamTypes
        private delegate StreamType[] GetStreamTypesDelegate(FQID deviceFQID);
        // This delegate enables asynchronous calls for GetMetadataTypes
        private delegate List<DataType> GetMetadataTypesDelegate(FQID deviceFqid);

        /// <summary>
        /// Gets the stream types for a specified device. (e.g. H.264,  MJPEG...)
        /// <para> This method will return the configured list of streams for the device.</para>
        /// Currently, this service is only offered from the Recording Server for cameras.
        /// </summary>
        /// <param name="deviceFQID">Device to get stream types for</param>
        /// <returns>A list containing the stream types configured for the device.</returns>
        public override StreamType[] GetStreamTypes(FQID deviceFQID)
        {
            if (deviceFQID == null)
                throw new ArgumentNullException("deviceFQID");

            // Both methods reach the configuration manager only on the UI thread; a call from
            // another thread is marshalled with a blocking Invoke of this same method, which then
            // takes the non-invoke path.
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                var invokeDelegate = new GetStreamTypesDelegate(GetStreamTypes);
                return (StreamType[]) XPCOEnvironmentManager.ControlOnUI.Invoke(invokeDelegate, deviceFQID);
            }
            var device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(deviceFQID.ObjectId);
            // A missing device or empty streams XML gives an empty array rather than an exception,
            // after logging.
            if (device == null || String.IsNullOrEmpty(device.Streams))
            {
                EnvironmentManager.Instance.Log(true, "GetStreamTypes", 
                    (device == null ? "Could not find device" : "Invalid streams XML for device"), null);
                return new StreamType[0];
            }
            var streamTypes = new List<StreamType>();
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(device.Streams);
                // Only direct "stream" children of the root element are read; each must hold
                // "referenceid" as a GUID string and a "name" element.
                var streamNodes = xmlDocument.DocumentElement.SelectNodes("stream");
                foreach (XmlNode streamNode in streamNodes)
                {
                    var streamType = new StreamType();
                    // A missing "referenceid" or "name" node throws NullReferenceException and a
                    // malformed GUID throws FormatException; neither is caught by the XmlException
                    // handler below.
                    streamType.Id = new Guid(streamNode.SelectSingleNode("referenceid").InnerText);
                    streamType.Name = streamNode.SelectSingleNode("name").InnerText;
                    streamType.Properties = new Dictionary<string, string>();
                    var defaultNode = streamNode.SelectSingleNode("livedefault");
                    // Flags become "Yes" only when the element text equals "True" ignoring case; a
                    // missing element or any other text gives "No".
                    streamType.Properties["Default"] = defaultNode == null ? "No" : 
                        String.Compare(defaultNode.InnerText, "True", StringComparison.OrdinalIgnoreCase) == 0 ?  "Yes" : "No";
                    var liveNode = streamNode.SelectSingleNode("livefeed");
                    streamType.Properties["Live"] = liveNode == null ? "No" : 
                        String.Compare(liveNode.InnerText, "True", StringComparison.OrdinalIgnoreCase) == 0 ?  "Yes" : "No";
                    var recordNode = streamNode.SelectSingleNode("record");
                    streamType.Properties["Record"] = recordNode == null ? "No" : 
                        String.Compare(recordNode.InnerText, "True", StringComparison.OrdinalIgnoreCase) == 0 ?  "Yes" : "No";
                    streamTypes.Add(streamType);
                }
            }
            catch (XmlException xEx)
            {
                // On XML parse failure the streams already collected are still returned, so the
                // result can be partial rather than empty.
                EnvironmentManager.Instance.Log(true, "GetStreamTypes", "Failed to parse streams XML for device. Exception: " + xEx, null);
            }
            return streamTypes.ToArray();
        }

        /// <summary>
        /// Gets the metadata configuration for a specified device.
        /// <para> This method will return the configured list of metadata types for the device.</para>
        /// Currently, this service is only offered from the Recording Server for devices that contains metadata definitions.
        /// </summary>
        /// <param name="deviceFqid">Device to get metadata config for</param>
        /// <returns>A list containing the metadata configuration for the device.</returns>
        public override List<DataType> GetMetadataTypes(FQID deviceFqid)
        {
            if (deviceFqid == null)
                throw new ArgumentNullException("deviceFqid");

            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                var invokeDelegate = new GetMetadataTypesDelegate(GetMetadataTypes);
                return (List<DataType>)XPCOEnvironmentManager.ControlOnUI.Invoke(invokeDelegate, deviceFqid);
            }
            var device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(deviceFqid.ObjectId);
            if (device == null)
            {
                EnvironmentManager.Instance.Log(true, "GetMetadataTypes", "Could not find device", null);
                return new List<DataType>();
            }
            var metadataTypes = new List<DataType>();
            // Each metadata item yields one entry; its capability names become property keys whose
            // values come from the device settings under the capability's hardware id, and a
            // capability named "DisplayName" overwrites the display name entry.
            foreach (MetadataItemDefinition def in device.Definition.MetadataItems)
            {
                var metadataType = new DataType();
                metadataType.Id = def.ReferenceId;
                metadataType.Name = def.Name;
                metadataType.Properties = new Dictionary<string, string>();
                metadataType.Properties["DisplayName"] = def.DisplayNameResolved;
                foreach (var capabilityDefinition in def.Capabilities)
                {
                    metadataType.Properties[capabilityDefinition.Name] = device.Settings.Get(capabilityDefinition.Hwid.Text, capabilityDefinition.Name);
                }
                metadataTypes.Add(metadataType);
            }
            return metadataTypes;
        }
    }
}
