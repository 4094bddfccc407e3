using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
	/// <summary>
	/// EdgeJob updated Event arguments
	/// </summary>
	public class MessageEdgeJobUpdatedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set once in the constructor and exposed read-only; a null value is passed through
		/// unchecked.
		/// </summary>
		private EdgeJobUpdatedData _data;

		/// <summary>
		/// Access to the data
		/// </summary>
		public EdgeJobUpdatedData Data { get { return _data; } }

		/// <summary>
		/// Create a new instance of the <see cref="MessageEdgeJobUpdatedEventArgs"/> class
		/// </summary>
		/// <param name="data"></param>
		public MessageEdgeJobUpdatedEventArgs(EdgeJobUpdatedData data)
		{
			_data = data;
		}
	}
}
