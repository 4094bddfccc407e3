using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
	/// <summary>
	/// RecordingServerActivatedEventArgs
	/// </summary>
	public class RecordingServerActivatedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Assigned only in the constructor, so Data cannot be swapped by a handler.
		/// </summary>
		private RecordingServerActivatedData _data;

		/// <summary>
		/// Access to the data
		/// </summary>
		public RecordingServerActivatedData Data { get { return _data; } }

		/// <summary>
		/// Create a new instance of the <see cref="RecordingServerActivatedEventArgs"/> class
		/// </summary>
		/// <param name="data"></param>
		public RecordingServerActivatedEventArgs(RecordingServerActivatedData data)
		{
			// Stored unchecked, including null.
			_data = data;
		}
	}
}
