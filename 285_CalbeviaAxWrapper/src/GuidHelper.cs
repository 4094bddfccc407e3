using System;
using VideoOS.Platform;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Ids as COM clients see them: text in the "D" form, an empty id as an empty text, and kinds by
	/// their SDK names.
	/// </summary>
	internal static class GuidHelper
	{
		public static string ToString(Guid value)
		{
			return value == Guid.Empty ? String.Empty : value.ToString("D");
		}

		public static Guid FromString(string value)
		{
			return String.IsNullOrEmpty(value) ? Guid.Empty : new Guid(value);
		}

		public static bool TryFromString(string value, out Guid result)
		{
			return Guid.TryParse(value, out result);
		}

		public static object GetKindName(FQID fqid)
		{
			return Kind.DefaultTypeToNameTable[fqid.Kind];
		}
	}
}
