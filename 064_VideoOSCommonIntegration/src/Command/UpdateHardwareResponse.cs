using System;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// One-way response to UpdateHardwareCommand.
	/// </summary>
	[Serializable]
	public class UpdateHardwareResponse : ResponseBase
	{
		private Guid _hardwareId;
		private ResponseBase _response;

		/// <summary>
		/// Create UpdateHardwareResponse
		/// </summary>
		/// <param name="hardwareId"></param>
		/// <param name="response"></param>
		public UpdateHardwareResponse(Guid hardwareId, ResponseBase response)
		{
			this._hardwareId = hardwareId;
			this._response = response;
		}

        /// <summary>
        /// ID of the hardware
        /// </summary>
        public Guid HardwareId
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return _hardwareId;}
        }

        /// <summary>
        /// Nested ResponseBase
        /// </summary>
        public ResponseBase Response
        {
            [System.Diagnostics.DebuggerStepThrough]
            get{return _response;}
        }
        /// <summary>
        /// General information about this ResponseBase-object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The hardware ID is always included, even when the nested response is null.
            string result = string.Format("{0} (HardwareId: {1})", GetType().Name, _hardwareId);
            if (_response != null)
            {
                result += " -> " + _response.ToString();
            }
            return result;
        }
	}
}
