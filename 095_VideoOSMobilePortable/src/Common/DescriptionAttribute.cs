using System;

namespace VideoOS.Mobile.Portable.Common
{
	/// <summary>
	/// Names an enum member (or any other element) with the text used on the wire; read by
	/// EnumsHelper.GetDescription and EnumsHelper.EnumConverter.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class DescriptionAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
		/// </summary>
		public DescriptionAttribute(string description)
		{
			Description = description;
		}

		/// <summary>
		/// The description text.
		/// </summary>
		public string Description { get; }
	}
}
