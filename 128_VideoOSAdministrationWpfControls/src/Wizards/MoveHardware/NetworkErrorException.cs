/*
 * Carries a NetworkErrorCode next to the usual message and inner exception, so a caller can tell
 * which network step failed. The code survives serialization: GetObjectData writes it as an int
 * under a fixed key, and the protected constructor reads it back.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    /// Thrown when unable to proceed due to network related issues for example, cannot communicate to one of the
    /// recording servers.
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

        protected NetworkErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Must read the same key that GetObjectData writes. If one key is renamed without the
            // other, GetInt32 throws when deserializing.
            ErrorCode = (NetworkErrorCode) info.GetInt32("NetworkErrorException.ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The base call runs first so the message and inner exception are stored too. The enum
            // is stored as an int so the read side can cast it back.
            info.AddValue("NetworkErrorException.ErrorCode", (int)ErrorCode);
        }

    }
}
