using System.IO;
using System.Xml.Serialization;

namespace VideoOS.Common.AlertAPI
{
    /// <summary>
    /// Reads an <see cref="Alert"/> from the XML text that the Transact server stores for it.
    /// </summary>
    public class AlertSerializer
    {
        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(Alert));

        public Alert Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (Alert)_serializer.Deserialize(reader);
            }
        }
    }
}
