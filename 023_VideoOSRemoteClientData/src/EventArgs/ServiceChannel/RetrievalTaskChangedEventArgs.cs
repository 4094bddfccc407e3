using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
	/// <summary>
	/// RetrievalTaskChanged Event arguments
	/// </summary>
	public class RetrievalTaskChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// The payload type is itself named as event arguments but is held here as plain data.
		/// </summary>
		private RetrievalTaskDataEventArgs _data;

		/// <summary>
		/// Access to the data
		/// </summary>
		public RetrievalTaskDataEventArgs Data { get { return _data; } }

		/// <summary>
		/// Create a new instance of the <see cref="RetrievalTaskChangedEventArgs"/> class
		/// </summary>
		/// <param name="data"></param>
		public RetrievalTaskChangedEventArgs(RetrievalTaskDataEventArgs data)
		{
			// Null is stored as given.
			_data = data;
		}
	}
}
