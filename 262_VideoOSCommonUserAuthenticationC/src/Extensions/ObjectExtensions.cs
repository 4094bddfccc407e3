using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace VideoOS.Common.UserAuthenticationCache.Extensions
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// Prefixes a log format with the type and the calling method, for example
        /// "UserCache.AddOrUpdateUser: ...". Placeholders in format are kept for the logger.
        /// </summary>
        public static string GetPrefixedLogFormat(this object obj, string format, [CallerMemberName] string method = "")
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}: {2}", obj.GetType().Name, method, format);
        }
    }
}
