/*
 * Exception type that carries a separately settable DisplayMessage. The two message-taking
 * constructors copy the message into it, while the parameterless and serialization constructors
 * leave it null. GetObjectData only calls the base class, so DisplayMessage is not serialized and
 * is null after deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace VideoOS.Installer.Configuration
{
    [Serializable]
    public class ManufacturerInfoException : Exception
    {
        public string DisplayMessage { get; set; }

        public ManufacturerInfoException()
        {
        }

        public ManufacturerInfoException(string message) : base(message)
        {
            DisplayMessage = message;
        }

        public ManufacturerInfoException(string message, Exception innerException) : base(message, innerException)
        {
            DisplayMessage = message;
        }

        protected ManufacturerInfoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
