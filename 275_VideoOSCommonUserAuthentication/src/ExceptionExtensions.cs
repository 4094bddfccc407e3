/*
 * Follows the InnerException chain down to the innermost exception and returns its message for log
 * lines.
 */
using System;

namespace VideoOS.Common.UserAuthentication
{
    internal static class ExceptionExtensions
    {
        public static string GetInnerMessage(this Exception ex)
        {
            if (ex.InnerException != null)
            {
                return GetInnerMessage(ex.InnerException);
            }
            return ex.Message;
        }
    }
}
