using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Administration.Controls.PropertyGrid
{
	/// <summary>
	/// Summary description for EnumList.
	/// </summary>
	public class EnumList : StringConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EnumList"/> class.
		/// </summary>
		public EnumList()
		{
		}

		/// <summary>
		/// Generates the key.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="name">The name.</param>
		private static string GenerateKey(string category, string name)
		{
			// Properties with the same category and display name share one list of choices.
			return category + "|;|" + name;
		}

		/// <summary>
		/// Both arrays are stored as passed, with no copy and no check that their lengths match.
		/// </summary>
		internal class PropertyData
		{
			public string[] Values;
			public string[] DisplayNames;
			public PropertyData(string[] values, string[] displayNames)
			{
				Values = values;
				DisplayNames = displayNames;
			}
		}

		private static Dictionary<string, PropertyData> tbl = new Dictionary<string, PropertyData>();
		/// <summary>
		/// Registers the values for property.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="valueList">The list of values to register.</param>
		/// <param name="displayValueList">The display values.</param>
		public static void RegisterValuesForProperty(PropertySpec property, string[] valueList, string[] displayValueList)
		{
			if (property == null)
			{
				throw new ArgumentNullException("property");
			}

			string key = EnumList.GenerateKey(property.Category, property.DisplayName);
			lock (tbl)
			{
				// Registering a property again replaces its lists.
				tbl[key] = new PropertyData(valueList, displayValueList);
			}

		}

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <returns>true</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this validator is designed for.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <returns>A TypeConverter.StandardValuesCollection of standard values for the data type.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			string key = EnumList.GenerateKey(context.PropertyDescriptor.Category, context.PropertyDescriptor.DisplayName);
			lock (tbl)
			{
				// The grid is offered DisplayNames, not Values, so the choices it shows are
				// display strings. An unregistered property throws KeyNotFoundException.
				return new StandardValuesCollection(tbl[key].DisplayNames);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <returns>true because the property is exclusive value</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive means the grid shows a drop-down of the registered choices only, with no
			// free-text entry.
			return true;
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo object. </param>
		/// <param name="value">The Object to convert.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				// Surrounding whitespace is removed before the string is stored. Input that is not
				// a string goes to StringConverter.
				return s.Trim();
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
