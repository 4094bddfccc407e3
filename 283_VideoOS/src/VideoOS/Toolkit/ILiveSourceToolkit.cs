using System;

namespace VideoOS.Toolkit
{
	public interface ILiveSourceToolkit : ISourceToolkit
	{
		public enum GetLiveStatus
		{
			Success,
			Ok = Success,
			RESULT_SUCCESS = Success,
			Timeout,
			NotConnected
		}

		void StartLiveStream();

		void StopLiveStream();

		/// <summary>
		/// Waits up to timeout for the next live record.
		/// </summary>
		GetLiveStatus GetLiveData(out IData data, TimeSpan timeout);
	}
}
