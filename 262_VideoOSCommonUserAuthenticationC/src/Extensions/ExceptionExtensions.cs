using System;

namespace VideoOS.Common.UserAuthenticationCache.Extensions
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// Returns the message of the innermost exception in the chain.
        /// </summary>
        public static string GetInnerMessage(this Exception ex)
        {
            return ex.InnerException != null ? GetInnerMessage(ex.InnerException) : ex.Message;
        }
    }
}
