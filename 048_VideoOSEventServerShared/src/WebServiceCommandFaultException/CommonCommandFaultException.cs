/*
 * Root of the command fault exceptions: an Exception that carries a reason string beside its
 * message. ErrorDescription is simply Message, and ErrorReason is fixed at construction,
 * defaulting to the Unknown reason when no reason is passed. The reason survives binary
 * serialization because GetObjectData stores it under the key ErrorReason and the protected
 * constructor reads it back under the same key.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException
{
    [Serializable]
    public class CommonCommandFaultException : Exception
    {
        private string _errorReason;

        public string ErrorDescription
        {
            get { return Message; }
        }

        public string ErrorReason
        {
            get { return _errorReason; }
        }

        public CommonCommandFaultException()
            : base(CommonCommandFaultExceptionErrorReason.Unknown)
        {
            // With no arguments the Unknown reason string doubles as the message, so
            // ErrorDescription and ErrorReason are then equal.
            _errorReason = CommonCommandFaultExceptionErrorReason.Unknown;
        }

        public CommonCommandFaultException(string errorDescription)
            : base(errorDescription)
        {
            _errorReason = CommonCommandFaultExceptionErrorReason.Unknown;
        }

        public CommonCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, innerException)
        {
            _errorReason = CommonCommandFaultExceptionErrorReason.Unknown;
        }

        public CommonCommandFaultException(string errorDescription, string errorReason)
            : base(errorDescription)
        {
            _errorReason = errorReason;
        }

        public CommonCommandFaultException(string errorDescription, string errorReason, Exception innerException)
            : base(errorDescription, innerException)
        {
            _errorReason = errorReason;
        }

        protected CommonCommandFaultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", "info");
            }
            // The key must match the one written in GetObjectData; renaming either side makes
            // deserialization fail to find it.
            _errorReason = info.GetString("ErrorReason");
        }

        [Obsolete("This method should not be used in .NET 8 and upper")]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", "info");
            }
            base.GetObjectData(info, context);
            info.AddValue("ErrorReason", _errorReason);
        }
    }
}
