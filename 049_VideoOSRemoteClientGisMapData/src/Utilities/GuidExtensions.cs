/*
 * Formats a Guid as 32 hex digits in five hyphen-separated groups, without braces, using the
 * invariant culture.
 */
using System;
using System.Globalization;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public static class GuidExtensions
    {
        internal static string IdString(this Guid id)
        {
            return id.ToString("D", CultureInfo.InvariantCulture);
        }
    }
}
