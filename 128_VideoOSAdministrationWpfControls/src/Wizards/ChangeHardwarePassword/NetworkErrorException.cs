/*
 * Carries a NetworkErrorCode alongside the message and inner exception of WizardPageLoadException,
 * and keeps that code across serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    /// <summary>
    /// To be injected by caller to track potential network errors during a network operation.
    /// </summary>
    [Serializable]
    public class NetworkErrorException : WizardPageLoadException
    {
        public NetworkErrorCode ErrorCode { get; private set; }

        public NetworkErrorException(NetworkErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public NetworkErrorException(NetworkErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public NetworkErrorException(NetworkErrorCode errorCode, string message, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        protected NetworkErrorException(SerializationInfo info, StreamingContext context) : base(info, context) // To be serializable
        {
            // Reads back the int that GetObjectData stored; the key string must match the one used
            // there.
            ErrorCode = (NetworkErrorCode) info.GetInt32("NetworkErrorException.ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores the enum as an int, after the base data, so the deserializing constructor can
            // restore it.
            info.AddValue("NetworkErrorException.ErrorCode", (int) ErrorCode);
        }
    }
}
