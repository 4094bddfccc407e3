using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
	/// <summary>
	/// VideoWallChanged Event arguments
	/// </summary>
	public class VideoWallChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Read-only wrapper; the payload object is shared, not copied.
		/// </summary>
		private VideoWallChangedData _data;

		/// <summary>
		/// Access to the data
		/// </summary>
		public VideoWallChangedData Data { get { return _data; } }

		/// <summary>
		/// Create a new instance of the <see cref="VideoWallChangedEventArgs"/> class
		/// </summary>
		/// <param name="data"></param>
		public VideoWallChangedEventArgs(VideoWallChangedData data)
		{
			// Null is stored as given.
			_data = data;
		}
	}
}
