/*
 * Wraps a platform Item describing an index server, copying its property bag and exposing
 * Description, HostName and Port as typed views over string entries.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using VideoOS.Platform;

using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;

namespace VideoOS.MetadataIndexingFramework.Common.IndexServer.DRARIVELItem
{
	public class IndexServerItem : Item
	{
		private const string KeyDescription = "Description";
		private const string KeyHostName = "HostName";
		private const string KeyPort = "Port";

		public IndexServerItem(Item item) :
			base(item.FQID, item.Name)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			foreach (var pair in item.Properties)
			{
				Properties.Add(pair.Key, pair.Value);
			}

			// Only Description gets a default; HostName and Port are read straight from the bag,
			// so they need an entry before their getters are used.
			if (!Properties.ContainsKey(KeyDescription))
				Properties.Add(KeyDescription, string.Empty);
		}

		public IndexServerItem Clone()
		{
			return new IndexServerItem(this);
		}

		public void ApplyConfiguration(Item item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			Name = item.Name;

			// Replaces every entry, so the Description default added by the constructor is not
			// re-added here.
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

		public string HostName
		{
			get { return Properties[KeyHostName]; }
			set { Properties[KeyHostName] = value; } 
		}


		public int Port
        {
			get {
				int port = 0;
				// Unparsable text yields 0; NumberStyles.Any with the invariant culture also
				// accepts group separators, so "8,992" reads as 8992.
				int.TryParse(Properties[KeyPort], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out port);
				return port;
			}
			set { Properties[KeyPort] = value.ToString(CultureInfo.InvariantCulture); }
		}
	}
}
