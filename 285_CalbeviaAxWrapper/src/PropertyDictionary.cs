/*
 * Holds named values with case-insensitive keys for COM clients and converts each value on read to
 * the type the caller asks for. FromSerializedJObject walks a JObject, turning nested objects into
 * dictionaries and arrays into object arrays. The getters all funnel into GetValue, and Keys and
 * Values hand COM copied collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Calbevia.AxWrapper.Extensions;
using Newtonsoft.Json.Linq;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Named values of a command or an event as COM clients read and write them; a value is
	/// converted to the type that its reader asks for.
	/// </summary>
	[ComVisible(true)]
	[Guid("a3f6c2d8-1b7e-4e95-8c04-7d2a9e5b1f36")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IPropertyDictionary))]
	public class PropertyDictionary : Dictionary<string, object>, IPropertyDictionary
	{
		/// <summary>
		/// OrdinalIgnoreCase makes "Name" and "name" the same entry.
		/// </summary>
		public PropertyDictionary()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// The public properties of an event's arguments, objects nested as dictionaries and
		/// arrays as object arrays.
		/// </summary>
		public static PropertyDictionary FromSerializedJObject(object value)
		{
			return FromJObject(value.ToJObject());
		}

		private static PropertyDictionary FromJObject(JObject jObject)
		{
			var result = new PropertyDictionary();
			foreach (var property in jObject.Properties())
				result[property.Name] = FromJToken(property.Value);
			return result;
		}

		private static object FromJToken(JToken token)
		{
			if (token is JObject) return FromJObject((JObject) token);
			if (token is JArray) return token.Select(FromJToken).ToArray();
			// Any token that is neither an object nor an array is taken as a JValue, and its raw
			// CLR value is stored.
			return ((JValue) token).Value;
		}

		public T GetValue<T>(string key)
		{
			// The indexer throws KeyNotFoundException for a missing key; GetValueOrDefault and
			// GetInt16 check for the key first.
			var value = this[key];
			if (value is T) return (T) value;
			// For a nullable T the conversion targets the underlying type. For example,
			// GetValue<int?> on a stored long 5 converts it to int 5, and the final cast then
			// wraps it.
			var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (value is JToken) return ((JToken) value).ToObject<T>();
			// A nested dictionary is turned into a JObject and read back as T, so its keys map
			// onto T's members.
			if (value is PropertyDictionary) return JObject.FromObject(value).ToObject<T>();
			// ChangeType throws for a value it cannot convert and throws OverflowException for one
			// that does not fit, such as a long 70000 requested as short.
			return (T) Convert.ChangeType(value, type);
		}

		public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
		{
			object value;
			// A key that holds null counts as absent and also yields defaultValue.
			return TryGetValue(key, out value) && value != null ? GetValue<T>(key) : defaultValue;
		}

		public T? GetNullableValue<T>(string key) where T : struct
		{
			return GetValueOrDefault<T?>(key);
		}

		public int GetInt32(string key)
		{
			return GetValue<int>(key);
		}

		public short GetInt16(string key, short defaultValue)
		{
			return ContainsKey(key) && this[key] != null ? GetValue<short>(key) : defaultValue;
		}

		bool IPropertyDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool IPropertyDictionary.IsReadOnly
		{
			get { return false; }
		}

		IStringCollection IPropertyDictionary.Keys
		{
			// Each call copies the keys or values into a new list, so changes made through it
			// never reach the dictionary.
			get { return new StringCollection(Keys); }
		}

		IObjectCollection IPropertyDictionary.Values
		{
			get { return new ObjectCollection(Values); }
		}

		IEnumerator IPropertyDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return this.ToJsonString();
		}
	}

	/// <summary>
	/// The keys of a <see cref="PropertyDictionary"/> for COM clients.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IStringCollection))]
	public class StringCollection : List<string>, IStringCollection
	{
		public StringCollection(IEnumerable<string> values)
			: base(values)
		{
		}

		bool IStringCollection.IsReadOnly
		{
			get { return false; }
		}

		IEnumerator IStringCollection.GetEnumerator()
		{
			return GetEnumerator();
		}

		bool IObjectCollection.IsReadOnly
		{
			get { return false; }
		}

		object IObjectCollection.this[int index]
		{
			get { return this[index]; }
			// Writes and adds through IObjectCollection cast to string and throw for other types,
			// while the lookups use as, so a non-string value is searched for as null.
			set { this[index] = (string) value; }
		}

		void IObjectCollection.Add(object value)
		{
			Add((string) value);
		}

		bool IObjectCollection.Contains(object value)
		{
			return Contains(value as string);
		}

		int IObjectCollection.IndexOf(object value)
		{
			return IndexOf(value as string);
		}

		bool IObjectCollection.Remove(object value)
		{
			return Remove(value as string);
		}

		IEnumerator IObjectCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The values of a <see cref="PropertyDictionary"/> for COM clients.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IObjectCollection))]
	public class ObjectCollection : List<object>, IObjectCollection
	{
		public ObjectCollection(IEnumerable<object> values)
			: base(values)
		{
		}

		bool IObjectCollection.IsReadOnly
		{
			get { return false; }
		}

		IEnumerator IObjectCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
