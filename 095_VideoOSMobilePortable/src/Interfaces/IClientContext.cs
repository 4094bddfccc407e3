using System;

namespace VideoOS.Mobile.Portable.Interfaces
{
	/// <summary>
	/// A client connection (HTTP or WebSocket) that requests are created on.
	/// </summary>
	public interface IClientContext
	{
		/// <summary>
		/// Scheme prefix of the addresses, for example "ws://".
		/// </summary>
		string Protocol { get; }

		IRequest CreateRequest(string webAddress);
	}

	/// <summary>
	/// One request; the response is handed to the callback.
	/// </summary>
	public interface IRequest
	{
		/// <summary>
		/// "GET" or "POST".
		/// </summary>
		string Method { get; set; }

		void GetResponse(Action<IResponse> asyncCallback);
	}

	/// <summary>
	/// The data of a response.
	/// </summary>
	public interface IResponse
	{
		/// <summary>
		/// Reads up to nCount bytes into buffer at nOffset; returns the number read, 0 at the end.
		/// </summary>
		int Read(byte[] buffer, int nOffset, int nCount);
	}
}
