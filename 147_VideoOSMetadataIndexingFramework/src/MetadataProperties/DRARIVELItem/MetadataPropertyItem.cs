/*
 * Wraps a platform Item describing one metadata property, keeping its definition as a serialized
 * PropertyBase string in the item's bag and caching the parsed object in __property.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Platform;

using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;

namespace VideoOS.MetadataIndexingFramework.Common.MetadataProperties.DRARIVELItem
{
	public class MetadataPropertyItem : Item
	{
		private const string KeyDescription = "Description";
		private const string KeyProperty = "Property";

		/// <summary>
		/// Lazily filled by the Property getter; it stays null while the stored string is missing,
		/// blank or fails to parse, so each read retries.
		/// </summary>
		private PropertyBase __property = null;

		public MetadataPropertyItem(Item item) :
			base(item.FQID, item.Name)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			foreach (var pair in item.Properties)
			{
				Properties.Add(pair.Key, pair.Value);
			}

			if (!Properties.ContainsKey(KeyDescription))
				Properties.Add(KeyDescription, string.Empty);

			// A new item gets a TextProperty with a placeholder key so the Property getter has
			// something to parse.
			if (!Properties.ContainsKey(KeyProperty))
			{
				var prop = new TextProperty()
				{
					Key = "{enter property key}"
				};

				Properties.Add(KeyProperty, PropertyBase.Serialize(prop));
			}
		}

		/// <summary>
		/// Copies only the bag's strings, so the clone parses its own PropertyBase rather than
		/// sharing the cached instance.
		/// </summary>
		public MetadataPropertyItem Clone()
		{
			return new MetadataPropertyItem(this);
		}

		/// <summary>
		/// Throws InvalidCastException unless item is a MetadataPropertyItem. The cached __property
		/// is cleared, so the applied definition is read on next access.
		/// </summary>
		public void ApplyConfiguration(Item item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			Name = item.Name;

			Description = ((MetadataPropertyItem)item).Description;

			Properties.Clear();
			foreach (var pair in item.Properties)
			{
				Properties.Add(pair.Key, pair.Value);
			}
			__property = null;
		}

		public string Description
		{
			get { return Properties[KeyDescription]; }
			set { Properties[KeyDescription] = value; }
		}

		public PropertyBase Property
		{
			get
			{
				if (__property == null)
				{
					if (Properties.ContainsKey(KeyProperty))
					{
						string serializedString = Properties[KeyProperty];
						if (!string.IsNullOrWhiteSpace(serializedString))
						{
							__property = PropertyBase.Deserialize(serializedString);
						}
					}
				}

				return __property;
			}
			set {
				__property = value;
				// Writes the serialized form back immediately, keeping bag and cache in step; a
				// failed serialization stores an empty string.
				Properties[KeyProperty] = PropertyBase.Serialize(__property);
			}
		}
	}
}
