using System;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Class to handle tools for exception usage
    /// </summary>
    public static class ExceptionTools
    {
        /// <summary>
        /// Method to return inner exception message string. recursive.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static string GetInnerMessage(Exception exception)
        {
            // If exception is null, the property read throws NullReferenceException. No argument
            // check is done.
            string innerMessageString = exception.Message;

            // This follows only the single InnerException chain to its deepest link. For A(inner
            // B(inner C)) the result is C's message. An AggregateException contributes only its
            // first inner exception this way.
            if (exception.InnerException != null)
            {
                innerMessageString = GetInnerMessage(exception.InnerException);
            }
            return innerMessageString;
        }
    }
}
