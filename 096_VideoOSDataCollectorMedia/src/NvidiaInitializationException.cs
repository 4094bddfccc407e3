/*
 * Defines an exception type for Nvidia initialization failures, with the three usual constructors:
 * none, a message, or a message with inner exception.
 */
using System;

namespace VideoOS.DataCollector.Media
{
    public class NvidiaInitializationException : Exception
    {
        public NvidiaInitializationException()
        {
        }

        public NvidiaInitializationException(string message) : base(message)
        {
        }

        public NvidiaInitializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
