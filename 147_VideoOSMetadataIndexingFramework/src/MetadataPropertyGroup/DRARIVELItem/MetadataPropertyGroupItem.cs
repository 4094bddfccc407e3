/*
 * Wraps a platform Item describing a group of metadata properties, exposing a tracking flag, frame
 * and time thresholds, a description and a list of per-property entries as typed views over the
 * item's string bag. Scalar values are converted with the invariant culture on every read and
 * write, while the entry list is stored as XML and cached in __groupProperties after its first
 * parse. Changes reach the bag only through the setters, so entries read from GroupProperties must
 * be written back as a whole.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using VideoOS.Platform;

namespace VideoOS.MetadataIndexingFramework.Common.MetadataPropertyGroup.DRARIVELItem
{
	public class MetadataPropertyGroupItem : Item
	{
		private const string KeyDescription = "Description";
		private const string KeyObjectsTracked = "ObjectsTracked";
		private const string KeyFrameThreshold = "FrameThreshold";
		private const string KeyTimeThreshold = "TimeThreshold";
		private const string KeyGroupProperties = "GroupProperties";

		private List<GroupProperty> __groupProperties = null;

		public MetadataPropertyGroupItem(Item item) :
			base(item.FQID, item.Name)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			foreach (var pair in item.Properties)
			{
				Properties.Add(pair.Key, pair.Value);
			}

			// Missing keys get defaults stored as text, "False", "0" and "2000", which the getters
			// below parse.
			if (!Properties.ContainsKey(KeyObjectsTracked))
				Properties.Add(KeyObjectsTracked, Convert.ToString(false, CultureInfo.InvariantCulture));

			if (!Properties.ContainsKey(KeyFrameThreshold))
				Properties.Add(KeyFrameThreshold, Convert.ToString(0, CultureInfo.InvariantCulture));

			if (!Properties.ContainsKey(KeyTimeThreshold))
				Properties.Add(KeyTimeThreshold, Convert.ToString(2000, CultureInfo.InvariantCulture));

			if (!Properties.ContainsKey(KeyDescription))
				Properties.Add(KeyDescription, string.Empty);
		}

		public MetadataPropertyGroupItem Clone()
		{
			return new MetadataPropertyGroupItem(this);
		}

		public void ApplyConfiguration(Item item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			Name = item.Name;

			// The casts require a MetadataPropertyGroupItem and throw InvalidCastException for any
			// other Item.
			Description = ((MetadataPropertyGroupItem)item).Description;
			ObjectsTracked = ((MetadataPropertyGroupItem)item).ObjectsTracked;
			FrameThreshold = ((MetadataPropertyGroupItem)item).FrameThreshold;
			TimeThreshold = ((MetadataPropertyGroupItem)item).TimeThreshold;

			// The cached __groupProperties is reset here, so the next read parses the applied
			// configuration.
			__groupProperties = null;
			Properties.Clear();
			foreach (var pair in item.Properties)
			{
				Properties.Add(pair.Key, pair.Value);
			}
		}

		public string Description
		{
			get { return Properties[KeyDescription]; }
			set { Properties[KeyDescription] = value; }
		}

		public bool ObjectsTracked
		{
			get { return Convert.ToBoolean(Properties[KeyObjectsTracked], CultureInfo.InvariantCulture); }
			set { Properties[KeyObjectsTracked] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public int FrameThreshold
		{
			// Convert throws FormatException when the stored text is not an integer in invariant
			// form, e.g. "abc"; the same holds for the boolean and TimeThreshold getters.
			get { return Convert.ToInt32(Properties[KeyFrameThreshold], CultureInfo.InvariantCulture); }
			set { Properties[KeyFrameThreshold] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}
		public int TimeThreshold
		{
			get { return Convert.ToInt32(Properties[KeyTimeThreshold], CultureInfo.InvariantCulture); }
			set { Properties[KeyTimeThreshold] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}


		static XmlSerializer _propertyInfoXmlSerializer = 
			new XmlSerializer(typeof(List<GroupProperty>), new Type[] { typeof(GroupProperty), typeof(PropertyAvailability) });


		public ReadOnlyCollection<GroupProperty> GroupProperties
		{
			get
			{
				if (__groupProperties == null)
				{
					if (Properties.ContainsKey(KeyGroupProperties))
					{
						string serializedString = Properties[KeyGroupProperties];
						if(!string.IsNullOrWhiteSpace(serializedString))
						{
							try 
							{
								__groupProperties = _propertyInfoXmlSerializer.Deserialize(new StringReader(serializedString)) as List<GroupProperty>;
							}
							catch (Exception exception)
							{
								Debug.Assert(false, exception.ToString());										
							}

						}
					}

					// A missing, blank or unparsable value leaves an empty list cached, so later
					// reads do not retry parsing until the cache is reset.
					if (__groupProperties == null)
					{
						__groupProperties = new List<GroupProperty>();
					}
				}

				// Returns a read-only wrapper over the cached list; the GroupProperty objects
				// inside are shared, so editing one does not update the stored XML until the
				// setter is called.
				return new ReadOnlyCollection<GroupProperty>(__groupProperties);
			}
			set
			{

				// Copies the incoming sequence so later changes to the caller's collection do not
				// reach the cache; a null value throws ArgumentNullException.
				__groupProperties = new List<GroupProperty>(value);
				try 
				{
					StringBuilder sb = new StringBuilder();
					StringWriter writer = new StringWriter(sb);
					_propertyInfoXmlSerializer.Serialize(writer, __groupProperties);
					Properties[KeyGroupProperties] = sb.ToString();
				}
				catch (Exception exception)
				{
					// On failure the cache already holds the new list while the bag keeps its old
					// XML, so the two differ until the cache is next reset.
					Debug.Assert(false, exception.ToString());										
				}

			}
		}

	}

	public enum PropertyAvailability
{
	NotAvailable,
	Available,
	AvailableAndIndexed
}

	/// <summary>
	/// XmlSerializer writes both public properties; Indexed defaults to false.
	/// </summary>
	[DataContract]
	public class GroupProperty
	{
		[DataMember]
		public Guid PropertyId { get; set; }
		[DataMember]
		public bool Indexed { get; set; }
	}


}
