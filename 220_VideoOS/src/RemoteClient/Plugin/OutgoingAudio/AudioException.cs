using System;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
	/// <summary>
	/// Raised by AudioRecorder when audio cannot be recorded from the microphone.
	/// </summary>
	public class AudioException : Exception
	{
		public AudioException(string message) : base(message)
		{
		}
	}
}
