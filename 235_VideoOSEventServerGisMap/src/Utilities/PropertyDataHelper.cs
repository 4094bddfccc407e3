/*
 * Copies values between objects and flat lists of named PropertyData by reflection.
 * AddPropertyDefinitions must run first for each type, because the other public methods except
 * GetAndPruneProperty look the type up in its cache and throw InvalidOperationException when it is
 * missing. A property whose type implements IProperties is a nested group whose members appear
 * under names like "Outer_Inner". Incoming values are normalised by ConvertToLocalType before they
 * are compared with, and written to, the target.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;


namespace VideoOS.EventServer.GisMap.Utilities
{
	public static class PropertyDataHelper
	{
		/// <summary>
		/// A ConcurrentDictionary so threads can register and look up types at the same time; each
		/// inner dictionary maps a property name to its PropertyInfo and is only read after it is
		/// added.
		/// </summary>
		private static readonly ConcurrentDictionary<string, Dictionary<string, PropertyInfo>> _propertiesCollection = new ConcurrentDictionary<string, Dictionary<string, PropertyInfo >>();
		
		/// <summary>
		/// Normalises an incoming value to the types the cached properties hold: GUID strings in
		/// "D" form become Guid, decimal and decimal arrays become double, the other listed types
		/// pass through, and any unlisted type, such as long or float, becomes null.
		/// </summary>
		private static object ConvertToLocalType(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value.GetType() == typeof(byte))
			{
				return value;
			}
			if (value.GetType() == typeof(string))
			{
				Guid guid;

				// Only the hyphenated 36-character form parses, so a brace-wrapped or 32-digit
				// GUID string stays a string.
				if (Guid.TryParseExact((string)value, "D", out guid))
				{
					return guid;
				}

				return value;
			}
			if (value.GetType() == typeof(int))
			{
				return value;
			}
			if (value.GetType() == typeof(double))
			{
				return value;
			}
			if (value.GetType() == typeof(decimal))
			{
				return Convert.ToDouble((decimal)value);
			}
			if (value.GetType() == typeof(Guid))
			{
				return value;
			}
			if (value.GetType() == typeof(bool))
			{
				return value;
			}
			if (value.GetType() == typeof(byte[]))
			{
				return value;
			}
			if (value.GetType() == typeof(string[]))
			{
				List<string> tempValue = ((string[])value).ToList();

				// The array converts only if every element parses; a single non-GUID keeps the
				// whole array as strings. An empty array passes TrueForAll and becomes an empty
				// Guid array.
				if (tempValue.TrueForAll(x =>
				{
					Guid guid;
					return Guid.TryParseExact(x, "D", out guid);
				}))
				{
					// The results are arrays, so a later type check against an array property
					// matches.
					return tempValue.ConvertAll(x => Guid.ParseExact(x, "D")).ToArray();
				}

				return value;
			}
			if (value.GetType() == typeof(int[]))
			{
				return value;
			}
			if (value.GetType() == typeof(double[]))
			{
				return value;
			}
			if (value.GetType() == typeof(decimal[]))
			{
				return  ((decimal[])value).ToList().ConvertAll(x => Convert.ToDouble(x)).ToArray();
			}
			if (value.GetType() == typeof(bool[]))
			{
				return value;
			}
			if (value.GetType() == typeof(Guid[]))
			{
				return value;
			}

			return null;
		}

		/// <summary>
		/// Returns true only when it wrote a new value; a value whose runtime type differs from the
		/// current one is logged and skipped. For example decimal 2.5m arrives as double 2.5, and
		/// if the property holds the int 3, the types differ and nothing is written.
		/// </summary>
		private static bool UpdateProperty<T>(T target, PropertyInfo propertyInfo, PropertyData propertyData) where T : IProperties
		{
			object propertyValue = ConvertToLocalType(propertyData.Value);

			// If the incoming value is null, set it to the default value for proper comparison.
			if (propertyValue == null)
			{
				// Because unlisted types also convert to null, they too reset the property to what
				// GetDefaultValue gives for its type.
				propertyValue = propertyInfo.PropertyType.GetDefaultValue();
			}

			object currentValue = propertyInfo.GetValue(target);
			// The type check is skipped when either side is null, so a null current value is
			// always overwritten by a non-null one.
			if((propertyValue != null) && (currentValue != null) && (propertyValue.GetType() != currentValue.GetType()))
			{
				GisMapFileLogger.Instance.Error("PropertyDataHelper", string.Format(CultureInfo.InvariantCulture, "Error updating property: {0}, wrong type. Source type: {1} Destination type: {2}",
										 propertyData.Name, propertyValue.GetType(), currentValue.GetType()));
			}
			else if(((propertyValue == null) && (currentValue != null)) || ((propertyValue != null) && (!propertyValue.Equals(currentValue))))
			{
				propertyInfo.SetValue(target, propertyValue);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Registers a type once; TryAdd ignores later calls for the same full name, so the first
		/// map stays. Kept are public instance properties with getter and setter, carrying
		/// PropertyAttribute, whose type is a value type, string, array or IProperties
		/// implementation.
		/// </summary>
		public static void AddPropertyDefinitions(Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			const BindingFlags propertyBindingFlags = BindingFlags.Public | BindingFlags.Instance;
			Dictionary<string, PropertyInfo> properties = type
				.GetProperties(propertyBindingFlags)
				.Where(propertyInfo =>
				{
					if (propertyInfo.CanRead && propertyInfo.CanWrite)
					{
						if (propertyInfo.PropertyType.IsValueType || propertyInfo.PropertyType == typeof(string) || propertyInfo.PropertyType.IsArray || propertyInfo.PropertyType.GetInterfaces().Contains(typeof(IProperties)))
						{
							return propertyInfo.GetCustomAttributes(typeof(PropertyAttribute), false).Length != 0;
						}
					}
					return false;
				})
				.ToDictionary(x => x.Name, x => x);
			_propertiesCollection.TryAdd(type.FullName, properties);
		}

		/// <summary>
		/// Nested IProperties properties are expanded by creating a throwaway instance with
		/// Activator, which needs a public parameterless constructor. For example a property Style
		/// whose type lists Color gives the name Style_Color.
		/// </summary>
		public static ReadOnlyCollection<PropertyName> PropertyNames(Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			Dictionary<string, PropertyInfo> type2PropertyInfoMap;

			if (_propertiesCollection.TryGetValue(type.FullName, out type2PropertyInfoMap))
			{
				List<PropertyName> propertyNames = new List<PropertyName>();

				foreach (PropertyInfo propertyInfo in type2PropertyInfoMap.Values)
				{
					if (propertyInfo.PropertyType.GetInterfaces().Contains(typeof(IProperties)))
					{
						 IProperties sourceProperties = Activator.CreateInstance(propertyInfo.PropertyType) as IProperties;
						 propertyNames.AddRange(sourceProperties.PropertyNames.Select(x => new PropertyName(string.Format(CultureInfo.InvariantCulture, "{0}_{1}", propertyInfo.Name, x.Name), x.PropertyType)));
					}
					else
					{
						propertyNames.Add(new PropertyName(propertyInfo.Name, propertyInfo.PropertyType));
					}
				}
				return propertyNames.AsReadOnly();
			}
			throw new InvalidOperationException("Unable to find property definition for type, use AddPropertyDefinitions(typeof(Class)) first");
		}

		public static bool UpdateProperties<T>(T target, IEnumerable<PropertyData> propertyData) where T : IProperties
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			if (propertyData == null)
			{
				throw new ArgumentNullException("propertyData");
			}
			bool propertyChanged = false;
			Dictionary<string, PropertyInfo> type2PropertyInfoMap;
			Dictionary<PropertyInfo, List<PropertyData>> subPropertyData = new Dictionary<PropertyInfo, List<PropertyData>>();

			if (_propertiesCollection.TryGetValue(target.GetType().FullName, out type2PropertyInfoMap))
			{
				foreach (PropertyData data in propertyData)
				{
					string name = data.Name;
					// Only the part before the first underscore selects the property, so
					// "Style_Color" looks up Style; names not in the cache are ignored.
					if(name.IndexOf('_') >= 0)
					{
						name = name.Substring(0, name.IndexOf('_'));	
					}
					PropertyInfo propertyInfo;
					if (type2PropertyInfoMap.TryGetValue(name, out propertyInfo))
					{
						if (propertyInfo.PropertyType.GetInterfaces().Contains(typeof (IProperties)))
						{
							List<PropertyData> properties;
							if (!subPropertyData.TryGetValue(propertyInfo, out properties))
							{
								properties = new List<PropertyData>();
								subPropertyData.Add(propertyInfo, properties);
							}
							// The prefix and underscore are stripped, so the nested object
							// receives "Color"; entries are grouped per property so each nested
							// object is updated in one batch.
							properties.Add(new PropertyData(data.Name.Replace(string.Format(CultureInfo.InvariantCulture, "{0}_", name), string.Empty), data.Value));
						}
						else
						{
							if (UpdateProperty(target, propertyInfo, data))
							{
								propertyChanged = true;
							}
						}
					}
				}
				// Nested groups are applied after all direct properties, and a nested property
				// that is currently null is skipped.
				foreach (KeyValuePair<PropertyInfo, List<PropertyData>> pair in subPropertyData)
				{
					IProperties properties = pair.Key.GetValue(target) as IProperties;
					if (properties != null && properties.UpdateProperties(pair.Value))
					{
						propertyChanged = true;
					}
				}
			}
			else
			{
				throw new InvalidOperationException("Unable to find property definition for target type, use AddPropertyDefinitions(typeof(target)) first");
			}

			return propertyChanged;
		}

		/// <summary>
		/// Reads current values back as PropertyData, flattening nested groups into the same
		/// "Outer_Inner" names that UpdateProperties splits and skipping a nested property that is
		/// null. Direct entries take their type from the PropertyAttribute, not from the CLR
		/// property type.
		/// </summary>
		public static ReadOnlyCollection<PropertyData> Properties<T>(T source) where T : IProperties
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			Dictionary<string, PropertyInfo> type2PropertyInfoMap;

			if (_propertiesCollection.TryGetValue(source.GetType().FullName, out type2PropertyInfoMap))
			{
				List<PropertyData> propertyData = new List<PropertyData>();

				foreach (PropertyInfo propertyInfo in type2PropertyInfoMap.Values)
				{
					// check if the property type is IProperties and get the properties from there (also add prefix)
					if (propertyInfo.PropertyType.GetInterfaces().Contains(typeof(IProperties)))
					{
						IProperties properties = propertyInfo.GetValue(source) as IProperties;
						if (properties != null)
						{
							propertyData.AddRange(properties.Properties.ToList().ConvertAll(x => new PropertyData(string.Format(CultureInfo.InvariantCulture, "{0}_{1}", propertyInfo.Name, x.Name), x.Value, x.PropertyType)));
						}
					}
					else
					{
						var attribute = propertyInfo.GetCustomAttribute<PropertyAttribute>(false);
						if (attribute != null)
						{
							propertyData.Add(new PropertyData(propertyInfo.Name, propertyInfo.GetValue(source, null), attribute.PropertyType));
						}
					}

				}
				return propertyData.AsReadOnly();
			}
			throw new InvalidOperationException("Unable to find property definition for source type, use AddPropertyDefinitions(typeof(source)) first");

		}

		/// <summary>
		/// Takes a value out of the dictionary, removing the entry even when its value is null, and
		/// falls back to defaultValue when the name is absent or the value is null. The cast
		/// unboxes, so a boxed int read as long throws InvalidCastException.
		/// </summary>
		public static T GetAndPruneProperty<T>(this Dictionary<string, PropertyData> properties, string name, T defaultValue)
		{
			if (properties == null)
			{
				throw new ArgumentNullException(nameof(properties));
			}

			if(properties.TryGetValue(name, out PropertyData pd))
			{
				properties.Remove(name);
				if(pd.Value != null)
				{
					return (T)pd.Value;
				}
			}

			return defaultValue;
		}
		
	}
}
