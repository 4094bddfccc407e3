using System;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// This is a default filter of the RecorderTree.
	/// This default filter always returns 'do not hide' (show) for all cameras.
	/// </summary>
	public class RecorderTreeNodeFilterShowAll : IRecorderTreeNodeFilter
	{
		/// <summary>
		/// Show the device
		/// </summary>
		/// <param name="id"> Id of device</param>
		public bool ShowDevice(Guid id)
		{
			return true;
		}

		/// <summary>
		/// Show the Hardware
		/// </summary>
		/// <param name="id"> Id of hardware</param>
		public bool ShowHardware(Guid id)
		{
			return true;
		}

		/// <summary>
		/// Show the recording server
		/// </summary>
		/// <param name="id"> Id of recording server</param>
		public bool ShowRecordingServer(Guid id)
		{
			return true;
		}
	}
}
