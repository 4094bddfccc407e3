/*
 * Exception type for an incompatible configuration; it adds no state and only passes the standard
 * message, inner-exception and serialization constructors through to Exception, following the
 * usual exception pattern.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    [Serializable]
    public class ConfigurationIncompatibleException : Exception
    {
        public ConfigurationIncompatibleException()
        {
        }

        public ConfigurationIncompatibleException(string message) : base(message)
        {
        }

        public ConfigurationIncompatibleException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ConfigurationIncompatibleException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        {
        }
    }
}
