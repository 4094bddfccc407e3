/*
 * Maps enum values to and from text stored in attributes on their fields. GetDescription and
 * EnumConverter translate between a value and its DescriptionAttribute text, falling back to the
 * member name when there is no description. GetAttributeValue reads a typed value from any
 * attribute that implements IAttributeValue, such as IntAttribute or StringAttribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace VideoOS.Mobile.Enums
{
	public class EnumsHelper
	{
		public static string GetDescription(Enum value)
		{
			// The field is looked up by the value's name, so this works only for values that match
			// a declared member.
			var fieldInfo = value.GetType().GetField(value.ToString());
			var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

			return attributes.Length > 0
				? attributes[0].Description
				: value.ToString();
		}

		/// <summary>
		/// convert from description to enum
		/// </summary>
		public static T EnumConverter<T>(string szInput)
		{
			// Matching ignores case. A field with a Description matches only that text, and a
			// field without one matches its member name. When nothing matches, the result is
			// default(T), which for an enum is its zero value.
			var fieldInfos = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);

			foreach (var fieldInfo in fieldInfos)
			{
				var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
				foreach (var t in attributes)
				{
					if (string.Compare(szInput, t.Description, true) == 0)
					{
						return (T)fieldInfo.GetValue(null);
					}
				}
				if (attributes.Length == 0 && string.Compare(szInput, fieldInfo.GetValue(null).ToString(), true) == 0)
				{
					return (T)fieldInfo.GetValue(null);
				}
			}
			return default(T);
		}

		public interface IAttributeValue<TResult>
		{
			TResult GetValue();
		}
										 
		public static TResult GetAttributeValue<TAttribute, TResult>(Enum value)
			where TAttribute : Attribute, IAttributeValue<TResult>
		{
			var fi = value.GetType().GetField(value.ToString());
			// Only the first matching attribute counts. A missing attribute gives
			// default(TResult), for example 0 for IntAttribute and null for StringAttribute.
			var attributes = (TAttribute[])fi.GetCustomAttributes(typeof(TAttribute), false);
			if (attributes.Length > 0)
				return attributes[0].GetValue();

			return default(TResult);
		}
	}

	public class IntAttribute : Attribute, EnumsHelper.IAttributeValue<int>
	{
		private readonly int _value;

		public IntAttribute(int value)
		{
			_value = value;
		}

		public int GetValue()
		{
			return _value;
		}

	}
	public class StringAttribute : Attribute, EnumsHelper.IAttributeValue<string>
	{
		private readonly string _value;

		public StringAttribute(string value)
		{
			_value = value;
		}

		public string GetValue()
		{
			return _value;
		}

	}
}
