using System;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// One-way response to SetMatrixViewCommand.
	/// </summary>
	[Serializable]
	public class SetMatrixViewResponse : ResponseBase
	{
		private ResponseBase _response;

		/// <summary>
		/// Create SetMatrixViewResponse
		/// </summary>
		/// <param name="response"></param>
		public SetMatrixViewResponse(ResponseBase response)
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
