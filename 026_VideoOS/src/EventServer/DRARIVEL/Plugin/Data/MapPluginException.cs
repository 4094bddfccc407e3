/*
 * Exception type for map plugin failures, marked serializable and offering the standard message
 * and inner-exception constructors. The serialization constructor and GetObjectData both reject a
 * null SerializationInfo with ArgumentException; GetObjectData checks before delegating to
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.DRARIVEL.Plugin.Data
{
    [Serializable]
    public class MapPluginException : Exception
    {
        public MapPluginException() { }

        public MapPluginException(string message) : base(message) { }

        public MapPluginException(string message, Exception innerException) : base(message, innerException) { }

        protected MapPluginException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", nameof(info));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", nameof(info));
            }

            base.GetObjectData(info, context);
        }
    }
}
