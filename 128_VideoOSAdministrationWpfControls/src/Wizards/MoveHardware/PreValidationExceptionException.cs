/*
 * A page-load exception that carries a pre-validation error code. The code survives serialization
 * because it is stored as an integer under a fixed key.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	[Serializable]
	public class PreValidationExceptionException : WizardPageLoadException {
		public PreValidationErrorCode ErrorCode { get; private set; }
		public PreValidationExceptionException(PreValidationErrorCode errorCode) {
			ErrorCode = errorCode;
		}

		public PreValidationExceptionException(PreValidationErrorCode errorCode, string message) : base(message) {
			ErrorCode = errorCode;
		}

		public PreValidationExceptionException(PreValidationErrorCode errorCode, string message, Exception inner) : base(message, inner) {
			ErrorCode = errorCode;
		}

		/// <summary>
		/// Reads the code from the same key that GetObjectData writes. The two keys must stay
		/// identical or deserialization fails to find the value.
		/// </summary>
		protected PreValidationExceptionException(SerializationInfo info, StreamingContext context) : base(info, context) {
			ErrorCode = (PreValidationErrorCode) info.GetInt32("PreValidationExceptionException.ErrorCode");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			// The enum is stored as its integer value, and the constructor above casts it back.
			info.AddValue("PreValidationExceptionException.ErrorCode", (int)ErrorCode);
		}
	}
}
