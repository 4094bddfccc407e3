/*
 * Stores, for one metadata device, which index server and which property group apply, as an XML
 * string kept in the item's associated properties under the admin plugin id. It uses a different
 * key from IndexConfiguration, so both settings can sit in the same bag for one item. GetFromItem
 * and SetToItem move the string between the bag and the platform, while Serialize and Deserialize
 * convert it through one shared XmlSerializer and rethrow any failure wrapped in a plain
 * Exception.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
using VideoOS.Platform;

namespace VideoOS.MetadataIndexingFramework.Common.MetadataDevice
{
    [DataContract]
    public class MetadataPropertiesConfiguration
    {

        [DataMember]
        public Guid MetadataDeviceId { get; set; } = Guid.Empty;
        [DataMember]
        public Guid IndexServerId { get; set; } = Guid.Empty;
        [DataMember]
        public Guid PropertyGroupId { get; set; } = Guid.Empty;               



        /// <summary>
        /// Returns null when the key is missing or holds only whitespace, so callers must handle an
        /// unconfigured device; a malformed value throws instead.
        /// </summary>
        public static MetadataPropertiesConfiguration GetFromItem(Item item)
        {


            var associatedProperties = Configuration.Instance.GetAssociatedProperties(item, Constants.AdminPluginId);

            if (associatedProperties.Properties.ContainsKey(Constants.MetadataDeviceMetadataPropertiesConfigurationKey))
            {
                string serializedString = associatedProperties.Properties[Constants.MetadataDeviceMetadataPropertiesConfigurationKey];
                if (!string.IsNullOrWhiteSpace(serializedString))
                {
                    return Deserialize(serializedString);
                }
            }
            return null;

        }

        /// <summary>
        /// Fetching the bag before writing keeps any other keys, such as the index configuration,
        /// intact when it is saved back.
        /// </summary>
        public static void SetToItem(Item item, MetadataPropertiesConfiguration metadataPropertiesConfiguration)
        {

            var associatedProperties = Configuration.Instance.GetAssociatedProperties(item, Constants.AdminPluginId);
            associatedProperties.Properties[Constants.MetadataDeviceMetadataPropertiesConfigurationKey] = Serialize(metadataPropertiesConfiguration);
            Configuration.Instance.SaveAssociatedProperties(associatedProperties);

        }


        /// <summary>
        /// Built once and reused; XmlSerializer writes public read/write properties, so the
        /// DataMember marks do not shape this XML.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(MetadataPropertiesConfiguration));

        public static string Serialize(MetadataPropertiesConfiguration metadataPropertiesConfiguration)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                StringWriter writer = new StringWriter(sb);
                _xmlSerializer.Serialize(writer, metadataPropertiesConfiguration);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to serialize data contract object to xml string:", ex);
            }
        }

        public static MetadataPropertiesConfiguration Deserialize(string serializedString)
        {
            try
            {
                return _xmlSerializer.Deserialize(new StringReader(serializedString)) as MetadataPropertiesConfiguration;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to deserialize xml string to data contract object:", ex);
            }
        }
    }
}
