using System.Xml.Serialization;

namespace VideoOS.Platform.Metadata
{
    /// <summary>
    /// One ONVIF metadata stream document (the tt:MetadataStream root element), as a metadata provider
    /// queues it on its <see cref="VideoOS.Platform.Data.MetadataProviderChannel"/>.
    /// </summary>
    [XmlRoot("MetadataStream", Namespace = "http://www.onvif.org/ver10/schema")]
    public class MetadataStream
    {
    }
}
