using System;

namespace VideoOS.EventServer.Communication.Extensions
{
    /// <summary>
    /// Tells code analysis that a parameter marked with it has been checked for null by the method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }

    public static class UriExtensions
    {
        /// <summary>
        /// Check if the URL uses HTTPS. E.g. https://example.com -> true, http://example.com -> false
        /// </summary>
        /// <param name="uri">Uri to be validated</param>
        /// <returns>True if the URL uses HTTPS</returns>
        public static bool IsHttps([ValidatedNotNull] this Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // The comparison is case-sensitive, which works because Uri normalises the scheme to
            // lower case.
            return uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
