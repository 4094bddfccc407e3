/*
 * Defines two exception types for time zone errors: one for a time zone that cannot be found, and
 * one for other time zone failures. Both add nothing to Exception beyond the usual three
 * constructors.
 */
using System;

namespace VideoOS.Common.Utilities.Globalization
{
    public class TimeZoneNotFoundException : Exception
    {
        public TimeZoneNotFoundException()
        {
        }
        public TimeZoneNotFoundException(string message) : base(message)
        {
        }
        public TimeZoneNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    public class TimeZoneException : Exception
    {
        public TimeZoneException()
        {
        }
        public TimeZoneException(string message) : base(message)
        {
        }
        public TimeZoneException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
