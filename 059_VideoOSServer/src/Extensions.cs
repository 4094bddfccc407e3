using System;
using System.ComponentModel;
using System.Reflection;

namespace VideoOS.Server
{
	internal static class Extensions
	{
		/// <summary>
		/// Returns the DescriptionAttribute text if present, otherwise the member name.
		/// </summary>
		public static string ToDescription(this Enum value)
		{
			// GetField finds only a single named member, so the value must match one declared enum
			// field exactly.
			FieldInfo fi = value.GetType().GetField(value.ToString());

			// Pattern match yields null-safe access, falling back when the member has no
			// DescriptionAttribute.
			if (Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) is DescriptionAttribute attribute) return attribute.Description;
			return value.ToString();
		}
	}

	/// <summary>OS account type.</summary>
	internal enum AccountType
	{
		// https://docs.microsoft.com/en-us/dotnet/api/system.security.principal.sidnametype?view=netframework-4.8#fields

		/// <summary>
		/// Indicates a user account. (SID Type User.)
		/// </summary>
		SidTypeUser = 1,

		/// <summary>
		/// Indicates a global group. (SID Type Group.)
		/// </summary>
		SidTypeGroup = 2,

		/// <summary>
		/// Indicates a domain. (SID Type Domain.)
		/// </summary>
		SidTypeDomain = 3,

		/// <summary>
		/// Indicates a local group. (SID Type Alias.)
		/// </summary>
		SidTypeAlias = 4,

		/// <summary>
		/// Indicates a built-in group or a well-known group.
		/// (A group whose relative identifier is less than 1000.) (SID Type Well known Group.)
		/// </summary>
		SidTypeWellKnownGroup = 5,

		/// <summary>
		/// Indicates a deleted account; for example, a account that was deleted on a domain controller but still referenced in a local group. (SID Type Deleted.)
		/// </summary>
		SidTypeDeletedAccount = 6,

		/// <summary>
		/// Indicates an invalid account. (SID Type Invalid.)
		/// </summary>
		SidTypeInvalid = 7,

		/// <summary>
		/// Indicates an unknown object type. (SID Type Unknown.)
		/// </summary>
		SidTypeUnknown = 8,

		/// <summary>
		/// Indicates a computer. (SID Type Computer.)
		/// </summary>
		SidTypeComputer = 9
	}
}
