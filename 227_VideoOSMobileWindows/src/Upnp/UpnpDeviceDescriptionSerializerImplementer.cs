/*
 * Converts UPnP device descriptions to and from XML text, using one serializer that is built once
 * for the description type and shared by both directions.
 */
using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.Portable.Utilities;
using System.Xml.Serialization;
using System.IO;

namespace VideoOS.Mobile.Windows.Upnp
{
    public class UpnpDeviceDescriptionSerializerImplementer : IUpnpDeviceDescriptionSerializer
    {
        static readonly XmlSerializer _serializer = new XmlSerializer(typeof(UpnpDeviceDescription));

        public string SerializeToString(UpnpDeviceDescription deviceDescription)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();

            // Binding the empty prefix to the UPnP device namespace makes it the default xmlns, so
            // the elements are written without a prefix.
            namespaces.Add("", "urn:schemas-upnp-org:device-1-0");

            using (EncodedStringWriter writer = new EncodedStringWriter())
            {
                _serializer.Serialize(writer, deviceDescription, namespaces);
                return writer.ToString();
            }
        }

        public UpnpDeviceDescription Deserialize(string description)
        {
            UpnpDeviceDescription deviceDescription;
            using (var reader = new StringReader(description))
            {
                // If the XML is malformed or its root does not match the description type, the
                // serializer throws an InvalidOperationException.
                deviceDescription = (UpnpDeviceDescription)_serializer.Deserialize(reader);
            }
            return deviceDescription;
        }
    }
}
