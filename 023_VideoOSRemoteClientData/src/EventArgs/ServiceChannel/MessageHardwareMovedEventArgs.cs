using System;


using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
	/// <summary>
	/// HardwareMoved arguments
	/// </summary>
	public class MessageHardwareMovedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Create a new instance of the <see cref="MessageHardwareMovedEventArgs"/> class
		/// </summary>
		/// <param name="data"></param>
		public MessageHardwareMovedEventArgs(HardwareMovedData data)
		{
			// Goes through the private setter so only the constructor assigns the data; null is
			// accepted as is.
			Data = data;
		}
		private HardwareMovedData _data;

		/// <summary>
		/// Access to the data
		/// </summary>
		public HardwareMovedData Data
		{
			get { return _data; }
			private set { _data = value; }
		}
	}
}
