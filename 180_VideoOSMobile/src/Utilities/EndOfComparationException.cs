/*
 * Exception type with the usual three constructors (none, message, message plus inner exception),
 * each passing its arguments to Exception.
 */
using System;

namespace VideoOS.Mobile.Utilities
{
    public class EndOfComparationException : Exception
    {
        public EndOfComparationException() 
        {
        }

        public EndOfComparationException(string message) : base(message)
        {
        }

        public EndOfComparationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
