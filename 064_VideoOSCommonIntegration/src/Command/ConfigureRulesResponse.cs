using System;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// One-way response to ConfigureRulesCommand.
	/// </summary>
	[Serializable]
	public class ConfigureRulesResponse : ResponseBase
	{
		private ResponseBase _response;

		/// <summary>
		/// Create ConfigureRulesResponse
		/// </summary>
		/// <param name="response"></param>
		public ConfigureRulesResponse(ResponseBase response)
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
            // A null nested response is allowed, and then only the type name is returned.
            if (_response != null)
            {
                // Nested responses chain, giving text like "ConfigureRulesResponse ->
                // InnerResponse".
                result += " -> " + _response.ToString();
            }
            return result;
        }
	}
}
