using System;
using VideoOS.Utilities.Validation;

namespace VideoOS.Platform.Transact.Services.Extensions
{
    /// <summary>
    /// Represents the type of extension methods of the type <see cref="Uri"/>.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Indicates if the specified uri is using secure connection.
        /// </summary>
        /// <param name="uri">The uri to extend.</param>
        /// <returns>true if HTTPS; otherwise false.</returns>
        public static bool IsHttps(this Uri uri)
        {
            // Fails on a null uri instead of returning false.
            uri.NullCheck();
            // The scheme comparison is exact against "https".
            return uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
