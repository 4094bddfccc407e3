using System;

namespace VideoOS.Installer.Logging
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception's type and message, as in the first line of Exception.ToString().
        /// </summary>
        public static string TypeAndMessage(this Exception exception)
        {
            return exception.GetType().FullName + ": " + exception.Message;
        }
    }
}
