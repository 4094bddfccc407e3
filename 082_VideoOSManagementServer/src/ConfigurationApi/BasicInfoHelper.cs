using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi
{
	/// <summary>
	/// Valid key types
	/// </summary>
	public class TagValue
	{
		/// <summary>
		/// Full type of key, Address, Admin or Additional
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Key name, TagName
		/// </summary>
		public string Tag { get; set; }
		
		/// <summary>
		/// Any type of value
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Order of this value to display after sorting of group of key types
		/// </summary>
		public int Order { get; set; }
	}

	/// <summary>
	/// Helper to handle raw basic info data
	/// </summary>
	public class BasicInfoHelper
	{
		/// <summary>
		/// Contant value to use as key for Address
		/// </summary>
		public const string AddressKey = "address";
		/// <summary>
		/// Contant value to use as key for Administration
		/// </summary>
		public const string AdminKey = "admin";
		/// <summary>
		/// Contant value to use as key for Additional info
		/// </summary>
		public const string AdditionalKey = "additional";

		/// <summary>
		/// Address fields
		/// </summary>
		public Dictionary<string, TagValue> Address { get; private set; }
		/// <summary>
		/// Administration fields
		/// </summary>
		public Dictionary<string, TagValue> Admin { get; private set; }
		/// <summary>
		/// Additional info fields
		/// </summary>
		public Dictionary<string, TagValue> Additional { get; private set; }

		/// <summary>
		/// Create helper to create organized keys, use order fields.
		/// </summary>
		/// <param name="basicOwnerInfo"></param>
		public BasicInfoHelper(BasicOwnerInfo[] basicOwnerInfo)
		{
			Address = new Dictionary<string, TagValue>();
			Admin = new Dictionary<string, TagValue>();
			Additional = new Dictionary<string, TagValue>();
			if (basicOwnerInfo != null)
			{
				// Order must parse as an integer in the invariant culture. A null or non-numeric
				// Order throws and stops construction. Because entries are added in ascending
				// Order, a later entry with the same id overwrites an earlier one, so the highest
				// Order wins.
				foreach (var entry in basicOwnerInfo.OrderBy(c1 => int.Parse(c1.Order, CultureInfo.InvariantCulture)))
				{
					AddInfo(entry.Id, entry.Name, entry.Property, int.Parse(entry.Order, CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// Add info key to dictionary assigning to correct type. Use other properties for detailed information.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="property"></param>
		/// <param name="order"></param>
		public void AddInfo(string id, string name, string property, int order)
		{
			// Names without a dot are ignored. For example, "address.street" puts the entry in
			// Address with the Tag "street". For "admin.a.b" the Tag is "a" and the rest is
			// dropped. Prefixes are matched case-sensitively, and unknown prefixes are ignored.
			// Key keeps the full name.
			if (name != null && name.Contains("."))
			{
				var parts = name.Split(new[] { '.' });
			switch (parts[0])
			{
				case AddressKey:
						Address[id] = new TagValue { Key = name, Tag = parts[1], Value = property, Order = order };
					break;
				case AdminKey:
						Admin[id] = new TagValue { Key = name, Tag = parts[1], Value = property, Order = order };
						break;
					case AdditionalKey:
						Additional[id] = new TagValue { Key = name, Tag = parts[1], Value = property, Order = order };
					break;
			}
		}
	}
}
}
