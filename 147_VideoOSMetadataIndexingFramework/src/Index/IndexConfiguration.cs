/*
 * Stores a metadata device's index settings (device id, index server id and a list of index
 * definition ids) as an XML string in the item's associated properties under the admin plugin id.
 * GetFromItem and SetToItem wrap the platform's property bag, while Serialize and Deserialize
 * convert through one shared XmlSerializer and rethrow any failure wrapped in a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
using VideoOS.Platform;

namespace VideoOS.MetadataIndexingFramework.Common.Index
{
	[DataContract]
	public class IndexConfiguration
	{
		[DataMember]
		public Guid MetadataDeviceId { get; set; } = Guid.Empty;
		[DataMember]
		public Guid IndexServerId { get; set; } = Guid.Empty;
		[DataMember]
		public List<Guid> IndexDefinitionIds { get; set; } = new List<Guid>();

		/// <summary>
		/// Returns null when the key is absent or its value is blank; a present but malformed value
		/// throws from Deserialize instead.
		/// </summary>
		public static IndexConfiguration GetFromItem(Item item)
		{


			var associatedProperties = Configuration.Instance.GetAssociatedProperties(item, Constants.AdminPluginId);

			if (associatedProperties.Properties.ContainsKey(Constants.MetadataDeviceIndexConfigurationKey))
			{
				var serializedString = associatedProperties.Properties[Constants.MetadataDeviceIndexConfigurationKey];
				if (!string.IsNullOrWhiteSpace(serializedString))
				{
					return Deserialize(serializedString);
				}
			}
			return null;

		}

		/// <summary>
		/// Reads the bag first so other keys already stored for the item survive the save; only
		/// this key's value is replaced.
		/// </summary>
		public static void SetToItem(Item item, IndexConfiguration indexConfiguration)
		{

			var associatedProperties = Configuration.Instance.GetAssociatedProperties(item, Constants.AdminPluginId);
			associatedProperties.Properties[Constants.MetadataDeviceIndexConfigurationKey] = Serialize(indexConfiguration);
			Configuration.Instance.SaveAssociatedProperties(associatedProperties);

		}


		/// <summary>
		/// XmlSerializer writes public read/write properties, so the DataMember marks do not shape
		/// this XML.
		/// </summary>
		static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(IndexConfiguration));

		public static string Serialize(IndexConfiguration indexConfiguration)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				StringWriter writer = new StringWriter(sb);
				_xmlSerializer.Serialize(writer, indexConfiguration);
				return sb.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to serialize data contract object to xml string:", ex);
			}
		}

		public static IndexConfiguration Deserialize(string serializedString)
		{
			try
			{
				return _xmlSerializer.Deserialize(new StringReader(serializedString)) as IndexConfiguration;
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to deserialize xml string to data contract object:", ex);
			}
		}

	}
}
