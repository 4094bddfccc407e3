using System;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
    /// One-way response to <see cref="RecorderAttachCommand"/>.
    /// Nested response indicates success or failure.
	/// </summary>
	[Serializable]
	public class RecorderAttachResponse : ResponseBase
	{
		private ResponseBase _response;

        /// <summary>
        /// Create RecorderAttachResponse.
        /// </summary>
        /// <param name="response"></param>
		public RecorderAttachResponse(ResponseBase response)
		{
			this._response = response;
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
            string result = GetType().Name;
            // A null nested response gives only the type name.
            if (_response != null)
            {
                result += " -> " + _response.ToString();
            }
            return result;
        }
    }
}
