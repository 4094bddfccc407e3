/*
 * Extension method that returns the message of the innermost exception in an InnerException chain.
 */
using System;

namespace VideoOS.EventServer.Common.Domain
{
    public static class ExceptionTools
    {
        /// <summary>
        /// Recursive inner description
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static string GetInnerMessage(this Exception exception)
        {
            string message = exception.Message; 
            // Recurses to the deepest exception; for example, if A wraps B and B wraps C, the
            // result is C's message.
            if (exception.InnerException != null)
                message = GetInnerMessage(exception.InnerException);
            return message;
        }
    }
}
