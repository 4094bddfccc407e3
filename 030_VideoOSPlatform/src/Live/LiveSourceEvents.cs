using System;
using VideoOS.Platform.Util.Pcm;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// L7 Event args
	/// </summary>
	public class BaseLiveContentEventArgs : EventArgs
	{
		/// <summary>
		/// Exception handled in L7 (including communication status).
		/// </summary>
		public Exception Exception;
	}

	/// <summary>
	/// LiveContentEvents Content
	/// </summary>
	public class LiveContentEventArgs : BaseLiveContentEventArgs
	{
		/// <summary>
		/// Jpeg content
		/// </summary>
		public LiveSourceContent LiveContent;

		/// <summary>
		/// Exception handled in L7 (including communication status).
		/// </summary>
		public new Exception Exception;
	}

	/// <summary>
	/// LiveContentEventsRaw Content
	/// </summary>
	public class LiveContentRawEventArgs : BaseLiveContentEventArgs
	{
		/// <summary>
		/// Raw Jpeg content
		/// </summary>
		public LiveSourceRawContent LiveContent;
	}

	/// <summary>
	/// LiveContent for PCM sources
	/// </summary>
	public class LiveContentPcmEventArgs : BaseLiveContentEventArgs
	{
		/// <summary>
		/// PCM content
		/// </summary>
		public LiveSourcePcmContent LiveContent;

		/// <summary>
		/// Exception handled in L7 (including communication status).
		/// </summary>
		public new Exception Exception;
	}
}
