/*
 * Exception type for MP3 conversion failures, with three constructors: no arguments, a message, or
 * a message with an inner exception.
 */
using System;

namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    public class Mp3ConversionException : Exception
    {
        public Mp3ConversionException()
        {
        }

        public Mp3ConversionException(string name)
            : base(name)
        {
        }

        public Mp3ConversionException(string name, Exception inner)
            : base(name, inner)
        {
        }
    }
    
}
