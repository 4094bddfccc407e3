/*
 * An exception for failed pre-validation. It carries a PreValidationErrorCode and keeps that code
 * through binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    [Serializable]
    public class PreValidationException : WizardPageLoadException
    {
        public PreValidationErrorCode ErrorCode { get; private set; }

        public PreValidationException(PreValidationErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public PreValidationException(PreValidationErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public PreValidationException(PreValidationErrorCode errorCode, string message, System.Exception inner)
            : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        // This constructor is needed for binary serialization.
        protected PreValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetObjectData below stores the code as an int under this key. The two key strings
            // must match, or GetInt32 throws a SerializationException.
            ErrorCode = (PreValidationErrorCode)info.GetInt32("PreValidationExceptionException.ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Calls the base first, so the base state is stored alongside the code.
            info.AddValue("PreValidationExceptionException.ErrorCode", (int)ErrorCode);
        }
    }
}
