using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response for a recorder activation, wrapping the embedded response
	/// </summary>
	[Serializable]
	public class RecorderActivateResponse : ResponseBase
	{
		/// <summary>
		/// May be null; ToString and callers of Response must allow for that.
		/// </summary>
		private ResponseBase _response;
		/// <summary>
		/// Gets the response.
		/// </summary>
		/// <value>The response.</value>
		public ResponseBase Response { [DebuggerStepThrough] get { return _response; } }

		/// <summary>
		/// ResponseHandler constructor - used when cloning the response
		/// </summary>
		public RecorderActivateResponse(ResponseBase reponse)
		{ _response = reponse; }
		/// <summary>
		/// string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string s = GetType().Name;
			// With no embedded response, only the type name is printed; otherwise the two are
			// joined with an arrow.
			if (_response != null) 
				s += " -> " + _response.ToString();
			return s;
		}
	}
}
