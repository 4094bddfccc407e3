using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
	/// Event-arguments of the response received.
	/// </summary>
	public class ResponseReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// The response is passed through unchecked and can be null.
		/// </summary>
		private ResponseBase _response;

		/// <summary>
		/// Create an instance of <see cref="ResponseReceivedEventArgs"/>.
		/// </summary>
		/// <param name="response"></param>
		public ResponseReceivedEventArgs(ResponseBase response)
		{
			_response = response;
		}

		/// <summary>
		/// The response received.
		/// </summary>
		public ResponseBase Response
		{
			get { return _response; }
		}
	}
}
