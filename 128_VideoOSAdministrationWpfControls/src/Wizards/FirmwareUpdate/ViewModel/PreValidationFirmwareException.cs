/*
 * A wizard page load exception that carries a PreValidationFirmwareErrorCode, so callers can tell
 * which pre-check failed. It also supports binary serialization, in which only the base data and
 * the error code are written.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    [Serializable]
    public class PreValidationFirmwareException : WizardPageLoadException
    {
        public PreValidationFirmwareErrorCode ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public Exception Exception { get; private set; }

        public PreValidationFirmwareException()
        {

        }

        /// <summary>
        /// The message-only overloads store their text in ErrorMessage and Exception instead of
        /// passing it to the base, so the base Message and InnerException keep their defaults and
        /// ErrorCode keeps the enum default.
        /// </summary>
        public PreValidationFirmwareException(string message)
        {
            ErrorMessage = message;
        }

        public PreValidationFirmwareException(string message, Exception ex)
        {
            ErrorMessage = message;
            Exception = ex;
        }

        public PreValidationFirmwareException(PreValidationFirmwareErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The opposite case: here the message reaches the base, and ErrorMessage stays null.
        /// </summary>
        public PreValidationFirmwareException(PreValidationFirmwareErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public PreValidationFirmwareException(PreValidationFirmwareErrorCode errorCode, string message, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        protected PreValidationFirmwareException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the int written by GetObjectData under the same key; ErrorMessage and
            // Exception are not restored and come back null.
            ErrorCode = (PreValidationFirmwareErrorCode)info.GetInt32("PreValidationFirmwareException.ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("PreValidationFirmwareException.ErrorCode",(int) ErrorCode);
        }
    }

}
