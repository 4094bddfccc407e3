/*
 * Declares a serializable exception type with the four usual constructors, each passing its
 * arguments unchanged to the base Exception, including the protected deserialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    [Serializable]
    class LicenseException : Exception
    {
        public LicenseException()
        {
            
        }

        public LicenseException(string message) : base(message)
        {
            
        }

        public LicenseException(string message, Exception inner) : base(message, inner)
        {
            
        }

        protected LicenseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
